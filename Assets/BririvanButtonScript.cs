/*
 * Drives a two-state button sprite on top of the press handling inherited from
 * BririvanOnButtonScript: frame 0 shows it off and frame 1 shows it on. The state is set directly,
 * flashed by running the frame animation, or shown briefly as a tip. Every public entry first
 * applies a frame offset and then cancels any running tip through StopTipCoR, so a pending tip
 * cannot switch the button off afterwards. The overloads without an offset reuse the offset read
 * from the sprite in Awake, so Awake must run before any of them.
 */
using UnityEngine;
using System.Collections;

public class BririvanButtonScript : BririvanOnButtonScript {
  public BririvanSpriteFrameAniScript FrameAni;
  public float TipTime = 0.2f;
  private bool mTipActiveFlag = false;
  private bool mOnFlag = false;
  private bool mFlashingFlag = false;
  /// <summary>
  /// Offset captured in Awake and restored by every overload that takes no offset.
  /// </summary>
  private int mMemFrameOffset;
  
  public bool IsTipActiveFlag {
    get { return mTipActiveFlag; }
  }
  public bool IsOnFlag {
    get { return mOnFlag; }
  }
  public bool IsFlashingFlag {
    get { return mFlashingFlag; }
  }

  public void OnOff(bool onFlag)
  {
    OnOff(onFlag,mMemFrameOffset);
  }

  public void OnOff(bool onFlag,int frameOffset) {
    FrameAni.DestSpriteScript.FrameOffset = frameOffset;
    StopTipCoR();
    OnOffPrivate(onFlag);
  }
    
  public void Flash(float time) {
    Flash(time,mMemFrameOffset);    
  }

  public void Flash(float time,int frameOffset) {
    FrameAni.DestSpriteScript.FrameOffset = frameOffset;
    StopTipCoR();
    FrameAni.TimePerFrame = time;
    FrameAni.Stop();
    FrameAni.Run(BririvanSpriteFrameAniScript.EnumStartFrame.SF_BEGIN);
    mOnFlag = true;
    mFlashingFlag = true;
  }

  public void FlashInv(float time) {
    FlashInv(time,mMemFrameOffset);
  }
  
  public void FlashInv(float time,int frameOffset) {
    FrameAni.DestSpriteScript.FrameOffset = frameOffset;
    StopTipCoR();
    FrameAni.TimePerFrame = time;
    FrameAni.Stop();
    // Same as Flash, except the animation starts at its end frame instead of its begin frame.
    FrameAni.Run(BririvanSpriteFrameAniScript.EnumStartFrame.SF_END);
    mOnFlag = true;
    mFlashingFlag = true;
  }
  
  public void Tip() {
    Tip(mMemFrameOffset);
  }

  public void Tip(int frameOffset) {
    FrameAni.DestSpriteScript.FrameOffset = frameOffset;
    StopTipCoR();
    StartCoroutine("TipCoR");
  }
  
  protected override void Awake()
  {
    base.Awake();
    mMemFrameOffset = FrameAni.DestSpriteScript.FrameOffset;
  }
  
  IEnumerator TipCoR()
  {
    mTipActiveFlag = true;
    OnOffPrivate(true);
    // Frame 1 is showing, but the on flag is cleared at once, so IsOnFlag stays false during a tip
    // and IsTipActiveFlag reports it instead.
    mOnFlag = false;
    yield return new WaitForSeconds(TipTime);
    OnOffPrivate(false);
    mTipActiveFlag = false;
  }
  
  private void StopTipCoR() {
    if(mTipActiveFlag) {
      StopCoroutine("TipCoR");
      OnOffPrivate(false);
      mTipActiveFlag = false;
    }
  }
  
  public void OnOffPrivate(bool onFlag) {
    FrameAni.Stop();
    // Stopping the animation first keeps it from overwriting the frame chosen here: false selects
    // frame 0 and true selects frame 1.
    FrameAni.DestSpriteScript.FrameNr = onFlag!=true?0:1;
    mFlashingFlag = false;
    mOnFlag = onFlag;
  }

  /// <summary>
  /// Ends a running tip, turning the button off, as the component is disabled.
  /// </summary>
  void OnDisable()
  {
    StopTipCoR();
  }
}
