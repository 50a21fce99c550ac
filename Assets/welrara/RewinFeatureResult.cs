/*
 * Result of one rewin round; its history text marks any positive win as GREEN and zero or less as
 * RED, e.g. "[GREEN,2]" for round 2.
 */
namespace welrara
{
	public class RewinFeatureResult : GameResult
	{
		public int winAmount;
		public int round;
		
		public RewinFeatureResult(int round, int winAmount) : base("RewinFeatureResult")
		{
			this.winAmount = winAmount;
			this.round = round;
		}
		
		public override int GetTotalWin ()
		{
			return winAmount;
		}
		
		public override string GetHistoryString ()
		{
			string c = string.Empty;
			if (winAmount > 0) {
				c = "GREEN";
			} else {
				c = "RED";
			}
			return "[" + c + "," + round + "]";
		}

	}
}
