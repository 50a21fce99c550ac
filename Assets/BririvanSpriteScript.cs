/*
 * Builds a single-quad mesh that shows one frame of a texture sprite sheet, and keeps its UVs,
 * visibility, facing and screen placement in step with the public fields. Init runs from Awake,
 * Start and Apply. It clamps the frame grid, creates or reuses the mesh, MeshFilter and
 * MeshRenderer, and lays out the four corners from Origin, Axis and MirrorFlag. SubUpdate runs
 * each LateUpdate and after Init in Apply. It picks the sheet cell for FrameNr plus FrameOffset
 * and rewrites UVs only when that cell or the grid size changed. It then re-rotates billboards
 * toward the main camera and moves the object to its screen coordinate. The context menu commands
 * only set flags, which the WorldToScreen methods consume once in the editor.
 */
using UnityEngine;


/// <summary>
/// Because the script also runs in the editor, the editor-only branch of Init applies there, and
/// LateUpdate keeps UVs current while fields are edited; vertex layout changes need Init, reached
/// through Apply.
/// </summary>
[ExecuteInEditMode]
public class BririvanSpriteScript : MonoBehaviour
{
	/// <summary>
	/// The order matters: Init treats every value from NEG_Z_AXIS upward as a negative axis. Z_AXIS
	/// lays the quad in the XY plane, X_AXIS in YZ and Y_AXIS in XZ.
	/// </summary>
	public enum Axes
	{
		Z_AXIS      =0,
		X_AXIS      =1,
		Y_AXIS      =2,
		NEG_Z_AXIS  =3,
		NEG_X_AXIS  =4,
		NEG_Y_AXIS  =5,
	};
	
	/// <summary>
	/// Each value chooses which point of the frame sits at the local origin; Init turns it into
	/// left, right, top and bottom extents.
	/// </summary>
	public enum Origins
	{
		ORIGIN_CENTER           =0,
		ORIGIN_TOPLEFT          =1,
		ORIGIN_BOTTOMLEFT       =2,
		ORIGIN_TOPCENTER        =3,
		ORIGIN_BOTTOMCENTER     =4,
		ORIGIN_LEFTCENTER       =5,
		ORIGIN_RIGHTCENTER      =6,
		ORIGIN_TOPRIGHT         =7,
		ORIGIN_BOTTOMRIGHT      =8,
	};
	
	/// <summary>
	/// In the editor, Init fills this from TextureObj or from the renderer's main texture.
	/// </summary>
	public string TextureName=string.Empty;
	/// <summary>
	/// Init clears this in the editor once its name has been copied into TextureName.
	/// </summary>
	public Texture TextureObj;
	
	public bool VisibleFlag=true;
	
	/// <summary>
	/// Swaps Axis for its opposite and reverses triangle winding, so the image is flipped left to
	/// right.
	/// </summary>
	public bool MirrorFlag=false;
	
	/// <summary>
	/// When set, a cell's UV size is TexWidth and TexHeight relative to the real texture size
	/// instead of the full 0 to 1 range.
	/// </summary>
	public bool PixelPerfectFlag=false;
	
	public bool BillboardFlag=false;
	
	// (texture) position
	public int TexOffsetX=0;
	public int TexOffsetY=0;
	/// <summary>
	/// These are divided by Xframes and Yframes to give the quad size in mesh units; TexWidth 128
	/// with 4 columns gives a quad 32 wide.
	/// </summary>
	public int TexWidth=32;
	public int TexHeight=32;
	
	/// <summary>
	/// Insets every cell's UVs by this many texture pixels on each side; AdjustFrameSizeFlag also
	/// shrinks the quad by twice the margin.
	/// </summary>
	public bool MarginFlag=false;
	public int MarginWidth=1;
	public int MarginHeight=1;
	public bool AdjustFrameSizeFlag=false;
	
	/// <summary>
	/// When set together with ScreenCamera, SubUpdate moves the transform to ScreenCoord every
	/// update, using viewport units if normalized and pixels otherwise, with z as the distance from
	/// the camera.
	/// </summary>
	public bool EnableScreenCoordFlag=false;
	public Camera ScreenCamera=null;
	public Vector3 ScreenCoord=new Vector3(0,0,0); // coordinate on screen (pixels or 0.0 - 1.0)
	public bool ScreenCoordNormalizedFlag=true;
	
	/// <summary>
	/// SubUpdate calls transform.LookAt with this on every update.
	/// </summary>
	public Transform LookAtTarget=null;
	
	// sprite sheet handling
	public int Xframes=1;
	public int Yframes=1;
	/// <summary>
	/// Unity's v coordinate grows upward, so without this flag row 0 is the bottom row of the
	/// sheet.
	/// </summary>
	public bool YframesTopToBottomFlag=false;
	/// <summary>
	/// When set, frames count down columns first instead of along rows.
	/// </summary>
	public bool FramesCountDirectionYxFlag=false;
	/// <summary>
	/// Init clamps this to 0 through Xframes*Yframes; at zero no mesh is built and no UVs are
	/// written.
	/// </summary>
	public int NrOfFrames=1;
	public int FrameOffset=0;
	public int FrameNr=0;
	
	// optional
	public Origins Origin=Origins.ORIGIN_CENTER;
	public Axes Axis=Axes.Z_AXIS;

	/// <summary>
	/// Stays null until Init builds the quad, and SubUpdate does nothing while it is null.
	/// OnDestroy destroys it.
	/// </summary>
	private Mesh mMesh=null;
	/// <summary>
	/// Unrotated corner positions; UpdateBillboard always rotates from these, so rotations never
	/// pile up.
	/// </summary>
	private Vector3[] mVertices=new Vector3[4];

	/// <summary>
	/// A change in grid size forces a UV rewrite even when the cell index is unchanged.
	/// </summary>
	private int mOldTotalNrOfFrames=-1;
	private int mTotalNrOfFrames=0;
	
	/// <summary>
	/// The cell whose UVs were last written; -1 forces the next SubUpdate to rewrite them.
	/// </summary>
	private int mCurFrame=-1;
	
	/// <summary>
	/// Zero until Init's mesh branch runs; after that, Width and Height return these cached values.
	/// </summary>
	private float mFrameWidth=0.0f;
	private float mFrameHeight=0.0f;
	
	/// <summary>
	/// Compared against the main camera each update, so billboard vertices are recomputed only
	/// after the camera moves or turns.
	/// </summary>
	private Vector3 mMemCamPosition = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3 mMemCamAngle = new Vector3(0.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// The last visibility synced between VisibleFlag and Renderer.enabled, so whichever of the two
	/// changed wins.
	/// </summary>
	private bool mCurVisibleFlag=true;
	
	/// <summary>
	/// Returns the sprite component of the named GameObject, or null when no such object or
	/// component exists.
	/// </summary>
	public static BririvanSpriteScript Find(string name)
	{
		GameObject obj=GameObject.Find(name);
		
		return BririvanSpriteScript.Find(obj);
	}
	
	public static BririvanSpriteScript Find(GameObject obj)
	{
		if(obj != null)
		{
			return (BririvanSpriteScript)obj.GetComponent(typeof(BririvanSpriteScript));
		}
		return null;
	}
	
	/// <summary>
	/// Before Init caches a size, this computes it with integer division. TexWidth 100 over 3
	/// columns gives 33, or 31 with MarginWidth 1 when both margin flags are set.
	/// </summary>
	public float Width
	{
		get
		{
			if(mFrameWidth == 0)
			{
				float width=TexWidth/Xframes;
				if(AdjustFrameSizeFlag == true && MarginFlag == true)
				{
					width-=(MarginWidth*2);
				}
				return width;
			}
			else
			{
				return mFrameWidth;
			}
		}
	}
	
	/// <summary>
	/// Same computation as Width, using TexHeight, Yframes and MarginHeight.
	/// </summary>
	public float Height
	{
		get
		{
			if(mFrameHeight == 0)
			{
				float height=TexHeight/Yframes;
				if(AdjustFrameSizeFlag == true && MarginFlag == true)
				{
					height-=(MarginHeight*2);
				}
				return height;
			}
			else
			{
				return mFrameHeight;
			}
		}
	}
	
	// flag for commands from Editor GUI by ContextMenu
	private bool mSetWorldToScreenCoordFlag=false;
	private bool mSetWorldToNormalizedScreenCoordFlag=false;
	
	/// <summary>
	/// With NrOfFrames 4 and FrameNr 3, looping wraps to 0; without looping it stays at 3 and
	/// returns false, which tells the caller the end was reached.
	/// </summary>
	public bool IncFrame(bool loopFlag)
	{
		bool incFlag=true;
		
		this.FrameNr++;
		if(this.FrameNr > (this.NrOfFrames - 1))
		{
			if(loopFlag == true)
			{
				this.FrameNr=0;
			}
			else
			{
				this.FrameNr=(this.NrOfFrames - 1);
				incFlag=false;
			}
		}
		
		return incFlag;
	}
	
	/// <summary>
	/// Counterpart of IncFrame: below 0 it wraps to the last frame, or stays at 0 and returns
	/// false.
	/// </summary>
	public bool DecFrame(bool loopFlag)
	{
		bool decFlag=true;
		
		this.FrameNr--;
		if(this.FrameNr < 0)
		{
			if(loopFlag == true)
			{
				this.FrameNr=(this.NrOfFrames - 1);
			}
			else
			{
				this.FrameNr=0;
				decFlag=false;
			}
		}
		
		return decFlag;
	}
	
	/// <summary>
	/// Rotates the stored corners by the main camera's rotation through TransformDirection and
	/// writes a new array, so the quad turns the way the camera does while mVertices stays
	/// unrotated.
	/// </summary>
	public void UpdateBillboard()
	{
		if(BillboardFlag)
		{
			Transform t=Camera.main.transform;
			if(t.eulerAngles != mMemCamAngle || t.position != mMemCamPosition)
			{
				mMemCamPosition=t.position;
				mMemCamAngle=t.eulerAngles;
				
				Vector3[] verts=new Vector3[4];
				
				verts[0]=t.TransformDirection(mVertices[0]);
				verts[1]=t.TransformDirection(mVertices[1]);
				verts[2]=t.TransformDirection(mVertices[2]);
				verts[3]=t.TransformDirection(mVertices[3]);
				
				mMesh.vertices=verts;
				mMesh.RecalculateNormals();
			}
		}
	}
	
	/// <summary>
	/// Places the object at ScreenCoord, seen through ScreenCamera, each time it is called.
	/// </summary>
	public void UpdateScreenCoordinates()
	{
		if((EnableScreenCoordFlag == true) && (ScreenCamera != null))
		{
			if(ScreenCoordNormalizedFlag == true)
			{
				transform.position=ScreenCamera.ViewportToWorldPoint(ScreenCoord);
			}
			else
			{
				transform.position=ScreenCamera.ScreenToWorldPoint(ScreenCoord);
			}
		}
	}
	
	/// <summary>
	/// Only sets a flag. WorldToScreenCoord performs the conversion on its next editor call and
	/// clears the flag.
	/// </summary>
	[ContextMenu("SetWorldToScreenCoord")]
	private void SetWorldToScreenCoord()
	{
		this.mSetWorldToScreenCoordFlag=true;
	}
	
	/// <summary>
	/// Inverse of the pixel branch of UpdateScreenCoordinates. In edit mode it runs once per menu
	/// command; in play mode it runs on every call.
	/// </summary>
	public void WorldToScreenCoord()
	{
		if(Application.isPlaying == false)
		{
			if(this.mSetWorldToScreenCoordFlag == false)
			{
				return;
			}
			this.mSetWorldToScreenCoordFlag=false;
		}
		
		if(ScreenCamera != null)
		{
			ScreenCoord=ScreenCamera.WorldToScreenPoint(transform.position);
		}
	}
	
	[ContextMenu("SetWorldToNormalizedScreenCoord")]
	private void SetWorldToNormalizedScreenCoord()
	{
		this.mSetWorldToNormalizedScreenCoordFlag=true;
	}
	
	/// <summary>
	/// Like WorldToScreenCoord but stores viewport coordinates from 0 to 1, which matches
	/// ScreenCoordNormalizedFlag.
	/// </summary>
	public void WorldToNormalizedScreenCoord()
	{
		if(Application.isPlaying == false)
		{
			if(this.mSetWorldToNormalizedScreenCoordFlag == false)
			{
				return;
			}
			this.mSetWorldToNormalizedScreenCoordFlag=false;
		}
		
		if(ScreenCamera != null)
		{
			ScreenCoord=ScreenCamera.WorldToViewportPoint(transform.position);
		}
	}
	
	/// <summary>
	/// Copies the mesh's local bounds into the collider only when its exact type is BoxCollider,
	/// and it needs the mesh Init built.
	/// </summary>
	public void SetBoxColliderBounds()
	{
		if(GetComponent<Collider>() != null && GetComponent<Collider>().GetType() == typeof(BoxCollider))
		{
			((BoxCollider)GetComponent<Collider>()).size=mMesh.bounds.size;
			((BoxCollider)GetComponent<Collider>()).center=mMesh.bounds.center;
		}
	}
	
	/// <summary>
	/// Init resets mCurFrame to -1, so the SubUpdate that follows always rewrites the UVs for the
	/// rebuilt quad.
	/// </summary>
	public void Apply()
	{
		Init();
		SubUpdate();
	}
	
	void Awake()
	{
		Init();
	}
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Running in LateUpdate lets frame changes made in other components' Update show in the
		// same frame.
		SubUpdate();
	}
	
	/// <summary>
	/// Checks and clamps the settings, then rebuilds the quad's vertices, triangles, normals and
	/// bounds.
	/// </summary>
	private void Init()
	{
		// in editor mode
		if(Application.isPlaying == false)
		{
			// Editor only: the texture reference is reduced to its name, and the renderer's main
			// texture name is used when no name is set.
			if(TextureObj != null)
			{
				TextureName=TextureObj.name;
			}
			TextureObj=null;
			
			if(TextureName == null || TextureName.Length == 0)
			{
				if(GetComponent(typeof(Renderer)) != null && GetComponent<Renderer>().sharedMaterial != null)
				{
					if(GetComponent<Renderer>().sharedMaterial.mainTexture != null)
					{
						TextureName=GetComponent<Renderer>().sharedMaterial.mainTexture.name;
					}
				}
			}
		}
		
		// just for the case Update and LateUpdate aren't called in this cycle, because e.g. an error occurred
		mCurFrame=-1;
		
		// A grid of at least 1 by 1 keeps the divisions and modulo in Width, Init and SubUpdate
		// away from zero.
		if(Xframes < 1) { Xframes=1; }
		if(Yframes < 1) { Yframes=1; }
		
		// With a 4 by 2 grid the total is 8, so NrOfFrames 10 becomes 8.
		mTotalNrOfFrames=(Xframes*Yframes);
		if(NrOfFrames > mTotalNrOfFrames){ NrOfFrames=mTotalNrOfFrames; }
		if(NrOfFrames < 0){ NrOfFrames=0; }
		
		if(NrOfFrames > 0)
		{
			// check whether the material exists
			if(GetComponent(typeof(Renderer)) != null && GetComponent<Renderer>().sharedMaterial == null)
			{
				// cannot create mesh
				return;
			}
			
			// A renderer without a material stops Init before any mesh exists. With no renderer at
			// all, Init goes on, and a MeshRenderer is added below.
			MeshFilter meshFilter=null;
			meshFilter=(MeshFilter)(GetComponent(typeof(MeshFilter)));
			if(meshFilter == null)
			{
				meshFilter=this.gameObject.AddComponent<MeshFilter>();
			}
			
			if(Application.isPlaying == true)
			{
				// copy entities
				mMesh=meshFilter.mesh;
			}
			else
			{
				// create new entities
				if(mMesh == null)
				{
					// The mesh is created only once in the editor and reused by later Init calls.
					mMesh=new Mesh();
					meshFilter.mesh=mMesh;
				}
			}
			
			if(GetComponent(typeof(MeshRenderer)) == null)
			{
				this.gameObject.AddComponent<MeshRenderer>();
			}
			
			
			// Same integer division as Width, cached so Width and Height return these values.
			mFrameWidth=TexWidth/Xframes;
			mFrameHeight=TexHeight/Yframes;
			if(AdjustFrameSizeFlag == true && MarginFlag == true)
			{
				mFrameWidth-=(MarginWidth*2);
				mFrameHeight-=(MarginHeight*2);
			}
			
			// Works on copies so that halving for the origin leaves the cached frame size intact.
			float frameWidth=mFrameWidth;
			float frameHeight=mFrameHeight;
			
			float left=0.0f;
			float right=0.0f;
			float top=0.0f;
			float bottom=0.0f;
			
			// For a 32 by 32 frame, CENTER gives -16 to 16 on both axes. With a left or right
			// origin the horizontal signs flip for negative axes: TOPLEFT gives 0 to 32 on Z_AXIS
			// but -32 to 0 on NEG_Z_AXIS. This keeps the texture's left edge at the origin once
			// the vertex order is reversed.
			switch(Origin)
			{
			case Origins.ORIGIN_CENTER:
				frameWidth/=2;
				frameHeight/=2;
				left=-(frameWidth);
				right=(frameWidth);
				top=-(frameHeight);
				bottom=(frameHeight);
				break;
			case Origins.ORIGIN_TOPLEFT:
				left=(Axis >= Axes.NEG_Z_AXIS)?-(frameWidth):0;
				right=(Axis >= Axes.NEG_Z_AXIS)?0:(frameWidth);
				top=-(frameHeight);
				bottom=0;
				break;
			case Origins.ORIGIN_BOTTOMLEFT:
				left=(Axis >= Axes.NEG_Z_AXIS)?-(frameWidth):0;
				right=(Axis >= Axes.NEG_Z_AXIS)?0:(frameWidth);
				top=0;
				bottom=(frameHeight);
				break;
			case Origins.ORIGIN_TOPRIGHT:
				left=(Axis >= Axes.NEG_Z_AXIS)?0:-(frameWidth);
				right=(Axis >= Axes.NEG_Z_AXIS)?(frameWidth):0;
				top=-(frameHeight);
				bottom=0;
				break;
			case Origins.ORIGIN_BOTTOMRIGHT:
				left=(Axis >= Axes.NEG_Z_AXIS)?0:-(frameWidth);
				right=(Axis >= Axes.NEG_Z_AXIS)?(frameWidth):0;
				top=0;
				bottom=(frameHeight);
				break;
			case Origins.ORIGIN_TOPCENTER:
				frameWidth/=2;
				left=-(frameWidth);
				right=(frameWidth);
				top=-(frameHeight);
				bottom=0;
				break;
			case Origins.ORIGIN_BOTTOMCENTER:
				frameWidth/=2;
				left=-(frameWidth);
				right=(frameWidth);
				top=0;
				bottom=(frameHeight);
				break;
			case Origins.ORIGIN_LEFTCENTER:
				frameHeight/=2;
				left=(Axis >= Axes.NEG_Z_AXIS)?-(frameWidth):0;
				right=(Axis >= Axes.NEG_Z_AXIS)?0:(frameWidth);
				top=-(frameHeight);
				bottom=(frameHeight);
				break;
			case Origins.ORIGIN_RIGHTCENTER:
				frameHeight/=2;
				left=(Axis >= Axes.NEG_Z_AXIS)?0:-(frameWidth);
				right=(Axis >= Axes.NEG_Z_AXIS)?(frameWidth):0;
				top=-(frameHeight);
				bottom=(frameHeight);
				break;
			}
			
			// Mirroring reverses the vertex order and the triangle winding. The two reversals
			// cancel, so the quad faces the same way and only the image is flipped.
			Axes mirrorAxis=Axes.Z_AXIS;
			if(MirrorFlag == false)
			{
				mirrorAxis=Axis;
			}
			else
			{
				switch(Axis)
				{
				case Axes.Z_AXIS:
					mirrorAxis=Axes.NEG_Z_AXIS;
					break;
				case Axes.X_AXIS:
					mirrorAxis=Axes.NEG_X_AXIS;
					break;
				case Axes.Y_AXIS:
					mirrorAxis=Axes.NEG_Y_AXIS;
					break;
				case Axes.NEG_Z_AXIS:
					mirrorAxis=Axes.Z_AXIS;
					break;
				case Axes.NEG_X_AXIS:
					mirrorAxis=Axes.X_AXIS;
					break;
				case Axes.NEG_Y_AXIS:
					mirrorAxis=Axes.Y_AXIS;
					break;
				}
			}
			
			switch(mirrorAxis)
			{
			case Axes.Z_AXIS:
				mVertices[0]=new Vector3(left, top, 0);
				mVertices[1]=new Vector3(left, bottom, 0);
				mVertices[2]=new Vector3(right, bottom, 0);
				mVertices[3]=new Vector3(right, top, 0);
				break;
			case Axes.X_AXIS:
				mVertices[0]=new Vector3(0, left, top);
				mVertices[1]=new Vector3(0, left, bottom);
				mVertices[2]=new Vector3(0, right, bottom);
				mVertices[3]=new Vector3(0, right, top);
				break;
			case Axes.Y_AXIS:
				mVertices[0]=new Vector3(left, 0, top);
				mVertices[1]=new Vector3(left, 0, bottom);
				mVertices[2]=new Vector3(right, 0, bottom);
				mVertices[3]=new Vector3(right, 0, top);
				break;
			case Axes.NEG_Z_AXIS:
				mVertices[3]=new Vector3(left, top, 0);
				mVertices[2]=new Vector3(left, bottom, 0);
				mVertices[1]=new Vector3(right, bottom, 0);
				mVertices[0]=new Vector3(right, top, 0);
				break;
			case Axes.NEG_X_AXIS:
				mVertices[3]=new Vector3(0, left, top);
				mVertices[2]=new Vector3(0, left, bottom);
				mVertices[1]=new Vector3(0, right, bottom);
				mVertices[0]=new Vector3(0, right, top);
				break;
			case Axes.NEG_Y_AXIS:
				mVertices[3]=new Vector3(left, 0, top);
				mVertices[2]=new Vector3(left, 0, bottom);
				mVertices[1]=new Vector3(right, 0, bottom);
				mVertices[0]=new Vector3(right, 0, top);
				break;
			// An Axis value outside the enum builds the Z_AXIS quad and resets Axis to Z_AXIS.
			default:
				mVertices[0]=new Vector3(left, top, 0);
				mVertices[1]=new Vector3(left, bottom, 0);
				mVertices[2]=new Vector3(right, bottom, 0);
				mVertices[3]=new Vector3(right, top, 0);
				Axis=Axes.Z_AXIS;
				break;
			}
			
			// Two triangles that share the diagonal from vertex 0 to vertex 2.
			int[] tris=new int[6];
			
			if(MirrorFlag == true)
			{
				tris[0]=2;
				tris[1]=1;
				tris[2]=0;
				
				tris[3]=0;
				tris[4]=3;
				tris[5]=2;
			}
			else
			{
				tris[0]=0;
				tris[1]=1;
				tris[2]=2;
				
				tris[3]=2;
				tris[4]=3;
				tris[5]=0;
			}
			
			mMesh.vertices=mVertices;
			// The vertices are unrotated again, so a billboard is rotated anew at its next update.
			mMemCamPosition=Vector3.zero;
			mMemCamAngle=Vector3.zero;
			mMesh.triangles=tris;
			mMesh.RecalculateNormals();
			// Fresh bounds are what SetBoxColliderBounds copies.
			mMesh.RecalculateBounds();
		}
	}
	
	private void SubUpdate()
	{
		// check whether the mesh is created
		if(mMesh == null)
		{
			return;
		}
		
		// update texture coordinates
		bool defaultUvFlag=false;
		// Without a renderer, material or texture, no pixel math is possible, so cells span plain
		// grid fractions and offsets and margins are ignored.
		if(GetComponent(typeof(Renderer)) == null || GetComponent<Renderer>().sharedMaterial == null ||
		   GetComponent<Renderer>().sharedMaterial.mainTexture == null)
		{
			defaultUvFlag=true;
		}
		
		// First a changed VisibleFlag is pushed to the renderer, then a renderer toggled from
		// elsewhere is pulled back into VisibleFlag.
		if(GetComponent(typeof(Renderer)) != null)
		{
			if(VisibleFlag != mCurVisibleFlag)
			{
				mCurVisibleFlag=VisibleFlag;
				GetComponent<Renderer>().enabled=VisibleFlag;
			}
			if(GetComponent<Renderer>().enabled != mCurVisibleFlag)
			{
				mCurVisibleFlag=GetComponent<Renderer>().enabled;
				VisibleFlag=GetComponent<Renderer>().enabled;
			}
		}
		
		// With zero frames, UVs and billboarding are skipped, but LookAt and screen placement
		// still run.
		if(NrOfFrames > 0)
		{
			// correct the frame number
			if(FrameNr < 0)
			{
				FrameNr=0;
			}
			if(FrameNr > (NrOfFrames - 1))
			{
				FrameNr=(NrOfFrames -1);
			}
			
			// With FrameNr 2 and FrameOffset 5 on an 8-cell grid the cell is 7; FrameOffset 7
			// would give 9, which is clamped to 7.
			int totalFrameNr=FrameNr+FrameOffset;
			if(totalFrameNr < 0)
			{
				totalFrameNr=0;
			}
			if(totalFrameNr > (mTotalNrOfFrames - 1))
			{
				totalFrameNr=(mTotalNrOfFrames - 1);
			}
			
			// check whether the frame changes
			if(totalFrameNr != mCurFrame ||
			   mOldTotalNrOfFrames!=mTotalNrOfFrames)
			{
				// UVs are rewritten only when the cell or the grid size changed since the last
				// write.
				mCurFrame=totalFrameNr;
				
				mOldTotalNrOfFrames=mTotalNrOfFrames;
				
				float deltaX=0.0f;
				float deltaY=0.0f;
				
				// With TexWidth 128 on a 256-pixel texture and 4 columns, each cell is 0.125 wide;
				// without pixel-perfect it is 1/4, or 0.25.
				if(PixelPerfectFlag==true && defaultUvFlag==false)
				{
					deltaX=(float)TexWidth/(float)GetComponent<Renderer>().sharedMaterial.mainTexture.width/Xframes;
					deltaY=(float)TexHeight/(float)GetComponent<Renderer>().sharedMaterial.mainTexture.height/Yframes;
				}
				else
				{
					deltaX=1.0f/Xframes;
					deltaY=1.0f/Yframes;
				}
				int xnr;
				int ynr;
				
				// With 4 columns, frame 6 is column 2 of row 1; column-first with 2 rows, it is
				// row 0 of column 3.
				if(FramesCountDirectionYxFlag==true)
				{
					ynr=(totalFrameNr%Yframes);
					xnr=totalFrameNr/Yframes;
				}
				else
				{
					xnr=totalFrameNr%Xframes;
					ynr=totalFrameNr/Xframes;
				}
				// With 2 rows, row 0 becomes row 1.
				if(YframesTopToBottomFlag==true)
				{
					ynr=Yframes-1-ynr;
				}
				
				float u1=xnr*deltaX;
				float v1=ynr*deltaY;
				
				// Pixel offsets are turned into UV fractions of the real texture size.
				if(defaultUvFlag==false)
				{
					u1+=(float)TexOffsetX/(float)GetComponent<Renderer>().sharedMaterial.mainTexture.width;
					v1+=(float)TexOffsetY/(float)GetComponent<Renderer>().sharedMaterial.mainTexture.height;
				}
				
				// On a 256-pixel texture, a margin of 1 moves the start by 1/256 and narrows the
				// cell by 2/256.
				if(MarginFlag == true && defaultUvFlag==false)
				{
					u1+=(float)MarginWidth/(float)GetComponent<Renderer>().sharedMaterial.mainTexture.width;
					v1+=(float)MarginHeight/(float)GetComponent<Renderer>().sharedMaterial.mainTexture.height;
					deltaX-=((float)MarginWidth*2.0f)/((float)GetComponent<Renderer>().sharedMaterial.mainTexture.width);
					deltaY-=((float)MarginHeight*2.0f)/((float)GetComponent<Renderer>().sharedMaterial.mainTexture.height);
				}
				
				float u2=u1+deltaX;
				float v2=v1+deltaY;
				
				Vector2[] uvs=new Vector2[4];
				
				// The corner order matches the vertex order, so vertex 0 always gets the cell's
				// starting u and v.
				uvs[0]=new Vector2(u1, v1);
				uvs[1]=new Vector2(u1, v2);
				uvs[2]=new Vector2(u2, v2);
				uvs[3]=new Vector2(u2, v1);
				
				mMesh.uv=uvs;
			}
			
			UpdateBillboard();
		}
		
		// Runs even when no frames exist or no mesh was built.
		transform.LookAt(LookAtTarget);
		UpdateScreenCoordinates();
	}
	
	void OnDestroy()
	{
		Destroy(this.mMesh);
	}
}
