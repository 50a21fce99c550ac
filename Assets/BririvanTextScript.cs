/*
 * Creates or adopts a child GameObject with a TextMesh and sizes, positions and colors it from the
 * public fields. Awake registers the instance in a static list, keeps the starting Text for
 * ResetText, and sets up the TextMesh, MeshRenderer and material before a first layout. Update
 * watches Text, strips \x and \y offset codes, and lays the text out again with SetText when it
 * changes. SetText scales the measured bounds toward TextHeight within the width limits and then
 * places the child.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BririvanTextScript : MonoBehaviour
{
	/// <summary>
	/// Awake adds each instance and OnDestroy removes it, so ResetAllTexts reaches every live text.
	/// </summary>
	static private List<BririvanTextScript> msScriptObjs=new List<BririvanTextScript>();
	
	static public void ResetAllTexts()
	{
		foreach(BririvanTextScript scriptObj in msScriptObjs)
		{
			scriptObj.ResetText();
		}
	}
	
	/// <summary>
	/// Numbers the auto-created child objects so their names differ.
	/// </summary>
	static private uint msCounter=0;
	
	public GameObject TextObj=null; // Optional
	public Font TextFont=null;
	public Material TextMaterialOptional=null;
	public string Text=string.Empty;
	public bool TextVisibleFlag=true;

	public bool DefaultEnabledTextColorFlag=true;
	public Color EnabledTextColor=new Color(0.125f, 0.125f, 0.125f, 1.0f);
	public Color DisabledTextColor=new Color(0.35f, 0.35f, 0.35f, 1.0f);// Light grey.
	/// <summary>
	/// The width limits act as clamps on horizontal scale; TextHeight is the height the text is
	/// scaled to fit.
	/// </summary>
	public float TextWidthMin=100.0f;
	public float TextWidthMax=100.0f;
	public float TextHeight=50.0f;
	public float TextHeightMax=5000.0f;
	/// <summary>
	/// When set, the vertical scale stays 1 unless TextHeightMin, multiplied by the line count, or
	/// TextHeightMax forces it.
	/// </summary>
	public bool UseMinMaxHeightFlag=false;
	public float TextHeightMin=0.0f;
	public Vector2 TextPosition=new Vector2(0.0f, 0.0f);
	public float TextRotation=0.0f;

	public TextAlignment Alignment=TextAlignment.Center;
	public float LineSpacing=1.0f;
	public float TabSize=4.0f;

    // memorized text
	private string mMemText=string.Empty;

	private TextMesh mTextMesh=null;
	private Material mFontMaterial=null;
	/// <summary>
	/// Update compares this with Text to detect a change.
	/// </summary>
	private string mCurText=string.Empty;
	/// <summary>
	/// Offsets parsed from the \x and \y codes, added to TextPosition in SetText.
	/// </summary>
	private float mXoffset=0.0f;
	private float mYoffset=0.0f;
	private int mCurTextLines=0;
	/// <summary>
	/// True when mFontMaterial is the supplied TextMaterialOptional, which this class never
	/// destroys.
	/// </summary>
	private bool mFontMaterialIsOptionalFlag=false;

	/// <summary>
	/// Update sees the restored text as a change and lays it out again.
	/// </summary>
	public void ResetText()
	{
		Text=mMemText;
	}

	/// <summary>
	/// This changes the color on the renderer's shared material, so when that material is
	/// TextMaterialOptional every renderer using it changes color too.
	/// </summary>
	public void SwitchColor(bool enabledColorFlag)
	{
		if(TextObj == null || TextObj.GetComponent<Renderer>().sharedMaterial == null)
		{
			return;
		}
		
		Color color;
		if(enabledColorFlag ==  true)
		{
			color=this.EnabledTextColor;
		}
		else
		{
			color=this.DisabledTextColor;
		}
		
		TextObj.GetComponent<Renderer>().sharedMaterial.color=color;
	}

	public void Apply()
	{
		SetText();
	}

	/// <summary>
	/// The order matters: SwitchColor returns early without a material, and SetText measures the
	/// renderer's bounds.
	/// </summary>
	void Awake ()
	{
		msScriptObjs.Add(this);

		mMemText=Text;

		if(TextObj == null)
		{
			TextObj=new GameObject("TextObj"+msCounter);
			msCounter++;
		}
		mTextMesh=(TextMesh)TextObj.GetComponent(typeof(TextMesh));
		if(mTextMesh == null)
		{
			mTextMesh=(TextMesh)TextObj.AddComponent(typeof(TextMesh));
		}
		// Starts empty, like mCurText, so any non-empty Text counts as a change in the first
		// Update.
		mTextMesh.text=string.Empty;
		mTextMesh.font=TextFont;
		mTextMesh.fontStyle=FontStyle.Normal;
		mTextMesh.anchor=TextAnchor.MiddleCenter;

		// Parenting makes the local position and rotation set in SetText relative to this object.
		TextObj.transform.parent=transform;
		TextObj.layer=gameObject.layer;

		if(TextObj.GetComponent(typeof(MeshRenderer)) == null)
		{
			TextObj.AddComponent<MeshRenderer>();
		}

		SetMaterial();

		SwitchColor(DefaultEnabledTextColorFlag);

		SetText();
	}

	// Update is called once per frame
	void Update ()
	{
		TextObj.active=TextVisibleFlag;

		if((mCurText != Text))
		{
			mXoffset=0.0f;
			mYoffset=0.0f;

			// Only the first code of each kind is read: "Hi\x12.5\" sets mXoffset to 12.5 and
			// leaves "Hi". A code with no closing backslash only loses its two characters, and an
			// unparseable number leaves the offset at 0 but is still removed.
			int idx=Text.IndexOf("\\x");
			if(idx >= 0)
			{
				int idx2=Text.IndexOf("\\", idx+1);
				if(idx2 >= 0)
				{
					try
					{
						mXoffset=(float)System.Convert.ToDouble(Text.Substring(idx+2, idx2-idx-2));
					}
					catch
					{
						/* do nothing */
					}
				}
				else
				{
					idx2=idx+1;
				}
				Text=Text.Remove(idx, idx2-idx+1);
			}
			idx=Text.IndexOf("\\y");
			if(idx >= 0)
			{
				int idx2=Text.IndexOf("\\", idx+1);
				if(idx2 >=0)
				{
					try
					{
						mYoffset=(float)System.Convert.ToDouble(Text.Substring(idx+2, idx2-idx-2));
					}
					catch
					{
						/* do nothing */
					}
				}
				else
				{
					idx2=idx+1;
				}
				Text=Text.Remove(idx, idx2-idx+1);
			}

			mCurText=Text;
			mTextMesh.text=Text;
			// The line count scales TextHeightMin in SetText.
			mCurTextLines=GetNrOfLines(mCurText);

			SetText();
		}
	}

	/// <summary>
	/// Rotation is zeroed while measuring so the bounds describe unrotated text. Empty text
	/// measures zero, which resets the scale to 1 and returns before positioning.
	/// </summary>
	private void SetText()
	{
		mTextMesh.alignment=Alignment;
		mTextMesh.lineSpacing=LineSpacing;
		mTextMesh.tabSize=TabSize;

		// correct the size and position

		Vector3 memangles=TextObj.transform.eulerAngles;
		TextObj.transform.eulerAngles=new Vector3(0, 0, 0);

		Vector3 size=TextObj.GetComponent<Renderer>().bounds.size;
		if(size.x <= 0.0f)
		{
			TextObj.transform.localScale=new Vector3(1.0f, 1.0f, 1.0f);
			return;
		}
		if(size.y <= 0.0f)
		{
			TextObj.transform.localScale=new Vector3(1.0f, 1.0f, 1.0f);
			return;
		}

		// With TextHeight 50 and a measured height of 10 at scale 1, scale.y becomes 5.
		Vector3 scales=TextObj.transform.localScale;
		if(UseMinMaxHeightFlag==false)
		{
			scales.y=TextHeight/size.y*scales.y;
		}
		else
		{
			float minScale=TextHeightMin/size.y*scales.y*mCurTextLines;
			float maxScale=TextHeightMax/size.y*scales.y;
			if(1.0f < minScale){ scales.y=minScale; }else
			if(1.0f > maxScale){ scales.y=maxScale; }else
			{ scales.y=1.0f; }
		}

		// X follows Y for even scaling unless that falls outside the scales allowed by
		// TextWidthMin and TextWidthMax; with width 20 at scale 1 and both limits 100, x is always
		// 5.
		float minScaleX=TextWidthMin/size.x*scales.x;
		float maxScaleX=TextWidthMax/size.x*scales.x;
		if(scales.y < minScaleX){ scales.x=minScaleX; }else
		if(scales.y > maxScaleX){ scales.x=maxScaleX; }else
		{ scales.x=scales.y; }
		
		TextObj.transform.eulerAngles=memangles;
		TextObj.transform.localScale=scales;

		// The child is placed one unit along local -z from this object.
		TextObj.transform.localPosition=new Vector3(TextPosition.x+mXoffset, TextPosition.y+mYoffset, -1.0f);
		TextObj.transform.localEulerAngles=new Vector3(0.0f, 0.0f, TextRotation);
	}

	/// <summary>
	/// Swaps materials when none exists, when a different optional material is supplied, or when
	/// the optional one was removed. The font's material is cloned so color changes leave the
	/// font's own material alone, and only such clones are destroyed.
	/// </summary>
	private void SetMaterial()
	{
		if(mFontMaterial == null ||
		   (TextMaterialOptional != null && mFontMaterial != TextMaterialOptional) ||
		   (TextMaterialOptional == null && mFontMaterialIsOptionalFlag == true) )
		{
			if(mFontMaterialIsOptionalFlag == false && mFontMaterial != null)
			{
				DestroyImmediate(mFontMaterial);
			}  
			
			if(TextMaterialOptional != null)
			{
				mFontMaterial=TextMaterialOptional;
				mFontMaterialIsOptionalFlag=true;
			}
			else
			{
				mFontMaterial=Instantiate<Material>(TextFont.material);
				mFontMaterialIsOptionalFlag=false;
			}

			mTextMesh.GetComponent<Renderer>().material=mFontMaterial;
		}
	}

	/// <summary>
	/// Counts newlines plus one for non-empty text: "a\nb" gives 2, "a\n" gives 2 and "" gives 0.
	/// </summary>
	private int GetNrOfLines(string text)
	{
		int lines=0;
		for(int n=0; n<text.Length; n++)
		{
			if(text[n] == '\n')
			{
				lines++;
			}
		}
		if(text.Length > 0)
		{
			// we add a line, because idx 0 indicates the 1st line
			lines++;
		}

		return lines;
	}

	void OnDestroy()
	{
		msScriptObjs.Remove(this);

		// A supplied optional material is shared, so only a material made here is destroyed.
		if(Application.isPlaying == true)
		{
			if(mFontMaterialIsOptionalFlag == false)
				Destroy(mFontMaterial);
			Destroy(TextObj);
		}
		else
		{
			if(mFontMaterialIsOptionalFlag == false)
				DestroyImmediate(mFontMaterial);
			DestroyImmediate(TextObj);
		}

		mFontMaterial=null;
		TextObj=null;
	}
	
	/// <summary>
	/// Hides the child, which is a separate GameObject.
	/// </summary>
	void OnDisable()
	{
		if(TextObj != null)
		{
			TextObj.active=false;
		}
	}
}
