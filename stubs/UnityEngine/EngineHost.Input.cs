// Stands in for the Unity engine's input handling: the host feeds the mouse, the keys and the touch
// keyboard; each frame starts by working out the input flags and sending the OnMouse... messages to
// the object under the mouse, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Host input not yet seen by a frame: each frame takes the next change, so a press and a
		// release given together still reach the scripts in two frames.
		static readonly Queue<Action> msInputQueue = new Queue<Action>();
		static GameObject msMouseOver, msMousePressed;

		public static void SetMouse(float x, float y, bool pressed)
		{
			msInputQueue.Enqueue(() => {
				Input.msMouse = new Vector3(x, y, 0);
				Input.msButton = pressed;
			});
		}

		public static void SetKey(KeyCode key, bool down)
		{
			msInputQueue.Enqueue(() => {
				if (down)
					Input.msKeys.Add(key);
				else
					Input.msKeys.Remove(key);
			});
		}

		// Typing into the open touch keyboard adds to its text.
		public static void KeyboardType(string text)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.msCurrent;
			if (k != null && k.active)
				k.text += text;
		}

		public static void KeyboardEnd(bool cancel)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.msCurrent;
			if (k != null && k.active) {
				k.done = true;
				k.wasCanceled = cancel;
				k.active = false;
			}
		}

		// A fresh world: the screen size, no input.
		internal static void InputReset(int screenWidth, int screenHeight)
		{
			Screen.width = screenWidth;
			Screen.height = screenHeight;
			msInputQueue.Clear();
			Input.msMouse = Vector3.zero;
			Input.msButton = Input.msButtonDown = Input.msButtonUp = false;
			Input.msKeys.Clear();
			Input.msKeysDown.Clear();
			Input.msKeysUp.Clear();
			msMouseOver = msMousePressed = null;
			TouchScreenKeyboard.msCurrent = null;
		}

		internal static void InputStep()
		{
			bool button = Input.msButton;
			KeyCode[] keys = Input.msKeys.ToArray();
			if (msInputQueue.Count > 0)
				msInputQueue.Dequeue()();
			Input.msButtonDown = Input.msButton && !button;
			Input.msButtonUp = !Input.msButton && button;
			Input.msKeysDown.Clear();
			Input.msKeysDown.UnionWith(Input.msKeys.Except(keys));
			Input.msKeysUp.Clear();
			Input.msKeysUp.UnionWith(keys.Except(Input.msKeys));
			MouseEvents();
		}

		static void MouseEvents()
		{
			GameObject hit = ObjectUnder(Input.msMouse);
			if (Input.msButtonDown) {
				msMousePressed = hit;
				MouseMessage(hit, "OnMouseDown");
			} else if (Input.msButtonUp) {
				if (msMousePressed && hit == msMousePressed)
					MouseMessage(hit, "OnMouseUpAsButton");
				MouseMessage(msMousePressed, "OnMouseUp");
				msMousePressed = null;
			} else if (Input.msButton) {
				MouseMessage(msMousePressed, "OnMouseDrag");
			}
			if (hit != msMouseOver) {
				MouseMessage(msMouseOver, "OnMouseExit");
				MouseMessage(hit, "OnMouseEnter");
			}
			msMouseOver = hit;
		}

		static void MouseMessage(GameObject go, string message)
		{
			if (go)
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}

		// Highest depth first, as Unity asks the cameras.
		static IEnumerable<Camera> CamerasByDepth() { return Camera.allCameras.OrderByDescending(c => c.depth); }

		static bool OnCamera(Camera cam, Vector3 s)
		{
			Rect r = cam.pixelRect;
			return s.x >= r.x && s.x < r.x + r.width && s.y >= r.y && s.y < r.y + r.height;
		}

		// The object of the nearest collider under a screen point, seen by the first camera (by
		// depth) whose rays hit one of the layers it renders.
		static GameObject ObjectUnder(Vector3 screenPoint)
		{
			foreach (Camera cam in CamerasByDepth()) {
				if (!OnCamera(cam, screenPoint))
					continue;
				Ray ray = cam.ScreenPointToRay(screenPoint);
				float distance = (cam.farClipPlane - cam.nearClipPlane) / Vector3.Dot(ray.direction, cam.transform.rotation * Vector3.forward);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, distance, cam.cullingMask & Physics.DefaultRaycastLayers))
					return hit.collider.gameObject;
			}
			return null;
		}

		// Where the object's box collider centre (or its position) shows on screen; a camera whose
		// ray there reaches this object first is preferred. Null when no camera shows it.
		public static Vector3? ScreenPointOf(GameObject go)
		{
			if (!go || !go.activeInHierarchy)
				return null;
			BoxCollider box = go.GetComponent<BoxCollider>();
			Vector3 world = box != null ? go.transform.TransformPoint(box.center) : go.transform.position;
			Vector3? seen = null;
			foreach (Camera cam in CamerasByDepth()) {
				if ((cam.cullingMask & 1 << go.layer) == 0)
					continue;
				Vector3 s = cam.WorldToScreenPoint(world);
				if (s.z < cam.nearClipPlane || s.z > cam.farClipPlane || !OnCamera(cam, s))
					continue;
				s.z = 0;
				if (ObjectUnder(s) == go)
					return s;
				if (seen == null)
					seen = s;
			}
			return seen;
		}
	}
}
