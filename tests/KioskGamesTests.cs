// The kiosk's games through the KIOSK scene as the example program
// builds it: download behind its dialog, load through LOADER into the slot game and back, the sold
// game kept locked by the store, delete behind its dialog.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class KioskGamesTests
{
	const string SoldItem = "com.ralnelix.magie.koenigsgold";

	static string Do(params string[] commands)
	{
		return TestHost.Log(commands);
	}

	// The kiosk online, turned to the GAMES box.
	static void StartAtGames()
	{
		TestHost.Start("KIOSK", true);
		Do("wait 6", "drag 600 240 100 240", "wait 0.8", "drag 600 240 100 240", "wait 0.8");
		Assert.Equal(2, GameObject.Find("main").GetComponent<mainControl>().idx);
	}

	static string Bundle { get { return Application.persistentDataPath + "/welrara.unity3d"; } }

	static DialogBoxScript Dialog { get { return GameObject.Find("dialogBox").GetComponent<DialogBoxScript>(); } }

	// The slot game's bundle as an earlier download left it.
	static void Downloaded()
	{
		Assert.True(AssetBundleLoaderManagerScript.Load("welrara"));
		while(AssetBundleLoaderManagerScript.IsLoading("welrara")) {
			Thread.Sleep(20);
		}
	}

	[Fact]
	public void DownloadThenLoadThroughLoaderAndBackByMenu()
	{
		StartAtGames();
		Do("click games_0", "wait 1");
		Assert.True(Dialog.isActive);
		Assert.Equal("Soll dieses Spiel geladen werden?\nDie Datenmenge beträgt < 1MB!", Dialog.text);
		Assert.False(File.Exists(Bundle));

		Assert.Contains("bundle welrara loaded", Do("click dialog_yesBTN", "wait 1"));
		Assert.False(Dialog.isActive);

		string log = Do("click games_0", "wait 1.5");
		Assert.Equal(2, PlayerPrefs.GetInt("levelToLoad"));
		Assert.Null(GameObject.Find("main"));
		Assert.NotNull(GameObject.Find("triangleBTN"));
		Do("wait 2", "click triangleBTN", "wait 0.5", "click menuBTN", "wait 6");
		Assert.NotNull(GameObject.Find("main"));
		Assert.Contains("\"welrara Highscores\"", Do("dump box_3"));
	}

	[Fact]
	public void DamagedBundleIsThrownAwayAndTheKioskReloaded()
	{
		StartAtGames();
		Downloaded();
		File.WriteAllText(Bundle, "damaged");
		string log = Do("click games_0", "wait 1.5");
		Assert.Contains("damaged: CRC", log);
		Assert.Contains("createBoxes", log);
		Assert.False(File.Exists(Bundle));
		Assert.False(File.Exists(Path.ChangeExtension(Bundle, ".crc")));
	}

	[Fact]
	public void SoldGameAsksTheStoreAndStaysLocked()
	{
		StartAtGames();
		string log = Do("click games_1", "wait 1");
		Assert.Contains("Billing: purchase of " + SoldItem + " not paid", log);
		Assert.DoesNotContain("loading game", log);
		Assert.False(Dialog.isActive);
		Assert.False(GameObject.Find("games_1").GetComponent<GUIteaserGamesScript>().IsReadyToPlay());
		// Only a test's own call makes it owned; then it starts like a free game.
		Store.Billing.MarkOwnedForTest(SoldItem);
		Assert.Contains("loading game: koenigsgold", Do("click games_1", "wait 1"));
		Assert.True(Dialog.isActive);
	}

	[Fact]
	public void HoldingADownloadedGameDeletesItBehindItsDialog()
	{
		StartAtGames();
		Do("hold games_0 1", "wait 1");
		Assert.False(Dialog.isActive);
		Downloaded();
		Do("hold games_0 1", "wait 0.5");
		Assert.Equal("Soll dieses Spiel gelöscht werden?", Dialog.text);
		Do("click dialog_noBTN", "wait 1");
		Assert.True(File.Exists(Bundle));
		Do("hold games_0 1", "wait 0.5", "click dialog_yesBTN", "wait 1");
		Assert.False(File.Exists(Bundle));
		Assert.False(Dialog.isActive);
	}

	[Fact]
	public void LoadGameSceneWaitsThenLoadsTheSlotGame()
	{
		TestHost.Start("LOADGAME", false);
		Do("wait 2.5");
		Assert.Null(GameObject.Find("triangleBTN"));
		Do("wait 1");
		Assert.NotNull(GameObject.Find("triangleBTN"));
	}
}
