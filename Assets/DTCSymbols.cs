/// <summary>
/// Holds one shared Symbol instance per symbol name; because Symbol equality compares names, any
/// Symbol built elsewhere with the same name equals these.
/// </summary>
public class DTCSymbols
{
	public DTCSymbols ()
	{
	}
	
	public static Symbol RHOMB = new Symbol("RHOMB");
	public static Symbol LEMON = new Symbol("LEMON");
	public static Symbol CHERRY = new Symbol("CHERRY");
	public static Symbol ORANGE = new Symbol("ORANGE");
	public static Symbol PLUM = new Symbol("PLUM");
	public static Symbol BELL = new Symbol("BELL");
	public static Symbol SEVEN = new Symbol("SEVEN");
	public static Symbol MERKURSUN = new Symbol("MERKURSUN");
}
