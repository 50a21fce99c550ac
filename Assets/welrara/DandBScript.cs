/*
 * Drives a control panel of digit displays (credits, winnings, stake), four light-up buttons, a
 * highscore light and an optional dropdown menu. Awake registers the single scene instance in
 * msSingleton and caches the components in static fields, and every static member works through
 * that instance. Button presses arrive as OnButton messages: Start and Autostart switch the two
 * autostart modes, and presses are forwarded to ButtonMsgRecvObj unless the menu is open.
 * LightActiveButtonsPrivate picks flash patterns from Slotgame.currentGameState and caches the
 * last state it lit, so repeat calls cost nothing. Tracker events are logged on Start and on
 * resume, and ended on destroy.
 */
using UnityEngine;

namespace welrara
{
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// Script that encapsulates DandB and all its Buttons and Sprites and timeSeries/Animations
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public class BririvanDandBScript : MonoBehaviour
	{
		//public stuff, to be accessed by the UnityEditor 
		public GameObject CreditsDigitsObj = null;
		public GameObject HighscoreLightObj = null;
		public GameObject WinningDigitsObj = null;
		public GameObject StakeDigitsObj = null;
		public GameObject StartButtonObj = null;
		public GameObject AutostartButtonObj = null;
		public GameObject LeftButtonObj = null;
		public GameObject RightButtonObj = null;
		public GameObject DropDownObj = null;
		public GameObject TextAutostartBisGewinnObj = null;
		public GameObject DandBBackgroundObj = null;
		public GameObject ButtonMsgRecvObj = null;
		public GameObject OnNewScoreAddedObj = null;
		
		
		//public static classvariables, can be accessed by all scripts
		public static BririvanSpriteDigitsScript CreditsDigits;
		public static BririvanSpriteDigitsScript WinningDigits;
		public static BririvanSpriteDigitsScript StakeDigits;
		public static BririvanButtonScript AutostartButton;
		public static BririvanButtonScript StartButton;
		public static BririvanButtonScript LeftButton;
		public static BririvanButtonScript RightButton;
		public static BririvanSpriteScript DandBBackgroundSprite;

		/// <summary>
		/// These static accessors dereference msSingleton, so they only work between Awake and
		/// OnDestroy of the live instance.
		/// </summary>
		public static bool IsCreditsDigitsActive				{ get { return msSingleton.mCreditsDigitsActiveFlag; } }
		public static bool IsAutostartUntilWinningActive		{ get { return msSingleton.mAutostartUntilWinningFlag; } }
		public static bool IsAutostartActive					{ get { return msSingleton.mAutostartFlag; } }
		public static bool IsDropDownMenuOpen	{ 
			// DropDownObj is checked first because mDropDownScript is only assigned when
			// DropDownObj is set.
			get { return (msSingleton.DropDownObj != null) && msSingleton.mDropDownScript.isOpen; }
		}
		public static bool IsDropDownMenuEnabled {
			get { return msSingleton.mDropDownMenuEnabledFlag; }
		}
	

		//variablen
		private static BririvanDandBScript msSingleton;

		string mGameName = string.Empty;

		/// <summary>
		/// Every dropdown method returns early when DropDownObj is null, so this field is never
		/// read unassigned.
		/// </summary>
		prirorio_dropDownScript mDropDownScript;
		/// <summary>
		/// Mirrors the last enable or disable call, not the dropdown script itself; starting true
		/// means EnableDropDownMenu(true) does nothing until the menu has been disabled once.
		/// </summary>
		bool mDropDownMenuEnabledFlag = true;
		
		/// <summary>
		/// These periods are passed to Flash and FlashInv in LightActiveButtonsPrivate, one set per
		/// game state.
		/// </summary>
		float ButtonNormalFlashTime = 0.3f;
		float ButtonChooseRiskGameFlashTime = 0.45f;
		float ButtonLadderRiskFlashTime = 0.1f;
		float ButtonBlackRedRiskFlashTime = 0.424f;
		/// <summary>
		/// Together with mActiveButtonsGameState this caches what was last lit; UnlightButtons
		/// clears it to force a relight.
		/// </summary>
		bool mActiveButtonsLightedFlag = false;
		/// <summary>
		/// OnButton keeps the two autostart modes exclusive: Autostart clears until-winning, and
		/// Start only changes until-winning while full autostart is off.
		/// </summary>
		bool mAutostartFlag = false;
		bool mAutostartUntilWinningFlag = false;
		bool mCreditsDigitsActiveFlag = false;
		bool mHighscoreHintActiveFlag = false;
		
		Slotgame.GameState mActiveButtonsGameState;
		

		// #####
		// Public Methods
		// #####
		// Highscore
		public static void ShowHighscoreHint(bool showFlag, int credits)
		{
			// The comparison is strict: with msLowestScore 100, credits of 100 leave the light off
			// and 101 turns it on.
			if (showFlag && credits > prirorio_highScoreMenuScript.msLowestScore) {
				msSingleton.mHighscoreHintActiveFlag = true;
			} else {
				msSingleton.mHighscoreHintActiveFlag = false;
			}
			msSingleton.HighscoreLightObj.SetActiveRecursively(msSingleton.mHighscoreHintActiveFlag);
		}

		/// <summary>
		/// This overload skips the score check and is used to reapply the stored flag.
		/// </summary>
		public static void ShowHighscoreHint(bool showFlag)
		{
			msSingleton.mHighscoreHintActiveFlag = showFlag;
			msSingleton.HighscoreLightObj.SetActiveRecursively(showFlag);
		}

		// DandB
		public static void ToggleCreditsWinningDisp(bool creditsFlag)
		{
			msSingleton.mCreditsDigitsActiveFlag = creditsFlag;

			// The parent objects are switched in opposite directions, so exactly one of the
			// credits and winnings displays is active.
			CreditsDigits.transform.parent.gameObject.SetActiveRecursively(creditsFlag);
			WinningDigits.transform.parent.gameObject.SetActiveRecursively(!creditsFlag);
			
			// if creditsFlag == true we dont want to show the winnings in the DDM, that will be handeled by highscore-menu.OnWinningsChanged
			if (creditsFlag == true) {
				// Showing credits reapplies the stored hint state to the highscore light.
				ShowHighscoreHint(msSingleton.mHighscoreHintActiveFlag);
			}
		}

		// Dropdown menu
		public static void ToggleDropDownMenu()
		{
			if (msSingleton.DropDownObj == null) {
				return;
			}

			if (msSingleton.mDropDownScript.isOpen == true) {
				OpenDropDownMenu(false);
			} else {
				OpenDropDownMenu(true);
			}
		}

		public static void OpenDropDownMenu(bool openFlag)
		{
			if (msSingleton.DropDownObj == null) {
				return;
			}

			// Nothing happens when the menu is already in the requested state; opening first
			// forces the enabled flag on so show() never runs on a disabled menu.
			if (msSingleton.mDropDownScript.isOpen != openFlag) {
				if (openFlag == true) {
					EnableDropDownMenu(true);
				}

				if (openFlag == true) {
					msSingleton.mDropDownScript.show();
				} else {
					msSingleton.mDropDownScript.hide();
				}
			}
		}

		public static void EnableDropDownMenu(bool enableFlag)
		{
			if (msSingleton.DropDownObj == null) {
				return;
			}

			// enable() and disable() are only called when the cached flag actually changes.
			if (msSingleton.mDropDownMenuEnabledFlag != enableFlag) {
				msSingleton.mDropDownMenuEnabledFlag = enableFlag;
				if (enableFlag == true) {
					msSingleton.mDropDownScript.enable();
				} else {
					msSingleton.mDropDownScript.disable();
				}
			}
		}

		/// <summary>
		/// The triangle button toggles the menu, so it is clicked only while the menu is closed.
		/// The result is true whenever the menu is enabled, even if it was already open, and false
		/// with no menu or a disabled one.
		/// </summary>
		public static bool ClickDdmOpenBtn()
		{
			bool retFlag = false;

			if (msSingleton.DropDownObj == null) {
				return retFlag;
			}

			if (IsDropDownMenuEnabled) {
				if (msSingleton.mDropDownScript.isOpen == false) {
					msSingleton.mDropDownScript.triangleBTN.SendMessage("OnClick");
				}
				retFlag = true;
			}

			return retFlag;
		}

		/// <summary>
		/// This mirrors ClickDdmOpenBtn: the triangle is clicked only while the menu is open, and
		/// the result reports whether the menu is enabled.
		/// </summary>
		public static bool ClickDdmCloseBtn()
		{
			bool retFlag = false;

			if (msSingleton.DropDownObj == null) {
				return retFlag;
			}

			if (IsDropDownMenuEnabled) {
				if (msSingleton.mDropDownScript.isOpen == true) {
					msSingleton.mDropDownScript.triangleBTN.SendMessage("OnClick");
				}
				retFlag = true;
			}

			return retFlag;
		}

		public static bool ClickDdmHighscoreBtn()
		{
			bool retFlag = false;

			if (msSingleton.DropDownObj == null) {
				return retFlag;
			}	
			
			// If the highscore menu is already on screen this reports success without clicking.
			// Otherwise the highscore button is clicked only if opening the menu succeeded. The
			// highscore script must sit on DropDownObj itself.
			if (msSingleton.DropDownObj.GetComponent<prirorio_highScoreMenuScript>().isOnScreen == false) {
				retFlag = ClickDdmOpenBtn();
				if (retFlag) {
					msSingleton.mDropDownScript.hiscoreBTN.SendMessage("OnClick");
				}
			} else {
				retFlag = true;
			}

			return retFlag;
		}

		public static bool ClickDdmMenuBtn()
		{
			bool retFlag = false;

			if (msSingleton.DropDownObj == null) {
				return retFlag;
			}	
			
			// The menu button is clicked only after the menu is confirmed enabled and open.
			retFlag = ClickDdmOpenBtn();
			if (retFlag) {
				msSingleton.mDropDownScript.menuBTN.SendMessage("OnClick");
			}

			return retFlag;
		}

		

		// The receiver of button messages
		public static GameObject ButtonMsgReceivingObject {
			// Changing the receiver redirects the forwarded OnButton and OnDropDownMenuOpen
			// messages.
			get { return msSingleton.ButtonMsgRecvObj; }
			set { msSingleton.ButtonMsgRecvObj = value; }
		}



		// Lights the buttons that are needed in the current gamestate
		public static void LightActiveButtons()
		{
			msSingleton.LightActiveButtonsPrivate();
		}

		// Turns AutostartButton On and all others Off
		public static void UnlightButtons()
		{
			if (StartButton != null) {
				// Start stays lit only in slot or free game with until-winning latched, so that
				// mode stays visible while the side buttons go dark.
				StartButton.OnOff((Slotgame.currentGameState == Slotgame.GameState.GS_SLOTGAME || Slotgame.currentGameState == Slotgame.GameState.GS_FREEGAME) && msSingleton.mAutostartUntilWinningFlag);
			}
			if (LeftButton != null) {
				LeftButton.OnOff(false);
			}
			if (RightButton != null) {
				RightButton.OnOff(false);
			}
			// Clearing the cache makes the next LightActiveButtons call relight even if the game
			// state has not changed.
			msSingleton.mActiveButtonsLightedFlag = false;
		}
	


// ########//
// Private//
// ########//

private void Awake()
{
	// ensure that there will be only one Singleton
	if (msSingleton != null) {
		// A second instance throws, so there is never more than one panel instance in a scene.
		if (msSingleton != this) {
			throw new UnityException("DandBScript is a Singleton");
		}
	} else {
		msSingleton = this;
	
		// initialize button classvariables and check if needed component scripts exist
		CreditsDigits = BririvanSpriteDigitsScript.Find(CreditsDigitsObj);
		WinningDigits = BririvanSpriteDigitsScript.Find(WinningDigitsObj);
		StakeDigits = BririvanSpriteDigitsScript.Find(StakeDigitsObj);
		
		AutostartButton = AutostartButtonObj.GetComponent<BririvanButtonScript>();
		StartButton = StartButtonObj.GetComponent<BririvanButtonScript>();
		LeftButton = LeftButtonObj.GetComponent<BririvanButtonScript>();
		RightButton = RightButtonObj.GetComponent<BririvanButtonScript>();

		DandBBackgroundSprite = DandBBackgroundObj.GetComponent<BririvanSpriteScript>();

		// The dropdown is optional; without it, every menu method returns early or returns false.
		if (DropDownObj != null) {
			mDropDownScript = DropDownObj.GetComponent<prirorio_dropDownScript>();
		}
	}
}

void Start()
{
	// The game name is read in Start, after all Awake calls have run. It names the tracker event
	// pair that OnDestroy ends and OnApplicationPause logs again on resume.
	mGameName = Slotgame.gameName;
	PrirorioTrackerScript.LogEvent("loadingGame", "Name", mGameName, true);
	PrirorioTrackerScript.LogEvent("loadingGame_" + mGameName, true);

	ToggleCreditsWinningDisp(true);
	ShowHighscoreHint(false);
	
	TextAutostartBisGewinnObj.active = false;

	// This scales the digit animation volume by the stored "volume" preference, or 0.5 if none is
	// stored; a base of 0.8 becomes 0.4.
	CreditsDigits.AniSoundVolume *= PlayerPrefs.GetFloat("volume", 0.5f);
}

void OnDropDownMenuOpen(bool openFlag)
{
	// Opening the menu darkens the buttons. Closing it relights them in full, because
	// UnlightButtons has cleared the cache flag.
	if (openFlag == true) {
		UnlightButtons();
	} else {
		LightActiveButtons();
	}
	// Forwarded without requiring a receiver, so the message object may ignore menu state changes;
	// with no message object nothing is forwarded.
	if (ButtonMsgRecvObj != null)
		ButtonMsgRecvObj.SendMessage("OnDropDownMenuOpen", openFlag, SendMessageOptions.DontRequireReceiver);
}


void OnNewScoreAdded(int score)
{
	// With default options SendMessage requires a receiver, so OnNewScoreAddedObj must be set and
	// must handle OnNewScoreAdded.
	OnNewScoreAddedObj.SendMessage("OnNewScoreAdded", score);
}

//Reaction on buttonpressed
void OnButton(BririvanOnButtonScript button)
{
	// Only press events are handled; any other button event is ignored.
	if (!button.ButtonPressedFlag) {
		return;
	}

	// If a DandBButton is pressed send Message to ButtonMsgRecvObj unless there is a reason not to.
	bool sendMsgFlag = false;
	// With no receiver set, nothing happens at all, including the autostart toggles below.
	if (ButtonMsgRecvObj != null) {
		switch (button.ButtonName) {
			
			case "Start" :
				if (Slotgame.currentGameState == Slotgame.GameState.GS_SLOTGAME || Slotgame.currentGameState == Slotgame.GameState.GS_FREEGAME) {
					if (mAutostartFlag == false) {
						// Holding Start latches until-winning and a plain press clears it. For
						// example, previous false and held true lights Start and plays
						// "AutostartOn"; previous true and not held turns the light off and plays
						// "AutostartOff"; false to false changes nothing.
						bool prevAutostartUntilWinningFlag = mAutostartUntilWinningFlag;
						mAutostartUntilWinningFlag = button.ButtonHeldFlag;
	            		if (prevAutostartUntilWinningFlag || mAutostartUntilWinningFlag) {
							StartButton.OnOff(mAutostartUntilWinningFlag);
						}
						TextAutostartBisGewinnObj.active = mAutostartUntilWinningFlag;
						if (mAutostartUntilWinningFlag == true) {
							BririvanSoundsScript.Play("AutostartOn");
						} else if (prevAutostartUntilWinningFlag == true) {
							BririvanSoundsScript.Play("AutostartOff");
						}
					}
				}
				// Start is still forwarded while the menu is closed, even when the press only
				// changed the autostart latch.
				if (IsDropDownMenuOpen == false) {
					sendMsgFlag = true;
				}
				break;
			case "Left" :
				if (IsDropDownMenuOpen == false) {
					sendMsgFlag = true;
				}
				break;
			case "Right" :
				if (IsDropDownMenuOpen == false) {
					sendMsgFlag = true;
				}
				break;
			// Autostart is never forwarded. It flips full autostart, clears until-winning and its
			// text, and first turns off the Start light if until-winning was lit in slot or free
			// game.
			case "Autostart" :
				if (Slotgame.currentGameState == Slotgame.GameState.GS_SLOTGAME || Slotgame.currentGameState == Slotgame.GameState.GS_FREEGAME) {
					if (mAutostartUntilWinningFlag == true) {
						StartButton.OnOff(false);
					}
				}
				mAutostartFlag = !mAutostartFlag;
				AutostartButton.OnOff(mAutostartFlag);
				TextAutostartBisGewinnObj.active = false;
				mAutostartUntilWinningFlag = false;
				if (mAutostartFlag == true) {
					BririvanSoundsScript.Play("AutostartOn");
				} else {
					BririvanSoundsScript.Play("AutostartOff");
				}
				break;
			default :
				// Unlisted buttons are forwarded even while the menu is open.
				sendMsgFlag = true;
				break;
		}
		if (sendMsgFlag == true) {
			ButtonMsgRecvObj.SendMessage("OnButton", button);
		}
	}
}



// ####//
// DandB//
// ####//
void LightActiveButtonsPrivate()
{
	// Work is only redone when nothing is lit or the game state has changed since the last
	// lighting.
	if (mActiveButtonsLightedFlag == false || mActiveButtonsGameState != Slotgame.currentGameState) {
		UnlightButtons();
		switch (Slotgame.currentGameState) {
		case Slotgame.GameState.GS_INITIAL :
			StartButton.Flash(ButtonNormalFlashTime);
			LeftButton.Flash(ButtonNormalFlashTime);
			RightButton.Flash(ButtonNormalFlashTime);
			break;
		case Slotgame.GameState.GS_SLOTGAME :
		case Slotgame.GameState.GS_FREEGAME :
			// Returning here skips setting the cache, so while full autostart runs each call
			// unlights again and the buttons stay dark.
			if (mAutostartFlag == true) {
				return;
			}
			if (mAutostartUntilWinningFlag == true) {
				StartButton.OnOff(true);
			} else {
				StartButton.Flash(ButtonNormalFlashTime);
			}
			// Left and Right flash only in the plain slot game without until-winning; in free game
			// they stay dark.
			if (mAutostartUntilWinningFlag == false && Slotgame.currentGameState != Slotgame.GameState.GS_FREEGAME) {
				LeftButton.Flash(ButtonNormalFlashTime);
				RightButton.Flash(ButtonNormalFlashTime);
			}
			break;
		case Slotgame.GameState.GS_COLLECTORBET :
			StartButton.Flash(ButtonChooseRiskGameFlashTime);
			// Here the side buttons use FlashInv while Start uses Flash, all at the same period.
			// States with no case are only unlit and then cached.
			LeftButton.FlashInv(ButtonChooseRiskGameFlashTime);
			RightButton.FlashInv(ButtonChooseRiskGameFlashTime);
			break;
		case Slotgame.GameState.GS_BLACKREDRISK :
			StartButton.Flash(ButtonNormalFlashTime);
			LeftButton.Flash(ButtonBlackRedRiskFlashTime);
			RightButton.FlashInv(ButtonBlackRedRiskFlashTime);
			break;
		case Slotgame.GameState.GS_LADDERRISK :
			StartButton.Flash(ButtonNormalFlashTime);
			LeftButton.Flash(ButtonLadderRiskFlashTime);
			RightButton.Flash(ButtonLadderRiskFlashTime);
			break;
		}
		mActiveButtonsLightedFlag = true;
		mActiveButtonsGameState = Slotgame.currentGameState;
	}
}

void OnDestroy()
{
	// Clearing the statics lets a later instance become the singleton, and keeps static members
	// from reaching destroyed objects.
	msSingleton = null;

	CreditsDigits = null;
	WinningDigits = null;
	StakeDigits = null;
    AutostartButton = null;
    StartButton = null;
    LeftButton = null;
    RightButton = null;
	DandBBackgroundSprite = null;

	// End timed events
	PrirorioTrackerScript.EndTimedEvent("loadingGame");
	PrirorioTrackerScript.EndTimedEvent("loadingGame_" + mGameName);
}

void OnApplicationPause(bool pauseFlag)
{
	// A pause ends the tracker session; resuming starts a new session and logs the loading events
	// again, under the name read in Start.
	if (pauseFlag == true) {
		PrirorioTrackerScript.EndSession();
	} else {
		PrirorioTrackerScript.StartSession();

		PrirorioTrackerScript.LogEvent("loadingGame", "Name", mGameName, true);
		PrirorioTrackerScript.LogEvent("loadingGame_" + mGameName, true);
	}
}

void Update()
{
	// Android Menu or Back button
	if (Input.GetKeyUp(KeyCode.Escape)) {
		// Escape goes through ClickDdmMenuBtn, which opens the menu if needed and then clicks its
		// menu button.
		ClickDdmMenuBtn();
	}

	// Windows Menu button
	if (Input.GetKeyUp(KeyCode.Menu)) {
		// The Menu key toggles the menu; each click helper does nothing when the menu is missing
		// or disabled.
		if (!IsDropDownMenuOpen) {
			ClickDdmOpenBtn();
		} else {
			ClickDdmCloseBtn();
		}
	}
}


} // END_OF_CLASS
















////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////




public class HighscoreButtonScript : MonoBehaviour {

	/// <summary>
	/// Opens the dropdown's highscore view on mouse click; the returned success flag is ignored.
	/// </summary>
	void OnMouseDown() {
		BririvanDandBScript.ClickDdmHighscoreBtn();

	}
}



////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////

} // END_OF_NAMESPACE
