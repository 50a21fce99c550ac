/// <summary>
/// Immutable pairing of a transition name with the state it leads to.
/// </summary>
public class Transition
{
	public readonly string name;
	public readonly State destinationState;
	
	public Transition (string name, State destinationState)
	{
		this.name = name;
		this.destinationState = destinationState;
	}
}
