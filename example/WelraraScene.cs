// The host's part for the slot game scene "welrara": builds in code the objects, names, layers,
// tags, components and inspector fields the slot scripts look up. Art is blank; sounds are
// silent clips with lengths.
using System.Collections.Generic;
using UnityEngine;
using welrara;

public static class WelraraScene
{
	/// <summary>
	/// These are the layer numbers of the names in the layer manager's list below: 8
	/// "Displays&amp;Buttons", 9 "BlackRedRisk", 10 "LadderRisk", 11 "DropDown".
	/// </summary>
	const int DandBLayer = 8, BlackRedLayer = 9, LadderLayer = 10, DropDownLayer = 11;

	/// <summary>
	/// Each name becomes one clip of the same name, in the same order, so SndClipNames[i] and
	/// SndClips[i] always match.
	/// </summary>
	static readonly string[] Sounds = {
		"AutostartOff", "AutostartOn", "BrRgDivide", "BrRgLoop", "BrRgLoopEnd", "BrRgMove", "BrRgNeg",
		"BrRgPeakWin", "BrRgPos", "BrRgTable", "DdmButtonPressed", "DdmOpenClose", "LrAusspielung",
		"LrDivide", "LrLamp01", "LrLamp02", "LrLamp1", "LrLamp2", "LrLoop", "LrLost", "LrNeg",
		"LrPeakWin", "LrPositiv", "LrWon"
	};

	// The start script's Mode, set as a developer sets it in the inspector (the example's --mode).
	public static Slotgame.Mode Mode = Slotgame.Mode.NORMAL;

	public static void Build()
	{
		GameObject cam = Obj("Main Camera", null, 0, 0, -100);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<BririvanSpriteCameraScript>().AutomaticScreenHeightFlag = true;

		BririvanLayerManagerScript layers = Obj("LayerManager", null, 0, 0).AddComponent<BririvanLayerManagerScript>();
		// The list index is the layer number, so "Default" and the seven blanks push the four
		// named layers to 8 through 11, matching the constants above.
		layers.Layers = new List<string> { "Default", "", "", "", "", "", "", "", "Displays&Buttons", "BlackRedRisk", "LadderRisk", "DropDown" };

		Obj("Tracker", null, 0, 0).AddComponent<PrirorioTrackerScript>();

		BririvanSoundsScript sounds = Obj("Sounds", null, 0, 0).AddComponent<BririvanSoundsScript>();
		sounds.Name = "welrara";
		sounds.SndClipNames = Sounds;
		sounds.SndClips = new AudioClip[Sounds.Length];
		// The two PeakWin sounds, BrRgPeakWin and LrPeakWin, get 9-second clips; every other sound
		// gets 1 second.
		for (int i = 0; i < Sounds.Length; i++)
			sounds.SndClips[i] = new AudioClip(Sounds[i], Sounds[i].EndsWith("PeakWin") ? 9f : 1f);
		// An empty array rather than null, so code that loops over it finds nothing to do.
		sounds.ExtAudioSources = new AudioSource[0];

		GameObject fade = Obj("CrossFade", null, 0, 0);
		fade.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		fade.AddComponent<BririvanCrossFadeScript>().FadeTime = 0.5f;

		// the reels and the start script
		GameObject slot = Obj("Slotgame", null, 0, 0);
		BririvanSlotgameScript game = slot.AddComponent<BririvanSlotgameScript>();
		game.Mode = Mode;
		game.ReelCells = new BririvanSpriteScript[9];
		// i / 3 picks the column and i % 3 the row, and the name joins both digits: i 0 is
		// "Cell00" at (-100, 80), i 5 is "Cell12" at (0, -80), i 8 is "Cell22" at (100, -80);
		// cells are 100 by 80, the same as their spacing.
		for (int i = 0; i < 9; i++)
			game.ReelCells[i] = Sprite(Obj("Cell" + i / 3 + i % 3, slot, i / 3 * 100 - 100, 80 - i % 3 * 80), 100, 80, 8);

		// displays and buttons
		GameObject dandb = Obj("Displays&Buttons", null, 0, 0);
		// The layer is set before any child is made, because Obj copies the parent's layer only at
		// creation.
		dandb.layer = DandBLayer;
		BririvanDandBScript db = dandb.AddComponent<BririvanDandBScript>();
		// The credits and winning displays share the spot (-250, -190); only the credits digits
		// get a counting sound and a CountTime of 0.5.
		db.CreditsDigitsObj = Digits("CreditsDigits", Obj("CreditsDisplay", dandb, -250, -190), 0, 0);
		db.CreditsDigitsObj.AddComponent<AudioSource>().clip = new AudioClip("Count", 1f);
		db.CreditsDigitsObj.GetComponent<BririvanSpriteDigitsScript>().CountTime = 0.5f;
		db.WinningDigitsObj = Digits("WinningDigits", Obj("WinningDisplay", dandb, -250, -190), 0, 0);
		db.StakeDigitsObj = Digits("StakeDigits", dandb, 250, -190);
		// The highscore light is clickable: its 60 by 20 collider matches its one-frame sprite.
		db.HighscoreLightObj = Obj("HighscoreLight", dandb, -250, -150);
		Sprite(db.HighscoreLightObj, 60, 20, 1);
		db.HighscoreLightObj.AddComponent<HighscoreButtonScript>();
		db.HighscoreLightObj.AddComponent<BoxCollider>().size = new Vector3(60, 20, 1);
		db.TextAutostartBisGewinnObj = Obj("TextAutostartBisGewinn", dandb, 300, -170);
		Sprite(db.TextAutostartBisGewinnObj, 100, 20, 1);
		// At z 10 the background lies behind the buttons and displays at z 0, as seen from the
		// camera at z -100.
		db.DandBBackgroundObj = Obj("DandBBackground", dandb, 0, -200, 10);
		Sprite(db.DandBBackgroundObj, 800, 80, 1);
		db.StartButtonObj = Button<BririvanButtonScript>("Start", dandb, 330, -215, 2);
		db.StartButtonObj.GetComponent<BririvanButtonScript>().ButtonHeldTime = 1f;
		db.AutostartButtonObj = Button<BririvanButtonScript>("Autostart", dandb, 230, -215, 2);
		db.LeftButtonObj = Button<BririvanButtonScript>("Left", dandb, -100, -215, 2);
		db.RightButtonObj = Button<BririvanButtonScript>("Right", dandb, 100, -215, 2);
		// Divide is the only button with three sprite frames; the others have two.
		GameObject divide = Button<BririvanDivideButtonScript>("Divide", dandb, 0, -215, 3);
		// The Screen catch-all collider, 800 by 480, sits at z 50, behind every button along the
		// camera's view.
		GameObject screen = Obj("Screen", dandb, 0, 0, 50);
		BririvanOnButtonScript screenButton = screen.AddComponent<BririvanOnButtonScript>();
		screenButton.ButtonName = "Screen";
		screenButton.OnButtonObj = new List<GameObject> { dandb };
		screen.AddComponent<BoxCollider>().size = new Vector3(800, 480, 1);
		// Button messages and new-score events both go to the slot object holding
		// BririvanSlotgameScript.
		db.ButtonMsgRecvObj = slot;
		db.OnNewScoreAddedObj = slot;
		db.DropDownObj = DropDown(dandb, slot);

		// Both risk prefabs are handed the same Divide button.
		game.BlackRedRiskPrefab = BlackRedRisk(divide);
		game.LadderRiskPrefab = LadderRisk(divide);
	}

	static GameObject BlackRedRisk(GameObject divide)
	{
		GameObject card = EngineHost.NewPrefab("Card");
		CardScript cs = card.AddComponent<CardScript>();
		cs.Diamonds = Obj("Diamonds", card, 0, 0);
		cs.Hearts = Obj("Hearts", card, 0, 0);
		cs.Spades = Obj("Spades", card, 0, 0);
		cs.Clubs = Obj("Clubs", card, 0, 0);
		// All four suits lie on the same spot with the same 70 by 100 sprite of 14 frames.
		foreach (GameObject suit in new[] { cs.Diamonds, cs.Hearts, cs.Spades, cs.Clubs })
			Sprite(suit, 70, 100, 14);
		cs.CardRotation = card.AddComponent<Animation>();
		cs.CardRotation.AddClip(new AnimationClip(0.5f), "CardRotation Animation");
		cs.CardRotation.AddClip(new AnimationClip(0.5f), "CardRotationMove Animation");

		GameObject br = EngineHost.NewPrefab("BlackRedRisk");
		br.layer = BlackRedLayer;
		// At z -20 the gamble screen lies in front of the reels at z 0 as seen from the camera at
		// z -100.
		br.transform.localPosition = new Vector3(0, 0, -20);
		BririvanBlackRedRiskScript brs = br.AddComponent<BririvanBlackRedRiskScript>();
		brs.DivideButton = divide;
		brs.PeakDigits = Digits("PeakDigits", br, 0, 180);
		brs.PeakDigits.GetComponent<BririvanSpriteDigitsScript>().FrameOffset = 10;
		brs.WinDigits = Digits("WinDigits", br, -200, 120);
		brs.StakeDigits = Digits("StakeDigits", br, 200, 120);
		brs.AniPeak = Ani("AniPeak", br, 0, 180);
		brs.AniLogo = Ani("AniLogo", br, 0, 60);
		brs.Cards = Obj("Cards", br, 0, 0);
		brs.Cards.AddComponent<CardsScript>().CardPrefab = card;
		// The cards move their own transform in local coordinates at a speed of 200.
		BririvanTransformAnimationScript move = brs.Cards.AddComponent<BririvanTransformAnimationScript>();
		move.TransformObj = brs.Cards.transform;
		move.UseLocalPositionFlag = true;
		move.LinearVelocity = 200f;
		brs.CardsPosition = new Vector2(-100, -40);
		return br;
	}

	static GameObject LadderRisk(GameObject divide)
	{
		GameObject seg = EngineHost.NewPrefab("LadderRiskSegment");
		LadderRiskSegmentScript lrs = seg.AddComponent<LadderRiskSegmentScript>();
		lrs.Segment = Ani("Segment", seg, 0, 0);
		lrs.NullSegment = Ani("NullSegment", seg, 0, 0);
		// Both segment animations report their frames to the segment object itself.
		lrs.Segment.GetComponent<BririvanSpriteFrameAniScript>().OnFrameAni = seg;
		lrs.NullSegment.GetComponent<BririvanSpriteFrameAniScript>().OnFrameAni = seg;
		lrs.Digits = Digits("Digits", seg, 0, 0);
		lrs.PlayoffText = Obj("PlayoffText", seg, 0, 0);
		Sprite(lrs.PlayoffText, 120, 30, 2);

		GameObject fireworks = EngineHost.NewPrefab("Fireworks");
		Sprite(fireworks, 64, 64, 1);

		GameObject lr = EngineHost.NewPrefab("LadderRisk");
		lr.layer = LadderLayer;
		lr.transform.localPosition = new Vector3(0, 0, -20);
		BririvanLadderRiskScript lrr = lr.AddComponent<BririvanLadderRiskScript>();
		lrr.LadderRiskSegment = seg;
		lrr.LadderRiskFireworks = fireworks;
		lrr.DivideButton = divide;
		return lr;
	}

	static GameObject DropDown(GameObject dandb, GameObject slot)
	{
		GameObject ui = Obj("UI DropDown", null, 0, 240);
		ui.layer = DropDownLayer;
		Camera uiCam = Obj("Camera", ui, 0, -240, -100).AddComponent<Camera>();
		uiCam.orthographic = true;
		// The root is at y 240 and its camera at -240 below it, so the camera sits at world y 0;
		// orthographicSize 240 shows y -240 to 240, the same 480 units as the Screen collider.
		uiCam.orthographicSize = 240;
		uiCam.cullingMask = 1 << DropDownLayer;
		uiCam.depth = 1;

		prirorio_dropDownScript dd = ui.AddComponent<prirorio_dropDownScript>();
		dd.OnDropDownMenuOpen = dandb;
		// The panel ends up at world y 318: its triangle button, 90 below, is at 228 and in view,
		// while the row of buttons 40 below the panel, at 278, is above the top edge.
		dd.dropDownPanel = Obj("dropDownPanel", ui, 0, 78).AddComponent<UIPanel>();
		GameObject panel = dd.dropDownPanel.gameObject;
		dd.triangleBTN = UIButton("triangleBTN", panel, 0, -90, ui, "triangleButtonHandler");
		dd.reelsBTN = UIButton("reelsBTN", panel, -150, -40, ui, "buttonClicked");
		// reelsBTN shares the paytable button's spot; its sprite and collider are both switched
		// off, so only the paytable button takes taps there.
		dd.reelsBTN.enabled = false;
		dd.reelsBTN.GetComponent<BoxCollider>().enabled = false;
		dd.paytabelBTN = UIButton("paytableBTN", panel, -150, -40, ui, "buttonClicked");
		dd.hiscoreBTN = UIButton("hiscoreBTN", panel, -50, -40, ui, "buttonClicked");
		// The OFF sprite sits on the highscore button's spot with no collider of its own.
		dd.hiscoreBTNOFF = Obj("hiscoreBTNOFF", panel, -50, -40).AddComponent<UISprite>();
		// The share button is kept in no field; only its message ties it to the drop-down.
		UIButton("shareBTN", panel, 50, -40, ui, "buttonClicked");
		dd.menuBTN = UIButton("menuBTN", panel, 150, -40, ui, "buttonClicked");

		// the highscore list, out of sight at y 500 until shown
		prirorio_highScoreMenuScript hs = ui.AddComponent<prirorio_highScoreMenuScript>();
		hs.OnNewScoreAddedObj = dandb;
		// At y 500 under the root, the list is at world y 740, far above the view, which ends at
		// 240.
		hs.hiScoreGroup = Obj("hsMenu", ui, 0, 500);
		GameObject[] rows = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			// Rows are 30 units apart: the first at -60, the tenth at -330.
			rows[i] = Obj("hsItem" + (i + 1), hs.hiScoreGroup, 0, -60 - i * 30);
			prirorio_hiscoreItemScript item = rows[i].AddComponent<prirorio_hiscoreItemScript>();
			item.medalSp = Obj("medal", rows[i], -250, 0).AddComponent<UISprite>();
			item.rankSP = Label("rank", rows[i], -200, 0);
			item.nameSp = Label("name", rows[i], -100, 0);
			item.dateSp = Label("date", rows[i], 50, 0);
			item.pointsSpL = Label("pointsL", rows[i], 180, 0);
			item.pointsSpS = Label("pointsS", rows[i], 200, 0);
			item.pointsSpFix = Label("pointsFix", rows[i], 220, 0);
		}
		hs.hiScoreItem1 = rows[0]; hs.hiScoreItem2 = rows[1]; hs.hiScoreItem3 = rows[2]; hs.hiScoreItem4 = rows[3];
		hs.hiScoreItem5 = rows[4]; hs.hiScoreItem6 = rows[5]; hs.hiScoreItem7 = rows[6]; hs.hiScoreItem8 = rows[7];
		hs.hiScoreItem9 = rows[8]; hs.hiScoreItem10 = rows[9];
		hs.eintragenBTN = UIButton("hsMenu_eintragenBTN", hs.hiScoreGroup, -100, -380, ui, "hsButtonClicked");
		hs.eintragenBTNoff = Obj("hsMenu_eintragenBTNoff", hs.hiScoreGroup, -100, -380).AddComponent<UISprite>();
		hs.closeBTN = UIButton("hsMenu_closeBTN", hs.hiScoreGroup, 250, -20, ui, "hsButtonClicked");
		// The cover group sits 5 units in front of the rows it covers.
		hs.coverGroup = Obj("hsCover", hs.hiScoreGroup, 0, 0, -5);
		hs.saveBTN = UIButton("hsMenu_speichernBTN", hs.coverGroup, 100, -150, ui, "hsButtonClicked");
		hs.facebookBTN = UIButton("hsMenu_facebookBTN", hs.coverGroup, 0, -150, ui, "hsButtonClicked");
		hs.facebookBTNoff = Obj("hsMenu_facebookBTNoff", hs.coverGroup, 0, -150).AddComponent<UISprite>();
		hs.nameField = UIButton("hsMenu_fieldName", hs.coverGroup, 0, -100, ui, "hsButtonClicked");
		hs.rankField = Obj("rankField", hs.coverGroup, 0, -60).AddComponent<UISprite>();
		hs.rankPointsLabel = Label("rankPoints", hs.coverGroup, 0, -60);
		hs.nameLabel = Label("nameLabel", hs.coverGroup, 0, -100);
		hs.facebookLabel = Label("facebookLabel", hs.coverGroup, 0, -120);
		hs.adviceLabel = Label("advice", hs.coverGroup, 0, -200);
		hs.adviceLabel.text = "Name eingeben";
		hs.loaderLabel = Label("loader", hs.coverGroup, 0, -100);
		hs.loaderLabel.text = "...";

		// the share window, out of sight at y 500 until shown
		prirorio_facebookMenuScript fb = ui.AddComponent<prirorio_facebookMenuScript>();
		fb.facebookGroup = Obj("fbMenu_windowPanel", ui, 0, 500);
		// The screenshot frame gets its own new Diffuse material.
		Obj("Screenshot", fb.facebookGroup, 0, -150).AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		fb.eintragenBTN = UIButton("fbMenu_eintragenBTN", fb.facebookGroup, -100, -300, ui, "fbButtonClicked");
		fb.eintragenBTNoff = Obj("fbMenu_eintragenBTNoff", fb.facebookGroup, -100, -300).AddComponent<UISprite>();
		fb.logoutBTN = UIButton("fbMenu_logoutBTN", fb.facebookGroup, 100, -300, ui, "fbButtonClicked");
		fb.logoutBTNoff = Obj("fbMenu_logoutBTNoff", fb.facebookGroup, 100, -300).AddComponent<UISprite>();
		fb.closeBTN = UIButton("fbMenu_closeBTN", fb.facebookGroup, 250, -20, ui, "fbButtonClicked");
		fb.messageLabel = Label("message", fb.facebookGroup, 0, -250);
		fb.coverGroup = Obj("fbCover", fb.facebookGroup, 0, 0, -5);
		fb.facebookBTN = UIButton("fbMenu_facebookBTN", fb.coverGroup, 0, -150, ui, "fbButtonClicked");
		fb.facebookBTNoff = Obj("fbMenu_facebookBTNoff", fb.coverGroup, 0, -150).AddComponent<UISprite>();
		fb.facebookLabel = Label("facebookLabel", fb.coverGroup, 0, -120);
		fb.loaderLabel = Label("loader", fb.coverGroup, 0, -100);

		// The screenshot and drop-down button scripts both get the drop-down camera, not the main
		// one.
		ui.AddComponent<prirorio_takeScreenShot>().guiCam = uiCam;
		ui.AddComponent<prirorio_dropDownButtonsScript>().dropDownCam = uiCam;
		return ui;
	}

	static GameObject Obj(string name, GameObject parent, float x, float y, float z = 0)
	{
		// Unlike the kiosk's Obj, this one sets the layer before parenting and never resets the
		// scale; since assigning a parent keeps the world scale, the local scale changes under a
		// scaled parent.
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.layer = parent.layer;
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static BririvanSpriteScript Sprite(GameObject go, int width, int height, int frames)
	{
		BririvanSpriteScript s = go.AddComponent<BririvanSpriteScript>();
		// Frames lie side by side along x, so a 60 by 30 button with 3 frames gets a 180 by 30
		// texture.
		s.TexWidth = width * frames;
		s.TexHeight = height;
		s.Xframes = frames;
		s.NrOfFrames = frames;
		return s;
	}

	static GameObject Digits(string name, GameObject parent, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<BririvanSpriteDigitsScript>();
		return go;
	}

	// A two-frame sprite with its frame animation, its renderer off until a script turns it on.
	static GameObject Ani(string name, GameObject parent, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<MeshRenderer>().enabled = false;
		BririvanSpriteFrameAniScript ani = go.AddComponent<BririvanSpriteFrameAniScript>();
		// The renderer starts disabled; the two-frame 100 by 40 sprite is 200 units wide.
		ani.DestSpriteScript = Sprite(go, 100, 40, 2);
		return go;
	}

	static GameObject Button<T>(string name, GameObject dandb, float x, float y, int frames) where T : BririvanButtonScript
	{
		GameObject go = Obj(name, dandb, x, y);
		T button = go.AddComponent<T>();
		button.ButtonName = name;
		button.OnButtonObj = new List<GameObject> { dandb };
		button.FrameAni = go.AddComponent<BririvanSpriteFrameAniScript>();
		button.FrameAni.DestSpriteScript = Sprite(go, 60, 30, frames);
		// The collider matches one frame, 60 by 30, not the whole texture.
		go.AddComponent<BoxCollider>().size = new Vector3(60, 30, 1);
		return go;
	}

	static UISprite UIButton(string name, GameObject parent, float x, float y, GameObject target, string function)
	{
		GameObject go = Obj(name, parent, x, y);
		// The sprite is added last and returned, so callers store the sprite; disabling only the
		// sprite would leave the 80 by 30 collider taking taps.
		go.AddComponent<BoxCollider>().size = new Vector3(80, 30, 1);
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.target = target;
		msg.functionName = function;
		return go.AddComponent<UISprite>();
	}

	static UILabel Label(string name, GameObject parent, float x, float y)
	{
		// The labels get no text here; the caller sets any that need it.
		return Obj(name, parent, x, y).AddComponent<UILabel>();
	}
}
