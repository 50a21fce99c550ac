/*
 * Named slot symbol whose identity is its name: Equals, Matches and GetHashCode all compare or
 * hash the name, and a null name hashes to 0.
 */
using System;

public class Symbol
{
	public string name;
	
	public Symbol (string name)
	{
		this.name = name;
	}
	
	public override string ToString ()
	{
		return string.Format(string.Empty + name, new object[0]);
	}
	
	public bool Matches(Symbol nextSymbol) {
		return this.Equals (nextSymbol);
	}
	
	public override bool Equals (object obj)
	{
		if (obj == null)
			return false;
		if (object.ReferenceEquals (this, obj))
			return true;
		// Exact type check, so subclasses never match.
		if (obj.GetType () != typeof(Symbol))
			return false;
		Symbol other = (Symbol)obj;
		return name == other.name;
    }

	public override int GetHashCode ()
	{
		return name == null ? 0: name.GetHashCode ();
	}
}
