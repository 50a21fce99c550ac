/*
 * Drives one lamp of the ladder. Init picks the lamp animation (the null-segment one for level 0),
 * scales it by level, stores Width and Height for stacking, and shows either the level digits or
 * the playoff text. OnOff sets a fixed lit or unlit frame. FlashLow and FlashHigh run the frame
 * animation from opposite ends, while FlashCoR keeps the digits or playoff text in step with the
 * lamp frame. OnFrameAni plays the lamp click sounds. The static PlayoffSegment is the segment
 * whose level value is negative.
 */
#region Includes
using UnityEngine;
using System.Collections;

using welrara;
#endregion

namespace welrara
{
public class LadderRiskSegmentScript : MonoBehaviour
{
  #region Inspector Members
  public GameObject Segment;
  public GameObject NullSegment;
  public GameObject Digits;
  
  public GameObject PlayoffText;
  
  #endregion
  
  #region Member Variables
  public bool IsFlashing { get { return mIsFlashing; } }
  
  private BririvanSpriteFrameAniScript mAniScript;
  private BririvanSpriteDigitsScript mDigitsScript;
  
  private BririvanSpriteScript mPlayoffTextSprite;
  
  private float mWidth;
  public float Width { get { return mWidth; } }
  
  private float mHeight;
  public float Height { get { return mHeight; } }
  
  private bool mIsFlashing = false;
  
  private bool mHighSegmentFlag = false;
  
  public static LadderRiskSegmentScript PlayoffSegment;
  #endregion

  #region MonoBehaviour
  #region Awake / Start / (FixedUpate)
  void Awake()
  {
    mAniScript = Segment.GetComponent<BririvanSpriteFrameAniScript>();
    
    mDigitsScript = BririvanSpriteDigitsScript.Find(Digits);
    
    mPlayoffTextSprite = PlayoffText.GetComponent<BririvanSpriteScript>();
  }
  #endregion
  #endregion
  
  #region methods
  public void Init(int level, int levelValue)
  {
	// Registers the playoff segment. CreateLadder initializes segments in level order, so segments
	// below it see PlayoffSegment still null.
	if (levelValue < 0)
		PlayoffSegment = this;

    if (level == 0)
      mAniScript = NullSegment.GetComponent<BririvanSpriteFrameAniScript>();

    mAniScript.GetComponent<Renderer>().enabled = true;
        
    mDigitsScript.Value = levelValue;
    
    Vector3 scale = mAniScript.transform.localScale;
    
    if (level != 0)
    {
      // Lamps below the playoff segment use base 0.48, and lamps from it upward use 0.6. Example:
      // level 5 gives x = 0.605 below and 0.725 above. y copies x but is clamped to 0.6..0.8.
      if (PlayoffSegment == null)
        scale.x = level / 40.0f + 0.48f;
      else
        scale.x = level / 40.0f + 0.6f;
      
      scale.y = scale.x;
      
      if (scale.x < 0.48f)
        scale.x = 0.48f;
      
      if (scale.y < 0.6f)
        scale.y = 0.6f;

      if (scale.y > 0.8f)
        scale.y = 0.8f;
        
      // CreateLadder stacks by this Height: 87% of the scaled sprite height, or 120% at scale 1.5
      // for the level-0 lamp.
      mHeight = mAniScript.DestSpriteScript.Height * scale.y * 0.87f;
    }
    else
    {
      scale = new Vector3(1.5f, 1.5f, 1.0f);
      mHeight = mAniScript.DestSpriteScript.Height * scale.y * 1.2f;
    }
    
    mWidth = mAniScript.DestSpriteScript.Width * scale.x;
    
    mAniScript.transform.localScale = scale;
    
    if (PlayoffSegment != this)
	{
		Vector3 pos = mDigitsScript.transform.localPosition;
		// Places the digits right of centre by half their visible width plus 15. Values under 100
		// sit at y 7, larger ones at y 4.
		pos.x = mDigitsScript.VisibleWidth / 2.0f + 15.0f;
		if (levelValue < 100)
			pos.y = 7.0f;
		else
			pos.y = 4.0f;
		mDigitsScript.transform.localPosition = pos;
	
	  mDigitsScript.ActiveFlag = true;
	  mPlayoffTextSprite.gameObject.active = false;
	}
  else
  {
	  mDigitsScript.ActiveFlag = false;
	  mPlayoffTextSprite.gameObject.active = true;
  }
  }
  
  public void OnOff(bool onFlag)
  {
    // Cancels any flashing first, so the fixed frame set below is not overwritten by FlashCoR.
    mIsFlashing = false;
    
    StopCoroutine("FlashCoR");
    mAniScript.Stop();
  
    if (onFlag)
    {
      // Lit state: playoff text frame 1, lamp frame 2, digit frame offset 10. The unlit branch
      // uses 0 for all three.
      mPlayoffTextSprite.FrameNr = 1;
	  mAniScript.DestSpriteScript.FrameNr = 2;
	  mDigitsScript.SetFrameOffset(10);
    }
    else
    {
      mPlayoffTextSprite.FrameNr = 0;
      mAniScript.DestSpriteScript.FrameNr = 0;
      mDigitsScript.SetFrameOffset(0);
    }
  }
  
  public void FlashLow(float time)
  {
    StopCoroutine("FlashCoR");
    mHighSegmentFlag = false;
    mAniScript.TimePerFrame = time;
    // Starting at the begin frame here and at the end frame in FlashHigh keeps the two paired
    // lamps in opposite phase.
    mAniScript.Stop(BririvanSpriteFrameAniScript.EnumStartFrame.SF_BEGIN);
    StartCoroutine("FlashCoR");
  }
  
  public void FlashHigh(float time)
  {
    StopCoroutine("FlashCoR");
    mHighSegmentFlag = true;
    mAniScript.TimePerFrame = time;
    mAniScript.Stop(BririvanSpriteFrameAniScript.EnumStartFrame.SF_END);
    StartCoroutine("FlashCoR");
  }
  #endregion
  
  #region Coroutines
  
  /// <summary>
  /// Every frame, mirrors the lamp state: any lamp frame above 0 switches the digits, or the
  /// playoff text, to their lit look. It exits once the animation is no longer running.
  /// </summary>
  private IEnumerator FlashCoR()
  {
    mIsFlashing = true;
    mAniScript.Run();
    
    while (true)
    {
      if (mAniScript.DestSpriteScript.FrameNr > 0)
	      {
	          if (PlayoffSegment != this)
	          {
	      	    mDigitsScript.SetFrameOffset(10);
			  }
			  else
			  {
			  	mPlayoffTextSprite.FrameNr = 1;
			  }
      }
      else
      {
          if (PlayoffSegment != this)
          {
	     	  mDigitsScript.SetFrameOffset(0);
	  	  }
	      else
	      {
	      	mPlayoffTextSprite.FrameNr = 0;
	      }
      }
      
      if (mAniScript.Status != BririvanSpriteFrameAniScript.EnumFrameAniStatus.FRAMEANI_RUNNING)
        break;
        
      yield return null;
    }

    mIsFlashing = false;
  }
  
  #endregion

  #region event handling

  /// <summary>
  /// Reaching frame 1 clicks only at slow flash pace (TimePerFrame &gt; 0.1). The sound is picked
  /// by NullSegmentToggleFlag and by whether this is the high or low lamp.
  /// </summary>
  void OnFrameAni(BririvanSpriteFrameAniScript aniScript)
  {
    int ani_frame_nr = 1;
    
    if (aniScript.DestSpriteScript.FrameNr == ani_frame_nr)
    {
      if (aniScript.TimePerFrame > 0.1f)
      {
        if (BririvanLadderRiskScript.NullSegmentToggleFlag)
        {
          if (mHighSegmentFlag)
	        BririvanSoundsScript.Play("LrLamp1");
	    else
	        BririvanSoundsScript.Play("LrLamp01");
	  }
	else
	{
          if (mHighSegmentFlag)
	        BririvanSoundsScript.Play("LrLamp2");
	    else
	        BririvanSoundsScript.Play("LrLamp02");
	  }
      }
    }
  }
  #endregion
  void OnDestroy()
  {
    //Singleton löschen
    if (PlayoffSegment == this)
    {
      PlayoffSegment = null;
    }
  }
}

}
