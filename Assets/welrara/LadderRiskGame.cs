/*
 * Simulates a gamble ladder of fixed stake levels held in LEVELS, moving one result along it.
 * Initialize places the stake on a level, or between two levels when it matches none. Each Play
 * moves to the current result's lower or higher level by a random draw, or, from the playoff row,
 * straight to a level by a weighted table. Landing on level 0 ends in a loss, level 14 in the peak
 * and level 6 in a playoff, while Divide steps one level down and pays the difference. Initialize
 * must run first, because Play and Divide read the current result.
 */
using System;
using System.Collections.Generic;

namespace welrara
{
    /// <summary>
    /// Class <c>LadderRiskGame</c> represents the game gambling ladder simulation.
    /// </summary>
	public class LadderRiskGame : RiskGame {
		public static int PEAK_LEVEL = 14;
		public static int PLAYOFF_LEVEL = 6;
	    public LadderResult currentResult;

		/// <summary>
		/// with level id as first dimension
		/// first: stake that correlates to the given level-id
		/// second: lower level id, if not possible it is -1
		/// third: higher level id, if not possible -1
		/// </summary>
	    public static int[,] LEVELS =
		{
			{ 0, 0, 0 },
            { 15, 0, 2 }, 
		    { 30, 0, 3 }, 
		    { 60, 0, 4 }, 
		    { 120, 0, 5 },
			{ 240, 0, 6 }, 
		    { -1, -1, -1 }, // this is not an item
            { 400, 0, 8 },
		    { 800, 7, 9 }, 
		    { 1200, 7, 10 },
			{ 2000, 8, 11 }, 
		    { 3200, 9, 12 }, 
		    { 5200, 10, 13 }, 
		    { 8400, 11, 14 },
		    { PEAK_VALUE, -1, -1 }
		};
		
	    /// <summary>
	    /// Cumulative thresholds for the playoff: the first entry above the draw picks level 7 plus
	    /// its index. A draw of 9000 first passes 9340 and picks level 8, and the final 10000
	    /// catches even the highest draw.
	    /// </summary>
	    private int[] playoffProbabilities = new int[]{8500,9340,9840,9940,9980,9992,9998,10000};
	    private int currentStake;
	    private int ladderRound = 0;

	    public LadderRiskGame(Slotgame slotgame) : base(Type.LADDER, slotgame) {
	    }
	    
		public LadderResult Initialize(int initialStake) {
			if(initialStake >= PEAK_VALUE) {
				throw new Exception("Max Risk Value must be below "+PEAK_VALUE+" credits, but is "+initialStake+"!");
			}
			this.currentStake = initialStake;
			this.ladderRound = 0;
			var initialLevels = GetLevelsFor(this.currentStake);
			if(initialLevels.Count == 0) {
				throw new Exception("LadderRiskGame could not find any InitialLevels while Initialization!");
			}
			if(initialLevels.Count == 1) {
				this.currentResult = LadderResult.CreateNormalResult(initialLevels[0], this.ladderRound, LadderResult.ProgressType.NONE);
			} else if(initialLevels.Count == 2) {
				this.currentResult = LadderResult.CreateInitialResult(initialLevels[0],initialLevels[1], initialStake);
			}
			
			
			return this.currentResult;
		}



		public override GameResult Play() {
			this.ladderRound++;
			int destinatedLevelId = -1;
			var randomNumber = Slotgame.rng.Next(10000);
			if(this.currentResult.ladderState.Equals(LadderResult.LadderState.PLAYOFF)) {
				for (var i = 0; i < playoffProbabilities.Length; i++) {
					if(playoffProbabilities[i] > randomNumber) {
						destinatedLevelId = PLAYOFF_LEVEL + 1 + i;
						break;
					}
				}
			} else {
				var lossOdds = 5000;
			    if(slotgame.mode == Slotgame.Mode.WINTEST_WIN) {
			        lossOdds = 0;
			    } else if(slotgame.mode == Slotgame.Mode.WINTEST_LOSS) {
			        lossOdds = 10000;
			    }else if(this.currentResult.ladderState == LadderResult.LadderState.INITIAL) {
					// In the initial state the loss odds fall as the stake nears the higher value:
					// a 300 stake between 240 and 400 gives 10000*(1-60/160) = 6250.
					var relativeAlternatingStakeDiff = (float)(this.currentStake - this.currentResult.alternatingLowerValue) /
					                                    (float)(this.currentResult.alternatingHigherValue - this.currentResult.alternatingLowerValue);
					var inverseRelativeAlternatingStakeDiff = 1f - relativeAlternatingStakeDiff;
					lossOdds = (int)(10000f*inverseRelativeAlternatingStakeDiff);
				}
				if(randomNumber < lossOdds) {
					destinatedLevelId = this.currentResult.alternatingLowerLevel;
				} else {
					destinatedLevelId = this.currentResult.alternatingHigherLevel;
				}
			}
			if(destinatedLevelId == 0) {
				this.currentResult = LadderResult.CreateLossResult(this.ladderRound);
			} else if(destinatedLevelId == PEAK_LEVEL) {
				this.currentResult = LadderResult.CreatePeakResult(this.ladderRound);
			} else if(destinatedLevelId == PLAYOFF_LEVEL) {
				this.currentResult = LadderResult.CreatePlayoffResult(this.ladderRound);
			} else {
				LadderResult.ProgressType progressType;
				if(this.currentResult.ladderState == LadderResult.LadderState.PLAYOFF) {
					progressType = LadderResult.ProgressType.RAISED_BY_PLAYOFF;
				} else if(this.currentResult.ladderState == LadderResult.LadderState.INITIAL
					&& this.currentResult.alternatingHigherLevel == destinatedLevelId) {
					progressType = LadderResult.ProgressType.INIT_RAISED;
				} else if(this.currentResult.ladderState == LadderResult.LadderState.INITIAL
					&& this.currentResult.alternatingLowerLevel == destinatedLevelId) {
					progressType = LadderResult.ProgressType.INIT_FALLEN;
				} else if(this.currentResult.currentLevel > destinatedLevelId) {
					progressType = LadderResult.ProgressType.FALLEN;
				} else if(this.currentResult.currentLevel < destinatedLevelId && destinatedLevelId >= 9)  {
					progressType = LadderResult.ProgressType.RAISED;
				} else {
					progressType = LadderResult.ProgressType.RAISED_TO_DOUBLE;
				}
				this.currentResult = LadderResult.CreateNormalResult(destinatedLevelId, this.ladderRound, progressType);
			} 
				
			return this.currentResult;
		}
		
		public override bool IsDividePossible () {
			// Level 1 would step down to level 0, and the playoff row has no stake, so neither
			// allows a divide.
			return this.currentResult != null && this.currentResult.currentLevel > 1 && this.currentResult.currentLevel != PLAYOFF_LEVEL;
		}
		
		public override GameResult Divide () {
			this.ladderRound++;
			// Stepping down skips the playoff row, so level 7 falls to level 5. The paid stake is
			// the gap between the two levels: level 8 pays 800-400 = 400, and level 7 pays 400-240
			// = 160.
			int levelId = this.currentResult.currentLevel - 1;
			if(levelId == PLAYOFF_LEVEL) {
				levelId--;
			}
			var newStakeValue = LEVELS[this.currentResult.currentLevel, 0] - LEVELS[levelId, 0];
			this.currentResult = LadderResult.CreateDivideResult(levelId, newStakeValue, this.ladderRound);
		    return this.currentResult;
		}

		/// <summary>
		/// Returns one level on an exact stake match, or else the levels on each side of the stake,
		/// skipping the playoff row's -1 stake: 300 gives levels 5 and 7, and 100 gives 3 and 4.
		/// </summary>
		private List<int> GetLevelsFor(int stake) {
			List<int> levels = new List<int>();
			for (int levelId = 0; levelId < LEVELS.Length; levelId++) {
				if(LEVELS[levelId, 0] == stake) {
					levels.Add(levelId);
					break;
				}
				if(LEVELS[levelId, 0] > stake) {
					if(LEVELS[levelId-1,0] >= 0) {
						levels.Add(levelId-1);
					} else {
						levels.Add(levelId-2);
					}
					levels.Add(levelId);
					break;
				}
			}
			return levels;
		}

		public override bool IsFinished () {
			return this.currentResult != null && (this.currentResult.ladderState == LadderResult.LadderState.LOSS ||
				this.currentResult.ladderState == LadderResult.LadderState.PEAK);
		}
	}
}
