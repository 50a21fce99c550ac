// The KIOSK scene built in code, as the editor would have saved it: the objects, names, layers,
// tags, components and inspector fields that the kiosk scripts look up, with blank art and sound.
// The ring of boxes is seen by "Main Camera"; buttons, detail view and dialog by "UI Camera" in
// front of it (layer UI, units of a 640 pixels high screen).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class KioskScene
{
	/// <summary>
	/// Layer 5 is Unity's built-in UI layer; the three cameras' culling masks split the scene by
	/// it, and Obj passes it on to everything made under the UI Root.
	/// </summary>
	const int UILayer = 5;

	public static void Build()
	{
		// The main camera sits 14 units in front of the ring at the origin, looking along +z, so
		// smaller z values are nearer to it.
		Camera cam = Obj("Main Camera", null, 0, 0, -14, typeof(Camera)).GetComponent<Camera>();
		cam.tag = "MainCamera";
		// ~(1 << 5) selects every layer but UI, so this camera draws the ring and none of the
		// interface, which only the UI camera draws.
		cam.cullingMask = ~(1 << UILayer);
		// The UI camera is set 1000 units along x, away from the ring at the origin, so it frames
		// the UI Root built at the same x; depth 1 draws it after the main camera's default depth
		// 0.
		Camera uiCam = Obj("UI Camera", null, 1000, 0, -10, typeof(Camera)).GetComponent<Camera>();
		uiCam.orthographic = true;
		// orthographicSize is half the view's height, so 320 shows 640 units from top to bottom,
		// one unit per pixel of that screen height.
		uiCam.orthographicSize = 320;
		uiCam.depth = 1;
		uiCam.cullingMask = 1 << UILayer;
		Camera titleCam = Obj("titleCamera", null, 0, 0, -14, typeof(Camera)).GetComponent<Camera>();
		titleCam.depth = 2;
		// A culling mask of 0 draws no layer at all; with depth 2 this camera comes after both
		// others, and it is handed to mainControl as gameTitleCam.
		titleCam.cullingMask = 0;
		Transform ui = Obj("UI Root", null, 1000, 0, 0).transform;
		// The root's layer is set before any child is made, because Obj copies a parent's layer
		// only when it creates the child; later changes to the root would not reach existing
		// children.
		ui.gameObject.layer = UILayer;

		// The page mover lies between the ring's front box and the settings box: it takes the
		// swipes over the ring and passes taps on to the teaser behind it.
		GameObject pageMover = Obj("pageMover", null, 0, 0, -7.5f, typeof(BoxCollider));
		// The collider is 14 by 8 units but only 0.1 deep, a thin sheet 6.5 units in front of the
		// main camera.
		pageMover.GetComponent<BoxCollider>().size = new Vector3(14, 8, 0.1f);
		KioskPageMoveScript pm = pageMover.AddComponent<KioskPageMoveScript>();
		pm.UseYFlag = false;
		pm.XFlipMode = true;
		pm.InvXPageCountFlag = true;
		pm.Pages = new Vector2(6, 1);
		pm.PageSize = new Vector2(800, 0);
		pm.MinPos = Vector2.zero;
		pm.MaxPos = Vector2.zero;
		pm.AllowSubColliderFlag = true;
		pm.SendOnPmMouseEventFlag = true;

		KioskGamesInfoScript gamesInfo = Obj("gamesInfo", null, 0, 0, 0).AddComponent<KioskGamesInfoScript>();
		// Resources.Load gives null when no asset has that name, and the as-cast also gives null
		// for an asset that is not a TextAsset, so Csv can be null here.
		gamesInfo.Csv = Resources.Load("mytopgame-metadata") as TextAsset;
		gamesInfo.ResourcesFolder = "GamesInfo";

		// main is the target of every UIButton below, which sends it UIbuttonClicked; mainControl
		// is added to it further down, after the objects it is given exist.
		GameObject main = Obj("main", null, 0, 0, 0, typeof(JsonMagic), typeof(dataReader), typeof(AudioSource));
		// Both settings buttons get the same collider middle (32, 32) and so the same tap area
		// until moved; the Facebook button's middle has the opposite signs.
		GameObject settingsBTN = UIButton("settingsBTN", ui, 32, 32, main);
		GameObject settingsBackBTN = UIButton("settings_backBTN", ui, 32, 32, main);
		GameObject facebookBTN = UIButton("FacebookBTN", ui, -32, -32, main);
		GameObject busy = Obj("busySymbol", ui, 0, 0, 0, typeof(MeshRenderer));
		// At z -1 the overlay lies in front of the buttons at z 0 for the UI camera at z -10
		// looking along +z.
		UIPanel overlay = Obj("overlayPanel", ui, 0, 0, -1, typeof(UIPanel), typeof(MeshRenderer)).GetComponent<UIPanel>();
		DialogBoxScript dialog = DialogBox(ui);
		DetailView(ui);

		Obj("sun", null, 0, 6, 40, typeof(MeshRenderer), typeof(sunScript));
		Obj("tracker", null, 0, 0, 0, typeof(PrirorioTrackerScript));
		Obj("Pushwoosh", null, 0, 0, 0, typeof(Pushwoosh));
		// boxHolder sits 6 units below the origin; only mainControl gets a reference to it.
		Transform boxHolder = Obj("boxHolder", null, 0, -6, 0).transform;

		mainControl mc = main.AddComponent<mainControl>();
		mc.PmScript = pm;
		mc.GamesInfoScript = gamesInfo;
		mc.BgBusySymbol = busy;
		mc.DialogBoxObj = dialog;
		mc.SettingsButton = settingsBTN;
		mc.SettingsBackButton = settingsBackBTN;
		mc.FacebookButton = facebookBTN;
		mc.boxHolder = boxHolder;
		mc.gameTitleCam = titleCam;
		mc.overlayPanel = overlay;
		mc.swipeSound = new AudioClip("swipe", 1);
		mc.buttonClickSound = new AudioClip("click", 0.1f);

		// The loader model, box, teaser, hiscore item, GUI groups and settings box are made as
		// prefabs and handed to mainControl's PF fields rather than placed in the ring here.
		GameObject loaderModel = EngineHost.NewPrefab("loaderModel");
		loaderModel.AddComponent<MeshRenderer>();
		loaderModel.AddComponent<loaderModelScript>();
		mc.loaderModelPF = loaderModel;

		GameObject box = EngineHost.NewPrefab("box");
		menuBoxScript boxCon = box.AddComponent<menuBoxScript>();
		// BoxParts writes its eight out parameters straight into the box script's fields, so the
		// script holds exactly the children built under this prefab.
		BoxParts(box.transform, out boxCon.headL, out boxCon.headR, out boxCon.boxTop, out boxCon.boxCenter, out boxCon.boxBottom,
			out boxCon.arrowTop, out boxCon.arrowBtm, out boxCon.centerPlane);
		mc.boxPF = box;

		GameObject teaser = EngineHost.NewPrefab("teaser");
		teaser.AddComponent<GUIteaserScript>();
		BoxCollider teaserCol = teaser.AddComponent<BoxCollider>();
		// A collider centred at y -60 and 110 high spans y -5 to -115, and 400 wide spans x -200
		// to 200, covering the title at -30, the text at -80 and the picture at (-140, -60).
		teaserCol.center = new Vector3(0, -60, 0);
		teaserCol.size = new Vector3(400, 110, 1);
		Label("title", teaser.transform, 40, -30, "");
		Label("text", teaser.transform, 40, -80, "");
		Picture("picture", teaser.transform, -140, -60);

		GameObject hiscoreItem = EngineHost.NewPrefab("hiscoreItem");
		hiscoreItemScript item = hiscoreItem.AddComponent<hiscoreItemScript>();
		// All parts of a hiscore row sit at y -20, left to right: medal at -180, rank -150, name
		// -100, date 40, the two point labels at 120 and 140, and the fixed "Pkt." suffix at 170.
		item.medalSp = Obj("medal", hiscoreItem.transform, -180, -20, 0, typeof(UISprite)).GetComponent<UISprite>();
		item.rankSP = Label("rank", hiscoreItem.transform, -150, -20, "");
		item.nameSp = Label("name", hiscoreItem.transform, -100, -20, "");
		item.dateSp = Label("date", hiscoreItem.transform, 40, -20, "");
		item.pointsSpL = Label("pointsL", hiscoreItem.transform, 120, -20, "");
		item.pointsSpS = Label("pointsS", hiscoreItem.transform, 140, -20, "");
		item.pointsSpFix = Label("pointsFix", hiscoreItem.transform, 170, -20, "Pkt.");

		// All six GUI groups share the same teaser and hiscore item prefabs; each gets its own
		// clipping panel and scroll group from Clipping.
		mc.galerieGuiPF = GuiGroup("galerieGUI", teaser, hiscoreItem);
		mc.newsGuiPF = GuiGroup("newsGUI", teaser, hiscoreItem);
		mc.gamesGuiPF = GuiGroup("gamesGUI", teaser, hiscoreItem);
		mc.hiscoreGuiPF = GuiGroup("hiscoreGUI", teaser, hiscoreItem);
		mc.gamesInfoGuiPF = GuiGroup("gamesInfoGUI", teaser, hiscoreItem);
		mc.praevGuiPF = GuiGroup("praevGUI", teaser, hiscoreItem);
		mc.settingsBoxPF = SettingsBox();
	}

	static GameObject Obj(string name, Transform parent, float x, float y, float z, params Type[] components)
	{
		// new GameObject with a list of types adds each listed component at creation, so callers
		// can fetch them with GetComponent right away.
		GameObject go = new GameObject(name, components);
		if (parent != null) {
			go.transform.parent = parent;
			go.layer = parent.gameObject.layer;
		}
		// Assigning transform.parent keeps the world transform and rewrites the local values, so
		// position and scale are set only afterwards, as local values in the parent's units.
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one;
		return go;
	}

	static UILabel Label(string name, Transform parent, float x, float y, string text)
	{
		UILabel label = Obj(name, parent, x, y, 0, typeof(UILabel)).GetComponent<UILabel>();
		label.text = text;
		return label;
	}

	// A picture frame: its renderer is switched on once a picture is loaded into its material.
	static Renderer Picture(string name, Transform parent, float x, float y)
	{
		Renderer r = Obj(name, parent, x, y, 0, typeof(MeshRenderer)).GetComponent<Renderer>();
		// Each picture gets its own new material, so loading a picture into one frame's material
		// does not change any other frame.
		r.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		r.enabled = false;
		return r;
	}

	// A 64 pixels square sprite button sending UIbuttonClicked to main; (cx, cy) is the middle of
	// its collider from its corner, which positionMainUI places.
	static GameObject UIButton(string name, Transform ui, float cx, float cy, GameObject main)
	{
		GameObject btn = Obj(name, ui, 0, 0, 0, typeof(UISprite), typeof(BoxCollider), typeof(UIButtonMessage));
		// The button object itself stays at the UI Root's origin; only its collider's middle is
		// shifted, so the tap area lies (cx, cy) away from the button's position.
		btn.GetComponent<BoxCollider>().center = new Vector3(cx, cy, 0);
		btn.GetComponent<BoxCollider>().size = new Vector3(64, 64, 1);
		UIButtonMessage msg = btn.GetComponent<UIButtonMessage>();
		msg.target = main;
		// The method is found by this string at run time, so renaming mainControl's
		// UIbuttonClicked breaks every button without a compile error.
		msg.functionName = "UIbuttonClicked";
		return btn;
	}

	static void BoxParts(Transform box, out TextMesh headL, out TextMesh headR, out GameObject top, out GameObject center,
		out GameObject bottom, out GameObject arrowTop, out GameObject arrowBtm, out GameObject centerPlane)
	{
		// The two heads sit at x -0.8 and 0.8, 2.6 up and 0.05 nearer the camera; the top, centre
		// and bottom parts are stacked at y 2.4, 0 and -2.4.
		headL = Obj("headL", box, -0.8f, 2.6f, -0.05f, typeof(TextMesh)).GetComponent<TextMesh>();
		headR = Obj("headR", box, 0.8f, 2.6f, -0.05f, typeof(TextMesh)).GetComponent<TextMesh>();
		top = Obj("boxTop", box, 0, 2.4f, 0, typeof(MeshRenderer));
		center = Obj("boxCenter", box, 0, 0, 0, typeof(MeshRenderer));
		bottom = Obj("boxBottom", box, 0, -2.4f, 0, typeof(MeshRenderer));
		arrowTop = Obj("arrowTop", box, 0, 2.15f, -0.05f, typeof(MeshRenderer), typeof(BoxCollider));
		// The two arrows differ only in position and tag.
		arrowTop.tag = "topArrowBTN";
		arrowBtm = Obj("arrowBtm", box, 0, -2.15f, -0.05f, typeof(MeshRenderer), typeof(BoxCollider));
		arrowBtm.tag = "btmArrowBTN";
		foreach (GameObject arrow in new GameObject[] { arrowTop, arrowBtm }) {
			// Both arrows start with their renderers off while their colliders stay on, each 1 by
			// 0.3 units.
			arrow.GetComponent<Renderer>().enabled = false;
			arrow.GetComponent<BoxCollider>().size = new Vector3(1, 0.3f, 0.05f);
		}
		centerPlane = Obj("centerPlane", box, 0, 0, -0.02f, typeof(MeshRenderer));
		centerPlane.GetComponent<Renderer>().enabled = false;
	}

	// A box's contents: GUIgroup/clippingPanel/scrollGroup, in units of 0.008 of a box (mainControl
	// scales the group by 0.32), the window's top at the box's top.
	static Transform Clipping(Transform group)
	{
		// The panel's scale 0.025 times the group's 0.32 gives 0.008 box units per unit, so a
		// 96-unit settings row is 0.768 of a box unit tall.
		Transform clip = Obj("clippingPanel", group, 0, 6, 0, typeof(UIPanel)).transform;
		clip.localScale = new Vector3(0.025f, 0.025f, 0.025f);
		// The scroll group, not the panel, is returned, so rows are added inside the clipped part.
		return Obj("scrollGroup", clip, 0, 0, 0).transform;
	}

	static GameObject GuiGroup(string name, GameObject teaser, GameObject hiscoreItem)
	{
		GameObject grp = EngineHost.NewPrefab(name);
		GUIgroupScript con = grp.AddComponent<GUIgroupScript>();
		con.teaserPF = teaser;
		con.hiscoreItemPF = hiscoreItem;
		Clipping(grp.transform);
		return grp;
	}

	static GameObject SettingsBox()
	{
		GameObject box = EngineHost.NewPrefab("settingsBox");
		menuBoxSettingsScript con = box.AddComponent<menuBoxSettingsScript>();
		BoxParts(box.transform, out con.headL, out con.headR, out con.boxTop, out con.boxCenter, out con.boxBottom,
			out con.arrowTop, out con.arrowBtm, out con.centerPlane);
		con.headL.text = con.headR.text = "EINSTELLUNGEN";
		GameObject grp = Obj("GUIgroup", box.transform, 0, 0, -0.01f);
		// Unlike the GuiGroup prefabs, the settings group is scaled here, to 0.32, and set 0.01 in
		// front of the box.
		grp.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
		con.guiGroup = grp;
		Transform rows = Clipping(grp.transform);
		con.scrollGroup = rows.gameObject;
		GUIgroupSettingsScript grpCon = grp.AddComponent<GUIgroupSettingsScript>();
		// 96 matches SettingsButton's spacing of -48 - row * 96, so row 0's middle is at -48, row
		// 3's at -336 and the slider's, in row 4, at -432.
		grpCon.rowHeight = 96;
		GameObject pushOn = SettingsButton("BTN_push_on", rows, 0, "Push an");
		GameObject pushOff = SettingsButton("BTN_push_off", rows, 1, "Push aus");
		// Each push button names the other as its toggle group, replacing the empty array
		// SettingsButton gave it.
		pushOn.GetComponent<settingsButtonScript>().toggleGroup = new GameObject[] { pushOff };
		pushOff.GetComponent<settingsButtonScript>().toggleGroup = new GameObject[] { pushOn };
		GameObject reset = SettingsButton("BTN_ResetGames", rows, 2, "Spiele zurücksetzen");
		GameObject restore = SettingsButton("BTN_RestoreInAppPurchases", rows, 3, "Käufe wiederherstellen");
		GameObject slider = Obj("volumeSlider", rows, 0, -48 - 4 * 96, 0, typeof(BoxCollider), typeof(UISlider), typeof(settingsSliderScript));
		slider.GetComponent<BoxCollider>().size = new Vector3(350, 40, 1);
		// The slider sends UIsliderChanged to itself, where its own settingsSliderScript sits, not
		// to main.
		slider.GetComponent<UISlider>().eventReceiver = slider;
		slider.GetComponent<UISlider>().functionName = "UIsliderChanged";
		Label("label", slider.transform, 0, 30, "Lautstärke");
		// The rows array runs top to bottom, so an index here is the row number used for its
		// position.
		grpCon.rows = new GameObject[] { pushOn, pushOff, reset, restore, slider };
		return box;
	}

	static GameObject SettingsButton(string name, Transform rows, int row, string text)
	{
		GameObject btn = Obj(name, rows, 0, -48 - row * 96, 0, typeof(BoxCollider), typeof(UIButtonMessage), typeof(settingsButtonScript));
		// An 80-unit collider in a 96-unit row leaves 16 units between neighbouring buttons.
		btn.GetComponent<BoxCollider>().size = new Vector3(350, 80, 1);
		btn.GetComponent<UIButtonMessage>().functionName = "UIbuttonClicked";
		settingsButtonScript con = btn.GetComponent<settingsButtonScript>();
		con.btnBG = Obj("bg", btn.transform, 0, 0, 0.1f, typeof(UISlicedSprite)).GetComponent<UISlicedSprite>();
		con.btnLabel = Label("label", btn.transform, 0, 0, text);
		// The toggle group starts as an empty array, so the field is never null unless a caller
		// replaces it.
		con.toggleGroup = new GameObject[0];
		return btn;
	}

	static DialogBoxScript DialogBox(Transform ui)
	{
		GameObject go = Obj("dialogBox", ui, 0, 0, -5, typeof(Animator));
		Animator anim = go.GetComponent<Animator>();
		anim.AddState("ClosedDialogAnimation", "ShowDialogFlag", false);
		anim.AddState("OpenDialogAnimation", "ShowDialogFlag", true);
		// The open dialog covers the screen, so only its buttons take taps.
		GameObject panel = Obj("dialogPanel", go.transform, 0, 0, 0, typeof(UISprite), typeof(BoxCollider));
		panel.GetComponent<BoxCollider>().size = new Vector3(1100, 640, 1);
		DialogBoxScript dialog = go.AddComponent<DialogBoxScript>();
		dialog.AnimatorObj = anim;
		dialog.TextObj = Obj("dialogText", panel.transform, 0, 60, 0, typeof(Text)).GetComponent<Text>();
		// DialogAnimation sets the panel's active state from the dialog every frame, so the
		// SetActive(false) below only decides the state until its first Update.
		DialogAnimation shown = go.AddComponent<DialogAnimation>();
		shown.dialog = dialog;
		shown.panel = panel;
		DialogButton(panel.transform, "dialog_yesBTN", -100, dialog, true);
		DialogButton(panel.transform, "dialog_noBTN", 100, dialog, false);
		panel.SetActive(false);
		return dialog;
	}

	static void DialogButton(Transform panel, string name, float x, DialogBoxScript dialog, bool flag)
	{
		// Yes and No sit at x -100 and 100, y -60 and z -1, in front of the panel and below the
		// text at y 60.
		GameObject btn = Obj(name, panel, x, -60, -1, typeof(BoxCollider));
		btn.GetComponent<BoxCollider>().size = new Vector3(160, 60, 1);
		Label("label", btn.transform, 0, 0, flag ? "Ja" : "Nein");
		DialogButton con = btn.AddComponent<DialogButton>();
		con.dialog = dialog;
		con.flag = flag;
	}

	static void DetailView(Transform ui)
	{
		// At z -2 the detail view lies in front of the buttons at z 0 and behind the dialog at z
		// -5.
		GameObject go = Obj("detailView", ui, 0, 0, -2);
		detailGUIscript con = go.AddComponent<detailGUIscript>();
		GameObject view = Obj("detailContent", go.transform, 0, 0, 0, typeof(UISprite), typeof(BoxCollider));
		view.GetComponent<BoxCollider>().size = new Vector3(1100, 640, 1);
		con.view = view;
		con.titleLabel = Label("detailTitle", view.transform, 0, 260, "");
		con.contentLabel = Label("detailText", view.transform, 100, 0, "");
		con.picture = Picture("detailPicture", view.transform, -300, 100);
		con.linkLabel = Label("detail_linkBTN", view.transform, 0, -240, "");
		// Label places objects at z 0, so the link is moved again to z -1, in front of the view's
		// sprite and its full-screen collider.
		con.linkLabel.transform.localPosition = new Vector3(0, -240, -1);
		Send(con.linkLabel.gameObject, go, "openLink", new Vector3(600, 40, 1));
		Send(Obj("detail_backBTN", view.transform, -480, 260, -1, typeof(UISprite)), go, "backClicked", new Vector3(64, 64, 1));
		// The content starts hidden, with its labels empty and its picture renderer off.
		view.SetActive(false);
	}

	static void Send(GameObject btn, GameObject target, string functionName, Vector3 size)
	{
		// Send adds the collider and message to an object that already exists, unlike UIButton,
		// which makes the object with them.
		btn.AddComponent<BoxCollider>().size = size;
		UIButtonMessage msg = btn.AddComponent<UIButtonMessage>();
		msg.target = target;
		msg.functionName = functionName;
	}
}

// The dialog's opening and closing animation: its panel is on screen while the dialog is active.
public class DialogAnimation : MonoBehaviour
{
	public DialogBoxScript dialog;
	public GameObject panel;

	/// <summary>
	/// Because this runs every frame, any other code that activates or hides the panel directly is
	/// overridden on the next frame.
	/// </summary>
	void Update() { panel.SetActive(dialog.isActive); }
}

// A yes or no button of the dialog: a tap calls the dialog's OnClick with its flag, as the
// button's click event was set up in the editor.
public class DialogButton : MonoBehaviour
{
	public DialogBoxScript dialog;
	public bool flag;

	/// <summary>
	/// Unity calls OnMouseUpAsButton only when the mouse is released over the same collider it was
	/// pressed on.
	/// </summary>
	void OnMouseUpAsButton() { dialog.OnClick(flag); }
}
