using UnityEngine;
using System.Collections;

/// <summary>
/// Steps the FrameNr of DestSpriteScript through its frames every TimePerFrame seconds, looping,
/// and sends "OnFrameAni" to OnFrameAni on each step.
/// </summary>
public class BririvanSpriteFrameAniScript : MonoBehaviour {
  public enum EnumStartFrame {
    SF_CURRENT,
    SF_BEGIN,
    SF_END
  };

  public enum EnumFrameAniStatus {
    FRAMEANI_STOPPED,
    FRAMEANI_RUNNING
  };

  public BririvanSpriteScript DestSpriteScript;
  public float TimePerFrame = 0.1f;
  public GameObject OnFrameAni;

  private EnumFrameAniStatus mStatus = EnumFrameAniStatus.FRAMEANI_STOPPED;

  public EnumFrameAniStatus Status {
    get { return mStatus; }
  }

  public void Run() {
    Run(EnumStartFrame.SF_CURRENT);
  }

  public void Run(EnumStartFrame startFrame) {
    Stop(startFrame);
    mStatus = EnumFrameAniStatus.FRAMEANI_RUNNING;
    StartCoroutine("RunCoR");
  }

  public void Stop() {
    Stop(EnumStartFrame.SF_CURRENT);
  }

  /// <summary>
  /// SF_BEGIN leaves the sprite on its first frame, SF_END on its last.
  /// </summary>
  public void Stop(EnumStartFrame startFrame) {
    StopCoroutine("RunCoR");
    mStatus = EnumFrameAniStatus.FRAMEANI_STOPPED;
    if(startFrame == EnumStartFrame.SF_BEGIN) {
      DestSpriteScript.FrameNr = 0;
    } else if(startFrame == EnumStartFrame.SF_END) {
      DestSpriteScript.FrameNr = DestSpriteScript.NrOfFrames - 1;
    }
  }

  IEnumerator RunCoR() {
    while(true) {
      yield return new WaitForSeconds(TimePerFrame);
      DestSpriteScript.IncFrame(true);
      if(OnFrameAni != null) {
        OnFrameAni.SendMessage("OnFrameAni", this);
      }
    }
  }
}
