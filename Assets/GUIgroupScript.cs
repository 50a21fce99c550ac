/*
 * Builds the list of items in one menu box and scrolls it. createTeaserBox turns a record into a
 * teaser, and for hiscores also adds one row per entry; addItem stacks each item under the last
 * inside scrollGroup. After every add, scroll and setID, autoScrollEnd switches on only the items
 * that lie wholly inside the window, reapplies the remembered collider state and tells the parent
 * which arrows to show. A tap reaches teaserClicked, which forwards the teaser's data and this
 * box's id to main.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The contents of one menu box: a list of teasers under "clippingPanel/scrollGroup" that scrolls
/// behind a window of viewHeight units. Teasers outside the window are switched off, and the box's
/// arrows show whether there is more above or below.
/// </summary>
[Serializable]
public class GUIgroupScript : MonoBehaviour
{
	public GameObject teaserPF;
	public GameObject hiscoreItemPF;
	public float teaserHeight = 120;
	public float hiscoreItemHeight = 40;
	public float viewHeight = 480;

	/// <summary>
	/// The box id is set by setID and passed to main with every tap.
	/// </summary>
	private int _id;
	private Transform scrollGroup;
	/// <summary>
	/// This is the sum of all item heights, which is also where the next item starts.
	/// </summary>
	private float contentHeight;
	/// <summary>
	/// The offset of the content, which runs from 0 up to contentHeight minus viewHeight.
	/// </summary>
	private float scrollPos;
	private bool teasersActive;
	private List<GameObject> items = new List<GameObject>();
	private List<float> itemHeights = new List<float>();

	public virtual void Awake()
	{
		// This must run before any item is added, because addItem parents each item to this
		// transform.
		scrollGroup = transform.Find("clippingPanel/scrollGroup");
	}

	public virtual void createTeaserBox(string type, int id, string title, string text, string image, bool externalFlag, string link, string extra)
	{
		GameObject teaser = addItem(teaserPF, teaserHeight);
		teaser.name = type + "_" + id;
		GUIteaserScript teaserCon = teaser.GetComponent<GUIteaserScript>();
		teaserCon.group = this;
		teaserCon.id = id;
		teaserCon.link = link;
		teaserCon.externalFlag = externalFlag;
		teaser.transform.Find("title").GetComponent<UILabel>().text = title;
		UILabel textLabel = teaser.transform.Find("text").GetComponent<UILabel>();
		Renderer picture = teaser.transform.Find("picture").GetComponent<Renderer>();

		switch (type)
		{
			case "news":
			case "info":
			{
				textLabel.text = text;
				if (!String.IsNullOrEmpty(image))
					StartCoroutine(loadPicture(picture, image));
			} break;

			case "galerie":
			{
				StartCoroutine(loadPicture(picture, image));
			} break;

			case "hiscores":
			{
				// text holds the list as "name@date@points" entries separated by commas.
				string[] entries = text.Split(',');
				for (int i = 0; i < entries.Length; i++)
				{
					// After splitting on '@', each entry must carry a name, a date and points.
					string[] parts = entries[i].Split('@');
					hiscoreItemScript row = addItem(hiscoreItemPF, hiscoreItemHeight).GetComponent<hiscoreItemScript>();
					row.gameObject.name = "hiscore_" + id + "_" + (i + 1);
					row.rankSP.text = (i + 1) + ".";
					row.medalSp.enabled = i < 3;
					row.setName(parts[0]);
					row.setDate(parts[1]);
					row.setPoints(parts[2]);
				}
			} break;

			case "gamesInfo":
			{
				showPicture(picture, GameObject.Find("main").GetComponent<mainControl>().GamesInfoScript.GetGameTexture(image));
			} break;

			case "games":
			case "gameRequires512MB":
			{
				if (type == "gameRequires512MB" && SystemInfo.systemMemorySize < 512)
					textLabel.text = "Benötigt 512 MB Speicher";
				showPicture(picture, Resources.Load(image, typeof(Texture)) as Texture);
				// link and extra arrive as init's store item and level.
				teaser.AddComponent<GUIteaserGamesScript>().init(title, link, extra);
			} break;
		}
		autoScrollEnd();
	}

	private GameObject addItem(GameObject pf, float height)
	{
		GameObject item = (GameObject) Instantiate(pf);
		item.transform.parent = scrollGroup;
		// A teaser of height 120 followed by two rows of 40 starts at 0, -120 and -160, which
		// leaves contentHeight at 200.
		item.transform.localPosition = new Vector3(0, -contentHeight, 0);
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = Vector3.one;
		items.Add(item);
		itemHeights.Add(height);
		contentHeight += height;
		return item;
	}

	public static IEnumerator loadPicture(Renderer picture, string url)
	{
		WWW www = new WWW(url);
		while (!www.isDone)
			yield return null;
		if (www.error == null)
		{
			Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			tex.LoadImage(www.bytes);
			showPicture(picture, tex);
		}
	}

	private static void showPicture(Renderer picture, Texture tex)
	{
		// A missing texture leaves the picture as it was.
		if (tex == null)
			return;
		picture.material.mainTexture = tex;
		picture.enabled = true;
	}

	public virtual void deactivateContents(bool para)
	{
		scrollGroup.gameObject.SetActive(!para);
	}

	public virtual void setID(int id)
	{
		_id = id;
		autoScrollEnd();
	}

	public virtual void scrollContents(int para)
	{
		// With contentHeight 600 and viewHeight 480, the offset stays between 0 and 120; content
		// shorter than the window pins it at 0.
		scrollPos = Mathf.Clamp(scrollPos + para, 0, Mathf.Max(0, contentHeight - viewHeight));
		Vector3 pos = scrollGroup.localPosition;
		pos.y = scrollPos;
		scrollGroup.localPosition = pos;
		autoScrollEnd();
	}

	// Clips the teasers to the window and shows the arrows where there is more to scroll to.
	public virtual void autoScrollEnd()
	{
		float top = 0;
		for (int i = 0; i < items.Count; i++)
		{
			// Only items that are wholly visible stay on; the half unit absorbs float error. At
			// scrollPos 120, a 120-high item at top 0 switches off and the next one stays on.
			bool inView = top - scrollPos > -0.5f && top + itemHeights[i] - scrollPos < viewHeight + 0.5f;
			items[i].SetActive(inView);
			top += itemHeights[i];
		}
		activateTeasers(teasersActive);

		if (transform.parent == null)
			return;
		transform.parent.SendMessage(scrollPos > 0 ? "showTopArrow" : "hideTopArrow");
		// Content shorter than the window gives a negative limit, so the bottom arrow hides.
		transform.parent.SendMessage(scrollPos < contentHeight - viewHeight ? "showBtmArrow" : "hideBtmArrow");
	}

	// Only the box in front takes taps on its teasers.
	public virtual void activateTeasers(bool para)
	{
		teasersActive = para;
		foreach (GameObject item in items)
		{
			Collider col = item.GetComponent<Collider>();
			if (col != null)
				col.enabled = para;
		}
	}

	public virtual void teaserClicked(GUIteaserScript teaser)
	{
		// main receives the teaser object, the box id, the teaser id, the link and the external
		// flag, in that order.
		GameObject.Find("main").SendMessage("teaserClicked", new UnityScript.Lang.Array(new object[]{teaser.gameObject, _id, teaser.id, teaser.link, teaser.externalFlag}));
	}
}
