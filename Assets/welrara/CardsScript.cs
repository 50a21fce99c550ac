/*
 * Lays out and animates the gamble's card row. Awake creates a hidden card for each card of the
 * current result, each one 45 right, 10 up and 2 nearer than the one before, and places an empty
 * "NewCard" anchor near the last card. ShowCards reveals the cards one by one, and ShowResult
 * animates the result's last card as a loss or a win; IsShowingCards and IsShowingResult stay true
 * while these coroutines run so callers can poll them. On a win the new card joins the row and the
 * oldest is destroyed, so the row length stays the same.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace welrara {
	public class CardsScript : MonoBehaviour {
		public GameObject CardPrefab;

		private bool mShowingResult;
		private bool mShowingCards;
		private BririvanTransformAnimationScript mTransAni;
		private GameObject mNewCardGameObject;
		
		private List<CardScript> mCardScriptList = new List<CardScript>();

		public bool IsShowingCards {
			get { return mShowingCards; }
		}

		public void ShowCards() {
			StartCoroutine("ShowCardsCoR");
		}
		
		public bool IsShowingResult {
			get { return mShowingResult; }
		}
		
		public void ShowResult() {
			StartCoroutine("ShowResultCoR");
		}
		
		private void Awake() {
			mTransAni = GetComponent<BririvanTransformAnimationScript>();
			mNewCardGameObject = new GameObject("NewCard");
			mNewCardGameObject.transform.parent = transform.parent;
			
			Vector3 pos = Vector3.zero;
			foreach(Card card in Slotgame.blackRedRiskGame.currentResult.cards) {
				CardScript cs = InstantiateCard(card, true);
				cs.transform.localPosition = pos;
				cs.VisibleFlag = false;
				mCardScriptList.Add(cs);
				pos.x += 45;
				pos.y += 10;
				pos.z -= 2;
			}
			
			// Undoes the last x/y step but not z: with 3 cards the last sits at (90,20,-4) and pos
			// ends at (90,20,-6). The anchor is a sibling of this object, so our own localPosition
			// is added to pos.
			pos.x -= 45;
			pos.y -= 10;
			mNewCardGameObject.transform.localPosition = transform.localPosition + pos;
		}

		/// <summary>
		/// The card is parented under this row; showFlag is passed on to CardScript.Set.
		/// </summary>
		private CardScript InstantiateCard(Card card, bool showFlag) {
			GameObject card_gameobject = GameObject.Instantiate(CardPrefab);
			card_gameobject.transform.parent = transform;
			
			CardScript cs = card_gameobject.GetComponent<CardScript>();
			cs.Set(card.Suit, card.Rank, showFlag);

			return cs;
		}
		
		private IEnumerator ShowCardsCoR() {
			mShowingCards = true;
			
			foreach(CardScript cs in mCardScriptList) {
				cs.VisibleFlag = true;
				BririvanSoundsScript.Play("BrRgTable");
				yield return new WaitForSeconds(0.1f);
			}
			
			mShowingCards = false;
		}
		
		private IEnumerator ShowResultCoR() {
			mShowingResult = true;
			
			BlackRedResult br_result = Slotgame.blackRedRiskGame.currentResult;
			// NORMAL and PEAK both use the win animation; any other state leaves the cards
			// unchanged.
			switch(br_result.blackRedState) {
			case BlackRedResult.BlackRedState.LOSS:
				yield return StartCoroutine("AnimateLoss", br_result.cards);
				break;
			case BlackRedResult.BlackRedState.NORMAL:
				yield return StartCoroutine("AnimateWin", br_result.cards);
				break;
			case BlackRedResult.BlackRedState.PEAK:
				yield return StartCoroutine("AnimateWin", br_result.cards);
				break;
			}
			
			mShowingResult = false;
		}
		
		private IEnumerator AnimateLoss(List<Card> cards) {
			BririvanSoundsScript.Play("BrRgMove");
			// The last card in the result list is the newly drawn one, placed at the NewCard
			// anchor.
			CardScript cs = InstantiateCard(cards[cards.Count - 1], false);
			cs.transform.parent = mNewCardGameObject.transform;
			cs.transform.localPosition = Vector3.zero;
			
			cs.ShowCard(false);
			while(cs.IsShowing) {
				yield return null;
			}
			BririvanSoundsScript.Play("BrRgNeg");
		}
		
		private IEnumerator AnimateWin(List<Card> cards) {
			BririvanSoundsScript.Play("BrRgMove");
			Vector3 cur_pos = transform.localPosition;
			
			CardScript cs = InstantiateCard(cards[cards.Count - 1], false);
			cs.transform.parent = mNewCardGameObject.transform;
			cs.transform.localPosition = Vector3.zero;
			
			cs.ShowCard(true);
			// The row slides one step back, 45 left and 10 down, while the new card is shown.
			mTransAni.MoveTo = new Vector3(cur_pos.x - 45, cur_pos.y - 10, cur_pos.z);
			while(cs.IsShowing) {
				yield return null;
			}
			cs.transform.parent = transform;
			mCardScriptList.Add(cs);

			// remove card
			for(int i = mCardScriptList.Count - 1; i >= 1; i--) {
				mCardScriptList[i].transform.localPosition = mCardScriptList[i - 1].transform.localPosition;
			}
			Destroy(mCardScriptList[0].gameObject);
			mCardScriptList.RemoveAt(0);

			// Puts the row back at its starting position after the slide, since the cards have
			// already moved one slot.
			transform.localPosition = cur_pos;
			BririvanSoundsScript.Play("BrRgPos");
		}
	} // class CardsScript
} // namespace welrara
