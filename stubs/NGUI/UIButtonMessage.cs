// Stands in for NGUI's UIButtonMessage. NGUI's camera raycast sends OnClick to the widget hit by a
// tap; here the engine's mouse handling sends OnMouseUpAsButton to the object whose collider was
// pressed and released, and that becomes the click.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnMouseUpAsButton() { OnClick(); }

	// Sends functionName with this button's own GameObject to target (this object when unset).
	void OnClick() {
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
