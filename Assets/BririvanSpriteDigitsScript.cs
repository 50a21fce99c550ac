/*
 * Draws a number as a row of digit sprites centred on this object, and can count up to it with a
 * sound. Awake builds one child sprite per digit and then shows mValue. Each Show call stores the
 * shown value, sets the frames and re-centres the digits in use. Setting Value shows a new value
 * at once, or, when the value rises and CountTime is above zero, sets a speed. Update uses that
 * speed each frame to step the shown value up to mValue while the AudioSource plays.
 */
using UnityEngine;

/// <summary>
/// Shows Value as a row of digit sprites centred on this object. Each digit is a
/// BririvanSpriteScript whose frame is the digit; FrameOffset picks the digit set (10 for the lit
/// one). With CountTime above zero a rising value counts up over that time while the AudioSource
/// on this object plays at AniSoundVolume.
/// </summary>
public class BririvanSpriteDigitsScript : MonoBehaviour {
  /// <summary>
  /// This is the number of child sprites Awake makes; a longer value keeps only its last DigitCount
  /// digits.
  /// </summary>
  public int DigitCount = 6;
  public int DigitWidth = 20;
  public int DigitHeight = 30;
  public int FrameOffset = 0;
  public float CountTime = 0f;
  public float AniSoundVolume = 1f;

  private BririvanSpriteScript[] mDigits;
  private long mValue;
  /// <summary>
  /// This is what the digits show now; it trails mValue while counting up.
  /// </summary>
  private long mShownValue;
  private float mCountSpeed;
  private int mVisibleDigits;

  public static BririvanSpriteDigitsScript Find(GameObject obj)
  {
    if(obj != null) {
      return obj.GetComponent<BririvanSpriteDigitsScript>();
    }
    return null;
  }

  public long Value {
    get { return mValue; }
    set {
      mValue = value;
      if(CountTime > 0 && value > mShownValue) {
        // The speed closes the gap in CountTime seconds: counting from 100 to 400 with a CountTime
        // of 2 gives 150 a second.
        mCountSpeed = (value - mShownValue) / CountTime;
      } else {
        Show(value);
      }
    }
  }

  public float VisibleWidth {
    get { return mVisibleDigits * DigitWidth; }
  }

  public bool ActiveFlag {
    get { return gameObject.active; }
    set { gameObject.SetActiveRecursively(value); }
  }

  public void SetFrameOffset(int frameOffset)
  {
    FrameOffset = frameOffset;
    foreach(BririvanSpriteScript digit in mDigits) {
      digit.FrameOffset = frameOffset;
    }
  }

  void Awake()
  {
    mDigits = new BririvanSpriteScript[DigitCount];
    for(int i = 0; i < DigitCount; i++) {
      GameObject obj = new GameObject("Digit" + i);
      obj.layer = gameObject.layer;
      obj.transform.parent = transform;
      obj.transform.localPosition = Vector3.zero;
      mDigits[i] = obj.AddComponent<BririvanSpriteScript>();
      mDigits[i].Xframes = 10;
      mDigits[i].Yframes = 2;
      mDigits[i].NrOfFrames = 10;
      // Each digit's texture is laid out as 10 columns by 2 rows of DigitWidth by DigitHeight
      // cells.
      mDigits[i].TexWidth = DigitWidth * 10;
      mDigits[i].TexHeight = DigitHeight * 2;
      mDigits[i].FrameOffset = FrameOffset;
    }
    Show(mValue);
  }

  void Update()
  {
    if(mShownValue < mValue) {
      // Ceil makes every frame advance by at least one, and Min stops the count at mValue. At 150
      // a second and 0.02 seconds a frame, each step is 3.
      Show(System.Math.Min(mValue, mShownValue + (long)Mathf.Ceil(mCountSpeed * Time.deltaTime)));
      if(!GetComponent<AudioSource>().isPlaying) {
        GetComponent<AudioSource>().volume = AniSoundVolume;
        GetComponent<AudioSource>().Play();
      }
    } else if(CountTime > 0 && GetComponent<AudioSource>().isPlaying) {
      GetComponent<AudioSource>().Stop();
    }
  }

  private void Show(long value)
  {
    mShownValue = value;
    string text = value.ToString();
    if(text.Length > DigitCount) {
      // With DigitCount 6, the value 1234567 shows as 234567.
      text = text.Substring(text.Length - DigitCount);
    }
    mVisibleDigits = text.Length;
    for(int i = 0; i < DigitCount; i++) {
      mDigits[i].VisibleFlag = i < mVisibleDigits;
      if(i < mVisibleDigits) {
        mDigits[i].FrameNr = text[i] - '0';
        // This centres the row: three digits of width 20 sit at -20, 0 and 20.
        mDigits[i].transform.localPosition = new Vector3((i - (mVisibleDigits - 1) / 2f) * DigitWidth, 0, 0);
      }
    }
  }
}
