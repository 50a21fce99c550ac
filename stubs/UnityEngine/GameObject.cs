// Stands in for the Unity engine's GameObject (not Unity's source): components, activation along
// the hierarchy, Find over the active scene objects and SendMessage by method name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActive = true, mAsset, mKeep;
		Transform mTransform;

		/// <summary>
		/// Any int is kept here, where Unity takes only layers 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is taken here; Unity throws for a tag not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			EngineHost.msObjects.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return mTransform; } }

		public bool activeInHierarchy
		{
			get { return mActive && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			mActive = value;
			EngineHost.WakeTree(this);
		}
		public void SetActiveRecursively(bool state)
		{
			mActive = state;
			foreach (Transform c in mTransform.mChildren)
				c.gameObject.SetActiveRecursively(state);
			EngineHost.WakeTree(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = this;
			mComponents.Add(c);
			if (c is MonoBehaviour)
				((MonoBehaviour)c).Sync();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in mComponents)
				if (c.GetType().Name == type)
					return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return mComponents.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		// Unity looks in this object and its children, the active ones.
		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = new List<Component>();
			Collect(type, l, false);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<Component> l = new List<Component>();
			Collect(typeof(T), l, true);
			return l.ConvertAll(c => (T)(object)c).ToArray();
		}

		void Collect(Type type, List<Component> l, bool all)
		{
			if (!activeInHierarchy && !mAsset)
				return;
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c) && (all || l.Count == 0))
					l.Add(c);
			foreach (Transform t in mTransform.mChildren)
				t.gameObject.Collect(type, l, all);
		}

		public void SendMessage(string methodName) { Send(methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, true, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, true, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, false, null, options); }

		// Every MonoBehaviour with a method of that name gets the call; a method returning
		// IEnumerator starts as a coroutine. Inactive objects get no messages.
		void Send(string methodName, bool withValue, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in mComponents.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				MethodInfo m = withValue ? EngineHost.Method(mb.GetType(), methodName, value) : null;
				if (m == null)
					m = EngineHost.Method(mb.GetType(), methodName, 0);
				if (m == null)
					continue;
				received = true;
				EngineHost.Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal override void DestroyNow()
		{
			Transform p = mTransform.mParent;
			if (p != null)
				p.mChildren.Remove(mTransform);
			Kill();
		}

		void Kill()
		{
			foreach (Transform c in mTransform.mChildren.ToArray())
				if (c)
					c.gameObject.Kill();
			Component[] cs = mComponents.ToArray();
			for (int i = cs.Length - 1; i >= 0; i--)
				if (cs[i])
					cs[i].DestroyNow();
			EngineHost.msObjects.Remove(this);
			mDestroyed = true;
		}

		// "a/b" finds an active object b whose parent is a; "/a/b" starts at a root.
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.msObjects) {
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.mTransform;
				int i = path.Length - 2;
				for (; i >= 0 && t.mParent != null && t.mParent.name == path[i]; i--)
					t = t.mParent;
				if (i < 0 && (!name.StartsWith("/") || t.mParent == null))
					return go;
			}
			return null;
		}
	}
}
