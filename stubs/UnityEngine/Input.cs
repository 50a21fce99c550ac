// Stands in for the Unity engine's Input: the mouse and keys as the host feeds them, with the
// pressed-this-frame and released-this-frame flags worked out at the start of each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape, Menu, Home }

	public static class Input
	{
		internal static Vector3 msMouse;
		internal static bool msButton, msButtonDown, msButtonUp;
		internal static readonly HashSet<KeyCode> msKeys = new HashSet<KeyCode>(), msKeysDown = new HashSet<KeyCode>(), msKeysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return msMouse; } }

		// Only the left button (0) is fed.
		public static bool GetMouseButton(int button) { return button == 0 && msButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && msButtonDown; }

		public static bool GetKeyDown(KeyCode key) { return msKeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return msKeysUp.Contains(key); }
	}
}
