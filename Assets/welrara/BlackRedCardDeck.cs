using System;
using System.Collections.Generic;

namespace welrara
{
	/// <summary>
	/// The cards not on show; a drawn card leaves the deck until it is discarded back.
	/// </summary>
	public class BlackRedCardDeck
	{
		private List<Card> cards = new List<Card>();
		
		public static BlackRedCardDeck Build52CardDeck() {
			BlackRedCardDeck deck = new BlackRedCardDeck();
			foreach (Card.CSuit suit in Enum.GetValues(typeof(Card.CSuit))) {
				foreach (Card.CRank rank in Enum.GetValues(typeof(Card.CRank))) {
					deck.cards.Add(new Card(suit, rank));
				}
			}
			return deck;
		}
		
		public Hand GenerateHand(int size) {
			List<Card> handCards = new List<Card>();
			for (int i = 0; i < size; i++) {
				handCards.Add(Take(cards[Slotgame.rng.Next(cards.Count)]));
			}
			return new Hand(handCards);
		}
		
		/// <summary>
		/// A random card of the given colour.
		/// </summary>
		public Card Draw(Card.CColor color) {
			List<Card> matching = cards.FindAll(card => card.Color == color);
			return Take(matching[Slotgame.rng.Next(matching.Count)]);
		}
		
		public void Discard(Card card) {
			cards.Add(card);
		}
		
		private Card Take(Card card) {
			cards.Remove(card);
			return card;
		}
	}
}
