namespace welrara
{
	/// <summary>
	/// Credits, the pending winning and the stake of the running game.
	/// </summary>
	public class CreditMeter
	{
		private static CreditMeter instance;
		
		private int[] stakeValues;
		/// <summary>
		/// Index 0 is the zero stake, kept only while the credits cover no other; play starts and
		/// wraps round on index 1.
		/// </summary>
		private int stakeIndex = 1;
		private bool unlimitedMoney;
		
		public int Credits { get; private set; }
		public int Winning { get; private set; }
		public int Stake { get { return stakeValues[stakeIndex]; } }
		
		private CreditMeter (int[] stakeValues, bool unlimitedMoney, int initialCredits)
		{
			this.stakeValues = stakeValues;
			this.unlimitedMoney = unlimitedMoney;
			this.Credits = initialCredits;
		}
		
		/// <summary>
		/// Makes a new meter, the one the static stake switches act on.
		/// </summary>
		public static CreditMeter getInstance(int[] stakeValues, bool unlimitedMoney, int initialCredits) {
			instance = new CreditMeter(stakeValues, unlimitedMoney, initialCredits);
			return instance;
		}
		
		private bool Covers(int stake) {
			return unlimitedMoney || stake <= Credits;
		}
		
		public void BookStake() {
			if (!unlimitedMoney) {
				Credits -= Stake;
			}
		}
		
		/// <summary>
		/// Lowers the stake to the highest stake value the credits cover.
		/// </summary>
		public void CheckStakeValue() {
			while (stakeIndex > 0 && !Covers(Stake)) {
				stakeIndex--;
			}
		}
		
		public void UpdateWinnig(int amount) {
			Winning += amount;
		}
		
		public void SetWinning(int amount) {
			Winning = amount;
		}
		
		public void BookWinning() {
			BookWinning(Winning);
		}
		
		/// <summary>
		/// Moves amount of the winning into the credits, the rest stays at risk.
		/// </summary>
		public void BookWinning(int amount) {
			Credits += amount;
			Winning -= amount;
		}
		
		public static void SwitchNextStakeValue() {
			instance.stakeIndex++;
			if (instance.stakeIndex == instance.stakeValues.Length || !instance.Covers(instance.Stake)) {
				instance.stakeIndex = 1;
			}
		}
		
		public static void SwitchMaxStakeValue() {
			instance.stakeIndex = instance.stakeValues.Length - 1;
			instance.CheckStakeValue();
		}
	}
}
