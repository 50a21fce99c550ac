using UnityEngine;
using System.Collections;

//============================================================================
public class KioskPageMoveScript : MonoBehaviour
{
#region variables
	public bool UseXFlag = true;
	public bool UseYFlag = true;

	/// <summary>
	/// This is the smoothing divisor for the pointer while dragging. A value of 1 means the page
	/// follows without lag.
	/// </summary>
	public Vector2 Inertia = new Vector2(1, 1); //mouse inertia when it is pressed down 
	public Vector2 MaxPageScrollVel = new Vector2(3000f, 3000f); //max limit of velocity
	// if page flipping errors occur, set the gravitational acceleration less than zero, e.g. -200 (dp/sec/sec)
	public Vector2 PageScrollAcc = new Vector2(-300f, -300f);
	public Vector2 SpringConstant = new Vector2(100f, 100f);
	// amplitude of oscillation is decreased by friction (per sec)
	public Vector2 SpringFreq = new Vector2(2, 2);
	public Vector2 SpringMinAmp = new Vector2(0.25f, 0.25f); //stop vibration when amplitude goes below this value
	public Vector2 SpringLimitAmp = new Vector2(300, 300); // max amplitude when limited
	public bool XFlipMode;
	public bool YFlipMode;
	public Vector2 MinPos = new Vector2(-100, -100); //mynimum of screen position
	public Vector2 MaxPos = new Vector2(100, 100); //maximum of screen position
	public Vector2 Pages = new Vector2(0, 0); //the number of pages

	/// <summary>
	/// This is the reference screen height. Pointer travel is scaled by ScreenHeight /
	/// Screen.height, and 0 leaves it unscaled.
	/// </summary>
	public int ScreenHeight;
	public Vector2 PageSize = new Vector2(0, 0); //the size of one page
	public Vector2 CurrentPage = new Vector2(0, 0);
	public bool InvXPageCountFlag; //count up orientation (x-axis)
	public bool InvYPageCountFlag; //count up orientation (y-axis)
	public bool SetCurXPagePosFlag; //set the current x-page position when intialized
	public bool SetCurYPagePosFlag; //set the current y-page position when intialized
	public Vector2 FlipMaxPages = new Vector2(1, 1); //enable to flip up to this number of pages when flipping by the mouse
	public bool EnableHoldButtonFlag = true;
	public float HoldButtonTime = 0.2f; //if holded for this time, hold event is sent
	public bool EnableUpButtonFlag = true;
	public float MaxUpButtonTime = 0.2f; //if mouse are released within this time, up event is sent

	public GameObject PageObj = null;
	private Vector2 mMemCurrentPage = Vector2.zero; //the current-page before it is dragged
	private Vector2 mPagePos = Vector2.zero; //the current-page position

	private BoxCollider mBoxCollider = null;
	private KioskTransformAnimationScript mTransAni = null;

	public Camera CameraObj = null;
	public bool AllowSubColliderFlag;
	public bool SendOnPmMouseEventFlag;

	private bool mMouseDownFlag = false;
	private bool mMouseDownRightNowFlag = false; //true when mouse button is pressed down(until released even if very shortly)
	private Vector3 mMouseStartPosRightNow; //mouse position right now
	private Vector3 mMouseStartPos; //the mouse position when dragging is first detected
	private Vector3 mStartPos; //the page position when dragging is first detected
	private Vector3 mOriginColliderPos;
	private Vector3 mLastMousePos; //the mouse position of the last Update()
	private Vector3 mLastVelMousePos0; //the mouse position of 100 ms ago
	private float mLastVelMousePosTime0; //the time corresponding to mLastVelMousePos0
	private Vector3 mLastVelMousePos1; //mouse position of last Update(). Temporary values to make mLastVelMousePos0 
	private float mLastVelMousePosTime1; //time corresponding to mLastVelMousePos1
	private float mLastTouchTime = 0f; //the time when OnMouseDown detected
	private bool mUseXFlag = false;
	private bool mUseYFlag = false;
	private bool mLastUseXFlag = false;
	private bool mLastUseYFlag = false;
	private bool mMousePosInLimitAreaFlag = false; //true if current position is outside of the limited area
	private bool mPageMovedFlag = false; //set on when dragging is detected
	private int mPageCounter = 0;
	private bool mPageCountUpFlag = false;
	private bool mFlipMovingFlag = false;
	private bool mUpDownMessageSentFlag = false;
	private bool mHoldButtonSetFlag = false;
	private bool mHoldButtonFlag = false;
	private bool mUpButtonFlag = false;

	private float mMouseMoveFactor = 1f;
	private bool mEnabledFlag = true;
#endregion //variables

#region unity_function
	//------------------------------------------------------------------------
	void Awake()
	{
		//For mouse drag
		mBoxCollider = GetComponent<BoxCollider>();
		if (mBoxCollider == null) throw new UnityException("PageMoveScript needs BoxCollider!");
		// As a trigger, the collider still receives mouse events but never pushes physics bodies.
		mBoxCollider.isTrigger = true;

		//For page animation
		mTransAni = GetComponent<KioskTransformAnimationScript>();
		if (mTransAni == null) mTransAni = gameObject.AddComponent<KioskTransformAnimationScript>();
		mTransAni.MaxLinearVelocity = 10000f;
		mTransAni.MinLinearVelocity = 0f;
		mTransAni.LinearFadeAcc = -1f;
		mTransAni.OnTransformAni = gameObject;
		mTransAni.UseLocalPositionFlag = true;

		//For page moving dependent on mouse
		//Page size is calculated from BoxCollider
		if (PageObj == null) {
			PageObj = gameObject;
		} else {
			mTransAni.TransformObj = PageObj.transform;
		}
		if (CameraObj == null) CameraObj = Camera.main;
		mLastUseXFlag = UseXFlag;
		mLastUseYFlag = UseYFlag;
		mUseXFlag = UseXFlag;
		mUseYFlag = UseYFlag;
		// The collider center is stored in parent space so SetColliderPos can keep it still while
		// the object moves.
		mOriginColliderPos = mBoxCollider.center + transform.localPosition;
		mOriginColliderPos.z = mBoxCollider.center.z;
		SetPosition(Vector3.zero, Vector3.zero, true, false);

		mMouseMoveFactor = 1f;
		// The scale factor stays 1 unless both heights are positive.
		if (Screen.height > 0 && ScreenHeight > 0)
			mMouseMoveFactor = (float)ScreenHeight / (float)Screen.height;

		SetCurrentPagePosition(SetCurXPagePosFlag, SetCurYPagePosFlag);
	}

	//------------------------------------------------------------------------
	void Update()
	{
		if (mMouseDownFlag) {
			//Check dragging
			Vector3 disp = Input.mousePosition - mMouseStartPos;
			// A drag starts once the scaled pointer travel passes sqrt(200), about 14 units;
			// before that the press may still become a tap or a hold.
			if (!mPageMovedFlag && disp.sqrMagnitude * mMouseMoveFactor * mMouseMoveFactor > 200f) {
				mPageMovedFlag = true;

				// When both axes are allowed, the drag locks to whichever axis moved more at the
				// start, and only that axis follows the pointer until release.
				if (mUseXFlag && mUseYFlag) {
					if (Mathf.Abs(disp.x) > Mathf.Abs(disp.y)) {
						mUseYFlag = false;
					} else {
						mUseXFlag = false;
					}
				}

				// Restarting from the current pointer keeps the page from jumping by the 14-unit
				// threshold that was needed to detect the drag.
				mMouseStartPos = Input.mousePosition; //Should be here to reset start position when flipped
				mLastMousePos = Input.mousePosition; //Should be here to reset start position when flipped
			}
			if (!mHoldButtonSetFlag && EnableHoldButtonFlag && !mPageMovedFlag &&
				mLastTouchTime + HoldButtonTime < Time.realtimeSinceStartup) {
				mHoldButtonSetFlag = true;
				mHoldButtonFlag = true;
				SendMouseDownUpMessage();
			}

			//Do dragging
			if (mPageMovedFlag) {
				if (!mUseYFlag) {
					// This smooths the pointer: each frame it moves 1/Inertia of the remaining
					// way, so Inertia 1 follows the pointer exactly and Inertia 4 covers a quarter
					// of the gap per frame.
					mLastMousePos = ((Inertia.x - 1) * mLastMousePos + Input.mousePosition) / Inertia.x;
				} else if (!mUseXFlag) {
					mLastMousePos = ((Inertia.y - 1) * mLastMousePos + Input.mousePosition) / Inertia.y;
				} else {
					mLastMousePos = Input.mousePosition;
				}
				// The page moves 1.3 times as far as the scaled pointer travel.
				disp = (mLastMousePos - mMouseStartPos) * 1.3f;
				disp *= mMouseMoveFactor;
				if (!mUseXFlag) disp.x = 0f;
				if (!mUseYFlag) disp.y = 0f;

				//We want to move in screen plane, so project to 3D space
				disp.x = disp.x * Mathf.Cos(CameraObj.transform.localEulerAngles.y * Mathf.Deg2Rad);
				disp.y = disp.y * Mathf.Cos(CameraObj.transform.localEulerAngles.x * Mathf.Deg2Rad);

				SetPosition(mStartPos + disp, Vector3.zero, false, false);
			}
		}
	}

	//------------------------------------------------------------------------
	IEnumerator MouseVelocityCoR()
	{
		// Samples are taken every 0.1 s, so the velocity read on release spans the last 100 to 200
		// ms of motion instead of a single noisy frame.
		mLastVelMousePos1 = Input.mousePosition;
		mLastVelMousePosTime1 = Time.realtimeSinceStartup;
		while (true) {
			mLastVelMousePos0 = mLastVelMousePos1;
			mLastVelMousePosTime0 = mLastVelMousePosTime1;
			mLastVelMousePos1 = Input.mousePosition;
			mLastVelMousePosTime1 = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(0.1f);
		}
	}

	//------------------------------------------------------------------------
	IEnumerator OnMouseDownCoR()
	{
		StopCoroutine("MouseVelocityCoR");
		StartCoroutine("MouseVelocityCoR");

		float downtime = Time.realtimeSinceStartup;
		mMouseDownRightNowFlag = true;
		mMouseStartPosRightNow = Input.mousePosition;

		while (true) {
			//If mouse is pressed down for some time or velocity is less than some value,
			//it is regarded as being touched, not a flip
			if (downtime + 0.18f < Time.realtimeSinceStartup ||
				(GetMouseVelocity().sqrMagnitude < 500000f && downtime + 0.01f < Time.realtimeSinceStartup ) ||
				!mTransAni.IsMovingFlag || mTransAni.MoveType == KioskTransformAnimationScript.EnumMoveType.MT_SPRING) {

				mMouseDownFlag = true;
				mTransAni.Stop();

				mLastUseXFlag = mUseXFlag;
				mLastUseYFlag = mUseYFlag;
				mUseXFlag = UseXFlag;
				mUseYFlag = UseYFlag;

				mPageCounter = 0;
				mPageMovedFlag = false;
				mFlipMovingFlag = false;
				mHoldButtonSetFlag = false;
				mUpButtonFlag = false;
				mHoldButtonFlag = false;
				mMemCurrentPage = CurrentPage;

				mLastTouchTime = Time.realtimeSinceStartup;
				mUpDownMessageSentFlag = false;
				mMouseStartPos = Input.mousePosition;
				mLastMousePos = Input.mousePosition;
				mStartPos = PageObj.transform.localPosition;
				SetPosition(mStartPos, Vector3.zero, false, true);
				break;
			}
			yield return null;
		}
	}

	//------------------------------------------------------------------------
	void OnMouseDown()
	{
		if (!mEnabledFlag) return;
		// A second down event during the same press is ignored, so the grab coroutine is not
		// restarted.
		if (!mMouseDownRightNowFlag) {
			StopCoroutine("OnMouseDownCoR");
			StartCoroutine("OnMouseDownCoR");
		}
	}

	//------------------------------------------------------------------------
	void OnMouseUp()
	{
		if (mMouseDownRightNowFlag) {
			StopCoroutine("MouseVelocityCoR");
			StopCoroutine("OnMouseDownCoR");
			mMouseDownFlag = false;
			mMouseDownRightNowFlag = false;

			Vector3 vel = GetMouseVelocity();
			mTransAni.LinearVelocity = vel.magnitude;
			if (EnableUpButtonFlag && !mTransAni.IsMovingFlag) {
				Vector3 disp = Input.mousePosition - mMouseStartPosRightNow;
				// A tap must end within MaxUpButtonTime and within sqrt(1000), about 31.6 scaled
				// units, of where the press began. The tap zeroes the release velocity so the page
				// does not glide.
				if (mLastTouchTime + MaxUpButtonTime >= Time.realtimeSinceStartup
					&& disp.sqrMagnitude * mMouseMoveFactor * mMouseMoveFactor < 1000f) {
					mUpButtonFlag = true;
					mTransAni.LinearVelocity = 0f;
					SendMouseDownUpMessage();
				}
			}
			// If the drag never locked to one axis, the axis flags go back to those of the
			// previous gesture.
			if (mUseXFlag && mUseYFlag) {
				mUseXFlag = mLastUseXFlag;
				mUseYFlag = mLastUseYFlag;
			}
			if (!mUseXFlag || !mUseYFlag) {
				//Vel is not zero if when a slide is done holding a mouse
				if (mUseXFlag) {
					mTransAni.LinearAcc = PageScrollAcc.x;
					mTransAni.SpringFreq = SpringFreq.x;
					mTransAni.SpringMinAmp = SpringMinAmp.x;
					mTransAni.SpringLimitAmp = SpringLimitAmp.x;
				} else if (mUseYFlag) {
					mTransAni.LinearAcc = PageScrollAcc.y;
					mTransAni.SpringFreq = SpringFreq.y;
					mTransAni.SpringMinAmp = SpringMinAmp.y;
					mTransAni.SpringLimitAmp = SpringLimitAmp.y;
				}
				if ((mUseXFlag && XFlipMode) || (mUseYFlag && YFlipMode)) {
					//calculate the distance to stop to set page counter where to stop
					float destvel = mTransAni.LinearVelocity;
					if (destvel > 0f && mTransAni.LinearAcc != 0) {
						// This is the stopping distance v*v/(2a) for constant deceleration. For
						// example, v = 3000 and a = -300 give -15000; with PageSize 1000 that is
						// 15 pages, minus the one already being turned, so 14 more.
						float skipAmp = (0.5f * mTransAni.LinearAcc) * Mathf.Pow((destvel / mTransAni.LinearAcc), 2); //distance to stop
						if (mUseXFlag) if (PageSize.x > 0f) mPageCounter = (int)Mathf.Abs(skipAmp / PageSize.x) - 1;
						else mPageCounter = 0;
						if (mUseYFlag) if (PageSize.y > 0f) mPageCounter = (int)Mathf.Abs(skipAmp / PageSize.y) - 1;
						else mPageCounter = 0;
					} else {
						mPageCounter = 0;
					}
				} else {
					mPageCounter = 0;
				}
				if (mUseXFlag) {
					// The extra pages are capped at FlipMaxPages minus the pages already turned
					// during this drag.
					int maxpages = (int)(FlipMaxPages.x - Mathf.Abs(mMemCurrentPage.x - CurrentPage.x));
					if (mPageCounter > maxpages) mPageCounter = maxpages;
				} else if (mUseYFlag) {
					int maxpages = (int)(FlipMaxPages.y - Mathf.Abs(mMemCurrentPage.y - CurrentPage.y));
					if (mPageCounter > maxpages) mPageCounter = maxpages;
				}
				// Flip-moving mode lets the page pass a page edge instead of springing back there.
				mFlipMovingFlag = (mPageCounter > 0) ? true : false;

				//to avoid that mTransAni.IsMovingFlag is false by OnTransformAni, move cruelly
				mTransAni.MoveDistance = vel.normalized * 100000f;
			} //if (!mUseXFlag || !mUseYFlag)
		}
	}

	//------------------------------------------------------------------------
	void OnMouseExit()
	{
		OnMouseUp();
	}
#endregion //unity_function

#region event_procedure
	//------------------------------------------------------------------------
	void OnTransformAni(KioskTransformAnimationScript ani)
	{
		SetPosition(PageObj.transform.localPosition,
			ani.MoveDistance.normalized * ani.CurLinearVelocity, false, false);
	}
#endregion //event_procedure

#region private_function
	//------------------------------------------------------------------------
	private void SetColliderPos()
	{
		// The collider is moved opposite to the page only when this object is the page itself.
		// That keeps the touch area still on screen while the content moves.
		if (PageObj != gameObject) return;

		Vector3 pos = mOriginColliderPos - PageObj.transform.localPosition;
		pos.z = mOriginColliderPos.z;
		mBoxCollider.center = pos;
	}

	//------------------------------------------------------------------------
	//pos: the current position of PageObj
	//initFlag: When initialization is needed
	//newStartPositionFlag: mStartPos defines the position when the mouse key is pressed down, 
	//and when pressing, the page is moved by the mouse disp from mStartPos, 
	//pos(pagepos) should be maximized while the mouse is pressed, 
	//so mMousePosInLimitAreaFlag trigger is off. 
	//When the mouse key is released, the spring ends at where the mouse key is pressed down(mStartPos). 
	//(There is no mouse disp so the page doesn't hop immediately.)
	//Meanwhile, mMousePosInLimitAreaFlag is on. 
	//When the mouse key is pressed again, the mouse detects the mouse dragging 
	//and mStartPos moves along with the mouse new start position, 
	//so mMousePosInLimitAreaFlag trigger is off. 
	private void SetPosition(Vector3 pos, Vector3 vel, bool initFlag, bool newStartPositionFlag)
	{
		// MaxPos is raised to MinPos when needed, so the allowed range is never inverted.
		if (MaxPos.x < MinPos.x) MaxPos.x = MinPos.x;
		if (MaxPos.y < MinPos.y) MaxPos.y = MinPos.y;

		// Flip runs before the spring check so page counting and CurrentPage stay current even
		// while a spring is playing.
		bool flipFlag = Flip(mUseXFlag, mUseYFlag, pos);

		//Override spring motion
		if (mTransAni.MoveType == KioskTransformAnimationScript.EnumMoveType.MT_SPRING
			&& mTransAni.IsMovingFlag == true) {
			SetColliderPos();
			return;
		}

		bool xLimitFlag = false;
		bool yLimitFlag = false;

		if (initFlag) {
			mStartPos = PageObj.transform.localPosition;
			pos = mStartPos;

			//Initialize with x and y
			mUseXFlag = UseXFlag;
			mUseYFlag = UseYFlag;
		}

		Vector3 limitedPos = pos;

		//Out-of-limit A
		if (!mUseXFlag) {
			pos.x = mStartPos.x;
			limitedPos.x = pos.x;
		}
		// The 0.1 margin keeps rounding at an exact edge from counting as out of range.
		if (pos.x < mPagePos.x + MinPos.x - 0.1f) {
			limitedPos.x = mPagePos.x + MinPos.x;
			if (mUseXFlag) {
				// The edge holds the page unless a flip glide is under way with pages still to
				// turn in this direction.
				if (!XFlipMode || !mFlipMovingFlag ||
					(mPageCounter <= 0 && !mPageCountUpFlag)) {
					xLimitFlag = true;
				}
			} else {
				pos.x = limitedPos.x;
			}
		}

		//Out-of-limit B
		if (pos.x > mPagePos.x + MaxPos.x + 0.1f) {
			limitedPos.x = mPagePos.x + MaxPos.x;
			if (mUseXFlag) {
				if (!XFlipMode || !mFlipMovingFlag ||
					(mPageCounter <= 0 && mPageCountUpFlag)) {
					xLimitFlag = true;
				}
			} else {
				pos.x = limitedPos.x;
			}
		}

		//Out-of-limit C
		if (!mUseYFlag) {
			pos.y = mStartPos.y;
			limitedPos.y = pos.y;
		}
		if (pos.y < mPagePos.y + MinPos.y - 0.1f) {
			limitedPos.y = mPagePos.y + MinPos.y;
			if (mUseYFlag) {
				if (!YFlipMode || !mFlipMovingFlag ||
					(mPageCounter <= 0 && !mPageCountUpFlag)) {
					yLimitFlag = true;
				}
			} else {
				pos.y = limitedPos.y;
			}
		}

		//Out-of-limit D
		if (pos.y > mPagePos.y + MaxPos.y + 0.1f) {
			limitedPos.y = mPagePos.y + MaxPos.y;
			if (mUseYFlag) {
				if (!YFlipMode || !mFlipMovingFlag ||
					(mPageCounter <= 0 && mPageCountUpFlag)) {
					yLimitFlag = true;
				}
			} else {
				pos.y = limitedPos.y;
			}
		}

		pos.z = mStartPos.z;
		limitedPos.z = pos.z;

		PageObj.transform.localPosition = pos;

		if (xLimitFlag || yLimitFlag) {
			if (initFlag) {
				PageObj.transform.localPosition = limitedPos;
			} else if (!mMouseDownFlag) { //after mouse button is released, the last time of Update() 
										  //if spring stops, don't turn off animation yet
				if (!xLimitFlag) vel.x = 0f;
				if (!yLimitFlag) vel.y = 0f;

				PageObj.transform.localPosition = limitedPos;
				if (!mMousePosInLimitAreaFlag) {
					//Passed the time when mouse key is released.
					//Do spring and see where to stop.
					mTransAni.SpringPhase = 0f;
					// The spring starts from the clamped position, using the animation's remaining
					// frame time.
					mTransAni.SetRemainingDtime(mTransAni.OldPosition,
						PageObj.transform.localPosition, mTransAni.NewPosition);
					if (xLimitFlag) {
						mTransAni.Spring(vel, SpringConstant.x);
					} else if (yLimitFlag) {
						mTransAni.Spring(vel, SpringConstant.y);
					}
				} else {
					//Until mouse position goes back to before limit
					//Generate spring motion to do staggering
					mTransAni.SpringPhase = 90f;
					if (xLimitFlag) {
						mTransAni.SpringMaxAmp = pos.x - limitedPos.x;
						mTransAni.SpringDirection = Vector3.right;
					}
					if (yLimitFlag) {
						mTransAni.SpringMaxAmp = pos.y - limitedPos.y;
						mTransAni.SpringDirection = Vector3.up;
					}
					mTransAni.Spring();
				}
			} else {
				//Still in dragging
				//Need to stop if too much dragging
				mMousePosInLimitAreaFlag = true;
				Vector3 retpos = pos;
				if (xLimitFlag) {
					// Past a limit, only part of the overshoot is shown: 0.3 at a hard edge and
					// 0.9 where a page can still flip. For example, pulling 50 past a hard edge
					// shows 15.
					float amp = (!XFlipMode || flipFlag) ? 0.3f : 0.9f;
					if (newStartPositionFlag) {
						// This inverts the rubber-band formula for a new press. With the limit at
						// 0, a shown overshoot of 15 and amp 0.3, mStartPos becomes 50, so the
						// band maps back to 15 and the page does not jump when grabbed.
						mStartPos.x = (pos.x + limitedPos.x * (amp - 1f)) / amp;
					} else {
						retpos.x = (pos.x - limitedPos.x) * amp + limitedPos.x;
					}
				}
				if (yLimitFlag) {
					float amp = (!YFlipMode || flipFlag) ? 0.3f : 0.9f;
					if (newStartPositionFlag) {
						mStartPos.y = (pos.y + limitedPos.y * (amp - 1f)) / amp;
					} else {
						retpos.y = (pos.y - limitedPos.y) * amp + limitedPos.y;
					}
				}
				PageObj.transform.localPosition = retpos;
			}
		} else {
			mMousePosInLimitAreaFlag = false;
		}

		SetColliderPos();
	}

	//------------------------------------------------------------------------
	private bool Flip(bool xFlag, bool yFlag, Vector3 pos)
	{
		bool limitflag = false;
		if (xFlag && XFlipMode) {
			if ((!InvXPageCountFlag && CurrentPage.x > 0)
				|| (InvXPageCountFlag && CurrentPage.x < Pages.x - 1)) {
				//X under limit
				if (pos.x < mPagePos.x + MinPos.x - PageSize.x / 2f) {
					mPageCounter--;
					if (!InvXPageCountFlag) CurrentPage.x--;
					else CurrentPage.x++;
					mPagePos.x -= PageSize.x;
					mPageCountUpFlag = false;
				}
			} else if (pos.x < mPagePos.x + MinPos.x) {
				mPageCountUpFlag = false;
				limitflag = true;
			}

			if ((!InvXPageCountFlag && CurrentPage.x < Pages.x - 1)
				|| (InvXPageCountFlag && CurrentPage.x > 0)) {
				//X over limit
				if (pos.x > mPagePos.x + MaxPos.x + PageSize.x / 2f) {
					mPageCounter--;
					if (!InvXPageCountFlag) CurrentPage.x++;
					else CurrentPage.x--;
					mPagePos.x += PageSize.x;
					mPageCountUpFlag = true;
				}
			} else if (pos.x > mPagePos.x + MaxPos.x) {
				mPageCountUpFlag = true;
				limitflag = true;
			}
		}

		if (yFlag && YFlipMode) {
			if ((!InvYPageCountFlag && CurrentPage.y > 0)
				|| (InvYPageCountFlag && CurrentPage.y < Pages.y - 1)) {
				//Y under limit
				if (pos.y < mPagePos.y + MinPos.y - PageSize.y / 2f) {
					mPageCounter--;
					if (!InvYPageCountFlag) CurrentPage.y--;
					else CurrentPage.y++;
					mPagePos.y -= PageSize.y;
					mPageCountUpFlag = false;
				}
			} else if (pos.y < mPagePos.y + MinPos.y) {
				mPageCountUpFlag = false;
				limitflag = true;
			}

			if ((!InvYPageCountFlag && CurrentPage.y < Pages.y - 1)
				|| (InvYPageCountFlag && CurrentPage.y > 0)) {
				//Y over limit
				if (pos.y > mPagePos.y + MaxPos.y + PageSize.y / 2f) {
					mPageCounter--;
					if (!InvYPageCountFlag) CurrentPage.y++;
					else CurrentPage.y--;
					mPagePos.y += PageSize.y;
					mPageCountUpFlag = true;
				}
			} else if (pos.y > mPagePos.y + MaxPos.y) {
				mPageCountUpFlag = true;
				limitflag = true;
			}
		}

		if (limitflag) mPageCounter = 0;
		return limitflag;
	}

	//------------------------------------------------------------------------
	private Vector3 GetMouseVelocity()
	{
		// The added 0.01 s keeps the divisor above zero when the sample was just taken.
		Vector3 vel = (Input.mousePosition - mLastVelMousePos0)
				/ (Time.realtimeSinceStartup + 0.01f - mLastVelMousePosTime0);
		//In case when the scale of Screen.height and the actual size do not meet.
		vel *= mMouseMoveFactor;
			
		//We want to move in screen plane, so project to 3D space
		vel.x = vel.x * Mathf.Cos(CameraObj.transform.localEulerAngles.y * Mathf.Deg2Rad);
		vel.y = vel.y * Mathf.Cos(CameraObj.transform.localEulerAngles.x * Mathf.Deg2Rad);

		if (!mUseXFlag) vel.x = 0f;
		if (!mUseYFlag) vel.y = 0f;
		// Each component is clamped on its own, so the direction can change when only one axis is
		// capped.
		if (Mathf.Abs(vel.x) > MaxPageScrollVel.x) vel.x = Mathf.Sign(vel.x) * MaxPageScrollVel.x;
		if (Mathf.Abs(vel.y) > MaxPageScrollVel.y) vel.y = Mathf.Sign(vel.y) * MaxPageScrollVel.y;
		return vel;
	}

	//------------------------------------------------------------------------
	private void SendMouseDownUpMessage()
	{
		if (!AllowSubColliderFlag) return;
		// Only one tap or hold message is sent per press.
		if (mUpDownMessageSentFlag) return;

		Ray ray = CameraObj.ScreenPointToRay(Input.mousePosition);
		// Turning off this collider for the raycast lets the ray reach the item under the page. It
		// is turned back on right after.
		mBoxCollider.enabled = false;
		RaycastHit hit;
		// The ray only hits layers this camera renders, up to 1000 units away.
		if (Physics.Raycast(ray, out hit, 1000f, CameraObj.cullingMask)) {
			if (SendOnPmMouseEventFlag) {
				if (mHoldButtonFlag) {
					hit.transform.gameObject.SendMessage("OnPmMouseHold",
						SendMessageOptions.DontRequireReceiver);
				} else {
					hit.transform.gameObject.SendMessage("OnPmMouseDown",
						SendMessageOptions.DontRequireReceiver);
					hit.transform.gameObject.SendMessage("OnPmMouseUp",
						SendMessageOptions.DontRequireReceiver);
				}
			} else {
				hit.transform.gameObject.SendMessage("OnMouseDown", 
					SendMessageOptions.DontRequireReceiver);
				hit.transform.gameObject.SendMessage("OnMouseUp", 
					SendMessageOptions.DontRequireReceiver);
			}
		}
		mBoxCollider.enabled = true;
		mUpDownMessageSentFlag = true;
	}
#endregion //private_function

#region public_function
	//------------------------------------------------------------------------
	public bool EnabledFlag {
		get { return mEnabledFlag; }
		set { 
			// StopAll runs before the flag is cleared, because OnMouseDown returns early once the
			// script is disabled.
			if (mEnabledFlag && !value) StopAll();
			mEnabledFlag = value; 
		}
	}

	//------------------------------------------------------------------------
	public void StopAll()
	{
		bool memAllowSubColliderFlag = AllowSubColliderFlag;
		AllowSubColliderFlag = false;
		// A synthetic press and release ends any drag or glide. The coroutine sets the pressed
		// flag before its first yield, so OnMouseUp sees it. Turning off sub-collider forwarding
		// keeps this from sending a tap to the item below.
		OnMouseDown();
		OnMouseUp();
		AllowSubColliderFlag = memAllowSubColliderFlag;
	}

	//------------------------------------------------------------------------
	public void SetCurrentPagePosition(bool xFlag, bool yFlag)
	{
		Vector2 pagePos = mPagePos;
		Vector3 position = PageObj.transform.localPosition;
		Vector3 startPos = mStartPos;

		if (xFlag && XFlipMode) {
			// The page origin is the page index times the page size, negated when counting runs
			// the other way. For example, page 2 with size 800 gives 1600, or -1600 when inverted.
			pagePos.x = CurrentPage.x * PageSize.x;
			if (InvXPageCountFlag) pagePos.x = -pagePos.x;
			position.x = pagePos.x;
			startPos.x = pagePos.x;
		}
		if (yFlag && YFlipMode) {
			pagePos.y = CurrentPage.y * PageSize.y;
			if (InvYPageCountFlag) pagePos.y = -pagePos.y;
			position.y = pagePos.y;
			startPos.y = pagePos.y;
		}

		mPagePos = pagePos;
		PageObj.transform.localPosition = position;
		mStartPos = startPos;
		SetColliderPos();
	}

	//------------------------------------------------------------------------
	public void SetCurrentPagePosition(Vector2 pagePos, bool xFlag, bool yFlag)
	{
		Vector2 pagepos = mPagePos;
		Vector3 position = PageObj.transform.localPosition;
		Vector3 startpos = mStartPos;

		if (xFlag) {
			// The position always moves, but the page origin used for limits changes only in flip
			// mode.
			if (XFlipMode) pagepos.x = pagePos.x;
			position.x = pagePos.x;
			startpos.x = pagePos.x;
		}
		if (yFlag) {
			if (YFlipMode) pagepos.y = pagePos.y;
			position.y = pagePos.y;
			startpos.y = pagePos.y;
		}

		mPagePos = pagepos;
		PageObj.transform.localPosition = position;
		mStartPos = startpos;
		SetColliderPos();
	}

	//------------------------------------------------------------------------
	public float VelocityX {
		get {
			// During an animation this is the scalar glide speed, with no sign, for the axis in
			// use.
			if (mTransAni.IsMovingFlag) {
				//Moving speed by inertia or by force
				if (mUseXFlag) return mTransAni.CurLinearVelocity;
			} else if (mUseXFlag && mMouseDownFlag) {
				//Moving speed by mouse disp velocity
				return GetMouseVelocity().x;
			}
			return 0f;
		}
	}

	//------------------------------------------------------------------------
	public float VelocityY {
		get {
			if (mTransAni.IsMovingFlag) {
				//Moving speed by inertia or by force
				if (mUseYFlag) return mTransAni.CurLinearVelocity;
			} else if (mUseYFlag && mMouseDownFlag) {
				//Moving speed by mouse disp velocity
				return GetMouseVelocity().y;
			}
			return 0f;
		}
	}

	//------------------------------------------------------------------------
	public bool IsMouseButtonDownFlag {
		get { return mMouseDownFlag; }
	}

	//------------------------------------------------------------------------
	public int PagesToFlip {
		get { return mPageCounter; }
	}

	//------------------------------------------------------------------------
	public bool XcurEnabledFlag {
		get {
			// X counts as active when Y is never used, or when the current drag has locked to X.
			return ((!UseYFlag || (mUseXFlag && !mUseYFlag && mPageMovedFlag)) ? true : false);
		}
	}

	//------------------------------------------------------------------------
	public bool YcurEnabledFlag {
		get {
			return ((!UseXFlag || (mUseYFlag && !mUseXFlag && mPageMovedFlag)) ? true : false);
		}
	}

	//------------------------------------------------------------------------
	public bool HoldButtonFlag {
		get {
			// Reading this clears it, so each hold is reported once.
			bool holdButtonFlag = mHoldButtonFlag;
			mHoldButtonFlag = false;
			return holdButtonFlag;
		}
	}

	//------------------------------------------------------------------------
	public bool UpButtonFlag {
		get {
			// Reading this clears it, so each tap is reported once.
			bool upButtonFlag = mUpButtonFlag;
			mUpButtonFlag = false;
			return upButtonFlag;
		}
	}
#endregion //public_function
}
