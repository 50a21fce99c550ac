/*
 * Runs a red-or-black gamble on a win. Initialize sets the stake. Each Play needs a colour from
 * SetBetColor, picks win or loss from a secure random number weighted by the stake against the
 * next win sum, and adds a card of the resulting colour to a six-card displayed hand. Play and
 * Divide share the stake, round counter and last result: a win doubles the stake up to a cap, a
 * loss zeroes it, and Divide pays part out. IsFinished turns true after a loss or the peak.
 */
using System;
using System.Security.Cryptography;

namespace welrara
{
	/// <summary>
	/// Class <c>BlackRedRiskGame</c> represents the game Red-Or-Black.
	/// </summary>
	public class BlackRedRiskGame : RiskGame
	{

		/// <summary>
		/// JOKER means no bet is chosen; Play throws while it is set, and Play and Divide reset it
		/// afterwards.
		/// </summary>
		private Card.CColor betColor = Card.CColor.JOKER;
		private BlackRedCardDeck deck;
		private Hand displayedHand;
	    private int currentStake;
	    private int blackRedRound = 0;
	    public const int PEAK_SUM = 14000;

	    public BlackRedResult currentResult;
	    private RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();

		/// <summary>
		/// Returns a uniform value in 0..maxValue-1. Draws at or beyond the largest multiple of
		/// maxValue are rejected and redrawn, so the modulo has no bias. maxValue must be positive,
		/// since 0 would divide by zero.
		/// </summary>
		private int NextRandom(int maxValue) {
			byte[] buffer = new byte[4];
			uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxValue);
			uint value;
			do {
				this.random.GetBytes(buffer);
				value = BitConverter.ToUInt32(buffer, 0);
			} while(value >= limit);
			return (int)(value % (uint)maxValue);
		}
		
		public BlackRedRiskGame(Slotgame slotgame) : base(Type.BLACKRED, slotgame) {
			this.deck = BlackRedCardDeck.Build52CardDeck();
			this.displayedHand = this.deck.GenerateHand(6);
		}

		public BlackRedResult Initialize(int initialStake) {
			if(initialStake >= PEAK_SUM) { 
				throw new Exception("Max Risk Value must be below "+PEAK_SUM+" credits, but is "+ initialStake+"!");
			}
			this.blackRedRound = 0;
			this.currentStake = initialStake;
			currentResult = BlackRedResult.CreateResult(this.blackRedRound,
				initialStake,
				this.DeternmineWinSum(initialStake),
				this.DeternmineWinSum(initialStake),
				this.displayedHand.Cards, BlackRedResult.BlackRedState.INITIAL);
			return currentResult;
		}
		
		public void SetBetColor(Card.CColor betColor) {
			this.betColor = betColor;
		}
		
		public override GameResult Play() {
			this.blackRedRound++;
			if(this.betColor == Card.CColor.JOKER) {
				throw new Exception("BetColor is not set!");
			}
			if(this.currentResult == null) {
				throw new Exception("BlackRedRiskGame is not initialized!");
			}
			BlackRedResult result;
			int lossOdds;
		    if(this.slotgame.mode == Slotgame.Mode.WINTEST_WIN) {
		        lossOdds = 0;
		    } else if(this.slotgame.mode == Slotgame.Mode.WINTEST_LOSS) {
		        lossOdds = 10000;
		    } else {
				// Loss odds are the share by which the stake falls short of the next win sum: a
				// 100 stake with a 200 win sum gives 10000*(1-0.5) = 5000, and a 4000 stake capped
				// at 14000 gives 7142.
				var inverseOverWinSumRatio = 1f - ((float)this.currentStake / (float)this.currentResult.nextWinSum);
				lossOdds = (int)(10000f*inverseOverWinSumRatio);
			}
			
			int randomNumber = this.NextRandom(10000);
			Card.CColor color;
			bool willWin;
			// Loss odds here are the loss threshold: a draw below them loses, so 0 forces a win
			// and 10000 forces a loss.
			if(randomNumber < lossOdds) { // player looses the game
				color = this.betColor == Card.CColor.RED ? Card.CColor.BLACK : Card.CColor.RED;
				willWin = false;
			} else { // player wins the game
				color = this.betColor;
				willWin = true;
			}
			
			var card = this.deck.Draw(color);
			this.deck.Discard(this.displayedHand.AddTailAndRemoveHead(card));
			
			if(willWin) {
				var winSum = this.DeternmineWinSum(this.currentStake);
				var nextWinSum = this.DeternmineWinSum(winSum);
				var nextStake = winSum;
			    var blackredState = BlackRedResult.BlackRedState.NORMAL;
			    // Reaching the peak keeps the old stake as the next stake and marks the result
			    // PEAK, which makes IsFinished true.
			    if(winSum == PEAK_SUM) {
			        blackredState = BlackRedResult.BlackRedState.PEAK;
			        nextStake = this.currentStake;
			    }
			    result = BlackRedResult.CreateResult(blackRedRound, winSum<PEAK_SUM?winSum:PEAK_SUM, nextStake, nextWinSum,
					this.displayedHand.Cards, blackredState);
				
			} else {
				result = BlackRedResult.CreateResult(blackRedRound, 0, 0, 0,
				                                     this.displayedHand.Cards, BlackRedResult.BlackRedState.LOSS);
			}

			this.currentResult = result;
			this.currentStake = result.nextStake;
			this.betColor = Card.CColor.JOKER;

			return result;
		}

		/// <summary>
		/// Doubles the bet, but once four times the bet exceeds PEAK_VALUE it returns PEAK_VALUE:
		/// 3000 gives 6000, while 4000 (16000 &gt; 14000) gives 14000.
		/// </summary>
		private int DeternmineWinSum(int betSum) {
			if(betSum*4 > RiskGame.PEAK_VALUE) {
				return RiskGame.PEAK_VALUE;
			} else {
				return betSum*2;
			}
		}

		/// <summary>
		/// calculates the divide leftover in respect to the given nominator.
		/// </summary>
		/// <returns>The divide leftover.</returns>
		/// <param name="nominator">Nominator.</param>
		public int GetDivideLeftover(int nominator){
			// The leftover is the part kept in play: 0 up to 10, 10 for 11 to 19, and half the
			// stake for multiples of 20. Otherwise it is half of the stake rounded down to a
			// multiple of 20, so 150 gives 140/2 = 70.
			int roundDivResult = nominator / 2;
			int rest = nominator % 20;
			if(nominator <= 10) {
				return 0;
			}
			if(roundDivResult < 10) {
				return 10;
			}
			if(rest == 0) {
				return roundDivResult;
			}
			if(rest != 0) { 
				return (nominator - rest)/2;
			} 
			return -1; // will never be executed
		}

		public override bool IsDividePossible () {
			return this.currentStake > 10;
		}

		public override GameResult Divide () {
			this.blackRedRound++;
			// The leftover becomes the next stake and the remainder is paid as winSum: 150 pays 80
			// and keeps 70, and 15 pays 5 and keeps 10.
			var stakeLeftover = GetDivideLeftover(currentStake);
			var winSum = currentStake - stakeLeftover;
			var nextStake = currentStake - winSum;
		    var dividedResult = BlackRedResult.CreateResult(blackRedRound,
				winSum,
				nextStake,
				this.DeternmineWinSum(nextStake),
				this.displayedHand.Cards, BlackRedResult.BlackRedState.DIVIDE);
			this.currentStake = nextStake;
			this.currentResult = dividedResult;
			this.betColor = Card.CColor.JOKER;
			return dividedResult;
		}

		public override bool IsFinished () {
			return  this.currentResult != null && (this.currentResult.blackRedState == BlackRedResult.BlackRedState.LOSS ||
				this.currentResult.blackRedState == BlackRedResult.BlackRedState.PEAK);
		}
	}

}
