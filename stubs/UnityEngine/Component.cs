// Stands in for the Unity engine's Component, Behaviour and MonoBehaviour (not Unity's source):
// lookups and messages on the owning GameObject, the enabled flag, coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		/// <summary>
		/// An undefined tag simply compares unequal here, while Unity reports it as an error.
		/// </summary>
		public bool CompareTag(string tag) { return mGameObject.tag == tag; }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return mGameObject.GetComponentInChildren(type); }

		public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }

		internal override void DestroyNow()
		{
			mGameObject.mComponents.Remove(this);
			mDestroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set {
				mEnabled = value;
				if (this is MonoBehaviour)
					((MonoBehaviour)this).Sync();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mLive, mStarted;

		public static void print(object message) { Debug.Log(message); }

		// Awake once the object is active in the scene, then OnEnable/OnDisable as it goes live or not.
		internal void Sync()
		{
			GameObject go = mGameObject;
			if (mDestroyed || go.mAsset || EngineHost.msBuilding > 0)
				return;
			bool active = go.activeInHierarchy;
			if (active && !mAwoken) {
				mAwoken = true;
				EngineHost.Call(this, "Awake");
				if (mDestroyed)
					return;
			}
			bool live = active && mEnabled;
			if (live != mLive) {
				mLive = live;
				EngineHost.Call(this, live ? "OnEnable" : "OnDisable");
			}
			if (!active)
				StopAllCoroutines();
		}

		internal override void DestroyNow()
		{
			if (mLive) {
				mLive = false;
				EngineHost.Call(this, "OnDisable");
			}
			if (mAwoken)
				EngineHost.Call(this, "OnDestroy");
			StopAllCoroutines();
			CancelInvoke();
			base.DestroyNow();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			int argc = value == null ? 0 : 1;
			// When neither lookup finds the method, m stays null and the Invoke below throws.
			// Unity instead logs an error and starts nothing.
			MethodInfo m = EngineHost.Method(GetType(), methodName, argc) ?? EngineHost.Method(GetType(), methodName, 1 - argc);
			object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return EngineHost.StartCoroutine(this, (IEnumerator)r, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.msCoroutines.ToArray())
				if (c.mOwner == this && c.mMethod == methodName)
					c.mDone = true;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.msCoroutines.ToArray())
				if (c.mOwner == this)
					c.mDone = true;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.msInvokes.Add(new EngineHost.Invocation { mOwner = this, mMethod = methodName, mTime = Time.time + time, mRepeat = repeatRate });
		}
		public void CancelInvoke() { EngineHost.msInvokes.RemoveAll(i => i.mOwner == this); }
		public void CancelInvoke(string methodName) { EngineHost.msInvokes.RemoveAll(i => i.mOwner == this && i.mMethod == methodName); }
	}
}
