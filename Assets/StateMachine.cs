using System.Collections.Generic;

/// <summary>
/// Holds the states StateMachineBuilder makes and the one the game is in.
/// </summary>
public class StateMachine
{
	public State currentState { get; private set; }
	private List<State> states;
	
	private StateMachine (State initialState, State[] states)
	{
		this.currentState = initialState;
		this.states = new List<State>(states);
	}
	
	public static StateMachine getInstance(State initialState, State[] states) {
		return new StateMachine(initialState, states);
	}
	
	/// <summary>
	/// Every command of the new state is active again, so a divide switched off in one gamble is
	/// offered in the next.
	/// </summary>
	public void SetNewState(State.Type type) {
		currentState = states.Find(state => state.type == type);
		currentState.ActivateAllCommands();
	}
	
	/// <summary>
	/// Active or not; CommandHandler deactivates commands through it.
	/// </summary>
	public Command GetCommandByType(Command.Type type) {
		return currentState.GetCommandByType(type);
	}
	
	/// <summary>
	/// Returns null when no active command of the current state sits on that button.
	/// </summary>
	public Command GetCommandByButton(Command.Button button) {
		foreach (Command cmd in currentState.GetActiveCommands()) {
			if (cmd.button == button) {
				return cmd;
			}
		}
		return null;
	}
}
