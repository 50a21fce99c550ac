/*
 * Configures the DTC variant of the slot game: it builds its model, supplies its stake values and
 * its per-line stake, detects its bonus trigger, and provides fixed reel contents for the win-test
 * modes. The trigger check also initializes the rewin feature with the triggering result, and
 * GetBonusGame returns that same instance. The command handler therefore plays the bonus with the
 * result it was started from. In the test modes, predefined reels replace random ones, and any
 * other mode drops back to normal generation.
 */
using System;

namespace welrara
{
    public class DTCSlotgame : Slotgame {
        /// <summary>
        /// This single feature instance is reused for every bonus and is re-initialized on each
        /// trigger.
        /// </summary>
        public RewinFeature rewinFeature = new RewinFeature();

        

        protected override SlotModel BuildModel() {
            return new DTCSlotModel();
        }

        /// <summary>
        /// For instance, a stake of 50 spread over 20 bettable lines gives 2 per line.
        /// </summary>
        protected override int CalculatePayTableDependantStakeValue() {
            // Integer division means any remainder of the stake not divisible by the line count is
            // ignored.
            return creditMeter.Stake / model.GetNumberOfBettableLines();
        }

        protected override CreditMeter InstanciateCreditMeter () {
            // The meter chooses from these seven ascending values, which include 0, together with
            // this game's unlimited-money flag and starting credits.
            int[] availableStakeValues = { 0, 5, 10, 20, 50, 100, 200 };
            return CreditMeter.getInstance(availableStakeValues, this.unlimitedMoney, this.initialCredits);
        }

        protected internal override bool HasTriggeredBonusgame(SlotResult result) {
            bool hasTriggered = false;

            // Triggers only when exactly five line wins occur and all of them share the same
            // winning symbol.
            if(result.winnings.Count == 5) {
                // The count check above guarantees that index 0 exists. The loop then clears the
                // flag on any mismatch and keeps scanning without breaking.
                Symbol subject = result.winnings[0].winningSubject; 
                hasTriggered = true;        
                for (int i = 1; i < result.winnings.Count; i++) {
                    // Symbols are compared with Equals, so the match follows whatever equality
                    // Symbol defines.
                    if(!result.winnings[i].winningSubject.Equals(subject)) {
                        hasTriggered = false;
                    }                    
                }  
            }

            if (hasTriggered) {
                // Initialize must run before PLAYING_BONUSGAME, because the feature repays this
                // result.
                this.rewinFeature.Initialize(result);
            }

            return hasTriggered;
		}

		protected internal override BonusGame GetBonusGame() {
			return this.rewinFeature;
		}
	    protected override Matrix GenerateWintestMatrix() {
            // Each reel receives its own fixed list: 7 symbols for reel 0, 10 for reel 1 and 13
            // for reel 2.
            var matrix = new Matrix(3, 3);
	        // The feature and free-game test modes share reels made entirely of cherries.
	        if(mode == Mode.WINTEST_FEATURE || mode == Mode.WINTEST_FREEGAMES) {
			    matrix.SetReelSymbolsAt(0, new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY});
			    matrix.SetReelSymbolsAt(1, new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY});
			    matrix.SetReelSymbolsAt(2, new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY});
	        } else if(mode == Mode.WINTEST_WIN) {
			    // In the win test, every reel starts with CHERRY, MERKURSUN and PLUM in the same
			    // order.
			    matrix.SetReelSymbolsAt(0, new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.MERKURSUN,DTCSymbols.PLUM,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY});
			    matrix.SetReelSymbolsAt(1, new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.MERKURSUN,DTCSymbols.PLUM,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY});
			    matrix.SetReelSymbolsAt(2, new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.MERKURSUN,DTCSymbols.PLUM,DTCSymbols.ORANGE,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY});
	        }
	        else if(mode == Mode.WINTEST_LOSS) {
			    // The loss test uses mixed PLUM, LEMON, ORANGE and CHERRY reels instead.
			    matrix.SetReelSymbolsAt(0, new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.PLUM,DTCSymbols.PLUM,DTCSymbols.LEMON,
				    DTCSymbols.LEMON,DTCSymbols.CHERRY,DTCSymbols.CHERRY});
			    matrix.SetReelSymbolsAt(1, new Symbol[] {DTCSymbols.LEMON,DTCSymbols.PLUM,DTCSymbols.PLUM,
				    DTCSymbols.LEMON,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.LEMON,
				    DTCSymbols.LEMON});
			    matrix.SetReelSymbolsAt(2, new Symbol[] {DTCSymbols.ORANGE,DTCSymbols.ORANGE,DTCSymbols.ORANGE,
				    DTCSymbols.ORANGE,DTCSymbols.CHERRY,
				    DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,
				    DTCSymbols.ORANGE,DTCSymbols.ORANGE,DTCSymbols.ORANGE,DTCSymbols.ORANGE,
				    DTCSymbols.ORANGE});
	        }
            else {
		        // Any other mode falls back to normal play and stays in NORMAL afterwards.
		        mode = Mode.NORMAL;
		        // The mode is reset before the base call, so later spins skip these test branches
		        // entirely.
		        return base.GenerateWintestMatrix();
	        }
            return matrix;
        }

    }
}
