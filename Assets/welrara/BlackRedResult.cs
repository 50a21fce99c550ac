/*
 * Snapshot of one black/red risk round: the round number, current and next sums, next stake, the
 * cards drawn and a round state. Instances come only from CreateResult, which stores the cards
 * list by reference.
 */
using System.Collections.Generic;

namespace welrara
{
	public class BlackRedResult : GameResult
	{
		public int blackRedRound;
		public int winSum;
		public int nextStake;
		public int nextWinSum;
		public List<Card> cards;
		public BlackRedResult.BlackRedState blackRedState;
		
		public enum BlackRedState {
			INITIAL,
			NORMAL,
			DIVIDE,
			LOSS,
			PEAK
		}
			
		
		private BlackRedResult () : base("BlackRedResult")
		{
		}
		
		public static BlackRedResult CreateResult(int round, int winSum, int nextStake, int nextWinSum, List<Card> cards, BlackRedResult.BlackRedState state) {
			BlackRedResult result = new BlackRedResult();
			result.blackRedRound = round;
			result.winSum = winSum;
			result.nextStake = nextStake;
			result.nextWinSum = nextWinSum;
			result.cards = cards;
			result.blackRedState = state;
			return result;
		}
		
		/// <summary>
		/// Reports the current winSum, not nextWinSum.
		/// </summary>
		public override int GetTotalWin ()
		{
			return winSum;
		}
	
		public override string ToString ()
		{
			return string.Format("[BlackRedResult: blackRedRound={0}, winSum={1}, cardAmount={2}, state={3}]", blackRedRound, winSum, cards.Count, blackRedState);
		}
		
		/// <summary>
		/// Shows only the most recent card in brackets, or "[null]" when no card has been drawn.
		/// </summary>
		public override string GetHistoryString ()
		{
			string c = cards.Count > 0 ? cards[cards.Count-1].ToString() : "null";
			return "[" + c + "]";
		}

	}
}
