// The slot game scene as the example program builds it, driven by typed commands.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using welrara;
using Xunit;

/// <summary>
/// Shares the engine collection, so it never runs alongside the kiosk tests.
/// </summary>
[Collection("engine")]
public class SlotSceneTests
{
	// The scene with the start script's Mode set, as the example's --mode sets it.
	static void Start(Slotgame.Mode mode)
	{
		TestHost.Start("welrara", false, mode);
		// A short wait lets the scene take its first frames before any check.
		Run("wait 0.3");
	}

	static string Run(string command)
	{
		string output = TestHost.Run(command);
		// A mistyped command, or a click on an inactive object, fails the test at that step.
		Assert.DoesNotContain("not understood", output);
		Assert.DoesNotContain("no active object", output);
		return output;
	}

	// The value a digits display shows, -1 when it is not on screen.
	static long Shown(string digits, string root = "Displays&Buttons")
	{
		// A dump line such as `CreditsDigits (x, y, z) "10000"` yields 10000. Only the first match
		// counts. \b keeps "WinDigits" from matching inside "WinningDigits". A display showing
		// anything but digits also yields -1.
		Match m = Regex.Match(Run("dump " + root), "\\b" + digits + " \\([^)]*\\) \"(\\d+)\"");
		return m.Success ? long.Parse(m.Groups[1].Value) : -1;
	}

	static void Spin(string button = "Start")
	{
		Run("click " + button);
		// Waits 0.7 seconds after each press before the caller checks anything.
		Run("wait 0.7");
	}

	[Fact]
	public void StartsThroughTheLoaderAndShowsCreditsAndStake()
	{
		// The LOADER scene goes on to the slot scene within a second, starting with 10000 credits
		// and stake 5.
		TestHost.Start("LOADER", false);
		Run("wait 1");
		Assert.Equal("welrara", Application.loadedLevelName);
		Assert.Equal(10000, Shown("CreditsDigits"));
		Assert.Equal(5, Shown("StakeDigits"));
		Assert.Equal(-1, Shown("WinningDigits"));
	}

	[Fact]
	public void SpinBooksTheStakeDrawsTheReelsAndShowsTheWin()
	{
		Start(Slotgame.Mode.WINTEST_WIN);
		Spin();
		// 10000 credits minus the stake of 5 gives 9995.
		Assert.Equal(9995, Slotgame.creditMeter.Credits);
		Assert.True(Slotgame.creditMeter.Winning > 0);
		Assert.Equal(Slotgame.creditMeter.Winning, Shown("WinningDigits"));
		// While a win is shown, the credits display is off.
		Assert.Equal(-1, Shown("CreditsDigits"));
		// the first reel of the win matrix in the window: MERKURSUN, PLUM, CHERRY
		Assert.Equal(new[] { 7, 4, 2 }, Array.ConvertAll(new[] { "Cell00", "Cell01", "Cell02" }, c => GameObject.Find(c).GetComponent<BririvanSpriteScript>().FrameNr));
	}

	[Fact]
	public void LeftStepsTheStakeAndRightTakesTheMaxStake()
	{
		// Starts in normal mode without waiting, and the stake buttons are pressed straight away.
		TestHost.Start("welrara", false);
		Spin("Left");
		Assert.Equal(10, Shown("StakeDigits"));
		Spin("Left");
		Assert.Equal(20, Shown("StakeDigits"));
		Spin("Right");
		// With 10000 credits, Right takes the top stake of 200.
		Assert.Equal(200, Shown("StakeDigits"));
	}

	[Fact]
	public void FiveLineWinsOfOneSymbolPlayTheRewinRounds()
	{
		Start(Slotgame.Mode.WINTEST_FEATURE);
		Run("click Start");
		// Only 0.2 seconds, so that the first win is read before the rewin rounds add to it.
		Run("wait 0.2");
		long first = Shown("WinningDigits");
		Assert.Equal(Slotgame.GameState.GS_FREEGAME, Slotgame.currentGameState);
		Run("wait 4");
		// Four seconds are enough for the feature to end.
		Assert.NotEqual(Slotgame.GameState.GS_FREEGAME, Slotgame.currentGameState);
		// at least two rewin rounds, each paying the first win again
		Assert.True(Shown("WinningDigits") >= 3 * first);
	}

	[Fact]
	public void AfterAWinCollectOrChooseAGamble()
	{
		Start(Slotgame.Mode.WINTEST_WIN);
		Spin();
		long win = Shown("WinningDigits");
		Assert.Equal(Slotgame.GameState.GS_COLLECTORBET, Slotgame.currentGameState);
		// After a win, Start collects, giving 9995 plus the win.
		Spin();
		Assert.Equal(9995 + win, Shown("CreditsDigits"));
		Spin();
		// After the next win, Right opens the black/red gamble.
		Spin("Right");
		Assert.NotNull(GameObject.Find("BlackRedRisk(Clone)"));
		Run("wait 1");
		Run("click Start");
		// Start collects and closes the gamble, and two seconds let it go.
		Run("wait 2");
		Spin();
		// After the next win, Left opens the ladder.
		Spin("Left");
		Assert.NotNull(GameObject.Find("LadderRisk(Clone)"));
	}

	[Fact]
	public void BlackRedGambleWithColourDivideAndCollect()
	{
		Start(Slotgame.Mode.WINTEST_WIN);
		Spin();
		long win = Shown("WinningDigits");
		Spin("Right");
		Run("wait 1");
		Assert.Equal(14000, Shown("PeakDigits", "BlackRedRisk(Clone)"));
		// The next win shown is double the current one.
		Assert.Equal(2 * win, Shown("WinDigits", "BlackRedRisk(Clone)"));
		Spin("Left");
		// The Left colour wins in this mode, so the winning doubles.
		Assert.Equal(2 * win, Shown("WinningDigits"));
		Spin("Divide");
		// Divide banks half of 2 × win and keeps the other half. For a win of 300: 300 banked and
		// 300 kept.
		Assert.Equal(win, Shown("WinningDigits"));
		Run("click Start");
		Run("wait 2");
		Assert.Null(GameObject.Find("BlackRedRisk(Clone)"));
		// The banked half plus the collected half gives 9995 + 2 × win.
		Assert.Equal(9995 + 2 * win, Shown("CreditsDigits"));
		// After the gamble closes, the CrossFade renderer is off again.
		Assert.False(GameObject.Find("CrossFade").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void LadderGambleStepsAndCollects()
	{
		Start(Slotgame.Mode.WINTEST_WIN);
		Spin();
		long win = Shown("WinningDigits");
		Spin("Left");
		Assert.Contains("\"14000\"", Run("dump LadderRisk(Clone)"));
		Run("wait 1");
		// Right is a winning step in this mode, so the value rises above the spin's win.
		Spin("Right");
		Assert.True(Shown("WinningDigits") > win);
		Assert.Equal(Slotgame.creditMeter.Winning, Shown("WinningDigits"));
		Run("click Start");
		Run("wait 2.5");
		Assert.Null(GameObject.Find("LadderRisk(Clone)"));
		Assert.Equal(Slotgame.creditMeter.Credits, Shown("CreditsDigits"));
		// Collecting banked more than the plain spin's win would have.
		Assert.True(Slotgame.creditMeter.Credits > 9995 + win);
	}

	[Fact]
	public void AutostartAndAutostartUntilWinning()
	{
		Start(Slotgame.Mode.WINTEST_LOSS);
		Run("click Autostart");
		// 1.3 seconds of autostart spin at least twice, since credits are at most 9990.
		Run("wait 1.3");
		Run("click Autostart");
		long credits = Shown("CreditsDigits");
		Assert.True(credits <= 9990);
		Run("wait 1");
		// With autostart off, no spin runs during the next second.
		Assert.Equal(credits, Shown("CreditsDigits"));
		// Holding Start for 1.3 seconds turns on autostart until a win. The loss mode never wins,
		// so it keeps spinning.
		Run("hold Start 1.3");
		Assert.Contains("TextAutostartBisGewinn", Run("dump Displays&Buttons"));
		Run("wait 1.2");
		Assert.True(Shown("CreditsDigits") <= credits - 10);
	}

	[Fact]
	public void DropDownMenuPaytableAndBackToTheKiosk()
	{
		TestHost.Start("welrara", false);
		Run("click triangleBTN");
		Run("wait 0.5");
		// The open drop-down panel sits at y 241, and the closed one at y 318.
		Assert.Contains("dropDownPanel (0, 241, 0)", Run("dump UI DropDown"));
		Run("click paytableBTN");
		// The paytable and reels buttons take each other's place: only the other one is shown.
		Assert.True(GameObject.Find("reelsBTN").GetComponent<UISprite>().enabled);
		Run("click reelsBTN");
		Assert.True(GameObject.Find("paytableBTN").GetComponent<UISprite>().enabled);
		Run("click triangleBTN");
		Run("wait 0.5");
		Assert.Contains("dropDownPanel (0, 318, 0)", Run("dump UI DropDown"));
		Run("key Escape");
		Run("wait 0.5");
		// Escape leaves the slot scene for the kiosk.
		Assert.Equal("KIOSK", Application.loadedLevelName);
	}

	[Fact]
	public void HighscoreEntryWithTheTouchKeyboard()
	{
		Start(Slotgame.Mode.WINTEST_WIN);
		Spin();
		// The second Start collects the win, and the higher credits light the highscore button.
		Spin();
		Assert.Contains("HighscoreLight", Run("dump Displays&Buttons"));
		Run("click HighscoreLight");
		Run("wait 0.5");
		Run("click hsMenu_eintragenBTN");
		Run("wait 0.5");
		Run("click hsMenu_speichernBTN");
		Run("type Ann");
		Run("enter");
		Run("wait 0.5");
		// Saved as name@date@credits in the same list format the kiosk reads.
		Assert.Matches("Ann@[^,]*@" + Slotgame.creditMeter.Credits, PlayerPrefs.GetString("welrara_HIGHSCORE"));
		// The new entry shows in hsItem10, the list's tenth row.
		Assert.Contains("\"Ann\"", Run("dump hsItem10"));
		Assert.DoesNotContain("HighscoreLight", Run("dump Displays&Buttons"));
		// Opened again with the same credits, the screen offers no second entry.
		Run("click hsMenu_closeBTN");
		Run("wait 1");
		Run("click triangleBTN");
		Run("wait 1");
		Run("click hiscoreBTN");
		Run("wait 1");
		Assert.Contains("\"Ann\"", Run("dump hsItem10"));
	}

	[Fact]
	public void TheKiosksResetMarkSeedsTheListOnce()
	{
		TestHost.Start("welrara", false, Slotgame.Mode.WINTEST_LOSS);
		string seed = PlayerPrefs.GetString("welrara_HIGHSCORE");
		// Builds a list that differs from the seed in its name and in every "1" that directly
		// follows an "@".
		string own = seed.Replace("Ralnelix Magie@", "Ann@").Replace("@1", "@");
		PlayerPrefs.SetString("welrara_HIGHSCORE", own);
		// The mark the kiosk's reset button saves.
		PlayerPrefs.SetInt("welrara_Reset", 1);
		EngineHost.LoadScene("welrara");
		Run("wait 0.3");
		// On load, the mark replaces the stored list with the seed and is then set to 0. The
		// default of -1 tells a saved 0 apart from a missing key.
		Assert.Equal(seed, PlayerPrefs.GetString("welrara_HIGHSCORE"));
		Assert.Equal(0, PlayerPrefs.GetInt("welrara_Reset", -1));
		// 9995 credits after a spin stay below the seed's lowest score, not below the own list's.
		Spin();
		Assert.DoesNotContain("HighscoreLight", Run("dump Displays&Buttons"));
		PlayerPrefs.SetString("welrara_HIGHSCORE", own);
		EngineHost.LoadScene("welrara");
		Run("wait 0.3");
		// With the mark at 0, a reload keeps the list as stored.
		Assert.Equal(own, PlayerPrefs.GetString("welrara_HIGHSCORE"));
		Spin();
		Assert.Contains("HighscoreLight", Run("dump Displays&Buttons"));
	}

	[Fact]
	public void ShareAScreenshotAfterLoggingIn()
	{
		TestHost.Start("welrara", false);
		Run("click triangleBTN");
		Run("wait 0.5");
		Run("click shareBTN");
		Run("wait 0.5");
		Run("click fbMenu_eintragenBTN");
		Run("wait 1");
		// Logging in writes the session file, and posting writes post-1.txt, both under
		// persistentDataPath.
		string folder = Path.Combine(Application.persistentDataPath, "facebook");
		Assert.True(File.Exists(Path.Combine(folder, "session")));
		Assert.Equal("Ich spiele gerade welrara in der Beispiel Slots App", File.ReadAllText(Path.Combine(folder, "post-1.txt")));
		Assert.Contains("\"Eintragen erfolgreich!\"", Run("dump fbMenu_windowPanel"));
	}

	[Fact]
	public void TheSoundSetPlaysTheClipsByName()
	{
		TestHost.Start("welrara", false);
		Run("click Autostart");
		// Sounds are played and checked by clip name.
		Assert.True(BririvanSoundsScript.IsPlaying("AutostartOn"));
		Run("click triangleBTN");
		Assert.True(BririvanSoundsScript.IsPlaying("DdmOpenClose"));
		Assert.False(BririvanSoundsScript.IsPlaying("AutostartOff"));
		// the credits' counting sound takes the player's volume (half when none is saved)
		Assert.Equal(0.5f, GameObject.Find("CreditsDigits").GetComponent<BririvanSpriteDigitsScript>().AniSoundVolume);
	}

	[Fact]
	public void TheLossWintestPaysNothing()
	{
		Start(Slotgame.Mode.WINTEST_LOSS);
		Spin();
		Spin();
		// Two spins at stake 5 with no win leave 10000 - 10 = 9990.
		Assert.Equal(9990, Shown("CreditsDigits"));
		Assert.Equal(-1, Shown("WinningDigits"));
		// Without a win, the game stays in the slot state rather than collect-or-bet.
		Assert.Equal(Slotgame.GameState.GS_SLOTGAME, Slotgame.currentGameState);
	}

	[Fact]
	public void TrackerEventsOfTheGame()
	{
		TestHost.Start("welrara", false);
		// Pause, resume and Escape are run inside Log, so the tracker's console lines are captured
		// with the commands' output.
		string text = TestHost.Log("pause", "resume", "key Escape", "wait 0.3");
		Assert.Contains("FlurryAnalytics.logEvent loadingGame {Name=welrara} timed", text);
		Assert.Contains("FlurryAnalytics.logEvent loadingGame_welrara timed", text);
		Assert.Contains("FlurryAnalytics.onEndSession", text);
		// Leaving the game ends the timed loading event.
		Assert.Contains("FlurryAnalytics.endTimedEvent loadingGame_welrara", text);
	}
}
