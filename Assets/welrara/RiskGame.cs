using System;
using UnityEngine;

namespace welrara
{
	/// <summary>
	/// Class <c>RiskGame</c> represents a game mode that is called during the interim over the <c>Slotgame</c>
	/// </summary>
	public abstract class RiskGame : BonusGame
	{
	    /// <summary>
	    /// Shared win cap for the risk games. Wins at or above it are not offered for gambling.
	    /// </summary>
	    public const int PEAK_VALUE = 14000;
	    protected Slotgame slotgame;
		public enum Type 
		{
			LADDER,
			BLACKRED
		};
	    public Type type;
		
		public RiskGame(Type riskGameType, Slotgame slotgame) {
			this.type = riskGameType;
			this.slotgame = slotgame;
		}
		
		public abstract GameResult Play ();

		public abstract GameResult Divide();

		public abstract bool IsDividePossible();

		/// <summary>
		/// Determines whether this instance is finished.
		/// </summary>
		/// <returns><c>true</c> if this instance is finished; otherwise, <c>false</c>.</returns>
		public abstract bool IsFinished();
	}

}
