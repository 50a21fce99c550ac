/*
 * Models one input command as a command type bound to a physical button, plus a mutable active
 * flag. Equality and hashing use only type and button, so toggling active never changes which
 * commands an object equals. A command therefore stays findable in hashed collections while it is
 * switched on and off.
 */
using System;

public class Command
{
	
	public enum Type {
		PLAY,
		CHOOSE_BLACKRED,
		CHOOSE_LADDER,
		COLLECT,
		RISK_BLACK,
		RISK_RED,
		DIVIDE_RISK,
		CHANGE_STAKE,
		MAX_STAKE
		}
	
	public enum Button {
		LEFT,
		RIGHT,
		START,
		SOFTKEY
	}

	
	public readonly Type type;
	public readonly Button button;
	public bool active = true;
	
	public Command (Type type, Button button)
	{
		this.type = type;
		this.button = button;
	}
	
	public void Activate() {
		this.active = true;
	}
	
	public void Deactivate() {
		this.active = false;
	}
	
	public override string ToString ()
	{
		return string.Format("[Command: type={0}, button={1}, active={2}]", type.ToString(), button.ToString(), active);
	}
	
	public override bool Equals (object obj)
	{
		if (obj == null)
			return false;
		if (object.ReferenceEquals (this, obj))
			return true;
		// This is an exact type check, so an instance of a subclass never equals a Command.
		if (obj.GetType () != typeof(Command))
			return false;
		Command other = (Command)obj;
		return this.type == other.type && this.button == other.button;
	}
	
	public override int GetHashCode ()
	{
		unchecked {
			// XOR of the two enum hashes; equal commands share a hash because both parts match.
			return (type.GetHashCode () ^ button.GetHashCode ());
		}
	}

}
