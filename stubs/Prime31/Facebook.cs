// Stands in for Prime31's Facebook plugin (FacebookAndroid, FacebookManager, Facebook, P31Error).
// No sign-in service is contacted: logging in opens a session at once (kept as a file in
// persistentDataPath/facebook/, so it lasts like the SDK's token) and logging out ends it;
// postImage stores the PNG and its message in that folder. As with the real service, the answers
// (sessionOpenedEvent, the post's completion handler) arrive on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31 {
	public class P31Error {
		public string message;

		public override string ToString() { return message; }
	}

	public static class FacebookAndroid {
		static string SessionFile { get { return Facebook.Folder + "session"; } }

		public static void init(bool printDebugInfo) { Debug.Log("FacebookAndroid.init"); }

		public static bool isSessionValid() { return File.Exists(SessionFile); }

		public static void loginWithPublishPermissions(string[] permissions) {
			Debug.Log("FacebookAndroid.loginWithPublishPermissions " + string.Join(",", permissions));
			File.WriteAllText(SessionFile, string.Join(",", permissions));
			FacebookManager.Later(() => FacebookManager.sessionOpenedEvent?.Invoke());
		}

		public static void logout() {
			Debug.Log("FacebookAndroid.logout");
			File.Delete(SessionFile);
		}
	}

	// The plugin's receiver of native answers: it raises the events and runs queued answers on its
	// next Update.
	public class FacebookManager : MonoBehaviour {
		public static Action sessionOpenedEvent;
		public static Action<P31Error> loginFailedEvent;
		public static Action<object> graphRequestCompletedEvent;
		public static Action<P31Error> graphRequestFailedEvent;

		static FacebookManager sInstance;
		static readonly Queue<Action> sPending = new Queue<Action>();

		internal static void Later(Action answer) {
			if (sInstance == null) { // a fresh world: answers meant for the old one are dropped
				sPending.Clear();
				GameObject go = new GameObject("FacebookManager");
				DontDestroyOnLoad(go);
				sInstance = go.AddComponent<FacebookManager>();
			}
			sPending.Enqueue(answer);
		}

		void Update() {
			for (int n = sPending.Count; n > 0; n--) sPending.Dequeue()();
		}
	}

	public class Facebook {
		public static readonly Facebook instance = new Facebook();

		internal static string Folder {
			get {
				string folder = Application.persistentDataPath + "/facebook/";
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		// Writes post-N.png and post-N.txt (the message) and answers "post-N" as the post's id.
		public void postImage(byte[] image, string message, Action<string, object> completionHandler) {
			string id = "post-" + (Directory.GetFiles(Folder, "post-*.png").Length + 1);
			File.WriteAllBytes(Folder + id + ".png", image);
			File.WriteAllText(Folder + id + ".txt", message);
			Debug.Log("Facebook.postImage " + id + ": " + message);
			FacebookManager.Later(() => completionHandler(null, id));
		}
	}
}
