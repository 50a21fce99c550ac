using UnityEngine;

/// <summary>
/// The model shown in front of the kiosk while its boxes are built. hide sinks it out of view
/// and then switches it off.
/// </summary>
[System.Serializable]
public class loaderModelScript : MonoBehaviour
{
	public virtual void hide()
	{
		iTween.MoveTo(gameObject, iTween.Hash("time", .6f, "y", -6, "easeType", iTween.EaseType.easeInExpo,
			"onCompleteTarget", gameObject, "onComplete", "hidden"));
	}

	public virtual void hidden()
	{
		gameObject.SetActive(false);
	}
}
