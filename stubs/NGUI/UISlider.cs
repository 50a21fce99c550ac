// Stands in for NGUI's UISlider: a value from 0 to 1 along the x extent of the object's BoxCollider.
// A change sends functionName with the new value to eventReceiver; pressing or dragging on the
// collider sets the value from the mouse position seen by the first camera that draws the slider's
// layer.
using UnityEngine;

public class UISlider : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue = 1f;

	public float sliderValue {
		get { return mValue; }
		set {
			float val = Mathf.Clamp01(value);
			if (val == mValue) return;
			mValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnMouseDown() { SetFromMouse(); }
	void OnMouseDrag() { SetFromMouse(); }

	void SetFromMouse() {
		BoxCollider box = GetComponent<BoxCollider>();
		foreach (Camera cam in Camera.allCameras) {
			if ((cam.cullingMask & (1 << gameObject.layer)) == 0) continue;
			Vector3 left = cam.WorldToScreenPoint(transform.TransformPoint(box.center - new Vector3(box.size.x / 2, 0, 0)));
			Vector3 right = cam.WorldToScreenPoint(transform.TransformPoint(box.center + new Vector3(box.size.x / 2, 0, 0)));
			sliderValue = (Input.mousePosition.x - left.x) / (right.x - left.x);
			return;
		}
	}
}
