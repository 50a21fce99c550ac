/*
 * Runs one black/red gamble round on screen. Awake points the main camera's culling mask and the
 * button-message receiver at this object, keeping the old values, and builds a black margin
 * sprite; Start then launches MainCoR. MainCoR fades in and deals the cards, then loops: it polls
 * mPressedButton, which OnButton sets, turns the press into a state-machine command, dispatches it
 * and shows the result, running PeakAniCoR when the peak is reached. Once the player collects or
 * the state machine leaves the gamble state, it fades out, restores the saved mask and receiver,
 * and deactivates its GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace welrara {
	/// <summary>
	/// A BlackRedRisk State of Slotgame.
	/// </summary>
	public class BririvanBlackRedRiskScript : MonoBehaviour {

		/// <summary>
		/// Button that is to be pressed to divide winnings
		/// </summary>
		public GameObject DivideButton;
		
		/// <summary>
		/// Peak
		/// </summary>
		public GameObject PeakDigits;
		
		/// <summary>
		/// Win
		/// </summary>
		public GameObject WinDigits;
		
		/// <summary>
		/// Stake
		/// </summary>
		public GameObject StakeDigits;
		
		/// <summary>
		/// Ani-Peak
		/// </summary>
		public GameObject AniPeak;
		
		/// <summary>
		/// Ani-Logo
		/// </summary>
		public GameObject AniLogo;
	
		/// <summary>
		/// Cards
		/// </summary>
		public GameObject Cards;
		/// <summary>
		/// Local x and y given to the Cards object in Awake; z is always set to -5.
		/// </summary>
		public Vector2 CardsPosition;
		
		/// <summary>
		/// Awake throws if another instance is registered; OnDestroy clears this only when it
		/// points at this object.
		/// </summary>
		private static BririvanBlackRedRiskScript msSingleton;
		/// <summary>
		/// This and the next field hold values saved in Awake and put back at the end of MainCoR.
		/// </summary>
		private int mMemCullingMask;
		private GameObject mMemButtonMsgReceivingObject;
		
		private CardsScript mCardsScript;
		
		private Texture2D mLeftMarginTex;
		private Material mLeftMarginMat;
		private BririvanSpriteScript mLeftMarginSprite;
		private GameObject mLeftMargin;
		
		private BririvanDivideButtonScript mDivideButtonScript;
		
		private BririvanSpriteDigitsScript mPeakDigits;
		private BririvanSpriteDigitsScript mWinDigits;
		private BririvanSpriteDigitsScript mStakeDigits;
		
		private BririvanSpriteFrameAniScript mAniPeak;
		private BririvanSpriteFrameAniScript mAniLogo;
		
		/// <summary>
		/// Written by OnButton and read and reset by MainCoR and PeakAniCoR; NONE means no counted
		/// press since the last reset.
		/// </summary>
		private EnumPressedButtons mPressedButton;
		
		private enum EnumPressedButtons {
			NONE,
			START,
			LEFT,
			RIGHT,
			DIVIDE,
			SCREEN
		};
		
		void Awake() {
			if(msSingleton != null) {
				if(msSingleton != this) {
					throw new UnityException("BlackRedRiskScript is a Singleton");
				}
			} else {
				msSingleton = this;
			}
			
			mMemCullingMask = Camera.main.cullingMask;
			// Shows only the Default layer, this object's own layer and Displays&Buttons; the sum
			// works as a bit mask only if the three layer bits are distinct.
			Camera.main.cullingMask = BririvanLayerManagerScript.GetLayerValue("Default") + (1 << gameObject.layer) + BririvanLayerManagerScript.GetLayerValue("Displays&Buttons");
			
			mMemButtonMsgReceivingObject = BririvanDandBScript.ButtonMsgReceivingObject;
			// Routes button messages to this object so OnButton receives them.
			BririvanDandBScript.ButtonMsgReceivingObject = gameObject;
			
			mDivideButtonScript = DivideButton.GetComponent<BririvanDivideButtonScript>();
			
			mPeakDigits = BririvanSpriteDigitsScript.Find(PeakDigits);
			mWinDigits = BririvanSpriteDigitsScript.Find(WinDigits);
			mStakeDigits = BririvanSpriteDigitsScript.Find(StakeDigits);
			
			mAniLogo = AniLogo.GetComponent<BririvanSpriteFrameAniScript>();
			mAniPeak = AniPeak.GetComponent<BririvanSpriteFrameAniScript>();
			
			mCardsScript = Cards.GetComponent<CardsScript>();
			mCardsScript.transform.localPosition = new Vector3(CardsPosition.x, CardsPosition.y, -5);

			CreateLeftMargin();
		}
		
		void Start() {
			BririvanDandBScript.UnlightButtons();
			
			StartCoroutine("MainCoR");
		}
		
		/// <summary>
		/// Builds a 64x64 opaque black texture, which tiles because of Repeat wrapping, and shows
		/// it on a sprite 100 wide and 470 high whose top-right corner sits at (-402, 300).
		/// </summary>
		private void CreateLeftMargin() {
			// create background
			mLeftMarginTex = new Texture2D(64, 64, TextureFormat.RGB24, false);
			mLeftMarginTex.wrapMode = TextureWrapMode.Repeat;
			var pixels = new Color[ 64 * 64 ];
			for( int i = 0; i < 64 * 64; i++ ) {
				pixels[i] = new Color( 0, 0, 0, 1 );
			}
			mLeftMarginTex.SetPixels(pixels);
			mLeftMarginTex.Apply();

			mLeftMarginMat = new Material(Shader.Find("Transparent/Diffuse"));
			mLeftMarginMat.mainTexture = mLeftMarginTex;
			
			mLeftMargin = new GameObject("LeftMargin");
			mLeftMargin.transform.parent = transform;
			mLeftMargin.transform.localPosition = new Vector3(-402, 300, -90);
			mLeftMargin.layer = gameObject.layer;
					
			mLeftMarginSprite = mLeftMargin.AddComponent<BririvanSpriteScript>();
			mLeftMarginSprite.GetComponent<Renderer>().material = mLeftMarginMat;
			mLeftMarginSprite.TexWidth = 100;
			mLeftMarginSprite.TexHeight = 470;
			mLeftMarginSprite.PixelPerfectFlag = false;
			mLeftMarginSprite.Origin = BririvanSpriteScript.Origins.ORIGIN_TOPRIGHT;
		}
		
		private IEnumerator MainCoR() {
			BririvanSoundsScript.Play("BrRgLoop", true);
			
			BlackRedResult br_result = Slotgame.blackRedRiskGame.currentResult;
			mPeakDigits.Value = BlackRedRiskGame.PEAK_SUM;
			mWinDigits.Value = br_result.nextWinSum;
			mStakeDigits.Value = Slotgame.creditMeter.Winning;
			
			// The divide button is enabled only while the state machine offers a SOFTKEY command;
			// the same check runs again before each input wait.
			if(Slotgame.stateMachine.GetCommandByButton(Command.Button.SOFTKEY) != null) {
				mDivideButtonScript.Enable(true);
			} else {
				mDivideButtonScript.Enable(false);
			}

			BririvanCrossFadeScript.FadeIn();
			while(BririvanCrossFadeScript.IsFadingFlag) {
				yield return null;
			}
 			mCardsScript.ShowCards();
			while(mCardsScript.IsShowingCards) {
				yield return null;
			}
			
			Command cmd = null;
			bool collected_flag = false;
			// Each pass handles one press; the loop ends once a collect was chosen or the state is
			// no longer PLAYING_BLACKREDRISK after a dispatch.
			while(!collected_flag && Slotgame.stateMachine.currentState.type == State.Type.PLAYING_BLACKREDRISK) {
				BririvanDandBScript.LightActiveButtons();
				// Waits until the divide button's tip, started by Tip() on a divide press, is no
				// longer active.
				while(mDivideButtonScript.IsTipActiveFlag) {
					yield return null;
				}
				
				if(Slotgame.stateMachine.GetCommandByButton(Command.Button.SOFTKEY) != null) {
					mDivideButtonScript.Enable(true);
				} else {
					mDivideButtonScript.Enable(false);
				}
				
				// Repeats while the chosen command is null, for example LEFT pressed when no LEFT
				// command is offered; the press is cleared and the wait starts over.
				do {
					cmd = null;
					mPressedButton = EnumPressedButtons.NONE;
					// Waits up to 300 steps of 0.1 s, about 30 seconds. A SCREEN press does not
					// end the wait, so a timeout with NONE or SCREEN becomes a collect.
					for(int count = 0; count < 300; count++) {
						if(mPressedButton == EnumPressedButtons.NONE || mPressedButton == EnumPressedButtons.SCREEN) {
							yield return new WaitForSeconds(0.1f);
						}
						else {
							break;
						}
					}
					
					switch(mPressedButton) {
					case EnumPressedButtons.START:
						cmd = Slotgame.stateMachine.GetCommandByType(Command.Type.COLLECT);
						collected_flag = true;
						break;
					case EnumPressedButtons.LEFT:
						cmd = Slotgame.stateMachine.GetCommandByButton(Command.Button.LEFT);
						break;
					case EnumPressedButtons.RIGHT:
						cmd = Slotgame.stateMachine.GetCommandByButton(Command.Button.RIGHT);
						break;
					case EnumPressedButtons.DIVIDE:
						mDivideButtonScript.Tip();
						cmd = Slotgame.stateMachine.GetCommandByButton(Command.Button.SOFTKEY);
						BririvanSoundsScript.Play("BrRgDivide");
						break;
					case EnumPressedButtons.NONE:
						cmd = Slotgame.stateMachine.GetCommandByType(Command.Type.COLLECT);
						collected_flag = true;
						break;
					case EnumPressedButtons.SCREEN:
						cmd = Slotgame.stateMachine.GetCommandByType(Command.Type.COLLECT);
						collected_flag = true;
						break;
					}
					
				} while(cmd == null);
					
				BririvanDandBScript.UnlightButtons();
				// Dispatch comes before currentResult is read again below, so the shown values
				// come from the result after this command.
				Slotgame.DispatchCommand(cmd);
					
				mPressedButton = EnumPressedButtons.NONE;
				if(!collected_flag) {
					br_result = Slotgame.blackRedRiskGame.currentResult;
						
					mCardsScript.ShowResult();
					BririvanDandBScript.WinningDigits.Value = br_result.winSum;
					// On PEAK the win and stake digits are left unchanged and the peak animation
					// runs to its end first.
					if(br_result.blackRedState == BlackRedResult.BlackRedState.PEAK) {
						yield return StartCoroutine("PeakAniCoR");
					} else {
						mWinDigits.Value = br_result.nextWinSum;
						mStakeDigits.Value = br_result.nextStake;
					}
				}
					
				while(mCardsScript.IsShowingResult) {
					yield return null;
				}
			}

			br_result = Slotgame.blackRedRiskGame.currentResult;
			// On PEAK, PeakAniCoR has already stopped the loop sound, so the end jingle plays only
			// for other states.
			if(br_result.blackRedState != BlackRedResult.BlackRedState.PEAK) {
				BririvanSoundsScript.Stop("BrRgLoop");
				BririvanSoundsScript.Play("BrRgLoopEnd");
			}
			
			BririvanDandBScript.UnlightButtons();
			
			// Leaves the last result visible for one second before fading, but only when the round
			// ended without collecting.
			if(!collected_flag) {
				yield return new WaitForSeconds(1.0f);
			}
			
			BririvanCrossFadeScript.FadeOut();
			while(BririvanCrossFadeScript.IsFadingFlag) {
				yield return null;
			}
			
			Camera.main.cullingMask = mMemCullingMask;
			BririvanDandBScript.ButtonMsgReceivingObject = mMemButtonMsgReceivingObject;
			gameObject.active = false;
		} // MainCoR()
		
		/// <summary>
		/// Stops the loop sound, plays the peak sound and starts SubPeakAniCoR. It waits until the
		/// sound ends or a screen press stops it, then stops SubPeakAniCoR, so if the wait ends
		/// within 6.5 s the logo animation never starts.
		/// </summary>
		private IEnumerator PeakAniCoR() {
			mPressedButton = EnumPressedButtons.NONE;
			
			BririvanSoundsScript.Stop("BrRgLoop");
			BririvanSoundsScript.Play("BrRgPeakWin");
			mDivideButtonScript.Enable(false);
			
			StartCoroutine("SubPeakAniCoR");
			
			while(BririvanSoundsScript.IsPlaying("BrRgPeakWin")) {
				if(mPressedButton == EnumPressedButtons.SCREEN) {
					BririvanSoundsScript.Stop("BrRgPeakWin", 0.5f);
					break;
				}
				yield return null;
			}
			
			StopCoroutine("SubPeakAniCoR");
		}
		
		private IEnumerator SubPeakAniCoR() {
			mAniPeak.GetComponent<Renderer>().enabled = true;
			mPeakDigits.SetFrameOffset(0);
			mAniPeak.Run();
			yield return new WaitForSeconds(6.5f);
			mAniLogo.GetComponent<Renderer>().enabled = true;
			mAniLogo.Run();
		}
		
		/// <summary>
		/// Counts only presses, and only of the five known names; Divide is ignored while the
		/// divide button is disabled. A later press overwrites an earlier one that has not been
		/// read yet.
		/// </summary>
		private void OnButton(BririvanOnButtonScript button) {
			if(button.ButtonPressedFlag) {
				switch(button.ButtonName) {
				case "Start":
					mPressedButton = EnumPressedButtons.START;
					break;
				case "Left":
					mPressedButton = EnumPressedButtons.LEFT;
					break;
				case "Right":
					mPressedButton = EnumPressedButtons.RIGHT;
					break;
				case "Divide":
					if(mDivideButtonScript.IsEnabledFlag) {
						mPressedButton = EnumPressedButtons.DIVIDE;
					}
					break;
				case "Screen":
					mPressedButton = EnumPressedButtons.SCREEN;
					break;
				}
			}
		}
		
		/// <summary>
		/// The material and texture were created at runtime in CreateLeftMargin, so they are
		/// destroyed here together with this object.
		/// </summary>
		private void OnDestroy() {
			Destroy(mLeftMarginMat);
			Destroy(mLeftMarginTex);
			
			if(msSingleton == this) {
				msSingleton = null;
			}
		}
	} // class BririvanBlackRedRiskScript
} // namespace welrara
