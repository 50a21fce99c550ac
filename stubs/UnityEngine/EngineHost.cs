// Stands in for the Unity engine's player loop (not Unity's source): the host's side of the engine.
// It builds scenes, runs the frames (input, Start, Update, coroutines, LateUpdate, end of frame),
// destroys objects at the end of the frame and loads the level a script asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	// What a component shows on a screen, for EngineHost.Dump.
	public interface IDumpable
	{
		string DumpText();
	}

	public static partial class EngineHost
	{
		internal class Invocation
		{
			internal MonoBehaviour mOwner;
			internal string mMethod;
			internal float mTime, mRepeat;
		}

		internal static readonly Stopwatch msClock = Stopwatch.StartNew();
		internal static List<GameObject> msObjects = new List<GameObject>();
		internal static int msBuilding;
		internal static List<Object> msDestroyLater = new List<Object>();
		internal static List<Coroutine> msCoroutines = new List<Coroutine>();
		internal static List<Invocation> msInvokes = new List<Invocation>();
		internal static List<KeyValuePair<string, Action>> msScenes = new List<KeyValuePair<string, Action>>();
		internal static int msPendingLevel = -1;
		static Dictionary<string, MethodInfo> msMethods = new Dictionary<string, MethodInfo>();
		static double msLastFrame;
		static float msFixedTime;
		static bool msEndOfFrame;

		public static bool QuitRequested { get; internal set; }
		// What the host reads off a component for Dump (such as a script's frame), or null.
		public static Func<Component, string> DumpExtra;

		public static void Reset(string persistentFolder, int screenWidth, int screenHeight, bool online)
		{
			foreach (GameObject go in msObjects.ToArray())
				if (go && go.transform.mParent == null)
					go.DestroyNow();
			msObjects.Clear();
			msDestroyLater.Clear();
			msCoroutines.Clear();
			msInvokes.Clear();
			msScenes.Clear();
			msPendingLevel = -1;
			QuitRequested = false;
			Time.time = Time.deltaTime = Time.smoothDeltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			msFixedTime = 0;
			msLastFrame = msClock.Elapsed.TotalSeconds;
			Directory.CreateDirectory(persistentFolder);
			Application.persistentDataPath = persistentFolder;
			Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			Application.loadedLevelName = "";
			PlayerPrefs.Load();
			Resources.msCache.Clear();
			InputReset(screenWidth, screenHeight);
		}

		public static void RegisterScene(string name, Action build)
		{
			msScenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			if (msPendingLevel >= 0)
				LoadPendingLevel();
		}

		// A prefab: an asset outside the scene, copied into it by Instantiate.
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			MakeAsset(go);
			return go;
		}

		internal static void MakeAsset(GameObject go)
		{
			go.mAsset = true;
			msObjects.Remove(go);
			foreach (Transform c in go.transform.mChildren)
				MakeAsset(c.gameObject);
		}

		static void LoadPendingLevel()
		{
			int level = msPendingLevel;
			msPendingLevel = -1;
			foreach (GameObject go in msObjects.ToArray())
				if (go && go.transform.mParent == null && !go.mKeep)
					go.DestroyNow();
			Application.loadedLevelName = msScenes[level].Key;
			msBuilding++;
			try {
				msScenes[level].Value();
			} finally {
				msBuilding--;
			}
			foreach (GameObject go in msObjects.ToArray())
				foreach (Component c in go.mComponents.ToArray())
					if (c is MonoBehaviour)
						((MonoBehaviour)c).Sync();
		}

		// Awake, OnEnable or OnDisable for the object and its children as their state now asks.
		internal static void WakeTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
				if (c is MonoBehaviour)
					((MonoBehaviour)c).Sync();
			foreach (Transform t in go.transform.mChildren.ToArray())
				WakeTree(t.gameObject);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in msObjects.ToArray())
				foreach (Component c in go.mComponents)
					if (c is MonoBehaviour)
						l.Add((MonoBehaviour)c);
			return l;
		}

		/// <summary>
		/// Only script messages run here: nothing is drawn, and the fixed steps call FixedUpdate
		/// alone. Unlike Unity, there is no physics simulation and no collision or trigger
		/// messages.
		/// </summary>
		public static void RunFrame()
		{
			InputStep();
			double now = msClock.Elapsed.TotalSeconds;
			// As Unity's maximumDeltaTime, a long stall counts as a third of a second.
			Time.deltaTime = (float)Math.Min(now - msLastFrame, 1 / 3.0) * Time.timeScale;
			msLastFrame = now;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Time.smoothDeltaTime = Time.frameCount == 1 ? Time.deltaTime : Time.smoothDeltaTime + (Time.deltaTime - Time.smoothDeltaTime) * 0.2f;

			List<MonoBehaviour> all = Behaviours();
			for (msFixedTime += Time.deltaTime; msFixedTime >= Time.fixedDeltaTime; msFixedTime -= Time.fixedDeltaTime)
				foreach (MonoBehaviour mb in all)
					if (mb.mLive && mb.mStarted)
						Call(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in all)
				if (mb.mLive && !mb.mStarted) {
					mb.mStarted = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in all)
				if (mb.mLive && mb.mStarted)
					Call(mb, "Update");

			foreach (Invocation i in msInvokes.ToArray()) {
				if (i.mTime > Time.time || !msInvokes.Contains(i))
					continue;
				if (i.mRepeat > 0)
					i.mTime += i.mRepeat;
				else
					msInvokes.Remove(i);
				Call(i.mOwner, i.mMethod);
			}
			foreach (Coroutine c in msCoroutines.ToArray())
				if (!c.mDone && !c.mEndOfFrame && c.mFrame <= Time.frameCount && c.mUntil <= Time.time && !Waiting(c.mWaitFor))
					Step(c);

			foreach (MonoBehaviour mb in all)
				if (mb.mLive && mb.mStarted)
					Call(mb, "LateUpdate");

			msEndOfFrame = true;
			foreach (Coroutine c in msCoroutines.ToArray())
				if (!c.mDone && c.mEndOfFrame && c.mFrame <= Time.frameCount)
					Step(c);
			msEndOfFrame = false;
			msCoroutines.RemoveAll(c => c.mDone);

			while (msDestroyLater.Count > 0) {
				Object d = msDestroyLater[0];
				msDestroyLater.RemoveAt(0);
				if (d)
					d.DestroyNow();
			}
			if (msPendingLevel >= 0)
				LoadPendingLevel();
		}

		// Frames paced to the wall clock, about 30 a second, for at least one frame.
		public static void RunFor(float seconds)
		{
			double end = msClock.Elapsed.TotalSeconds + seconds;
			while (true) {
				double next = msClock.Elapsed.TotalSeconds + 1 / 30.0;
				RunFrame();
				if (QuitRequested)
					return;
				Thread.Sleep(Math.Max(0, (int)Math.Ceiling((Math.Min(next, end) - msClock.Elapsed.TotalSeconds) * 1000)));
				if (next >= end)
					return;
			}
		}

		public static void SendPause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours()) {
				MethodInfo m = Method(mb.GetType(), "OnApplicationPause", 1);
				if (mb.mAwoken && mb.gameObject.activeInHierarchy && m != null)
					Invoke(mb, m, new object[] { paused });
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("StartCoroutine on the inactive object " + owner.name + ": not started");
				return null;
			}
			Coroutine c = new Coroutine { mOwner = owner, mRoutine = routine, mMethod = method };
			msCoroutines.Add(c);
			Step(c);
			return c;
		}

		static bool Waiting(object y)
		{
			return y is Coroutine || y is AsyncOperation && !((AsyncOperation)y).isDone || y is WWW && !((WWW)y).isDone;
		}

		// Runs the coroutine to its next yield and notes what it waits for; one that ends
		// resumes the coroutine that waits for it.
		static void Step(Coroutine c)
		{
			bool more;
			try {
				more = c.mRoutine.MoveNext();
			} catch (Exception e) {
				LogException(e);
				more = false;
			}
			if (c.mDone)
				return;
			if (!more) {
				c.mDone = true;
				if (c.mWaiter != null && !c.mWaiter.mDone) {
					c.mWaiter.mWaitFor = null;
					Step(c.mWaiter);
				}
				return;
			}
			object y = c.mRoutine.Current;
			c.mFrame = Time.frameCount + 1;
			c.mUntil = 0;
			c.mEndOfFrame = false;
			c.mWaitFor = null;
			if (y is WaitForSeconds)
				c.mUntil = Time.time + ((WaitForSeconds)y).mSeconds;
			else if (y is WaitForEndOfFrame) {
				c.mEndOfFrame = true;
				c.mFrame = msEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			} else if (y is Coroutine && !((Coroutine)y).mDone) {
				c.mWaitFor = y;
				((Coroutine)y).mWaiter = c;
			} else if (Waiting(y))
				c.mWaitFor = y;
		}

		// The instance method of that name and parameter count, private ones and base classes' too.
		internal static MethodInfo Method(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + "/" + argc;
			MethodInfo m;
			if (msMethods.TryGetValue(key, out m))
				return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length == argc) {
						m = x;
						break;
					}
			msMethods[key] = m;
			return m;
		}

		// The one-parameter method that takes this value.
		internal static MethodInfo Method(Type type, string name, object value)
		{
			MethodInfo m = Method(type, name, 1);
			if (m == null)
				return null;
			Type p = m.GetParameters()[0].ParameterType;
			return (value == null ? !p.IsValueType : p.IsInstanceOfType(value)) ? m : null;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name, 0);
			if (m != null)
				Invoke(mb, m, null);
		}

		// As Unity, an exception in a script is logged and the frame goes on.
		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object r;
			try {
				r = m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
				return;
			}
			if (r is IEnumerator)
				StartCoroutine(mb, (IEnumerator)r, null);
		}

		static void LogException(Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// The active objects under rootName (all when null), one a line, indented by depth.
		public static string Dump(string rootName)
		{
			StringBuilder sb = new StringBuilder();
			if (rootName != null) {
				GameObject go = GameObject.Find(rootName);
				if (go == null)
					return "no active object " + rootName + "\n";
				Dump(go, 0, sb);
			} else {
				foreach (GameObject go in msObjects.ToArray())
					if (go.transform.mParent == null)
						Dump(go, 0, sb);
			}
			return sb.ToString();
		}

		static void Dump(GameObject go, int depth, StringBuilder sb)
		{
			if (!go.activeInHierarchy)
				return;
			Vector3 p = go.transform.position;
			sb.Append(new string(' ', depth * 2)).Append(go.name)
				.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
			foreach (Component c in go.mComponents) {
				if (c is Renderer && ((Renderer)c).enabled || c is UISprite && ((UISprite)c).enabled)
					sb.Append(" renderer");
				if (c is IDumpable && (!(c is Behaviour) || ((Behaviour)c).enabled))
					sb.Append(" \"").Append((((IDumpable)c).DumpText() ?? "").Replace("\n", "\\n")).Append('"');
				string extra = DumpExtra == null ? null : DumpExtra(c);
				if (extra != null)
					sb.Append(' ').Append(extra);
			}
			sb.Append('\n');
			foreach (Transform t in go.transform.mChildren)
				Dump(t.gameObject, depth + 1, sb);
		}
	}
}
