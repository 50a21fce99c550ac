/// <summary>
/// Assembles the seven game states with their button bindings and hands them to
/// StateMachine.getInstance, with the initial state as the start.
/// </summary>
public class StateMachineBuilder
{
	
	public StateMachineBuilder ()
	{
	}
	
	public static StateMachine build(){
		
		// INITIAL STATE
		State initialState = new State(State.Type.INITIAL_STATE);

		// base game state
		State baseGameState = new State  (State.Type.PLAYING_SLOTGAME);
		// In the base game START plays, LEFT changes the stake and RIGHT sets the maximum stake.
		baseGameState.AddCommands(new Command(Command.Type.PLAY,Command.Button.START));
		baseGameState.AddCommands(new Command(Command.Type.CHANGE_STAKE,Command.Button.LEFT));
		baseGameState.AddCommands(new Command(Command.Type.MAX_STAKE,Command.Button.RIGHT));
		
		State freegameState = new State (State.Type.PLAYING_FREEGAME);
		freegameState.AddCommands(new Command(Command.Type.PLAY,Command.Button.START));
		
		State bonusgameState = new State (State.Type.PLAYING_BONUSGAME);
		bonusgameState.AddCommands(new Command(Command.Type.PLAY,Command.Button.START));
		
		// The choice state lets START collect, RIGHT pick the black/red risk and LEFT pick the
		// ladder risk.
		State chooseRiskState = new State (State.Type.CHOOSING_RISKGAME);
		chooseRiskState.AddCommands(new Command(Command.Type.COLLECT,Command.Button.START));
		chooseRiskState.AddCommands(new Command(Command.Type.CHOOSE_BLACKRED,Command.Button.RIGHT));
		chooseRiskState.AddCommands(new Command(Command.Type.CHOOSE_LADDER,Command.Button.LEFT));
		
		// risk states
		State blackRedRiskState = new State (State.Type.PLAYING_BLACKREDRISK);
		blackRedRiskState.AddCommands(new Command(Command.Type.RISK_BLACK,Command.Button.RIGHT));
		blackRedRiskState.AddCommands(new Command(Command.Type.RISK_RED,Command.Button.LEFT));
		blackRedRiskState.AddCommands(new Command(Command.Type.COLLECT,Command.Button.START));
		blackRedRiskState.AddCommands(new Command(Command.Type.DIVIDE_RISK, Command.Button.SOFTKEY));
		
		// The ladder state gets the same four bindings as the black/red state, but as separate
		// Command objects, so deactivating one in either state leaves the other untouched.
		State ladderRiskState = new State (State.Type.PLAYING_LADDERRISK);
		ladderRiskState.AddCommands(new Command(Command.Type.RISK_BLACK,Command.Button.RIGHT));
		ladderRiskState.AddCommands(new Command(Command.Type.RISK_RED,Command.Button.LEFT));
		ladderRiskState.AddCommands(new Command(Command.Type.COLLECT,Command.Button.START));
		ladderRiskState.AddCommands(new Command(Command.Type.DIVIDE_RISK, Command.Button.SOFTKEY));
		
		// The initial state has no commands and is passed both as the start and in the list; no
		// transitions are created here.
		return StateMachine.getInstance(initialState,new State[]{initialState,baseGameState,freegameState,bonusgameState,chooseRiskState,blackRedRiskState,ladderRiskState});
	}
}
