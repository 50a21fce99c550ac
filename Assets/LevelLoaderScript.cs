using UnityEngine;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;

// Starts a game: checks its bundle, keeps the game's level for the LOADER scene and loads LOADER.
// mainControl calls it by name through Js2Cs.
public static class LevelLoaderScript
{
	// the scenes in build order; prirorio_bririvan_loaderSceneMain loads by build index
	static string[] msLevels = new string[] {"LOADER", "KIOSK", "welrara"};

	public static void Load ( string level, string returnLevel, string bundleFile, string version, uint crc, string crcFile ){
		if (bundleFile != "")
		{
			Crc32 check = new Crc32();
			check.Update(File.ReadAllBytes(bundleFile));
			if ((uint)check.Value != crc)
			{
				// A damaged bundle is thrown away, so the game asks to be downloaded again.
				Debug.Log("bundle " + bundleFile + " damaged: CRC " + check.Value + ", expected " + crc);
				File.Delete(bundleFile);
				File.Delete(crcFile);
				Application.LoadLevel(returnLevel);
				return;
			}
			Debug.Log("bundle " + bundleFile + " version " + version + " ok");
		}
		PlayerPrefs.SetInt("levelToLoad", Array.IndexOf(msLevels, level));
		Application.LoadLevel("LOADER");
	}
}
