// Stands in for the Unity engine's renderers, meshes, materials, textures, text, sound, animation,
// the touch keyboard, movies and script attributes. Nothing is drawn or heard: each keeps what it is
// given, and sounds and animations run for their length on the engine's clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		// The box around the given points.
		internal static Bounds Around(IList<Vector3> points)
		{
			if (points.Count == 0)
				return new Bounds();
			Vector3 min = points[0], max = points[0];
			foreach (Vector3 p in points)
				for (int i = 0; i < 3; i++) {
					min[i] = Math.Min(min[i], p[i]);
					max[i] = Math.Max(max[i], p[i]);
				}
			return new Bounds((min + max) / 2, max - min);
		}

		internal Vector3[] Corners()
		{
			Vector3[] c = new Vector3[8];
			for (int i = 0; i < 8; i++)
				c[i] = center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
			return c;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mMaterial;
		// Held weakly so that a copy made by Instantiate does not count as the owner.
		WeakReference mMaterialOwner;

		public Material sharedMaterial
		{
			get { return mMaterial; }
			set { mMaterial = value; mMaterialOwner = null; }
		}

		// As in Unity, the first read makes a copy of the shared material that belongs to this renderer.
		public Material material
		{
			get
			{
				if (mMaterial != null && (mMaterialOwner == null || !ReferenceEquals(mMaterialOwner.Target, this))) {
					mMaterial = new Material(mMaterial);
					mMaterialOwner = new WeakReference(this);
				}
				return mMaterial;
			}
			set { mMaterial = value; mMaterialOwner = new WeakReference(this); }
		}

		// World-space box of the object's text or mesh.
		public Bounds bounds
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				MeshFilter filter = GetComponent<MeshFilter>();
				Bounds local = text != null ? text.LocalBounds() : filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds();
				Vector3[] corners = local.Corners();
				for (int i = 0; i < 8; i++)
					corners[i] = transform.TransformPoint(corners[i]);
				return Bounds.Around(corners);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		WeakReference mMeshOwner;

		// As in Unity, reading mesh gives this filter its own copy (or a new mesh when there is none).
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || mMeshOwner == null || !ReferenceEquals(mMeshOwner.Target, this)) {
					sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
					mMeshOwner = new WeakReference(this);
				}
				return sharedMesh;
			}
			set { sharedMesh = value; mMeshOwner = new WeakReference(this); }
		}
	}

	public class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		int[] mTriangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		public Vector3[] vertices
		{
			get { return (Vector3[])mVertices.Clone(); }
			set { mVertices = (Vector3[])value.Clone(); }
		}

		// As in Unity, setting the triangles recalculates the bounds.
		public int[] triangles
		{
			get { return (int[])mTriangles.Clone(); }
			set { mTriangles = (int[])value.Clone(); RecalculateBounds(); }
		}

		public void RecalculateBounds() { bounds = Bounds.Around(mVertices); }

		// Nothing is lit or drawn, so no normals are kept.
		public void RecalculateNormals() { }

		internal Mesh Copy()
		{
			Mesh m = (Mesh)MemberwiseClone();
			m.uv = (Vector2[])uv.Clone();
			return m;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> msShaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!msShaders.TryGetValue(name, out s)) {
				s = new Shader();
				s.name = name;
				msShaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		// By property name; replaced, never changed, so that copies do not share changes.
		Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mTextures = source.mTextures;
			name = source.name;
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		Texture GetTexture(string propertyName)
		{
			Texture t;
			return mTextures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			mTextures = new Dictionary<string, Texture>(mTextures);
			mTextures[propertyName] = texture;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode;
		public FilterMode filterMode;
	}

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Bilinear }

	public class Texture2D : Texture
	{
		TextureFormat mFormat;
		// Rows from the bottom up, as Unity keeps them.
		Color[] mPixels;
		// What Apply last handed to the (absent) graphics card.
		internal Color[] mUploaded;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			mFormat = format;
			mPixels = new Color[width * height];
		}
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public void SetPixels(Color[] colors) { mPixels = (Color[])colors.Clone(); }

		public void Apply() { mUploaded = (Color[])mPixels.Clone(); }

		// Nothing is drawn, so the screen read is black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height)
						mPixels[(destY + y) * width + destX + x] = Color.black;
		}

		// Reads the size from a PNG or JPEG header; the pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				w = BigEndian(data, 16, 4);
				h = BigEndian(data, 20, 4);
			} else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8) {
				for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2)) {
					byte m = data[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) {
						h = BigEndian(data, i + 5, 2);
						w = BigEndian(data, i + 7, 2);
						break;
					}
				}
			}
			if (w <= 0 || h <= 0)
				return false;
			width = w;
			height = h;
			mFormat = TextureFormat.ARGB32;
			mPixels = new Color[w * h];
			return true;
		}

		static int BigEndian(byte[] d, int at, int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++)
				v = v << 8 | d[at + i];
			return v;
		}

		// A real PNG: 8-bit RGB (RGB24) or RGBA, rows from the top down, unfiltered, zlib-packed.
		public byte[] EncodeToPNG()
		{
			bool alpha = mFormat != TextureFormat.RGB24;
			int bpp = alpha ? 4 : 3;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + width * bpp];
				for (int y = height - 1; y >= 0; y--) {
					for (int x = 0; x < width; x++) {
						Color c = mPixels[y * width + x];
						int o = 1 + x * bpp;
						row[o] = Byte(c.r);
						row[o + 1] = Byte(c.g);
						row[o + 2] = Byte(c.b);
						if (alpha)
							row[o + 3] = Byte(c.a);
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBigEndian(ihdr, 0, width);
			PutBigEndian(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255); }

		static void PutBigEndian(byte[] d, int at, int v)
		{
			for (int i = 0; i < 4; i++)
				d[at + i] = (byte)(v >> (24 - 8 * i));
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++)
				head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			PutBigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class Font : Object
	{
		public Material material;
	}

	public enum FontStyle { Normal }
	public enum TextAlignment { Center }
	public enum TextAnchor { MiddleCenter }

	public class TextMesh : Component, IDumpable
	{
		public string text = "";
		public Font font;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float lineSpacing = 1;
		public float tabSize = 4;

		public string DumpText() { return text; }

		// Each character half a unit wide, each line one unit (times lineSpacing) high.
		internal Bounds LocalBounds()
		{
			string[] lines = text.Length == 0 ? new string[0] : text.Replace("\t", new string(' ', (int)tabSize)).Split('\n');
			int longest = 0;
			foreach (string l in lines)
				longest = Math.Max(longest, l.Length);
			return new Bounds(Vector3.zero, new Vector3(longest * 0.5f, lines.Length * lineSpacing, 0));
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Plays on the real-time clock: playing while within its clip's length of Play (always when looped).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		bool mPlaying;
		float mStartedAt, mPausedAt = -1, mOneShotEnd;

		public bool isPlaying
		{
			get
			{
				float now = Time.realtimeSinceStartup;
				return mOneShotEnd > now || mPlaying && mPausedAt < 0 && (loop || clip != null && now - mStartedAt < clip.length);
			}
		}

		public void Play()
		{
			float now = Time.realtimeSinceStartup;
			mStartedAt = mPlaying && mPausedAt >= 0 ? now - (mPausedAt - mStartedAt) : now;
			mPausedAt = -1;
			mPlaying = true;
		}

		public void Pause()
		{
			if (mPlaying && mPausedAt < 0)
				mPausedAt = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			mPlaying = false;
			mPausedAt = -1;
			mOneShotEnd = 0;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				mOneShotEnd = Math.Max(mOneShotEnd, Time.realtimeSinceStartup + clip.length);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AnimationClip : Object
	{
		public float length { get; private set; }

		public AnimationClip(float length) { this.length = length; }
	}

	// A clip's play state; time runs on the scaled game clock while enabled.
	public class AnimationState
	{
		readonly AnimationClip mClip;
		float mTime, mSince, mSpeed = 1;
		bool mEnabled;

		internal AnimationState(AnimationClip clip) { mClip = clip; }

		public float length { get { return mClip.length; } }

		public float time
		{
			get { return mEnabled ? mTime + (Time.time - mSince) * mSpeed : mTime; }
			set { mTime = value; mSince = Time.time; }
		}

		public float speed
		{
			get { return mSpeed; }
			set { time = time; mSpeed = value; }
		}

		public bool enabled
		{
			get { return mEnabled; }
			set { time = time; mEnabled = value; }
		}

		internal bool playing { get { return mEnabled && time >= 0 && time <= length; } }
	}

	public class Animation : Behaviour
	{
		AnimationClip[] mClips = new AnimationClip[0];
		string[] mNames = new string[0];
		// The states belong to this component; a copy (Instantiate) builds its own.
		Dictionary<string, AnimationState> mStates;
		WeakReference mStatesOwner;

		// For the host: the clips a scene gives the component.
		public void AddClip(AnimationClip clip, string newName)
		{
			Array.Resize(ref mClips, mClips.Length + 1);
			Array.Resize(ref mNames, mNames.Length + 1);
			mClips[mClips.Length - 1] = clip;
			mNames[mNames.Length - 1] = newName;
			mStatesOwner = null;
		}

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (mStatesOwner == null || !ReferenceEquals(mStatesOwner.Target, this)) {
					mStates = new Dictionary<string, AnimationState>();
					for (int i = 0; i < mClips.Length; i++)
						mStates[mNames[i]] = new AnimationState(mClips[i]);
					mStatesOwner = new WeakReference(this);
				}
				return mStates;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return States.TryGetValue(name, out s) ? s : null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States.Values)
					if (s.playing)
						return true;
				return false;
			}
		}

		// Rewinds the named clip and plays it alone.
		public bool Play(string name)
		{
			AnimationState p = this[name];
			if (p == null)
				return false;
			foreach (AnimationState s in States.Values)
				s.enabled = false;
			p.time = 0;
			p.enabled = true;
			return true;
		}

		// Poses the enabled clips at their times: a time past the end shows the last frame.
		public void Sample()
		{
			foreach (AnimationState s in States.Values)
				if (s.enabled)
					s.time = Mathf.Clamp(s.time, 0, s.length);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string mName;

		internal AnimatorStateInfo(string name) { mName = name; }

		public bool IsName(string name) { return mName == name; }
	}

	// Bool parameters and states: the current state is the first whose bool has the value it waits for.
	public class Animator : Behaviour
	{
		string[] mStates = new string[0], mStateParams = new string[0];
		bool[] mStateValues = new bool[0];
		Dictionary<string, bool> mBools = new Dictionary<string, bool>();
		WeakReference mBoolsOwner;

		// For the host: the state the controller reaches while parameter has the given value.
		public void AddState(string state, string parameter, bool value)
		{
			int n = mStates.Length + 1;
			Array.Resize(ref mStates, n);
			Array.Resize(ref mStateParams, n);
			Array.Resize(ref mStateValues, n);
			mStates[n - 1] = state;
			mStateParams[n - 1] = parameter;
			mStateValues[n - 1] = value;
		}

		Dictionary<string, bool> Bools
		{
			get
			{
				if (mBoolsOwner == null || !ReferenceEquals(mBoolsOwner.Target, this)) {
					mBools = new Dictionary<string, bool>(mBools);
					mBoolsOwner = new WeakReference(this);
				}
				return mBools;
			}
		}

		public void SetBool(string name, bool value) { Bools[name] = value; }
		public bool GetBool(string name)
		{
			bool v;
			return Bools.TryGetValue(name, out v) && v;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			for (int i = 0; i < mStates.Length; i++)
				if (GetBool(mStateParams[i]) == mStateValues[i])
					return new AnimatorStateInfo(mStates[i]);
			return new AnimatorStateInfo("");
		}
	}

	public enum TouchScreenKeyboardType { ASCIICapable }

	// The text, done and wasCanceled come from the host (EngineHost.KeyboardType / KeyboardEnd).
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard msCurrent;
		public static bool hideInput;
		public string text;
		public bool active;
		public bool done { get; internal set; }
		public bool wasCanceled { get; internal set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			msCurrent = new TouchScreenKeyboard { text = text ?? "", active = true };
			return msCurrent;
		}
	}

	public enum FullScreenMovieControlMode { CancelOnInput }
	public enum FullScreenMovieScalingMode { AspectFill }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("PlayFullScreenMovie " + path);
		}
	}

	public enum SystemLanguage { Unknown }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	// Names the component a script needs beside it on its object.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type requiredType;
		public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour, IDumpable
	{
		public string text = "";

		public string DumpText() { return text; }
	}
}
