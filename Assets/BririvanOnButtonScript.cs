/*
 * Turns mouse events on a collider into button state flags and reports each change by sending an
 * OnButton message, carrying this script, to every object in OnButtonObj, or to the button itself
 * when the list is empty. A press, a release and an optional hold after ButtonHeldTime each notify
 * the targets, which tell these apart by reading ButtonPressedFlag, ButtonHeldFlag and
 * ButtonExitFlag. As a slide button it follows the pointer along the path to SlideEnd and sets
 * SlideButtonOnFlag when dragged to the end. All instances sit in a static list, so LockAll can
 * block input everywhere, optionally until the app resumes from pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class BririvanOnButtonScript : MonoBehaviour {

  public List<GameObject> OnButtonObj;
  public string ButtonName;
  public Object UserObject;
  public float ButtonHeldTime;
  public bool EnableSlideButtonFlag = false;
  public GameObject SlideEffectObject;
  
  public bool EnableOnButtonForwardingFlag = false;
  
  public bool ButtonPressedFlag;
  public bool ButtonHeldFlag;
  public bool ButtonExitFlag;
  public bool SlideButtonOnFlag;
  
  /// <summary>
  /// Every instance that has run Awake and has not been destroyed; LockAll walks this list.
  /// </summary>
  private static List<BririvanOnButtonScript> msScriptObjs = new List<BririvanOnButtonScript>();
  
  private bool mLockFlag = false;
  private bool mLockAsLongAsAppPausedFlag = false;

  public static void LockAll(bool lockFlag, bool lockAsLongAsAppPausedFlag)
  {
    foreach(BririvanOnButtonScript script in msScriptObjs) {
      script.Lock(lockFlag, lockAsLongAsAppPausedFlag);
    }
  }
  
  /// <summary>
  /// With lockAsLongAsAppPausedFlag set, OnApplicationPause clears the lock when the app resumes.
  /// </summary>
  public void Lock(bool lockFlag, bool lockAsLongAsAppPausedFlag)
  {
    mLockFlag = lockFlag;
    mLockAsLongAsAppPausedFlag = lockAsLongAsAppPausedFlag;
  }
  
  /// <summary>
  /// Simulates a click, so targets get the press and release messages in one call; while locked,
  /// neither is sent.
  /// </summary>
  public void PressButton()
  {
    OnMouseDown();
    OnMouseUp();
  }
  
  public void ResetSlideButton()
  {
    if(EnableSlideButtonFlag) {
      mSliderAtBeginPosFlag = true;
      SlideButtonOnFlag = false;
      transform.localPosition = mSlideBegin;
    }
  }
  
  /// <summary>
  /// Frame in which the pointer left a slide button, or -1 when it has not left or has come back.
  /// </summary>
  private int mOnMouseExitFrameCount = -1;
  private Vector3 mSlideVector;
  private Vector3 mMouseStart;
  private Vector3 mSlideBegin = Vector3.zero;
  public Vector3 SlideEnd = Vector3.zero;
  private bool mSliderAtBeginPosFlag = true;

  protected virtual void Awake()
  {
    msScriptObjs.Add(this);
    mSlideBegin = transform.localPosition;
    // Path from the start position to SlideEnd in local space, computed once here, so changing
    // SlideEnd later does not move the path.
    mSlideVector = SlideEnd - transform.localPosition;
  }
  
  void Start()
  {
    if(OnButtonObj.Count == 0) {
      OnButtonObj.Add(gameObject);
    }
  }
  
  void OnMouseDown()
  {
    if(mLockFlag == true) {
      return;
    }
    ButtonPressedFlag = true;
    ButtonExitFlag = false;
    if(ButtonHeldTime > 0) {
      // Restarts the hold timer, so each press is measured from its own start.
      StopCoroutine("HeldTimeCoR");
      StartCoroutine("HeldTimeCoR");
    }
    foreach(GameObject obj in OnButtonObj) {
      obj.SendMessage("OnButton",this,SendMessageOptions.DontRequireReceiver);
    }
    if(EnableSlideButtonFlag) {
      mMouseStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      // Divides by the lossy scale the same way Update does, so the start point and later pointer
      // points can be compared; a scale of zero or below is left undivided.
      if(transform.lossyScale.x > 0) {
        mMouseStart.x /= transform.lossyScale.x;
      }
      if(transform.lossyScale.y > 0) {
        mMouseStart.y /= transform.lossyScale.y;
      }
    }
  }

  void OnMouseUp()
  {
    ButtonHeldFlag = false;
    mOnMouseExitFrameCount = -1;
    // Only a press that reached OnMouseDown sends a release, so a second release sends nothing; a
    // lock set during the press clears the press but swallows the message.
    if(ButtonPressedFlag == true) {
      ButtonPressedFlag = false;
      if(mLockFlag == true) {
        return;
      }
      foreach(GameObject obj in OnButtonObj) {
        obj.SendMessage("OnButton",this,SendMessageOptions.DontRequireReceiver);
      }
    }
  }
  
  void OnMouseExit()
  {
    // Slide buttons record the exit frame instead of releasing, and Update releases them if the
    // pointer has not re-entered by two frames later; other buttons release at once with
    // ButtonExitFlag set.
    if(EnableSlideButtonFlag) {
      mOnMouseExitFrameCount = Time.frameCount;
    } else {
      if(ButtonPressedFlag) {
        ButtonExitFlag = true;
        OnMouseUp();
      }
    }
  }  

  void OnMouseEnter()
  {
    mOnMouseExitFrameCount = -1;
  }

  void OnApplicationPause(bool pauseFlag)
  {
    if(pauseFlag == false) {
      if(mLockAsLongAsAppPausedFlag == true) {
        mLockFlag = false;
        mLockAsLongAsAppPausedFlag = false;
      }
      ResetSlideButton();
    }
  }
    
  void OnDestroy()
  {
    msScriptObjs.Remove(this);
  }
  
  /// <summary>
  /// When forwarding is on, this copies another button's flags and re-sends the message as this
  /// button; a message from itself is ignored, since it also receives its own notifications when it
  /// is its own target.
  /// </summary>
  void OnButton(BririvanOnButtonScript button)
  {
    if(button != this && EnableOnButtonForwardingFlag){
      ButtonPressedFlag = button.ButtonPressedFlag;
      ButtonHeldFlag = button.ButtonHeldFlag;
      ButtonExitFlag = button.ButtonExitFlag;
      SlideButtonOnFlag = button.SlideButtonOnFlag;
      foreach(GameObject obj in OnButtonObj) {
        obj.SendMessage("OnButton",this,SendMessageOptions.DontRequireReceiver);
      }
    }
  }
  
  /// <summary>
  /// Coming back from inactive returns the slide to its start and restarts the hint animation.
  /// </summary>
  void OnEnable()
  {
    ResetSlideButton();
    StopCoroutine("SlideEffectCoR");
    StartCoroutine("SlideEffectCoR");
  }
  
  void Update()
  {
    if(EnableSlideButtonFlag) {
      if(ButtonPressedFlag == true) {
        mSliderAtBeginPosFlag = false;


        Vector3 mouse_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if(transform.lossyScale.x > 0) {
          mouse_pos.x /= transform.lossyScale.x;
        }
        if(transform.lossyScale.y > 0) {
          mouse_pos.y /= transform.lossyScale.y;
        }

        // Projects the pointer movement onto the slide path, clamps backward drags to zero and
        // clamps reaching the end to SlideEnd. For example, a path of (4,0,0) and a drag of
        // (5,1,0) project to (5,0,0); since 25 >= 16, the button sits at SlideEnd with
        // SlideButtonOnFlag on.
        Vector3 mouse_delta = Vector3.Project((mouse_pos - mMouseStart),mSlideVector);
  
        if(Vector3.Dot(mouse_delta,mSlideVector) < 0) {
          mouse_delta = Vector3.zero;
        }
        if(mouse_delta.sqrMagnitude >= mSlideVector.sqrMagnitude) {
          mouse_delta = mSlideVector;
          SlideButtonOnFlag = true;
        } else {
          SlideButtonOnFlag = false;
        }
        mouse_delta = mSlideBegin + mouse_delta;
        transform.localPosition = mouse_delta;
      } else {
        // After release, a slide that did not reach its end halves its distance to the start each
        // frame (2, 1, 0.5, 0.25, 0.125, 0.0625) and counts as back once under 0.1; one that did
        // reach the end stays there until ResetSlideButton.
        if(SlideButtonOnFlag == false && mSliderAtBeginPosFlag == false) {
          transform.localPosition = mSlideBegin + (transform.localPosition - mSlideBegin) / 2;
          if(Mathf.Abs(Vector3.Distance(transform.localPosition,mSlideBegin)) < 0.1f) {
            mSliderAtBeginPosFlag = true;
          }
        }
      }
      // Releases a slide button once two frames have passed since the exit without the pointer
      // coming back.
      if(mOnMouseExitFrameCount > 0 && (mOnMouseExitFrameCount + 1) < Time.frameCount) {
        OnMouseUp();
      }
    }
  }
  
  /// <summary>
  /// Hint loop that runs while enabled: whenever the slide rests at its start, SlideEffectObject is
  /// shown there and moved along the path in 25 steps of about 1/30 s (about 0.83 s), then hidden,
  /// followed by a 2 s pause. Dragging the slide or turning off sliding stops the movement early.
  /// </summary>
  private System.Collections.IEnumerator SlideEffectCoR()
  {
	  const int FRAME_COUNT = 25;

    if(SlideEffectObject != null) {
      SlideEffectObject.SetActiveRecursively(false);
    }
    yield return null;
    if(SlideEffectObject != null) {
      SlideEffectObject.SetActiveRecursively(false);
    }

    yield return new WaitForSeconds(1);

  	while(true) {      
      if(SlideEffectObject != null && EnableSlideButtonFlag == true && mSliderAtBeginPosFlag == true) {
        SlideEffectObject.SetActiveRecursively(true);
        SlideEffectObject.transform.localPosition = mSlideBegin;
        for(int i = 0 ; i < FRAME_COUNT && mSliderAtBeginPosFlag == true && EnableSlideButtonFlag == true ; i++) {
          if(SlideEffectObject != null) {
            SlideEffectObject.transform.localPosition += mSlideVector / FRAME_COUNT;
          }
          yield return new WaitForSeconds(0.033333f);
        }
        if(SlideEffectObject != null) {
          SlideEffectObject.SetActiveRecursively(false);
        }
        yield return new WaitForSeconds(2);
      }
      yield return null;
		}        
	}

	/// <summary>
	/// Real time keeps the measurement independent of Time.timeScale. This fires at most once per
	/// press, ends early on release, and ends without setting ButtonHeldFlag if the button is
	/// locked at that moment.
	/// </summary>
	System.Collections.IEnumerator HeldTimeCoR()
	{
		float last_time = Time.realtimeSinceStartup;
		while(ButtonPressedFlag == true){
			if(Time.realtimeSinceStartup - last_time > ButtonHeldTime) {
        if(mLockFlag == false) {
          ButtonHeldFlag = true;
          foreach(GameObject obj in OnButtonObj) {
            obj.SendMessage("OnButton",this,SendMessageOptions.DontRequireReceiver);
          }
        }
				break;
			}
			yield return null;
		}
	}
}
