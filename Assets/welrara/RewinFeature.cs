/*
 * Replays a slot result's total win for a randomly chosen number of rounds. Initialize stores the
 * result and resets the counters. The first Play draws the round count, each later Play within
 * that count repeats the win, and the first Play beyond it returns zero and drops the stored
 * result.
 */
using System;
using System.Security.Cryptography;

namespace welrara
{
    public class RewinFeature : BonusGame
    {
        private SlotResult initialResult;
        private int totalWinRounds;
        private int currentRound;
        private RNGCryptoServiceProvider randomGenerator = new RNGCryptoServiceProvider();

        private int NextRandom(int maxValue) {
            byte[] buffer = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxValue);
            uint value;
            do {
                this.randomGenerator.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)maxValue);
        }

        //                                  2 Gewinnrunden   3 Gewinnrunden    4 Gewinnrunden    5 Gewinnrunden
        private readonly int[] factorProbabilityBounds = new int[] { 0,0, 286, 490, 635, 792 };

        private RewinFeatureResult currentResult;

        public RewinFeature() {           
            
        }

        public void Initialize(SlotResult result) {
            this.initialResult = result;
            this.currentRound = 0;
            this.totalWinRounds = 0;
        }

        public GameResult Play() {
            this.currentRound += 1;
            if(this.currentRound == 1) {
                // Counts the bounds not above a 0..999 draw, stopping at the first larger one: a
                // draw of 300 passes 0, 0 and 286 for 3 win rounds. The two leading zeros always
                // count, and a draw of 792 or more gives 6.
                var randomWert = this.NextRandom(1000);
                this.totalWinRounds = 0;
                for (var i = 0; i < this.factorProbabilityBounds.Length; i++) {
                    var bound = this.factorProbabilityBounds[i];
                    if(bound > randomWert) {
                        break;
                    }
                    this.totalWinRounds += 1;
                }
            }
            if (this.currentRound <= this.totalWinRounds) {
                var currentWin = this.initialResult.GetTotalWin();
                this.currentResult = new RewinFeatureResult(this.currentRound, currentWin);
            } else {
                this.initialResult = null;
                this.currentResult = new RewinFeatureResult(this.currentRound, 0);
            }
            return this.currentResult;
        }

        public bool IsFinished() {
            if(this.currentResult == null) {
                return false;
            }
            // A zero win ends the feature, and the sixth round ends it even when every round won.
            return this.currentResult.winAmount == 0 || this.currentRound >= 6;
        }

    }
}
