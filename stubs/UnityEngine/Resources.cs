// Stands in for the Unity engine's Resources, TextAsset and WWW (not Unity's source): assets read
// from the program's Resources folder, and a real HTTP GET in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] mBytes;

		internal TextAsset(byte[] bytes) { mBytes = bytes; }

		public byte[] bytes { get { return mBytes; } }
		public string text { get { return new StreamReader(new MemoryStream(mBytes)).ReadToEnd(); } }
	}

	public static class Resources
	{
		// Loaded assets stay the same object until unloaded, as in Unity.
		internal static Dictionary<string, Object> msCache = new Dictionary<string, Object>();

		// <path>.png or .jpg is a texture, any other file a text asset.
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (!msCache.TryGetValue(path, out asset)) {
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
				if (files.Length == 0)
					return null;
				byte[] data = File.ReadAllBytes(files[0]);
				string ext = Path.GetExtension(files[0]).ToLowerInvariant();
				if (ext == ".png" || ext == ".jpg" || ext == ".jpeg") {
					Texture2D t = new Texture2D(2, 2);
					t.LoadImage(data);
					asset = t;
				} else
					asset = new TextAsset(data);
				asset.name = Path.GetFileName(path);
				msCache[path] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadAsset(Object asset)
		{
			foreach (KeyValuePair<string, Object> a in msCache)
				if (a.Value == asset) {
					msCache.Remove(a.Key);
					break;
				}
		}

		// Nothing here holds an unused asset apart from the cache.
		public static AsyncOperation UnloadUnusedAssets()
		{
			msCache.Clear();
			return new AsyncOperation { isDone = true };
		}
	}

	// The download runs in the background; the fields are read once isDone is true.
	public class WWW
	{
		Task<HttpResponseMessage> mGet;
		byte[] mBytes;
		string mError;

		public WWW(string url)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			HttpClientHandler h = new HttpClientHandler();
			if (string.IsNullOrEmpty(proxy))
				h.UseProxy = false;
			else
				h.Proxy = new WebProxy(proxy);
			mGet = Task.Run(async () => {
				HttpResponseMessage r = await new HttpClient(h).GetAsync(url);
				mBytes = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode)
					mError = (int)r.StatusCode + " " + r.ReasonPhrase;
				return r;
			});
		}

		public bool isDone { get { return mGet.IsCompleted; } }
		public string error
		{
			get { return !isDone ? null : mGet.IsFaulted ? mGet.Exception.InnerException.Message : mError; }
		}
		public byte[] bytes { get { return isDone && mBytes != null ? mBytes : new byte[0]; } }
		public string text { get { return new StreamReader(new MemoryStream(bytes)).ReadToEnd(); } }
	}
}
