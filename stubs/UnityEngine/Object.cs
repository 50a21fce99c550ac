// Stands in for the Unity engine's Object (not Unity's source): names, Instantiate (a deep copy of a
// GameObject tree), Destroy at the end of the frame, and the "destroyed equals null" comparisons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		internal bool mDestroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original, null, Quaternion.identity); }

		// At the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj)
				EngineHost.msDestroyLater.Add(obj);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				obj.DestroyNow();
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go)
				for (Transform t = go.transform; ; t = t.mParent)
					if (t.mParent == null) {
						t.gameObject.mKeep = true;
						break;
					}
		}

		internal virtual void DestroyNow() { mDestroyed = true; }

		// A GameObject (or a component's whole GameObject) is copied with its children and the
		// components' fields; anything else (a material, a texture) is copied field by field.
		static Object Copy(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject go = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (go == null) {
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			EngineHost.msBuilding++;
			GameObject copy = CopyTree(go, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component)
					CopyFields((Component)p.Key, (Component)p.Value, map);
			if (position != null) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			copy.name = go.name + "(Clone)";
			EngineHost.msBuilding--;
			EngineHost.WakeTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(go.name);
			map[go] = c;
			c.layer = go.layer;
			c.tag = go.tag;
			c.mActive = go.mActive;
			foreach (Component comp in go.mComponents) {
				Component cc = comp is Transform ? c.transform : c.AddComponent(comp.GetType());
				map[comp] = cc;
			}
			Transform t = go.transform;
			c.transform.localPosition = t.localPosition;
			c.transform.localRotation = t.localRotation;
			c.transform.localScale = t.localScale;
			foreach (Transform child in t.mChildren) {
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.mParent = c.transform;
				c.transform.mChildren.Add(cc.transform);
			}
			return c;
		}

		// As Unity's serialization copies them: a script's public fields, all fields of the engine's parts.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform)
				return;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == typeof(Object).Assembly || f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
						f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour)
				((Behaviour)to).mEnabled = ((Behaviour)from).mEnabled;
		}

		// References into the copied tree point at the copies, in arrays and lists too.
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null)
				return map.TryGetValue(o, out Object c) ? c : v;
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1)
					for (int i = 0; i < a.Length; i++)
						a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType) {
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v)
					l.Add(Remap(e, map));
				return l;
			}
			return v;
		}
	}
}
