// Stands in for UnityScript's growable array (UnityScript.Lang.Array) that the kiosk scripts,
// ported from UnityScript, keep their lists in.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang {
	public class Array : IEnumerable {
		readonly List<object> mItems = new List<object>();

		public Array(params object[] items) { mItems.AddRange(items); }

		public int length { get { return mItems.Count; } }

		public object this[int index] {
			get { return mItems[index]; }
			set { mItems[index] = value; }
		}

		public void Push(object value) { mItems.Add(value); }

		public IEnumerator GetEnumerator() { return mItems.GetEnumerator(); }
	}
}
