/// <summary>
/// A Result tagged "InvalidCommandResult" that starts with an empty command list.
/// </summary>
public class InvalidCommandResult : Result
{
	public InvalidCommandResult () : base("InvalidCommandResult")
	{
	}
}
