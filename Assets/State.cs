/*
 * Describes one state of the game flow as a type plus the commands valid in it. The lookups return
 * the same Command objects held in the list. Deactivating a returned command therefore changes
 * what GetActiveCommands yields until ActivateAllCommands runs.
 */
using System;
using System.Collections.Generic;

public class State
{
	
	public enum Type{
		INITIAL_STATE,
		PLAYING_SLOTGAME,
		PLAYING_FREEGAME,
		PLAYING_BONUSGAME,
		CHOOSING_RISKGAME,
		PLAYING_BLACKREDRISK,
		PLAYING_LADDERRISK
		}
	
	public readonly Type type;
	public List<Command> commands = new List<Command>();
	
	public State (Type type)
	{
		this.type = type;
	}
	
	public void AddCommands(params Command[] commands) {
		foreach (Command command in commands) {
			this.commands.Add (command);
		}
	}
	
	public List<Command> GetActiveCommands() {
		List<Command> activeCommands = new List<Command>();
		foreach (Command cmd in commands) {
			if(cmd.active) {
				activeCommands.Add(cmd);
			}
		}
		return activeCommands;
	}
	
	public void ActivateAllCommands() {
		foreach (Command cmd in commands) {
			cmd.Activate();
		}
	}
	
	/// <summary>
	/// Matches on type alone, ignoring button and active flag.
	/// </summary>
	public bool HasCommand(Command.Type type) {
		foreach (Command cmd in commands) {
			if (cmd.type == type) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the first command of that type, or null when none exists.
	/// </summary>
	public Command GetCommandByType(Command.Type type) {
		foreach (Command cmd in commands) {
			if (cmd.type == type) {
				return cmd;
			}
		}
		return null;
	}
}
