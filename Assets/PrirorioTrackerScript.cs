/*
 * Wraps the Prime31 Flurry Analytics calls in static methods that go through one persistent
 * MonoBehaviour instance. Awake registers the first instance and may start a session. Every static
 * call returns silently when no instance is registered, and event calls are dropped unless a
 * session is running. So StartSession must succeed before LogEvent or EndTimedEvent has any
 * effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrirorioTrackerScript : MonoBehaviour
{
    /// <summary>
    /// Set only by StartSession and cleared only by EndSession, so repeated starts or ends reach
    /// the plugin only once.
    /// </summary>
    private bool mSessionRunning;

    public string AndroidAppID = "YOUR_ANDROID_FLURRY_API_KEY";
    public string IPhoneAppID = "YOUR_IPHONE_FLURRY_API_KEY";

    public bool DontTrackInEditorFlag = true;

    private static PrirorioTrackerScript msSingleton;

    void Awake() 
    {
        // A later instance is destroyed only when Application.isPlaying is false; during play it
        // stays alive but is never registered.
        if(msSingleton != null)
        {
            if((msSingleton != this) && !Application.isPlaying)
            {
                Debug.Log("FlurryTrackerScript is a Singleton");
                DestroyImmediate(this);
            }
        }
        else
        {
            msSingleton = this;
            DontDestroyOnLoad(this.gameObject);

            // This is the same editor check as StartSession, so with the flag left true no session
            // starts inside the editor.
            if (!DontTrackInEditorFlag || ! Application.isEditor)
            {
                StartSession();
            }
        }   
    }

    void OnDestroy()
    {
        // Clearing only for the registered instance lets a later Awake register again.
        if (msSingleton == this)
        {
            msSingleton = null;
        }
    }

    public static void StartSession()
    {
        if (msSingleton == null)
        {
            return;
        }

        if (msSingleton.DontTrackInEditorFlag && Application.isEditor)
        {
            return;
        }
        
        if (! msSingleton.mSessionRunning) 
        {
			// AndroidAppID is passed on every platform.
			Prime31.FlurryAnalytics.startSession(msSingleton.AndroidAppID, false);
            msSingleton.mSessionRunning = true; 
        }
    }

    public static void EndSession()
    {
        if (msSingleton == null)
        {
            return;
        }

        if (msSingleton.mSessionRunning)
        {
			Prime31.FlurryAnalytics.onEndSession();
            msSingleton.mSessionRunning = false;
        }
    }

    public static void LogEvent(string name)
    {
        LogEvent(name, false);
    }


    public static void LogEvent(string name, bool isTimed)
    {
        if ( msSingleton == null)
        {
            return;
        }
        
        if (msSingleton.mSessionRunning)
        {
			 Prime31.FlurryAnalytics.logEvent(name, isTimed);       
        }
    }

    public static void LogEvent(string name, string paramName, string param)
    {
        LogEvent(name, paramName, param, false);
    }

    public static void LogEvent(string name, string paramName, string param,  bool isTimed)
    {
        Dictionary<string, string> theParams = new Dictionary<string, string>();
        // A null paramName makes the Dictionary indexer throw ArgumentNullException before
        // anything is logged.
        theParams[paramName] = param;
        LogEvent(name,  theParams, isTimed);
    }

    public static void LogEvent(string name, Dictionary<string, string> param)
    {
        LogEvent(name, param, false);
    }

    public static void LogEvent(string name, Dictionary<string, string> param, bool isTimed)
    {
        if ( msSingleton == null)
        {
            return;
        }

        if (msSingleton.mSessionRunning)
        {
            Prime31.FlurryAnalytics.logEvent(name, param, isTimed);
        }
    }

    public static void EndTimedEvent(string name)
    {
        if ( msSingleton == null)
        {
            return;
        }

        if (msSingleton.mSessionRunning)
        {
            // This also requires a running session, so a timed event still open when EndSession
            // runs cannot be ended afterwards.
            Prime31.FlurryAnalytics.endTimedEvent(name);
        }
    }
}
