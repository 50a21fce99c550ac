/*
 * Moves a Transform in one of two ways: in a straight line toward a target at a clamped,
 * optionally eased speed, or as a decaying sine offset along a direction. A move starts by setting
 * MoveTo, MoveDistance or MoveToX/Y/Z, or by calling Spring. Each start runs one step at once with
 * any carried-over time and then stamps the frame, so the per-frame hook skips that frame.
 * UpdateType picks which one of Update, FixedUpdate and LateUpdate steps the motion; all three go
 * through UpdateSub. Listeners get OnTransformAni on each step and OnTransformAniStopped when the
 * move ends, through SendMessage with this component as the argument.
 */
using UnityEngine;

public class BririvanTransformAnimationScript : MonoBehaviour {
  public enum EnumMoveType {
	 MT_UNKNOWN=0,
	 MT_TO=1, // MoveTo to absolute position
	 MT_DISTANCE=2, // MoveTo to relative position 
	 MT_DIRECTION=4, // move along given direction with linear velocity
	 MT_SPRING=8 // spring position from a center position with initial velocity
  };

  public enum EnumUpdateType {
	 UT_NORMAL=0,
	 UT_FIXED=1,
	 UT_LATE=2
  }

  public string Name;
  public EnumUpdateType UpdateType = EnumUpdateType.UT_NORMAL;
  public bool IgnoreTimeScaleFlag = false;
  public Transform TransformObj;
  public GameObject OnTransformAni;
  public GameObject OnTransformAniStopped;
  public bool UseLocalPositionFlag = false;

  public float LinearVelocity = 00f;
  public float MaxLinearVelocity = 100000f;
  public float MinLinearVelocity = 00f;
  public float LinearAcc = 0f;
  /// <summary>
  /// A negative value makes the current speed jump straight to LinearVelocity. Zero or more eases
  /// the current speed toward it by this amount per second.
  /// </summary>
  public float LinearFadeAcc = -1f;

  public float SpringMaxAmp = 100f;
  /// <summary>
  /// If the spring offset's magnitude passes this value, the oscillation restarts from this limit.
  /// </summary>
  public float SpringLimitAmp = 100000f;
  /// <summary>
  /// The spring stops once its decaying envelope drops below this. Together with SpringDuration, it
  /// also sets the decay rate.
  /// </summary>
  public float SpringMinAmp = 0.25f;
  public float SpringDuration = 1f;
  /// <summary>
  /// SpringFreq is in cycles per second. SpringPhase is in degrees and is converted to radians in
  /// SpringInit.
  /// </summary>
  public float SpringFreq = 10f;
  public float SpringPhase = 0f;
  public Vector3 SpringDirection = Vector3.up;

  bool mIsMovingFlag = false;
  float mCurLinearVelocity = 0f;
  EnumMoveType mMoveType = EnumMoveType.MT_UNKNOWN;
  Vector3 mMoveTo;
  Vector3 mMoveDistance;
  Vector3 mOldPosition = Vector3.zero;
  Vector3 mStartPosition = Vector3.zero;
  Vector3 mNewPosition = Vector3.zero;
  Vector3 mCurPosition = Vector3.zero;
  float mSpringTime;
  float mSpringDuration;
  Vector3 mSpringDirection;
  float mSpringMaxAmp;
  float mSpringPhase;
  float mSpringFreq;
  /// <summary>
  /// This is the spring offset currently added to localPosition. It is removed before each new
  /// offset is applied, so offsets never pile up.
  /// </summary>
  Vector3 mSpringPosition;
  /// <summary>
  /// Holds the frame in which a move was started and already stepped; -1 lets the immediate step
  /// run.
  /// </summary>
  int mStartFrameCount = -1;
  float mLastRealTime;
  /// <summary>
  /// Holds the unused part of the last step's time. The next move to start uses it for its first
  /// step.
  /// </summary>
  float mRemainingDtime = 0;

  public EnumMoveType MoveType {
	 get {
		return mMoveType;
	 }
  }
  public bool IsMovingFlag {
	 get {
		return mIsMovingFlag;
	 }
  }
  public float CurLinearVelocity {
	 get {
		return mCurLinearVelocity;
	 }
  }
  public Vector3 NewPosition {
	 get {
		return mNewPosition;
	 }
  }
  public Vector3 OldPosition {
	 get {
		return mOldPosition;
	 }
  }
  public Vector3 StartPosition {
	 get {
		return mStartPosition;
	 }
  }

  /// <summary>
  /// Because UpdateSub does nothing while not moving, no further steps or callbacks follow. The
  /// stopped message is sent here directly.
  /// </summary>
  public void Stop() {
	 mIsMovingFlag = false;

	 // send callback event
	 if (OnTransformAniStopped != null) {
		OnTransformAniStopped.SendMessage("OnTransformAniStopped", this);
	 }
  }
  public float MoveToX {
    get {
      return mMoveTo.x;
    }
    set {
      // The other two axes keep their current values, and the move goes through MoveTo, so it
      // starts from where the object is now.
      Vector3 pos;
      if (UseLocalPositionFlag)
        pos = TransformObj.localPosition;
      else
        pos = TransformObj.position;
      pos.x = value;
      MoveTo = pos;
    }
  }
  public float MoveToY {
    get {
      return mMoveTo.y;
    }
    set {
      Vector3 pos;
      if (UseLocalPositionFlag)
        pos = TransformObj.localPosition;
      else
        pos = TransformObj.position;
      pos.y = value;
      MoveTo = pos;
    }
  }
  public float MoveToZ {
    get {
      return mMoveTo.z;
    }
    set {
      Vector3 pos;
      if (UseLocalPositionFlag)
        pos = TransformObj.localPosition;
      else
        pos = TransformObj.position;
      pos.z = value;
      MoveTo = pos;
    }
  }
  public Vector3 MoveTo {
    get {
		return mMoveTo;
    }
    set {
	 mStartPosition = (
		UseLocalPositionFlag == false
		) ? TransformObj.position : TransformObj.localPosition;
	 mCurPosition = mStartPosition;
	 // MT_DISTANCE is set only by the MoveDistance setter, just before this call. The type is then
	 // replaced by MT_TO, so later steps treat the target as absolute. Example: start (1,0,0) and
	 // distance (0,2,0) give target (1,2,0).
	 if (mMoveType == EnumMoveType.MT_DISTANCE) {
		mMoveTo = value + mStartPosition;
	 } else {
		mMoveTo = value;
	 }
	 mMoveType = EnumMoveType.MT_TO;
	 mIsMovingFlag = true;
	 mMoveDistance = mMoveTo - mStartPosition;
	 mStartFrameCount = -1;
	 // The -1 lets this first step pass the frame check. Stamping the frame afterwards makes this
	 // frame's regular update return early.
	 UpdateSub(mRemainingDtime);
	 mStartFrameCount = Time.frameCount;
    }
  }
  public Vector3 MoveDistance {
    get {
      return mMoveDistance;
    }
    set {
      mMoveType = EnumMoveType.MT_DISTANCE;
      MoveTo = value;
    }
  }

  public void Spring(Vector3 velocity, float springConstant) {
	 SpringInit();

	 // Solves v² = k·A² for A; for example, speed 4 with constant 4 gives amplitude 2. This
	 // replaces the Inspector amplitude that SpringInit just set.
	 mSpringMaxAmp = Mathf.Sqrt(velocity.sqrMagnitude/springConstant); 
	 mSpringDuration = CalcSpringDuration(SpringDuration, mSpringMaxAmp);
	 mSpringDirection = velocity.normalized;
	 mStartFrameCount = -1;
	 UpdateSub(mRemainingDtime);
	 mStartFrameCount = Time.frameCount;
  }

  public void Spring() {
	 SpringInit();

	 mStartFrameCount = -1;
	 UpdateSub(mRemainingDtime);
	 mStartFrameCount = Time.frameCount;
  }

  // Set remaining time to distribute excess time to other scripts
  public void SetRemainingDtime(Vector3 startPosition, Vector3 curPosition, Vector3 endPosition) {
	 // The time carried over is the fraction of the path not yet covered, times smoothDeltaTime.
	 // Example: path 10 with 6 covered gives 0.4·smoothDeltaTime. Covering more than the whole
	 // path gives a negative value, which the float overload discards.
	 float dist = Vector3.Distance(startPosition, endPosition);
	 if (dist > 0) {
		float rem = dist - Vector3.Distance(startPosition, curPosition);
		float ratio = rem/dist;
		if (ratio <= 1) {
		  SetRemainingDtime(ratio*Time.smoothDeltaTime);
		}
	 }
  }

  public void SetRemainingDtime(float remainingDtime) {
	 // Negative values are ignored. The stored value is cleared by the next UpdateSub.
	 if (remainingDtime >= 0) {
		mRemainingDtime = remainingDtime;
	 }
  }

  // Use this for initialization
  void Awake() {
	 if (TransformObj == null) TransformObj = transform;
  }

  void Start() {
	 mLastRealTime = Time.realtimeSinceStartup;
  }

  // Update is called once per frame
  void Update () {
	 if (UpdateType == EnumUpdateType.UT_NORMAL) {
		// With IgnoreTimeScaleFlag set, the step uses real time since the last step, so motion
		// continues when timeScale is 0. mLastRealTime is first set in Start.
		float dtime = IgnoreTimeScaleFlag == false ? Time.smoothDeltaTime
		  : Time.realtimeSinceStartup-mLastRealTime;
		UpdateSub(dtime);
		mLastRealTime = Time.realtimeSinceStartup;
	 }
  }

  void FixedUpdate () {
	 if (UpdateType == EnumUpdateType.UT_FIXED) {
		float dtime = IgnoreTimeScaleFlag == false ? Time.fixedDeltaTime
		  : Time.realtimeSinceStartup-mLastRealTime;
		UpdateSub(dtime);
		mLastRealTime = Time.realtimeSinceStartup;
	 }
  }

  void LateUpdate () {
	 if (UpdateType == EnumUpdateType.UT_LATE) {
		float dtime = IgnoreTimeScaleFlag == false ? Time.smoothDeltaTime
		  : Time.realtimeSinceStartup-mLastRealTime;
		UpdateSub(dtime);
		mLastRealTime = Time.realtimeSinceStartup;
	 }
  }

  void UpdateSub(float dtime) {

	 // Carried-over time is cleared on every step. It survives only when this step reaches the
	 // target and sets it again below.
	 mRemainingDtime = 0;

	 if (mStartFrameCount == Time.frameCount)
		return;

	 if (UseLocalPositionFlag)
		mCurPosition = TransformObj.localPosition;
	 else
		mCurPosition = TransformObj.position;

	 if (IsMovingFlag) {
		if (mMoveType == EnumMoveType.MT_TO) {

		  // LinearAcc changes the public LinearVelocity field itself, clamped to
		  // [MinLinearVelocity, MaxLinearVelocity]. For example, 2 plus 1·0.5 s gives 2.5.
		  LinearVelocity += LinearAcc*dtime;
		  if (LinearVelocity < MinLinearVelocity) {
			 LinearVelocity = MinLinearVelocity;
		  }
		  if (LinearVelocity > MaxLinearVelocity) {
			 LinearVelocity = MaxLinearVelocity;
		  }
		  // Eased approach: current speed 0, target 5, LinearFadeAcc 10 and dtime 0.1 give 1 after
		  // this step, and it never passes the target speed.
		  if (LinearFadeAcc >= 0) {
			 if (mCurLinearVelocity > LinearVelocity) {
				mCurLinearVelocity -= LinearFadeAcc*dtime;
				if (mCurLinearVelocity < LinearVelocity)
				  mCurLinearVelocity = LinearVelocity;
			 }
			 if (mCurLinearVelocity < LinearVelocity) {
				mCurLinearVelocity += LinearFadeAcc*dtime;
				if (mCurLinearVelocity > LinearVelocity)
				  mCurLinearVelocity = LinearVelocity;
			 }
		  } else {
			 mCurLinearVelocity = LinearVelocity;
		  }

		  // A zero speed or zero dtime gives a zero step. The object then stays put unless it is
		  // already at the target.
		  float dist = mCurLinearVelocity*dtime;
		  mOldPosition = mCurPosition;
		  Vector3 dir = (mMoveTo - mCurPosition);
		  dir = dir.normalized*dist;
		  // avoid numerical overshoot
		  mNewPosition = mCurPosition + dir;
		  // If the target is farther than one step, move one step. Otherwise snap to the target
		  // and keep the unused time. Example: step 3 with 1 remaining keeps (3−1)/3 = 2/3 of
		  // dtime.
		  if (Vector3.Distance(mMoveTo, mCurPosition) > dist) {
			 if (UseLocalPositionFlag)
				TransformObj.localPosition = mNewPosition;
			 else
				TransformObj.position = mNewPosition;
		  } else {
			 if (dist > 0)
				mRemainingDtime = (dist - Vector3.Distance(mMoveTo, mCurPosition))/dist*dtime;

			 if (UseLocalPositionFlag)
				TransformObj.localPosition = mMoveTo;
			 else
				TransformObj.position = mMoveTo;
			 mIsMovingFlag = false;
		  }
		}

		// MT_SPRING motion
		if (mMoveType == EnumMoveType.MT_SPRING) {
		  // The spring offset is always measured along mSpringDirection from the base position.
		  // Only amplitude and phase come from CalcSpring.
		  mSpringTime += dtime;
		  float amp;
		  float newPosition = CalcSpring(out amp); 
		  // Past the limit, the oscillation restarts at its peak on the side it crossed: phase pi/2
		  // makes sin 1 at time 0. The decay is recomputed for the time that remains.
		  if (Mathf.Abs(newPosition) > SpringLimitAmp) {
			 mSpringMaxAmp = SpringLimitAmp*Mathf.Sign(newPosition);
			 // The decay is rescaled so the envelope reaches SpringMinAmp at the end of what
			 // remains of SpringDuration.
			 mSpringDuration = CalcSpringDuration(SpringDuration-mSpringTime, mSpringMaxAmp);
			 mSpringPhase = 0.5f*Mathf.PI;
			 mSpringTime = 0;
			 newPosition = mSpringMaxAmp;
		  }

		  if (UseLocalPositionFlag)
			 mOldPosition = TransformObj.localPosition;
		  else
			 mOldPosition = TransformObj.position;

		  // The spring always acts on localPosition, whatever UseLocalPositionFlag says. Removing
		  // the old offset first keeps the base position fixed.
		  TransformObj.localPosition -= mSpringPosition;
		  // Once the envelope is below SpringMinAmp, the offset stays removed, so the object rests
		  // at its base.
		  if (Mathf.Abs(amp) < SpringMinAmp) {
			 mIsMovingFlag = false;
		  } else {
			 mSpringPosition = newPosition*mSpringDirection;
			 TransformObj.localPosition += mSpringPosition;
		  }
		 
		  if (UseLocalPositionFlag)
			 mNewPosition = TransformObj.localPosition;
		  else
			 mNewPosition = TransformObj.position;

		  // The reported speed is this step's displacement divided by dtime. It is zero once
		  // stopped or when dtime is zero.
		  if (mIsMovingFlag && dtime > 0) {
			 mCurLinearVelocity = Vector3.Distance(mNewPosition, mOldPosition)/dtime;
		  } else {
			 mCurLinearVelocity = 0;
		  }

		}

		// send callback event
		if (OnTransformAni != null) {
		  // This is sent on every moving step, including the step that ends the move. The stopped
		  // message follows on that same step.
		  OnTransformAni.SendMessage("OnTransformAni", this);
		}
		if (OnTransformAniStopped != null && mIsMovingFlag == false) {
		  OnTransformAniStopped.SendMessage("OnTransformAniStopped", this);
		}
	 }
  }

  void SpringInit() {
	 mMoveType = EnumMoveType.MT_SPRING;
	 mStartPosition = (
		UseLocalPositionFlag == false
		) ? TransformObj.position : TransformObj.localPosition;
	 mIsMovingFlag = true;
	 mSpringTime = 0;
	 // SpringPhase 90 becomes π/2, so the offset starts at full amplitude instead of zero.
	 mSpringPhase = SpringPhase*Mathf.Deg2Rad;
	 mSpringMaxAmp = SpringMaxAmp;
	 // The limit is made non-negative because it is compared against an absolute offset.
	 SpringLimitAmp = Mathf.Abs(SpringLimitAmp);
	 mSpringDuration = CalcSpringDuration(SpringDuration, SpringMaxAmp);
	 mSpringDirection = SpringDirection.normalized;
	 mSpringFreq = SpringFreq;
	 mSpringPosition = Vector3.zero;
  }

  float CalcSpring(out float amp) {
	 // amp = A·e^(−t/τ) and offset = amp·sin(2π·f·t + φ). With A 100 at t 0, phase 0 gives 0 and
	 // phase π/2 gives 100.
	 amp = mSpringMaxAmp*Mathf.Exp(-mSpringTime/mSpringDuration); 
	 return amp*Mathf.Sin(mSpringFreq*mSpringTime*2*Mathf.PI+mSpringPhase);
  }

  float CalcSpringDuration(float requestedDuration, float springMaxAmp) {
	 // τ is chosen so that A·e^(−D/τ) equals SpringMinAmp at time D. Example: A 100, minimum 0.25
	 // and D 1 give ln(0.0025) ≈ −5.99, so τ ≈ 0.167.
	 return -requestedDuration/Mathf.Log(SpringMinAmp/Mathf.Abs(springMaxAmp));
  } 
}
