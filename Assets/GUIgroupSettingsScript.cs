using UnityEngine;

/// <summary>
/// The contents of the settings box: the settings buttons and the volume slider (rows) under
/// "clippingPanel/scrollGroup", rowHeight units each, scrolled behind a window of viewHeight units
/// like a menu box's teasers.
/// </summary>
[System.Serializable]
public class GUIgroupSettingsScript : MonoBehaviour
{
	public GameObject[] rows;
	public float rowHeight = 120;
	public float viewHeight = 480;

	private Transform scrollGroup;
	private float scrollPos;

	public virtual void Awake()
	{
		scrollGroup = transform.Find("clippingPanel/scrollGroup");
	}

	public virtual void setID(int id)
	{
		autoScrollEnd();
	}

	public virtual void scrollContents(int para)
	{
		scrollPos = Mathf.Clamp(scrollPos + para, 0, Mathf.Max(0, rows.Length * rowHeight - viewHeight));
		Vector3 pos = scrollGroup.localPosition;
		pos.y = scrollPos;
		scrollGroup.localPosition = pos;
		autoScrollEnd();
	}

	public virtual void autoScrollEnd()
	{
		transform.parent.SendMessage(scrollPos > 0 ? "showTopArrow" : "hideTopArrow");
		transform.parent.SendMessage(scrollPos < rows.Length * rowHeight - viewHeight ? "showBtmArrow" : "hideBtmArrow");
	}

	public virtual void activateTeasers(bool para)
	{
		foreach (GameObject row in rows)
			row.GetComponent<Collider>().enabled = para;
	}
}
