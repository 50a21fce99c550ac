/*
 * Result of one spin: the shown matrix and the line wins found in it. The winnings list is created
 * on the first AddWinning, so null means no wins. In that case the total is 0 and the history text
 * is empty.
 */
using System;
using System.Collections.Generic;

namespace welrara
{
	public class SlotResult : GameResult
	{

		public Matrix matrix;
		public List<Winning> winnings;
		
		public SlotResult(Matrix matrix): base("SlotResult") {
			this.matrix = matrix;
		}
		
		public void AddWinning(Winning winning) {
			if (winnings == null) {
				winnings = new List<Winning>();
			}
			winnings.Add(winning);
		}
		
		public override int GetTotalWin ()
		{
			int sum = 0;
			if (winnings != null) {
				foreach (Winning winning in winnings) {
					sum += winning.winAmount;
				}
			} 
			return sum;
		}

		public override string ToString ()
		{
			return string.Format("[Result: matrix={0}, winnings={1}]", matrix, WinningsToString());
		}
		
		private string WinningsToString() {
			// A null or empty list gives "[ ]".
			String serializedWinnings = "[ ";
			if (winnings != null) {
				foreach (Winning winning in winnings) {
					serializedWinnings += winning.ToString () + " ";
				}
			}
			serializedWinnings += "]";
			return serializedWinnings;
		}
		
		public override string GetHistoryString ()
		{
			string p = string.Empty;
			if (winnings == null) {
				return p;
			}
			for (int i = 0; i < winnings.Count; i++) {
				// Each win prints as [line,symbol,count], joined by commas, e.g.
				// "[2,CHERRY,3],[5,BELL,4]".
				p += ("[" + winnings[i].lineId + "," + winnings[i].winningSubject + "," + winnings[i].symbols.Count + "]");
				if (i < winnings.Count-1) {
					p += ",";
				}
			}
			return p;
		}

	}
}
