using UnityEngine;

/// <summary>
/// One teaser in a menu box. A tap on it (KioskPageMoveScript sends OnPmMouseUp to what lies under
/// the finger) is handed to its group, which tells main.
/// </summary>
[System.Serializable]
public class GUIteaserScript : MonoBehaviour
{
	public GUIgroupScript group;
	public int id;
	public string link;
	public bool externalFlag;

	public virtual void OnPmMouseUp()
	{
		group.teaserClicked(this);
	}
}
