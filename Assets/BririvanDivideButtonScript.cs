/*
 * Adds an enabled state to the button: disabling switches it off and shows frame 2, enabling shows
 * frame 0, and every instance starts enabled after Awake.
 */
using UnityEngine;

public class BririvanDivideButtonScript : BririvanButtonScript {
  private bool mEnabledFlag = false;
  
  public bool IsEnabledFlag {
    get { return mEnabledFlag; }
  }
  
  public void Enable(bool enableFlag)
  {
    OnOff(false);
    FrameAni.DestSpriteScript.FrameNr = enableFlag!=true?2:0;
    mEnabledFlag = enableFlag;
  }
  
  protected override void Awake()
  {
    base.Awake();
    Enable(true);
  }
}
