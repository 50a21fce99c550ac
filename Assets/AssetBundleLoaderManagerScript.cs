/*
 * Maps each level to a bundle file name and downloads the bundle and its CRC file from the games
 * data server on a background thread into persistentDataPath. Load starts one thread per level and
 * registers it in msDownloads. The thread fetches into ".part" files and renames them only when
 * both fetches finish. It always removes its entry at the end, so IsLoading turns false after
 * success, failure or abort. The main thread reads progress and sets the abort flag through
 * volatile fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

// The games that come as a bundle from the games data server: their files in persistentDataPath
// and their download in the background. mainControl calls it by name through Js2Cs.
public static class AssetBundleLoaderManagerScript
{
	static string msServerDataPath = "http://games.example/mytopgame/gameData/";
	static string msVersion = "1";
	// level -> bundle file name, as the games teasers read it from data_games
	static Dictionary<string,string> msBundles = new Dictionary<string,string>();
	/// <summary>
	/// Shared between the main thread and the download threads, so every access locks it.
	/// </summary>
	static Dictionary<string,Download> msDownloads = new Dictionary<string,Download>();

	class Download
	{
		public string level;
		public string bundleFile;
		public string crcFile;
		public Thread thread;
		/// <summary>
		/// Set by AbortLoading on the main thread; Fetch checks it after each read.
		/// </summary>
		public volatile bool abortFlag;
		/// <summary>
		/// Written only while the bundle is fetched, from 0 up to 1.
		/// </summary>
		public volatile float progress;
	}

	public static void AddBundle ( string level, string bundleName ){
		msBundles[level] = bundleName;
	}

	public static bool IsBundle ( string level ){
		return msBundles.ContainsKey(level);
	}

	public static bool IsBundleLoadedOrInApp ( string level ){
		// A level not registered as a bundle is taken to be in the app, so it counts as ready.
		if (!IsBundle(level))
			return true;
		return File.Exists(GetBundleFile(level)) && File.Exists(GetBundleCrcFile(level));
	}

	public static string GetVersion (){
		return msVersion;
	}

	public static string GetBundleFile ( string level ){
		return Application.persistentDataPath + "/" + msBundles[level];
	}

	public static string GetBundleCrcFile ( string level ){
		// For example, "game.unity3d" gives "game.crc".
		return Path.ChangeExtension(GetBundleFile(level), ".crc");
	}

	// the CRC32 the server gave with the bundle, a decimal number in the CRC file
	public static uint Crc ( string level ){
		return uint.Parse(File.ReadAllText(GetBundleCrcFile(level)).Trim());
	}

	public static long GetBundleSize ( string level ){
		HttpWebRequest request = (HttpWebRequest) HttpWebRequest.Create(msServerDataPath + msBundles[level]);
		request.Timeout = 10000;
		// HEAD returns only the headers, so the size is known without downloading the bundle.
		request.Method = WebRequestMethods.Http.Head;
		try {
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				return response.ContentLength;
		} catch (Exception e) {
			Debug.Log("bundle size of " + level + " unknown: " + e.Message);
			// Any failure, such as the 10 s timeout, reports size 0.
			return 0;
		}
	}

	public static bool Load ( string level ){
		if (IsLoading(level))
			return false;
		Download d = new Download();
		d.level = level;
		d.bundleFile = GetBundleFile(level);
		d.crcFile = GetBundleCrcFile(level);
		d.thread = new Thread(() => DownloadThread(d));
		// Registered before Start, so IsLoading is already true when the thread runs and its
		// Remove cannot come before this add.
		lock (msDownloads)
			msDownloads[level] = d;
		Debug.Log("loading bundle " + msBundles[level]);
		d.thread.Start();
		return true;
	}

	public static bool IsLoading ( string level ){
		lock (msDownloads)
			return msDownloads.ContainsKey(level);
	}

	public static float LoadingProgress ( string level ){
		Download d;
		lock (msDownloads)
			if (!msDownloads.TryGetValue(level, out d))
				return 0;
		return d.progress;
	}

	public static void AbortLoading ( string level ){
		Download d;
		lock (msDownloads)
			if (!msDownloads.TryGetValue(level, out d))
				return;
		d.abortFlag = true;
		// Blocks until the thread has deleted its .part files and removed its entry.
		d.thread.Join();
		Debug.Log("loading " + level + " aborted");
	}

	public static void DeleteFiles ( string level ){
		File.Delete(GetBundleFile(level));
		File.Delete(GetBundleCrcFile(level));
		Debug.Log("deleted " + GetBundleFile(level));
	}

	// The bundle and then its CRC file go to ".part" files first; only a complete download gets
	// the real names, so a bundle counts as loaded once both are there.
	static void DownloadThread ( Download d ){
		try {
			// The && fetches the CRC file only after the bundle arrived whole.
			if (Fetch(d, Path.GetFileName(d.bundleFile), d.bundleFile + ".part", true)
				&& Fetch(d, Path.GetFileName(d.crcFile), d.crcFile + ".part", false)) {
				File.Move(d.bundleFile + ".part", d.bundleFile, true);
				File.Move(d.crcFile + ".part", d.crcFile, true);
				Debug.Log("bundle " + d.level + " loaded");
			}
		} catch (Exception e) {
			Debug.Log("loading bundle " + d.level + " failed: " + e.Message);
		}
		// Runs after success too; by then the renames have left no .part files to delete.
		File.Delete(d.bundleFile + ".part");
		File.Delete(d.crcFile + ".part");
		lock (msDownloads)
			msDownloads.Remove(d.level);
	}

	static bool Fetch ( Download d, string serverFile, string destFile, bool progressFlag ){
		HttpWebRequest request = (HttpWebRequest) HttpWebRequest.Create(msServerDataPath + serverFile);
		request.Timeout = 10000;
		using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
		using (Stream input = response.GetResponseStream())
		using (FileStream output = File.Create(destFile)) {
			long size = response.ContentLength;
			long loaded = 0;
			byte[] buffer = new byte[8192];
			int n;
			while ((n = input.Read(buffer, 0, buffer.Length)) > 0) {
				// The partial file left here is deleted by DownloadThread.
				if (d.abortFlag)
					return false;
				output.Write(buffer, 0, n);
				loaded += n;
				// size > 0 skips an unknown length and division by zero; 4096 of 16384 bytes gives
				// 0.25.
				if (progressFlag && size > 0)
					d.progress = (float)loaded / size;
			}
		}
		// Returns false only on abort; errors throw up to DownloadThread.
		return true;
	}
}
