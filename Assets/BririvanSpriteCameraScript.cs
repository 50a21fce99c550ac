/*
 * Sets the attached camera's orthographic size to half the screen height, so one world unit maps
 * to one pixel vertically, e.g. 768 pixels give size 384; DefaultSettings also resets its
 * transform, viewport and clip planes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BririvanSpriteCameraScript : MonoBehaviour
{
	public bool DefaultSettings = true;
	public bool AutomaticScreenHeightFlag;
	public int ScreenHeight;

	void Start()
	{
		Init();
	}

	void Update()
	{
		// In the editor this reapplies every frame so inspector changes show; in play mode only
		// Start applies it.
		if (! Application.isPlaying)
		{
			Init();
		}
	}

	private void Init()
	{
		if (GetComponent<Camera>() == null)
			return;

		if (DefaultSettings) {
			GetComponent<Camera>().transform.position = new Vector3( 0, 0, -100);
			GetComponent<Camera>().transform.rotation = Quaternion.Euler( new Vector3( 0, 0, 0));
			GetComponent<Camera>().transform.localScale = new Vector3( 1, 1, 1);
			
			GetComponent<Camera>().rect = new Rect( 0, 0, 1, 1);
			GetComponent<Camera>().cullingMask = -1;
			GetComponent<Camera>().depth = -1;
			GetComponent<Camera>().orthographic = true;
			GetComponent<Camera>().nearClipPlane = 1;
			GetComponent<Camera>().farClipPlane = 1000;
			GetComponent<Camera>().fieldOfView = 34.02f;
		}

		if (AutomaticScreenHeightFlag)
			ScreenHeight = Screen.height;

		GetComponent<Camera>().orthographicSize = ScreenHeight/2f;
	}
}
