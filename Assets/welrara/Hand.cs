using System.Collections.Generic;

namespace welrara
{
	/// <summary>
	/// The row of cards on show in the black/red gamble, oldest first.
	/// </summary>
	public class Hand
	{
		private List<Card> cards;
		
		public Hand (List<Card> cards)
		{
			this.cards = cards;
		}
		
		/// <summary>
		/// A copy, so each result keeps the row as it was.
		/// </summary>
		public List<Card> Cards {
			get { return new List<Card>(cards); }
		}
		
		/// <summary>
		/// Puts the card at the end and returns the oldest one, which leaves the row.
		/// </summary>
		public Card AddTailAndRemoveHead(Card card) {
			cards.Add(card);
			Card head = cards[0];
			cards.RemoveAt(0);
			return head;
		}
	}
}
