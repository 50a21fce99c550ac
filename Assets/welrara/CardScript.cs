/*
 * Drives a Unity card object that has one sprite child per suit, of which this code shows at most
 * one. The chosen sprite's frame is picked by rank, and an Animation turns the card. VisibleFlag
 * is remembered, so later Set calls apply it to the newly chosen sprite as well.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace welrara {
public class CardScript : MonoBehaviour {
	public GameObject Diamonds;
	public GameObject Hearts;
	public GameObject Spades;
	public GameObject Clubs;
	public Animation CardRotation;
	
	private BririvanSpriteScript mCurrentCard;
	private SortedList<Card.CSuit, BririvanSpriteScript> mSuitList = new SortedList<Card.CSuit, BririvanSpriteScript>();
	
	private bool mVisibleFlag = true;
	
	/// <summary>
	/// zeigt eine Karte an
	/// </summary>
	
	public void Set(Card.CSuit suit, Card.CRank rank, bool showCardFlag)
	{
		// The suit shown before is hidden first. Throws KeyNotFoundException if Awake has not
		// filled the suit list yet.
		if (mCurrentCard != null)
			mCurrentCard.VisibleFlag = false;
		mCurrentCard =  mSuitList[suit];
		// The rank's enum value is used directly as the sprite frame number.
		mCurrentCard.FrameNr = (int)rank;
		mCurrentCard.VisibleFlag = mVisibleFlag;
		if (showCardFlag) {
			// Applies the move animation's pose at time 1000 once and disables it again, so the
			// card is posed without the animation running.
			CardRotation["CardRotationMove Animation"].time=1000.0f;
			CardRotation["CardRotationMove Animation"].enabled = true;
			CardRotation.Sample();
			CardRotation["CardRotationMove Animation"].enabled = false;
		}
	}

	public void ShowCard(bool winFlag)
	{
		// Both clip speeds are reset to 1 before either clip plays.
		CardRotation["CardRotation Animation"].speed=1.0f;
		CardRotation["CardRotationMove Animation"].speed=1.0f;
		if (winFlag) {
			CardRotation.Play("CardRotation Animation");
		} else {
			CardRotation.Play("CardRotationMove Animation");
		}
	}
	
	public bool IsShowing {
		get {
			// True while any clip on this Animation plays, not only the one ShowCard started.
			return CardRotation.isPlaying;
		}
	}
	
	public bool VisibleFlag
	{
		get {
			return mVisibleFlag;
		}	
		set {
			mVisibleFlag = value;
			if(mCurrentCard != null) {
				mCurrentCard.VisibleFlag = value;
			}
		}
	}

	void Awake()
	{
		mSuitList.Add(Card.CSuit.DIAMONDS, Diamonds.GetComponent<BririvanSpriteScript>());
		mSuitList.Add(Card.CSuit.HEARTS, Hearts.GetComponent<BririvanSpriteScript>());
		mSuitList.Add(Card.CSuit.SPADES, Spades.GetComponent<BririvanSpriteScript>());
		mSuitList.Add(Card.CSuit.CLUBS, Clubs.GetComponent<BririvanSpriteScript>());
		
		foreach(KeyValuePair<Card.CSuit, BririvanSpriteScript> item in mSuitList)
		{
			item.Value.VisibleFlag = false;
		}
	}
	
}
}
