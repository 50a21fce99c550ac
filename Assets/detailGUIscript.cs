using UnityEngine;
using System.Collections;

/// <summary>
/// The page that opens over the kiosk for a news item (title, picture, content) or, in text mode,
/// for an information page (title, content, link). Its back button closes it again.
/// </summary>
[System.Serializable]
public class detailGUIscript : MonoBehaviour
{
	public GameObject view;
	public UILabel titleLabel;
	public UILabel contentLabel;
	public UILabel linkLabel;
	public Renderer picture;

	public bool textMode;
	public bool activated;
	private string link;

	public virtual void createContent(News item)
	{
		titleLabel.text = item.title;
		contentLabel.text = item.content;
		link = item.permaLink;
		linkLabel.text = link;
		linkLabel.gameObject.SetActive(textMode);
		picture.enabled = false;
		if (!textMode && !string.IsNullOrEmpty(item.imagePath))
			StartCoroutine(GUIgroupScript.loadPicture(picture, item.imagePath));
	}

	public virtual void showView()
	{
		activated = true;
		view.SetActive(true);
	}

	public virtual void openLink(GameObject btn)
	{
		GameObject.Find("main").SendMessage("linkClicked", link);
	}

	public virtual void backClicked(GameObject btn)
	{
		activated = false;
		textMode = false;
		view.SetActive(false);
		GameObject.Find("main").GetComponent<mainControl>().settingsBox.SendMessage("showHideSettingsButtons", "settings");
	}
}
