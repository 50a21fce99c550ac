// Stands in for the Pushwoosh push-notification plugin: the component on the object named
// "Pushwoosh" that mainControl sends Register(bool); it logs whether push is now on.
using UnityEngine;

public class Pushwoosh : MonoBehaviour {
	void Register(bool on) { Debug.Log("Pushwoosh: push notifications " + (on ? "on" : "off")); }
}
