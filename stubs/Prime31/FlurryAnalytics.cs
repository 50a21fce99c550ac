// Stands in for Prime31's FlurryAnalytics plugin (Android): instead of sending sessions and events
// to the analytics service, each call is written to the log with its name and parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {
	public static class FlurryAnalytics {
		public static void startSession(string apiKey, bool initializeAds) { Debug.Log("FlurryAnalytics.startSession " + apiKey); }

		public static void onEndSession() { Debug.Log("FlurryAnalytics.onEndSession"); }

		public static void logEvent(string eventName, bool isTimed) { Debug.Log("FlurryAnalytics.logEvent " + eventName + (isTimed ? " timed" : "")); }

		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) {
			Debug.Log("FlurryAnalytics.logEvent " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}" + (isTimed ? " timed" : ""));
		}

		public static void endTimedEvent(string eventName) { Debug.Log("FlurryAnalytics.endTimedEvent " + eventName); }
	}
}
