/*
 * Snapshot of one ladder risk round, built only through the static Create methods. Level numbers
 * index LadderRiskGame.LEVELS: column 0 holds a level's value, and columns 1 and 2 hold the levels
 * reached by the lower and higher alternative. Fields left at -1 mean not set. GetTotalWin takes
 * the first source available: an explicit sum, then the playoff rule, then the current value.
 */
namespace welrara
{
	public class LadderResult : GameResult
	{
		public int currentLevel = -1;
		public int alternatingLowerLevel = -1;
		public int alternatingHigherLevel = -1;
		public int currentValue = -1;
		public int alternatingLowerValue = -1;
		public int alternatingHigherValue = -1;
		public int ladderRound;
		public LadderResult.LadderState ladderState;
		public LadderResult.ProgressType progress;
		
		/// <summary>
		/// Set only by the initial and divide factories; any value of 0 or more overrides the
		/// level-based total.
		/// </summary>
		private int explicitWinSum = -1; // needed by DIVIDE AND INITIAL LEVEL
		
		public enum LadderState {
			INITIAL,
			NORMAL,
			PLAYOFF,
			DIVIDE,
			LOSS,
			PEAK
		}
		
		public enum ProgressType {
			NONE,
			INIT_FALLEN,
			INIT_RAISED,
			FALLEN_TO_ZERO,
			RAISED_TO_DOUBLE,
			FALLEN,
			RAISED,
			RAISED_TO_PLAYOFF,
			RAISED_BY_PLAYOFF,
			RAISED_TO_PEAK,
			FALLEN_BY_DIVIDE
		}
		
		private LadderResult () : base("LadderResult")
		{
		}
		
		/// <summary>
		/// There is no current level yet, so currentLevel and currentValue stay -1 and
		/// GetHistoryString gives "[-1,-1]". GetTotalWin returns the stake instead, e.g. 20 for
		/// initialStake 20.
		/// </summary>
		public static LadderResult CreateInitialResult(int alternatingLowerLevel, int alternatingHigherLevel, int initialStake) {
			LadderResult result = new LadderResult();
			result.alternatingLowerLevel = alternatingLowerLevel;
			result.alternatingHigherLevel = alternatingHigherLevel;
			result.alternatingLowerValue = LadderRiskGame.LEVELS[alternatingLowerLevel,0];
			result.alternatingHigherValue = LadderRiskGame.LEVELS[alternatingHigherLevel,0];
			result.ladderRound = 1;
			result.progress = LadderResult.ProgressType.NONE;
			result.ladderState = LadderResult.LadderState.INITIAL;
			result.explicitWinSum = initialStake;
			return result;
		}
		
		/// <summary>
		/// Derives both alternative levels from the current level's row, then reads each
		/// alternative's value from its own row.
		/// </summary>
		public static LadderResult CreateNormalResult(int currentLevel, int ladderRound, LadderResult.ProgressType progress) {
			LadderResult result = new LadderResult();
			result.currentLevel = currentLevel;
			result.alternatingLowerLevel = LadderRiskGame.LEVELS[currentLevel,1];
			result.alternatingHigherLevel = LadderRiskGame.LEVELS[currentLevel,2];
			result.currentValue = LadderRiskGame.LEVELS[currentLevel,0];
			result.alternatingLowerValue = LadderRiskGame.LEVELS[result.alternatingLowerLevel,0];
			result.alternatingHigherValue = LadderRiskGame.LEVELS[result.alternatingHigherLevel,0];
			result.ladderRound = ladderRound;
			result.progress = progress;
			result.ladderState = LadderResult.LadderState.NORMAL;
			return result;
		}
		
		/// <summary>
		/// Leaves currentValue at -1 and sets no alternatives; the total comes from the playoff
		/// branch in GetTotalWin.
		/// </summary>
		public static LadderResult CreatePlayoffResult(int ladderRound) {
			LadderResult result = new LadderResult();
			result.currentLevel = LadderRiskGame.PLAYOFF_LEVEL;
			result.ladderRound = ladderRound;
			result.progress = LadderResult.ProgressType.RAISED_TO_PLAYOFF;
			result.ladderState = LadderResult.LadderState.PLAYOFF;
			return result;
		}
		
		/// <summary>
		/// Uses the same level lookups as a normal result, but the win sum is given explicitly and
		/// takes precedence over currentValue.
		/// </summary>
		public static LadderResult CreateDivideResult(int currentLevel, int winSum, int ladderRound) {
			LadderResult result = new LadderResult();
			result.currentLevel = currentLevel;
			result.alternatingLowerLevel = LadderRiskGame.LEVELS[currentLevel,1];
			result.alternatingHigherLevel = LadderRiskGame.LEVELS[currentLevel,2];
			result.currentValue = LadderRiskGame.LEVELS[currentLevel,0];
			result.alternatingLowerValue = LadderRiskGame.LEVELS[result.alternatingLowerLevel,0];
			result.alternatingHigherValue = LadderRiskGame.LEVELS[result.alternatingHigherLevel,0];
			result.ladderRound = ladderRound;
			result.progress = LadderResult.ProgressType.FALLEN_BY_DIVIDE;
			result.ladderState = LadderResult.LadderState.DIVIDE;
			result.explicitWinSum = winSum;
			return result;
		}
		
		/// <summary>
		/// Level and value are both 0, so the total is 0.
		/// </summary>
		public static LadderResult CreateLossResult(int ladderRound) {
			LadderResult result = new LadderResult();
			result.currentLevel = 0;
			result.currentValue = 0;
			result.ladderRound = ladderRound;
			result.ladderState = LadderResult.LadderState.LOSS;
			result.progress = LadderResult.ProgressType.FALLEN_TO_ZERO;
			return result;
		}
		
		/// <summary>
		/// The value comes from RiskGame.PEAK_VALUE rather than from LEVELS.
		/// </summary>
		public static LadderResult CreatePeakResult(int ladderRound) {
			LadderResult result = new LadderResult();
			result.currentLevel = LadderRiskGame.PEAK_LEVEL;
			result.currentValue = RiskGame.PEAK_VALUE;
			result.ladderRound = ladderRound;
			result.ladderState = LadderResult.LadderState.PEAK;
			result.progress = LadderResult.ProgressType.RAISED_TO_PEAK;
			return result;
		}
		
		public override int GetTotalWin ()
		{
			// An explicit sum of 0 also counts as set.
			if (explicitWinSum >= 0) {
				return explicitWinSum;
			} else if (currentLevel == LadderRiskGame.PLAYOFF_LEVEL) {
				return LadderRiskGame.LEVELS[LadderRiskGame.PLAYOFF_LEVEL-1,0];
			}
			return currentValue;
		}
		
		public override string ToString ()
		{
			return string.Format("[LadderResult: ladderRound={0}, currentWinSum={1}, currentLevel={2}, state={3}, progress={4}]", ladderRound, GetTotalWin(), currentLevel, ladderState, progress);
		}
		
		/// <summary>
		/// Prints level and value only, even when the total comes from explicitWinSum.
		/// </summary>
		public override string GetHistoryString ()
		{
			return "[" + currentLevel + "," + currentValue + "]";
		}
		
	}
}
