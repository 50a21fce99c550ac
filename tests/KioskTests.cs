// The kiosk menu through the KIOSK scene as the example program builds it,
// driven by the program's typed commands; online runs go through the server stand-in.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The engine collection turns off parallel runs, so these tests go one at a time through the
/// single engine world that each TestHost.Start resets.
/// </summary>
[Collection("engine")]
public class KioskTests
{
	/// <summary>
	/// Returns, in order, each command's own output together with anything the scripts wrote to the
	/// console while the commands ran.
	/// </summary>
	static string Do(params string[] commands)
	{
		return TestHost.Log(commands);
	}

	static string Start(bool online)
	{
		// Text printed while the scene loads and runs its first frame is not captured, so the
		// string returned is only what the wait printed.
		TestHost.Start("KIOSK", online);
		// Online runs wait one second longer than offline runs before any check.
		return Do("wait " + (online ? 6 : 5));
	}

	static void Swipe(int pages)
	{
		for(int i = 0; i < pages; i++) {
			// A right-to-left drag of 500 pixels at mid-height on the 800 by 480 screen turns one
			// page. The 0.8 second wait comes before the next drag or check.
			Do("drag 600 240 100 240", "wait 0.8");
		}
	}

	// The box that main counts as current, as the screen shows it: in front of the camera.
	static string FrontBox()
	{
		// The current box is the GameObject named after main's idx. For example, idx 3 gives
		// box_3.
		string box = "box_" + GameObject.Find("main").GetComponent<mainControl>().idx;
		Vector3 p = GameObject.Find(box).transform.position;
		// Fails with the box's actual position unless it sits within 0.01 of x 0 and z -6.5. The
		// dump is therefore taken only once the ring has settled.
		Assert.True(Mathf.Abs(p.x) < 0.01f && Mathf.Abs(p.z + 6.5f) < 0.01f, box + " is at " + p);
		return Do("dump " + box);
	}

	// Whether the dump shows the object's renderer switched on.
	static bool Shown(string dump, string name)
	{
		// Matches only a line that starts after a newline, with indentation, then the exact name,
		// a parenthesised position and " renderer". The dump's first, unindented line never
		// matches.
		return Regex.IsMatch(dump, "\n *" + name + " \\([^)]*\\) renderer");
	}

	[Fact]
	public void OfflineBuildsSixBoxesAndShowsNoConnectionOnNewsAndGallery()
	{
		string log = Start(false);
		Assert.Contains("no connection!", log);
		// The dump of the ring holds the texts of all six boxes, so one string covers every
		// heading check.
		string ring = Do("dump boxHolder");
		foreach(string head in new[] { "GALERIE", "NEWS", "GAMES", "HIGHSCORES", "MY TOP GAME", "INFORMATION" }) {
			Assert.Contains("\"" + head + "\"", ring);
		}
		string gallery = Do("dump box_0");
		// Without a feed, the gallery box shows its centerPlane and builds no gallery items.
		Assert.True(Shown(gallery, "centerPlane"));
		Assert.DoesNotContain("galerie_0", gallery);
		Assert.DoesNotContain("news_0", ring);
		Assert.Contains("\"Spielerschutz\"", ring);
		Assert.Contains("\"welrara\"", ring);
		// The bundled catalogue of the My Top Game box.
		Assert.Contains("\"Königsgold : 1002\"", ring);
		// Game 1003 appears only in the online catalogue.
		Assert.DoesNotContain("1003", ring);
		// After the wait, no object named loaderModel is left anywhere in the scene.
		Assert.DoesNotContain("loaderModel", Do("dump"));
	}

	[Fact]
	public void OnlineFillsNewsGalleryAndGamesCatalogue()
	{
		string log = Start(true);
		Assert.Contains("createBoxes dynamic", log);
		string news = Do("dump box_1");
		Assert.False(Shown(news, "centerPlane"));
		Assert.Contains("news_0", news);
		Assert.Contains("\"Neue Walzen – Welrara ist da\"", news);
		Assert.Contains("\"Drei Walzen, Schwarz/Rot  Leiter: jetzt spielen!\"", news);
		Assert.Contains("\"Feedback-Formular\"", news);
		// The first news item's picture came from the feed.
		Assert.Matches("news_0 [^\n]*\n[^\n]*\n[^\n]*\n *picture [^\n]* renderer", news);
		string gallery = Do("dump box_0");
		Assert.Contains("\"Welrara im Video\"", gallery);
		Assert.True(Shown(gallery, "picture"));
		// The catalogue from the games data server replaces the bundled one; the pictures follow.
		Assert.Contains("\"Glücksstern : 1003\"", Do("dump box_4"));
		// Gives the catalogue's picture downloads time to be written under
		// persistentDataPath/GamesInfo, one file named after each game number.
		Do("wait 2");
		Assert.True(File.Exists(Application.persistentDataPath + "/GamesInfo/1003.png"));
	}

	[Fact]
	public void APictureThatFailedOnceIsFetchedOnTheRetryAndTheSyncEnds()
	{
		// Starts without waiting, so that the picture can be moved off the server before any frame
		// asks for it.
		TestHost.Start("KIOSK", true);
		string picture = Path.Combine(TestHost.ServerData, "games.example", "mytopgame", "gameData", "1001.png");
		File.Move(picture, picture + ".away");
		try {
			Do("wait 5");
		} finally {
			File.Move(picture + ".away", picture);
		}
		string folder = Application.persistentDataPath + "/GamesInfo/";
		// Right after the first pass, game 1001's picture is still missing.
		Assert.False(File.Exists(folder + "1001.png"));
		// The whole list is tried again a minute later.
		Do("wait 62");
		Assert.True(File.Exists(folder + "1001.png"));
		// The sync marker file exists once the retry has fetched the picture.
		Assert.True(File.Exists(folder + "synchronized.meta"));
	}

	[Fact]
	public void SwipeTurnsTheRingOnePageWithItsSound()
	{
		Start(false);
		Assert.Contains("\"GALERIE\"", FrontBox());
		Swipe(1);
		Assert.Contains("\"NEWS\"", FrontBox());
		mainControl main = GameObject.Find("main").GetComponent<mainControl>();
		// One swipe from page 0 gives 1.
		Assert.Equal(1, main.mLastPageNr);
		Assert.True(main.GetComponent<AudioSource>().isPlaying);
		// The opposite drag, left to right, turns the ring back one page.
		Do("drag 100 240 600 240", "wait 0.8");
		Assert.Contains("\"GALERIE\"", FrontBox());
		Assert.Equal(0, main.idx);
	}

	[Fact]
	public void HighscoresBoxScrollsWithItsArrows()
	{
		TestHost.Start("KIOSK", false);
		// Ten comma-separated entries of name, date and score joined by @. Only the first score,
		// 23456, is large.
		PlayerPrefs.SetString("welrara_HIGHSCORE", "Anna@01.05.2014@23456,Ben@02.05.2014@9,Cem@03.05.2014@8,Dora@04.05.2014@7,Eva@05.05.2014@6,"
			+ "Finn@06.05.2014@5,Gabi@07.05.2014@4,Hans@08.05.2014@3,Ida@09.05.2014@2,Jan@10.05.2014@1");
		EngineHost.LoadScene("KIOSK");
		Do("wait 5");
		// Pages run GALERIE 0, NEWS 1, GAMES 2, HIGHSCORES 3, so three swipes bring the highscores
		// box to the front.
		Swipe(3);
		string box = FrontBox();
		Assert.Contains("\"welrara Highscores\"", box);
		// The first row splits 23456 into "234" in the large label and the last two digits, "56",
		// in the small one.
		Assert.Matches("\"1\\.\"\n *name [^\n]*\"Anna\"\n *date [^\n]*\"01.05.2014\"\n *pointsL [^\n]*\"234\"\n *pointsS [^\n]*\"56\"", box);
		// A row given a short score after a long one clears its large label.
		hiscoreItemScript first = (hiscoreItemScript) GameObject.Find("box_3").GetComponentInChildren(typeof(hiscoreItemScript));
		Assert.Equal("234", first.pointsSpL.text);
		first.setPoints("9");
		Assert.Equal("", first.pointsSpL.text);
		// The rows below the window are hidden: only the bottom arrow shows.
		Assert.DoesNotContain("\"Jan\"", box);
		Assert.True(Shown(box, "arrowBtm"));
		Assert.False(Shown(box, "arrowTop"));

		// ScreenPointOf gives a nullable point, and Value takes it as the arrow's screen position.
		Vector3 arrow = EngineHost.ScreenPointOf(GameObject.Find("box_3").transform.Find("arrowBtm").gameObject).Value;
		// Start and end points are the same, so this is a press that stays on the arrow.
		Do("drag " + arrow.x + " " + arrow.y + " " + arrow.x + " " + arrow.y);
		// Held, the arrow scrolls on to the end: the last game's last row.
		box = FrontBox();
		Assert.DoesNotContain("\"welrara Highscores\"", box);
		// Row 10 is the tenth entry. The -?0 also accepts a position printed as -0.
		Assert.Matches("hiscore_[0-9]+_10 \\(-?0, -2.05, -6.51\\)", box);
		Assert.True(Shown(box, "arrowTop"));
		Assert.False(Shown(box, "arrowBtm"));
	}

	[Fact]
	public void InformationPageOpensWithItsLinkAndCloses()
	{
		Start(false);
		// Five swipes bring page 5, INFORMATION, to the front.
		Swipe(5);
		string log = Do("click info_1", "wait 1");
		Assert.Contains("infoOpened {Info=Hilfe bei Spielsucht}", log);
		string page = Do("dump detailView");
		Assert.Contains("\"Wenn das Spielen dein Leben bestimmt, hol dir Hilfe.", page);
		// The link button's label is the link itself.
		Assert.Contains("detail_linkBTN (1000, -240, -3) \"http://www.ralnelix.example/hilfe\"", page);
		Assert.True(GameObject.Find("detailView").GetComponent<detailGUIscript>().activated);
		Assert.Contains("OpenURL: http://www.ralnelix.example/hilfe", Do("click detail_linkBTN"));
		Do("click detail_backBTN");
		Assert.DoesNotContain("detailContent", Do("dump detailView"));
		Assert.False(GameObject.Find("detailView").GetComponent<detailGUIscript>().activated);
		// The ring takes swipes again.
		Swipe(1);
		Assert.Contains("\"INFORMATION\"", FrontBox());
		Do("drag 100 240 600 240", "wait 0.8");
		Assert.Contains("\"MY TOP GAME\"", FrontBox());
	}

	[Fact]
	public void NewsDetailNewsLinkAndVideoOpen()
	{
		Start(true);
		Assert.Contains("OpenURL: http://news-feed.example/feed/videos/welrara.mp4", Do("click galerie_0", "wait 1"));
		// Brings the news box, page 1, to the front.
		Swipe(1);
		Assert.Contains("newsOpened {News=Highscores der Woche}", Do("click news_1", "wait 1"));
		string page = Do("dump detailView");
		Assert.Contains("\"Glückwunsch an alle, die diese Woche in die Top 10 gekommen sind!", page);
		// This news page has no link, so no link button is built.
		Assert.DoesNotContain("detail_linkBTN", page);
		Do("click detail_backBTN");
		// news_2, the feedback form item, opens its address directly instead of a detail page.
		Assert.Contains("OpenURL: http://news-feed.example/formular/feedback/", Do("click news_2", "wait 1"));
	}

	[Fact]
	public void SettingsAreSavedWhenLeavingAndKeptAfterARestart()
	{
		Start(false);
		Do("click settingsBTN", "wait 1.5");
		Vector3 slider = EngineHost.ScreenPointOf(GameObject.Find("volumeSlider")).Value;
		// Moves the volume slider 40 pixels to the right within one command list, then presses
		// reset and restore.
		string log = Do("click BTN_push_off", "drag " + slider.x + " " + slider.y + " " + (slider.x + 40) + " " + slider.y,
			"click BTN_ResetGames", "click BTN_RestoreInAppPurchases");
		Assert.Contains("Billing: restored 0 purchases", log);
		// The reset press saves welrara_Reset as 1 straight away. SlotSceneTests' reset test
		// depends on this key.
		Assert.Equal(1, PlayerPrefs.GetInt("welrara_Reset"));
		Assert.False(GameObject.Find("BTN_ResetGames").GetComponent<settingsButtonScript>().isToggled);
		// The push choice is not saved until the settings screen is left.
		Assert.False(PlayerPrefs.HasKey("pushEnabled"));
		Assert.Contains("Pushwoosh: push notifications off", Do("click settings_backBTN", "wait 1"));
		Assert.Equal(0, PlayerPrefs.GetInt("pushEnabled"));
		float volume = PlayerPrefs.GetFloat("volume");
		// The 40-pixel drag puts the saved volume somewhere from 0.6 to 0.85.
		Assert.InRange(volume, 0.6f, 0.85f);

		// Reloading the scene reads the choices back from PlayerPrefs. The volume must come back
		// exactly as saved.
		EngineHost.LoadScene("KIOSK");
		Do("wait 5");
		Assert.Equal(volume, GameObject.Find("main").GetComponent<mainControl>().mainVolume);
		Assert.True(GameObject.Find("BTN_push_off").GetComponent<settingsButtonScript>().isToggled);
		Assert.False(GameObject.Find("BTN_push_on").GetComponent<settingsButtonScript>().isToggled);
	}

	[Fact]
	public void MenuKeyPauseResumeAndEscape()
	{
		Start(true);
		Do("key Menu", "wait 1.5");
		// The first Menu key brings the settings box to y 0. The second moves it to y -5. -?0
		// accepts a negative zero.
		Assert.Matches("^settingsBox\\(Clone\\) \\(-?0, -?0, -8\\)", Do("dump settingsBox(Clone)"));
		Do("key Menu", "wait 1.5");
		Assert.Matches("^settingsBox\\(Clone\\) \\(-?0, -5, -8\\)", Do("dump settingsBox(Clone)"));
		string log = Do("pause");
		Assert.Contains("FlurryAnalytics.onEndSession", log);
		log = Do("resume", "wait 2");
		Assert.Contains("FlurryAnalytics.startSession", log);
		// The feed has not changed: the kiosk stays as it is.
		Assert.DoesNotContain("createBoxes", log);
		// A changed feed reloads the kiosk when it resumes.
		string feed = Path.Combine(TestHost.ServerData, "news-feed.example", "feed", "news.json");
		// The served bytes are kept, so that finally can restore the file exactly for later online
		// tests.
		byte[] served = File.ReadAllBytes(feed);
		try {
			// One extra newline is enough to count as a changed feed.
			File.AppendAllText(feed, "\n");
			Do("pause");
			log = Do("resume", "wait 4");
			Assert.Contains("createBoxes", log);
			Assert.DoesNotContain("Exception", log);
		} finally {
			File.WriteAllBytes(feed, served);
		}
		// Escape both ends the analytics session and asks the engine to quit.
		log = Do("key Escape");
		Assert.Contains("FlurryAnalytics.onEndSession", log);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void FacebookButtonOpensThePage()
	{
		Start(false);
		Assert.Contains("OpenURL: http://www.facebook.com/ralnelix.magie", Do("click FacebookBTN"));
	}
}
