/*
 * Moves a Transform in one of two ways: in a straight line toward a target, at a speed that ramps
 * toward a clamped velocity, or by adding a decaying sine offset along a direction. Setting MoveTo
 * or MoveDistance, or calling Spring, starts a motion and runs one step at once with any time left
 * over from the last move. It then stamps the frame so that the same frame's regular update skips
 * a second step. After that, the Unity callback chosen by UpdateType calls UpdateSub each frame
 * with scaled or real elapsed time. Listeners are told through SendMessage after each step and
 * when motion ends.
 */
using UnityEngine;

public class KioskTransformAnimationScript : MonoBehaviour
{
	/// <summary>
	/// The values are powers of two, but the code compares them only with ==.
	/// </summary>
	public enum EnumMoveType
	{
		MT_UNKNOWN,
		MT_TO,
		MT_DISTANCE = 2,
		MT_DIRECTION = 4,
		MT_SPRING = 8
	}

	public enum EnumUpdateType
	{
		UT_NORMAL,
		UT_FIXED,
		UT_LATE
	}

	public string Name;

	public KioskTransformAnimationScript.EnumUpdateType UpdateType;

	public bool IgnoreTimeScaleFlag;

	public Transform TransformObj;

	public GameObject OnTransformAni;

	public GameObject OnTransformAniStopped;

	public bool UseLocalPositionFlag;

	public float MaxLinearVelocity = 100000f;

	/// <summary>
	/// Target speed in units per second for MT_TO moves. UpdateSub adds LinearAcc * dtime to this
	/// field each step and clamps it to MinLinearVelocity..MaxLinearVelocity, so the field changes
	/// at run time.
	/// </summary>
	public float LinearVelocity;

	public float MinLinearVelocity;

	public float LinearAcc;

	/// <summary>
	/// When zero or more, this is the rate at which mCurLinearVelocity moves toward LinearVelocity.
	/// When negative, the current speed jumps straight to LinearVelocity each step.
	/// </summary>
	public float LinearFadeAcc = -1f;

	public float SpringMaxAmp = 100f;

	/// <summary>
	/// Bound on the spring displacement. SpringInit writes its absolute value back into this field.
	/// </summary>
	public float SpringLimitAmp = 100000f;

	/// <summary>
	/// Starting phase in degrees; SpringInit converts it to radians.
	/// </summary>
	public float SpringPhase;

	/// <summary>
	/// Amplitude below which the spring stops. It is also the level the envelope is timed to reach
	/// after the requested duration.
	/// </summary>
	public float SpringMinAmp = 0.25f;

	public float SpringDuration = 1f;

	/// <summary>
	/// Cycles per second of the sine term in CalcSpring.
	/// </summary>
	public float SpringFreq = 10f;

	public Vector3 SpringDirection = Vector3.up;

	private bool mIsMovingFlag;

	private float mCurLinearVelocity;

	private KioskTransformAnimationScript.EnumMoveType mMoveType;

	private Vector3 mMoveTo;

	private Vector3 mMoveDistance;

	private Vector3 mOldPosition;

	private Vector3 mStartPosition;

	private Vector3 mNewPosition;

	private Vector3 mCurPosition;

	private float mSpringTime;

	/// <summary>
	/// Time constant of the exponential envelope, not a duration; it comes from CalcSpringDuration.
	/// </summary>
	private float mSpringDuration;

	private Vector3 mSpringDirection;

	private float mSpringMaxAmp;

	private float mSpringPhase;

	private float mSpringFreq;

	/// <summary>
	/// Offset the spring has currently added to localPosition. It is subtracted before each new
	/// offset is added, so other movement of the transform is kept.
	/// </summary>
	private Vector3 mSpringPosition;

	private float mLastRealTime;

	/// <summary>
	/// Time left over when a move reached its target partway through a step. The next MoveTo or
	/// Spring call uses it for an immediate first step.
	/// </summary>
	private float mRemainingDtime;

	/// <summary>
	/// Frame in which a motion was last started. UpdateSub returns early in that frame, so the
	/// start step is not followed by a second one.
	/// </summary>
	private int mStartFrameCount = -1;

	public KioskTransformAnimationScript.EnumMoveType MoveType
	{
		get
		{
			return this.mMoveType;
		}
	}

	public bool IsMovingFlag
	{
		get
		{
			return this.mIsMovingFlag;
		}
	}

	public float CurLinearVelocity
	{
		get
		{
			return this.mCurLinearVelocity;
		}
	}

	public Vector3 NewPosition
	{
		get
		{
			return this.mNewPosition;
		}
	}

	public Vector3 OldPosition
	{
		get
		{
			return this.mOldPosition;
		}
	}

	public Vector3 StartPosition
	{
		get
		{
			return this.mStartPosition;
		}
	}

	public void Stop()
	{
		this.mIsMovingFlag = false;
		if (this.OnTransformAniStopped != null)
		{
			this.OnTransformAniStopped.SendMessage("OnTransformAniStopped", this);
		}
	}

	/// <summary>
	/// Setting one axis starts an MT_TO move that keeps the other two axes at the transform's
	/// current position, not at the previous target.
	/// </summary>
	public float MoveToX
	{
		get
		{
			return this.mMoveTo.x;
		}
		set
		{
			Vector3 target;
			if (this.UseLocalPositionFlag)
			{
				target = this.TransformObj.localPosition;
			}
			else
			{
				target = this.TransformObj.position;
			}
			target.x = value;
			this.MoveTo = target;
		}
	}

	public float MoveToY
	{
		get
		{
			return this.mMoveTo.y;
		}
		set
		{
			Vector3 target;
			if (this.UseLocalPositionFlag)
			{
				target = this.TransformObj.localPosition;
			}
			else
			{
				target = this.TransformObj.position;
			}
			target.y = value;
			this.MoveTo = target;
		}
	}

	public float MoveToZ
	{
		get
		{
			return this.mMoveTo.z;
		}
		set
		{
			Vector3 target;
			if (this.UseLocalPositionFlag)
			{
				target = this.TransformObj.localPosition;
			}
			else
			{
				target = this.TransformObj.position;
			}
			target.z = value;
			this.MoveTo = target;
		}
	}

	public Vector3 MoveTo
	{
		get
		{
			return this.mMoveTo;
		}
		set
		{
			this.mStartPosition = ((!this.UseLocalPositionFlag) ? this.TransformObj.position : this.TransformObj.localPosition);
			this.mCurPosition = this.mStartPosition;
			// MoveDistance sets MT_DISTANCE before calling here, so the value is an offset from
			// the start. For example, start (1,0,0) with value (0,2,0) gives target (1,2,0).
			if (this.mMoveType == KioskTransformAnimationScript.EnumMoveType.MT_DISTANCE)
			{
				this.mMoveTo = value + this.mStartPosition;
			}
			else
			{
				this.mMoveTo = value;
			}
			this.mMoveType = KioskTransformAnimationScript.EnumMoveType.MT_TO;
			this.mIsMovingFlag = true;
			this.mMoveDistance = this.mMoveTo - this.mStartPosition;
			// Setting -1 lets the next UpdateSub run even in this frame, using the leftover time.
			// The frame stamp afterwards blocks another step this frame.
			this.mStartFrameCount = -1;
			this.UpdateSub(this.mRemainingDtime);
			this.mStartFrameCount = Time.frameCount;
		}
	}

	public Vector3 MoveDistance
	{
		get
		{
			return this.mMoveDistance;
		}
		set
		{
			this.mMoveType = KioskTransformAnimationScript.EnumMoveType.MT_DISTANCE;
			this.MoveTo = value;
		}
	}

	public void Spring(Vector3 velocity, float springConstant)
	{
		this.SpringInit();
		// Amplitude is speed divided by sqrt(springConstant). A velocity of length 4 with
		// springConstant 4 gives sqrt(16 / 4) = 2, and the time constant is then recomputed for
		// that amplitude.
		this.mSpringMaxAmp = Mathf.Sqrt(velocity.sqrMagnitude / springConstant);
		this.mSpringDuration = this.CalcSpringDuration(this.SpringDuration, this.mSpringMaxAmp);
		this.mSpringDirection = velocity.normalized;
		this.mStartFrameCount = -1;
		this.UpdateSub(this.mRemainingDtime);
		this.mStartFrameCount = Time.frameCount;
	}

	public void Spring()
	{
		this.SpringInit();
		this.mStartFrameCount = -1;
		this.UpdateSub(this.mRemainingDtime);
		this.mStartFrameCount = Time.frameCount;
	}

	/// <summary>
	/// Stores the share of the start-to-end path still to cover, times Time.smoothDeltaTime. For
	/// example, a total of 10 with 4 covered gives 0.6 of a frame. A zero-length path, or a
	/// negative result when covered exceeds total, leaves the stored value unchanged.
	/// </summary>
	public void SetRemainingDtime(Vector3 startPosition, Vector3 curPosition, Vector3 endPosition)
	{
		float totalDistance = Vector3.Distance(startPosition, endPosition);
		if (totalDistance > 0f)
		{
			float remainingFraction = (totalDistance - Vector3.Distance(startPosition, curPosition)) / totalDistance;
			if (remainingFraction <= 1f)
			{
				this.SetRemainingDtime(remainingFraction * Time.smoothDeltaTime);
			}
		}
	}

	public void SetRemainingDtime(float remainingDtime)
	{
		if (remainingDtime >= 0f)
		{
			this.mRemainingDtime = remainingDtime;
		}
	}

	private void Awake()
	{
		if (this.TransformObj == null)
		{
			this.TransformObj = base.transform;
		}
	}

	private void Start()
	{
		// Baseline for the real-time deltas used when IgnoreTimeScaleFlag is set.
		this.mLastRealTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		// Only the callback matching UpdateType steps the motion and advances mLastRealTime.
		if (this.UpdateType == KioskTransformAnimationScript.EnumUpdateType.UT_NORMAL)
		{
			this.UpdateSub((!this.IgnoreTimeScaleFlag) ? Time.smoothDeltaTime : (Time.realtimeSinceStartup - this.mLastRealTime));
			this.mLastRealTime = Time.realtimeSinceStartup;
		}
	}

	private void FixedUpdate()
	{
		if (this.UpdateType == KioskTransformAnimationScript.EnumUpdateType.UT_FIXED)
		{
			this.UpdateSub((!this.IgnoreTimeScaleFlag) ? Time.fixedDeltaTime : (Time.realtimeSinceStartup - this.mLastRealTime));
			this.mLastRealTime = Time.realtimeSinceStartup;
		}
	}

	private void LateUpdate()
	{
		if (this.UpdateType == KioskTransformAnimationScript.EnumUpdateType.UT_LATE)
		{
			this.UpdateSub((!this.IgnoreTimeScaleFlag) ? Time.smoothDeltaTime : (Time.realtimeSinceStartup - this.mLastRealTime));
			this.mLastRealTime = Time.realtimeSinceStartup;
		}
	}

	private void UpdateSub(float dtime)
	{
		// Cleared first, so leftover time passed in by MoveTo or Spring is used only once.
		this.mRemainingDtime = 0f;
		if (this.mStartFrameCount == Time.frameCount)
		{
			return;
		}
		// Position is re-read every step, so a linear move heads for the target from wherever the
		// transform now is.
		if (this.UseLocalPositionFlag)
		{
			this.mCurPosition = this.TransformObj.localPosition;
		}
		else
		{
			this.mCurPosition = this.TransformObj.position;
		}
		if (this.IsMovingFlag)
		{
			if (this.mMoveType == KioskTransformAnimationScript.EnumMoveType.MT_TO)
			{
				// Min is applied before Max, so if Min exceeds Max the result is Max.
				this.LinearVelocity += this.LinearAcc * dtime;
				if (this.LinearVelocity < this.MinLinearVelocity)
				{
					this.LinearVelocity = this.MinLinearVelocity;
				}
				if (this.LinearVelocity > this.MaxLinearVelocity)
				{
					this.LinearVelocity = this.MaxLinearVelocity;
				}
				// Example: with current 0, target 10, LinearFadeAcc 50 and dtime 0.02, the current
				// speed rises to 1 this step and is never pushed past the target speed.
				if (this.LinearFadeAcc >= 0f)
				{
					if (this.mCurLinearVelocity > this.LinearVelocity)
					{
						this.mCurLinearVelocity -= this.LinearFadeAcc * dtime;
						if (this.mCurLinearVelocity < this.LinearVelocity)
						{
							this.mCurLinearVelocity = this.LinearVelocity;
						}
					}
					if (this.mCurLinearVelocity < this.LinearVelocity)
					{
						this.mCurLinearVelocity += this.LinearFadeAcc * dtime;
						if (this.mCurLinearVelocity > this.LinearVelocity)
						{
							this.mCurLinearVelocity = this.LinearVelocity;
						}
					}
				}
				else
				{
					this.mCurLinearVelocity = this.LinearVelocity;
				}
				float stepDistance = this.mCurLinearVelocity * dtime;
				this.mOldPosition = this.mCurPosition;
				Vector3 step = this.mMoveTo - this.mCurPosition;
				step = step.normalized * stepDistance;
				this.mNewPosition = this.mCurPosition + step;
				// A full step is taken only while the target is farther than the step. Otherwise
				// the transform snaps to the target and the unused share of dtime is kept: step 2
				// with 0.5 left and dtime 0.02 gives (2 - 0.5) / 2 * 0.02 = 0.015.
				if (Vector3.Distance(this.mMoveTo, this.mCurPosition) > stepDistance)
				{
					if (this.UseLocalPositionFlag)
					{
						this.TransformObj.localPosition = this.mNewPosition;
					}
					else
					{
						this.TransformObj.position = this.mNewPosition;
					}
				}
				else
				{
					if (stepDistance > 0f)
					{
						this.mRemainingDtime = (stepDistance - Vector3.Distance(this.mMoveTo, this.mCurPosition)) / stepDistance * dtime;
					}
					if (this.UseLocalPositionFlag)
					{
						this.TransformObj.localPosition = this.mMoveTo;
					}
					else
					{
						this.TransformObj.position = this.mMoveTo;
					}
					this.mIsMovingFlag = false;
				}
			}
			if (this.mMoveType == KioskTransformAnimationScript.EnumMoveType.MT_SPRING)
			{
				this.mSpringTime += dtime;
				float amp;
				float displacement = this.CalcSpring(out amp);
				// When the displacement exceeds the limit, the envelope restarts at the limit.
				// Phase pi/2 makes the sine start at its peak, which matches displacement. The sign comes
				// from the side the displacement crossed.
				if (Mathf.Abs(displacement) > this.SpringLimitAmp)
				{
					this.mSpringMaxAmp = this.SpringLimitAmp * Mathf.Sign(displacement);
					// The remaining time is SpringDuration minus the time since the envelope last
					// started, measured before mSpringTime is reset.
					this.mSpringDuration = this.CalcSpringDuration(this.SpringDuration - this.mSpringTime, this.mSpringMaxAmp);
					this.mSpringPhase = 1.57079637f;
					this.mSpringTime = 0f;
					displacement = this.mSpringMaxAmp;
				}
				if (this.UseLocalPositionFlag)
				{
					this.mOldPosition = this.TransformObj.localPosition;
				}
				else
				{
					this.mOldPosition = this.TransformObj.position;
				}
				// The spring works on localPosition whatever UseLocalPositionFlag says. The
				// previous offset is taken off before the new one is put on.
				this.TransformObj.localPosition -= this.mSpringPosition;
				// Once the envelope falls below SpringMinAmp, the offset stays removed, leaving
				// the transform at its base position, and motion ends.
				if (Mathf.Abs(amp) < this.SpringMinAmp)
				{
					this.mIsMovingFlag = false;
				}
				else
				{
					this.mSpringPosition = displacement * this.mSpringDirection;
					this.TransformObj.localPosition += this.mSpringPosition;
				}
				if (this.UseLocalPositionFlag)
				{
					this.mNewPosition = this.TransformObj.localPosition;
				}
				else
				{
					this.mNewPosition = this.TransformObj.position;
				}
				// Speed is estimated from this step's change in position. It is 0 on the stopping
				// step or when dtime is 0.
				if (this.mIsMovingFlag && dtime > 0f)
				{
					this.mCurLinearVelocity = Vector3.Distance(this.mNewPosition, this.mOldPosition) / dtime;
				}
				else
				{
					this.mCurLinearVelocity = 0f;
				}
			}
			// Sent after every step taken while moving, including the last one. The stopped
			// message follows only when this step cleared the moving flag.
			if (this.OnTransformAni != null)
			{
				this.OnTransformAni.SendMessage("OnTransformAni", this);
			}
			if (this.OnTransformAniStopped != null && !this.mIsMovingFlag)
			{
				this.OnTransformAniStopped.SendMessage("OnTransformAniStopped", this);
			}
		}
	}

	/// <summary>
	/// Resets the spring state from the public settings. mSpringPosition is zeroed without changing
	/// the transform.
	/// </summary>
	private void SpringInit()
	{
		this.mMoveType = KioskTransformAnimationScript.EnumMoveType.MT_SPRING;
		this.mStartPosition = ((!this.UseLocalPositionFlag) ? this.TransformObj.position : this.TransformObj.localPosition);
		this.mIsMovingFlag = true;
		this.mSpringTime = 0f;
		this.mSpringPhase = this.SpringPhase * Mathf.Deg2Rad;
		this.mSpringMaxAmp = this.SpringMaxAmp;
		this.SpringLimitAmp = Mathf.Abs(this.SpringLimitAmp);
		this.mSpringDuration = this.CalcSpringDuration(this.SpringDuration, this.SpringMaxAmp);
		this.mSpringDirection = this.SpringDirection.normalized;
		this.mSpringFreq = this.SpringFreq;
		this.mSpringPosition = Vector3.zero;
	}

	/// <summary>
	/// The envelope max * exp(-t / tau) is multiplied by sin(2 * pi * freq * t + phase), so with
	/// phase 0 the displacement is 0 at t = 0. A time constant of 0 or less returns 0 for both
	/// values.
	/// </summary>
	private float CalcSpring(out float amp)
	{
		if (this.mSpringDuration <= 0f)
		{
			amp = 0f;
			return 0f;
		}
		amp = this.mSpringMaxAmp * Mathf.Exp(-this.mSpringTime / this.mSpringDuration);
		return amp * Mathf.Sin(this.mSpringFreq * this.mSpringTime * 2f * Mathf.PI + this.mSpringPhase);
	}

	/// <summary>
	/// Solves max * exp(-D / tau) = SpringMinAmp for tau. For example, max 100, min 0.25 and D 1
	/// give tau = -1 / ln(0.0025), about 0.167. An amplitude of 0 returns 0.
	/// </summary>
	private float CalcSpringDuration(float requestedDuration, float springMaxAmp)
	{
		if (springMaxAmp == 0f)
		{
			return 0f;
		}
		return -requestedDuration / Mathf.Log(this.SpringMinAmp / Mathf.Abs(springMaxAmp));
	}
}
