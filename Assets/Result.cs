/*
 * Base result carrying a type tag and the commands offered after it; addCommands appends in call
 * order and keeps duplicates.
 */
using System.Collections.Generic;

public class Result
{
	public readonly string type;
	public List<Command> availableCommands = new List<Command>();
	
	public Result() : this("Result")
	{
	}
	
	public Result (string type)
	{
		this.type = type;
	}
	
	public void addCommands(params Command[] commands) {
		foreach (Command command in commands) {
			this.availableCommands.Add (command);
		}
	}
}
