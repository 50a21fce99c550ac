namespace welrara
{
	public class Card
	{
		/// <summary>
		/// JOKER stands for "no colour chosen" in the black/red gamble.
		/// </summary>
		public enum CColor {
			RED,
			BLACK,
			JOKER
		}
		
		public enum CSuit {
			DIAMONDS,
			HEARTS,
			SPADES,
			CLUBS
		}
		
		/// <summary>
		/// The value is the frame CardScript shows for the rank.
		/// </summary>
		public enum CRank {
			TWO,
			THREE,
			FOUR,
			FIVE,
			SIX,
			SEVEN,
			EIGHT,
			NINE,
			TEN,
			JACK,
			QUEEN,
			KING,
			ACE
		}
		
		public CSuit Suit { get; private set; }
		public CRank Rank { get; private set; }
		
		public Card (CSuit suit, CRank rank)
		{
			this.Suit = suit;
			this.Rank = rank;
		}
		
		public CColor Color {
			get { return Suit == CSuit.DIAMONDS || Suit == CSuit.HEARTS ? CColor.RED : CColor.BLACK; }
		}
		
		public override string ToString ()
		{
			return Suit + " " + Rank;
		}
	}
}
