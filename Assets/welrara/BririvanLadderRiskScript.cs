/*
 * Runs the ladder risk gamble screen. Awake takes over button messages from BririvanDandBScript,
 * builds two translucent background sprites and stacks one segment per row of
 * LadderRiskGame.LEVELS. MainCoR then loops: it reads Slotgame's current LadderResult, shows the
 * total win, plays a progress sound, restarts SetLadderCoR to scroll and light the ladder, and
 * waits for the scroll. It then turns the press that OnButton stored in mPressedButton into a
 * state machine command and dispatches it. The loop ends on collect or when the state leaves
 * PLAYING_LADDERRISK. At the end it restores the earlier button receiver and deactivates its own
 * GameObject.
 */
#region Includes
using System;
using System.Collections;
using UnityEngine;

using welrara;

#endregion

namespace welrara
{

public class BririvanLadderRiskScript : MonoBehaviour
{
  #region Inspector Members
  public GameObject LadderRiskSegment;
  public GameObject LadderRiskFireworks;
  public GameObject DivideButton;
  #endregion
  
  #region Properties and Member Variables
	/// <summary>
	/// Set by SetLadderCoR when the lower of the two alternating levels is level 0. Segments read
	/// it in OnFrameAni to choose between the "LrLamp1/01" and "LrLamp2/02" sound pairs. It is
	/// static so segments can read it without holding a reference.
	/// </summary>
	public static bool NullSegmentToggleFlag;
	
  #region Singleton
  /// <summary>
  /// Awake registers the first instance and throws if a different instance wakes while one is
  /// registered. OnDestroy clears it.
  /// </summary>
  private static BririvanLadderRiskScript msSingleton = null;
  #endregion

  /// <summary>
  /// The receiver that was active before Awake redirected button messages here. The end of MainCoR
  /// writes it back.
  /// </summary>
  private GameObject mMemButtonMsgReceivingObject;
  
  private Material mBackgroundMat;
  private BririvanSpriteScript mBackgroundSprite;
  private GameObject mBackground;
  
  private Texture2D mBackgroundTex2;
  private Material mBackgroundMat2;
  private BririvanSpriteScript mBackgroundSprite2;
  private GameObject mBackground2;
  
  private BririvanTransformAnimationScript mTransAni;
  
  private GameObject mLadder;
  
  #region Game Parameters / Internal Parameters
  /// <summary>
  /// Passed to the ladder's BririvanTransformAnimationScript as LinearVelocity for every scroll.
  /// </summary>
  private float Velocity = 2000.0f;
  /// <summary>
  /// 5/16 = 0.3125 s per flash frame, used while a current level is lit. OnFrameAni only plays lamp
  /// sounds when TimePerFrame &gt; 0.1, so this pace clicks. FastToggleTime (exactly 0.1, used when
  /// currentLevel &lt; 0) flashes silently.
  /// </summary>
  private float ToggleTime = 5.0f / 16f;
  private float FastToggleTime = 0.1f;
  /// <summary>
  /// Seconds each lamp stays lit as the playoff running light steps up the ladder.
  /// </summary>
  private float MovingLightTime = 0.03f;
  #endregion
  
  /// <summary>
  /// SCREEN does not count as a choice in the input wait. It only cuts the peak fireworks short.
  /// </summary>
  private enum EnumPressedButtons
  {
    NONE,
    START,
    LEFT,
    RIGHT,
    DIVIDE,
    SCREEN
  }
  
  private BririvanDivideButtonScript mDivideButtonScript = null;
  
  private EnumPressedButtons mPressedButton = EnumPressedButtons.NONE;
  
  /// <summary>
  /// The index equals the level number, because CreateLadder adds segments in LEVELS row order.
  /// SetLadderCoR indexes this list directly with currentLevel and the alternating levels.
  /// </summary>
  private System.Collections.Generic.List<LadderRiskSegmentScript> LrsList = new System.Collections.Generic.List<LadderRiskSegmentScript>();

  #endregion
  
  #region Awake / Start / (FixedUpdate)
  void Awake()
  {
    //Singleton zuweisen
    if (msSingleton != null)
    {
      if (msSingleton != this)
      {
        throw new UnityException("LadderRiskScript is a Singleton");
      }
    }
    else
    {
      msSingleton = this;
    }

		// The previous receiver must be saved before the overwrite so it can be restored. From
		// here on, OnButton on this object receives the button messages.
		mMemButtonMsgReceivingObject = BririvanDandBScript.ButtonMsgReceivingObject;
		BririvanDandBScript.ButtonMsgReceivingObject = base.gameObject;
		
		mDivideButtonScript = DivideButton.GetComponent<BririvanDivideButtonScript>();

    CreateBackground();

    CreateLadder();
  }

  // Use this for initialization
  void Start()
  {
		StartCoroutine("MainCoR");
  }

  #endregion

  #region Coroutines
  
  private IEnumerator MainCoR()
  {
  	BririvanSoundsScript.Play ("LrLoop", true);
  
    Command cmd = null;
    LadderResult lr = null;
    bool collected_flag = false;
    do
    {
      // Re-read at the top of each pass, so every pass shows the result that follows the command
      // dispatched in the previous pass.
      lr = Slotgame.ladderRiskGame.currentResult;
      
      BririvanDandBScript.WinningDigits.Value = lr.GetTotalWin();
      
      // Progress kinds with no case here, such as FALLEN_TO_ZERO, play no sound. FALLEN_TO_ZERO
      // gets its sound after the loop.
      switch (lr.progress)
      {
        case LadderResult.ProgressType.RAISED_TO_DOUBLE:
        case LadderResult.ProgressType.RAISED:
          BririvanSoundsScript.Play("LrPositiv");
          break;
        case LadderResult.ProgressType.FALLEN:
          BririvanSoundsScript.Play("LrNeg");
          break;
        case LadderResult.ProgressType.INIT_FALLEN:
        case LadderResult.ProgressType.INIT_RAISED:
        	BririvanSoundsScript.Play("LrPositiv");
        	break;
        case LadderResult.ProgressType.FALLEN_BY_DIVIDE:
        	BririvanSoundsScript.Play ("LrDivide");
        	break;
      }
      
      BririvanDandBScript.UnlightButtons();

      // Holds the flow while the divide button's tip from the previous DIVIDE press is still
      // active, before the button is disabled for the scroll.
      while (mDivideButtonScript.IsTipActiveFlag)
        yield return null;
      
      mDivideButtonScript.Enable(false);

      // SetLadderCoR never ends in the playoff state. Stopping the old instance first keeps two
      // running lights from fighting over the same segments.
      StopCoroutine("SetLadderCoR");
      StartCoroutine("SetLadderCoR");
      
      while (mTransAni.IsMovingFlag) yield return null;
      
      // Divide is only offered when the state machine currently has a SOFTKEY command.
      if (Slotgame.stateMachine.GetCommandByButton(Command.Button.SOFTKEY) != null)
        mDivideButtonScript.Enable(true);
      else
        mDivideButtonScript.Enable(false);
      
      // At the peak, the fireworks run to the end and no buttons are lit.
      if (lr.ladderState == LadderResult.LadderState.PEAK)
        yield return StartCoroutine("FireworksCoR");
      else
      {
        BririvanDandBScript.LightActiveButtons();
      }

      // In any other state, the outer loop exits through break with collected_flag still false.
      if (Slotgame.stateMachine.currentState.type == State.Type.PLAYING_LADDERRISK)
      {
        do
        {
          cmd = null;
          // Clearing the press here drops any press made during the scroll or the fireworks. Only
          // presses made while waiting count.
          mPressedButton = EnumPressedButtons.NONE;
          
          // Playoff needs no input: after 1.8 s the LEFT command is taken automatically.
          if (lr.ladderState == LadderResult.LadderState.PLAYOFF)
          {
            BririvanDandBScript.UnlightButtons();
            BririvanSoundsScript.Play("LrAusspielung");
            yield return new WaitForSeconds(1.8f);
            cmd = Slotgame.stateMachine.GetCommandByButton(Command.Button.LEFT);
          }
          else
          {
            // Waits up to 300 × 0.1 s = 30 s. If nothing but SCREEN was pressed by then, the
            // default case collects.
            for (int count = 0; count < 300; ++count)
            {
              if (mPressedButton == EnumPressedButtons.NONE || 
                  mPressedButton == EnumPressedButtons.SCREEN)
              yield return new WaitForSeconds(0.1f);
              else
              break;
            }
            
        	  switch (mPressedButton)
        	  {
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
				// Triggers the divide button's tip. The IsTipActiveFlag wait at the top of the
				// next pass holds the flow until it finishes.
				mDivideButtonScript.Tip();           
        	      cmd = Slotgame.stateMachine.GetCommandByButton(Command.Button.SOFTKEY);
        	      break;
        	    default:
        	      cmd = Slotgame.stateMachine.GetCommandByType(Command.Type.COLLECT);
        	      collected_flag = true;
        	      break;
        	  }
          }
        }
        while (cmd == null);
        
        // If a pressed button had no command (cmd null), the inner loop has already repeated and
        // waited again. Example: RIGHT pressed when the state machine offers no RIGHT command.
        Slotgame.DispatchCommand(cmd);
        
        mPressedButton = EnumPressedButtons.NONE;
      }
      else
      {
        break;
      }
    }
    while (!collected_flag);
    
    // Lamps are cleared only on collect. When the state changes instead, they stay as SetLadderCoR
    // left them for the final display.
    if (collected_flag)
    {
			AllSegmentsOff();
		}

  	BririvanSoundsScript.Stop ("LrLoop");	
    
    // A fall to zero sounds the loss. A peak already had its own "LrPeakWin" sound, so only other
    // endings play "LrWon".
    if (lr.progress == LadderResult.ProgressType.FALLEN_TO_ZERO)
    {
      BririvanSoundsScript.Play("LrLost");
    }
    else if (lr.ladderState != LadderResult.LadderState.PEAK)
    {
      BririvanSoundsScript.Play("LrWon");
    }
    
    BririvanDandBScript.UnlightButtons();
    
    yield return new WaitForSeconds(1.0f);
    
    BririvanDandBScript.ButtonMsgReceivingObject = mMemButtonMsgReceivingObject;

    // Deactivating the GameObject also stops this object's coroutines. This ends any endless
    // playoff light or peak flashing.
    this.gameObject.active = false;
  }

  #endregion

  #region Update / Init
  
  /// <summary>
  /// Builds two sprites under this transform. The first is a flat black quad at 60% alpha, 1200×480
  /// at y 60. The second is a 1200×120 strip at y -240, z -30, textured with a vertical alpha
  /// gradient.
  /// </summary>
  private void CreateBackground()
  {
    mBackgroundMat = new Material(Shader.Find("Transparent/Diffuse"));
    mBackgroundMat.color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
    
    mBackground = new GameObject("LadderRiskBackground");
    mBackground.transform.parent = this.transform;
    mBackground.transform.localPosition = new Vector3(0, 60, 0.0f);
    mBackground.layer = this.gameObject.layer;
    
    mBackgroundSprite = mBackground.AddComponent<BririvanSpriteScript>();
    mBackgroundSprite.GetComponent<Renderer>().material = mBackgroundMat;
    mBackgroundSprite.TexWidth = 1200;
    mBackgroundSprite.TexHeight = 480;
    mBackgroundSprite.PixelPerfectFlag = false;
    
		mBackgroundTex2 = new Texture2D(128, 128, TextureFormat.ARGB32, false);
		mBackgroundTex2.wrapMode = TextureWrapMode.Clamp;

		int texWidth = 128;
		int texHeigth = 128;
		
		Color[] colors2 = new Color[texWidth * texHeigth];
		for (int y = 0; y < texHeigth; ++y)
		{
			for (int x = 0; x < texWidth; ++x)
			{
				// ARGB32
				Color color = new Color(0.0f, 0.0f, 0.0f, 0.6f + ((texHeigth - 1 - y) * 2 / (float)(texHeigth - 1)));
				
				colors2[y * texWidth + x] = color;
			}
		}

		mBackgroundTex2.SetPixels(colors2);
		// Apply uploads the SetPixels data to the GPU. Without it, the texture would not show the
		// gradient.
		mBackgroundTex2.Apply();
		
		mBackgroundMat2 = new Material(Shader.Find("Transparent/Diffuse"));
		mBackgroundMat2.mainTexture = mBackgroundTex2;

    mBackground2 = new GameObject("LadderRiskBackground2");
    mBackground2.transform.parent = this.transform;
    mBackground2.transform.localPosition = new Vector3(0, -240, -30.0f);
    mBackground2.layer = this.gameObject.layer;
    
    mBackgroundSprite2 = mBackground2.AddComponent<BririvanSpriteScript>();
    mBackgroundSprite2.GetComponent<Renderer>().material = mBackgroundMat2;
    mBackgroundSprite2.TexWidth = 1200;
    mBackgroundSprite2.TexHeight = 120;
    mBackgroundSprite2.PixelPerfectFlag = false;
  }

  /// <summary>
  /// Stacks segments bottom to top, each centred at the running height plus half its own height.
  /// Example: heights 40 and 60 give centres at 20 and 70. The ladder starts at local y 1000 with y
  /// scale 0.75, and the first SetLadderCoR scrolls it into view.
  /// </summary>
  private void CreateLadder()
  {
    mLadder = new GameObject("Ladder");
    mLadder.transform.parent = this.transform;
    mTransAni = mLadder.AddComponent<BririvanTransformAnimationScript>();
    mTransAni.LinearVelocity = Velocity;
    mTransAni.UseLocalPositionFlag = true;
    
    float oldLevelHeight = 0.0f;
    
		for (int count = 0; count < LadderRiskGame.LEVELS.GetLength(0); ++count)
		{
		  GameObject lrs = GameObject.Instantiate(LadderRiskSegment);
		  
		  LadderRiskSegmentScript lrsScript = lrs.GetComponent<LadderRiskSegmentScript>();
		  
		  // Init computes Height, so it must run before the segment is positioned. Row column 0 is
		  // the level value, and a negative value marks the playoff segment.
		  lrsScript.Init(count, LadderRiskGame.LEVELS[count, 0]);
		  
      lrs.transform.parent = mLadder.transform;
      
      oldLevelHeight += lrsScript.Height / 2;
      
      lrs.transform.localPosition = new Vector3(0.0f, oldLevelHeight, 0.0f);
      oldLevelHeight += lrsScript.Height / 2;
      
      LrsList.Add(lrsScript);
		}

    mLadder.transform.localPosition = new Vector3(0, 1000, -10);
    mLadder.transform.localScale = new Vector3(1.0f, 0.75f, 1.0f);
  }

  #endregion
  
  #region More Coroutines
  
  /// <summary>
  /// Scrolls the ladder so the midpoint of the target segments sits in view, then lights or flashes
  /// them. In the playoff state, it runs a running light forever.
  /// </summary>
  private IEnumerator SetLadderCoR()
  {
    AllSegmentsOff();
  	NullSegmentToggleFlag = false;
    
    LadderResult lr = Slotgame.ladderRiskGame.currentResult;
    if (lr.ladderState != LadderResult.LadderState.PEAK)
    {
      LadderRiskSegmentScript lrs_min;
      LadderRiskSegmentScript lrs_max;
      
      if (lr.ladderState != LadderResult.LadderState.PLAYOFF)
      {
        if (lr.alternatingLowerLevel >= 0 && lr.alternatingHigherLevel >= 0)
        {
          lrs_min = LrsList[lr.alternatingLowerLevel];
          lrs_max = LrsList[lr.alternatingHigherLevel];
        }
        else
        {
          lrs_min = LrsList[lr.currentLevel];
          lrs_max = LrsList[lr.currentLevel];
        }
      }
      else
      {
        // Playoff frames the span from the playoff segment up to the top segment.
        lrs_min = LadderRiskSegmentScript.PlayoffSegment;
        lrs_max = LrsList[LrsList.Count - 1];
      }

			Vector3 pos_max = lrs_max.transform.position;
			
			// Subtracting the bottom segment's world y makes the target independent of the
			// ladder's current scroll. Example: bottom at 1000 and targets at 1300 and 1400 give
			// (1350 − 1000) − 20 = 330, so the ladder moves to y −330.
			float y_pos = (pos_max.y + lrs_min.transform.position.y) / 2.0f - LrsList[0].transform.position.y - 20.0f;
			
      mTransAni.MoveTo = new Vector3(0.0f, -y_pos, mLadder.transform.localPosition.z);
    }
    
    if (lr.ladderState != LadderResult.LadderState.PLAYOFF)
    {
      if (lr.currentLevel >= 0)
      {
        LrsList[lr.currentLevel].OnOff(true);
      }
        
      if (lr.alternatingLowerLevel >= 0 && lr.alternatingHigherLevel >= 0)
      {
        if (lr.alternatingLowerLevel >= 0)
        {
          // The lower lamp starts at its animation's first frame and the higher at its last, so
          // the pair blinks alternately.
          LrsList[lr.alternatingLowerLevel].FlashLow((lr.currentLevel < 0) ? FastToggleTime : ToggleTime);
          LrsList[lr.alternatingHigherLevel].FlashHigh((lr.currentLevel < 0) ? FastToggleTime : ToggleTime);
          
          NullSegmentToggleFlag = (lr.alternatingLowerLevel == 0);
        }
      }
      else
      {
        // With no alternating pair, only the current level lamp stays on and the coroutine ends.
        yield break;
      }
    }
    else
    {
      LadderRiskSegmentScript.PlayoffSegment.OnOff(true);
      
      // Endless loop: only the StopCoroutine in MainCoR or deactivation ends it. The playoff
      // segment stays lit while the lamps above it light one at a time, bottom to top.
      while (true)
      {
        for (int count = LrsList.IndexOf(LadderRiskSegmentScript.PlayoffSegment) + 1; count < LrsList.Count; ++count)
        {
          LadderRiskSegmentScript lrs = LrsList[count];
          lrs.OnOff(true);
          yield return new WaitForSeconds(MovingLightTime);
          lrs.OnOff(false);
        }
      }
    }
  }
  
  /// <summary>
  /// Spawns a firework clone every 0.1–0.5 s for as long as "LrPeakWin" plays. A SCREEN press stops
  /// the sound and the loop. Peak flashing keeps running until the object is deactivated.
  /// </summary>
  private IEnumerator FireworksCoR()
  {
    mPressedButton = EnumPressedButtons.NONE;
    
    BririvanSoundsScript.Stop("LrLoop");
    BririvanSoundsScript.Play("LrPeakWin");
    
    StartCoroutine("PeakFlashingCoR");
    
    while (BririvanSoundsScript.IsPlaying("LrPeakWin"))
    {
      if (mPressedButton == EnumPressedButtons.SCREEN)
      {
        BririvanSoundsScript.Stop("LrPeakWin");
        break;
      }
      
      GameObject clone = GameObject.Instantiate(LadderRiskFireworks);
      clone.transform.parent = this.transform;
      // The int overloads of Random.Range exclude the upper bound, so x is in −150..149 and the
      // height offset in 150..249. Subtracting this transform's local y makes that height relative
      // to its parent's origin.
      clone.transform.localPosition = new Vector3(UnityEngine.Random.Range(-150, 150), -(this.transform.localPosition.y) + UnityEngine.Random.Range(150, 250), -20);
      
      yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.5f));
    }
  }
  
  /// <summary>
  /// After a 6.5 s delay, blinks the top segment with 0.08 s on and 0.08 s off, a 0.16 s period,
  /// until stopped from outside.
  /// </summary>
  private IEnumerator PeakFlashingCoR()
  {
    LadderRiskSegmentScript peak_seg = LrsList[LrsList.Count - 1];
    yield return new WaitForSeconds(6.5f);
    
    while (true)
    {
		peak_seg.OnOff(true);
      yield return new WaitForSeconds(0.08f);
		peak_seg.OnOff(false);
      yield return new WaitForSeconds(0.08f);
    }
  }
  
  #endregion
  
  #region Methods
  
  void AllSegmentsOff()
	{
	  foreach (LadderRiskSegmentScript lrs in LrsList)
			lrs.OnOff(false);
	}
  
  #endregion
  
  #region Button Reaction
  /// <summary>
  /// Only presses are handled, not releases. The latest press overwrites the previous one. Divide
  /// is ignored while the button is disabled, and unknown names are ignored.
  /// </summary>
  private void OnButton(BririvanOnButtonScript button)
  {
    if (button.ButtonPressedFlag)    
    {
      switch (button.ButtonName)
      {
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
          if (mDivideButtonScript.IsEnabledFlag)
            mPressedButton = EnumPressedButtons.DIVIDE;
          break;
        case "Screen":
          mPressedButton = EnumPressedButtons.SCREEN;
          break;
        default:
          break;
      }
    }
  }
  #endregion

  #region Cleanup
  void OnDestroy()
  {
  	// These were created with new in CreateBackground. Unity does not free them together with the
  	// GameObject.
  	Destroy(mBackgroundMat);
  	Destroy(mBackgroundMat2);
  	Destroy(mBackgroundTex2);
  
    //Singleton löschen
    if (msSingleton == this)
    {
      msSingleton = null;
    }
  }
  #endregion
}

}
