/*
 * Plays named or numbered sound clips through a static API that acts on one active instance, if
 * any, chosen by DefaultFlag in Awake or later by name or system language. Awake registers each
 * instance in static name and language tables and builds a name-to-index lookup over SndClipNames.
 * The public methods resolve a name to an index, then ask GetAudioSrc for that sound's entry,
 * creating an AudioSource component on first play. Each sound's volume is stored separately and
 * multiplied by the instance's master volume. Fades run as coroutines that step the volume every
 * tenth of a second and quit when a newer fade or an immediate call takes over.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class BririvanSoundsScript:MonoBehaviour
{
	////////////////////////////////////////////////////////////////////////////
	// public member variables:

	public string Name;
	/// <summary>
	/// When set, Awake marks the game object to survive scene loads.
	/// </summary>
	public bool DontDestroyOnLoadLevelFlag = false;
	/// <summary>
	/// Makes Awake set this instance as the active one; with several flagged, the last to wake
	/// wins.
	/// </summary>
	public bool DefaultFlag = true;
	/// <summary>
	/// Key for choosing this set by language; Unknown keeps it out of the language table.
	/// </summary>
	public SystemLanguage Language = SystemLanguage.Unknown;

	public int EditorSndNrOffset = 0;

	/// <summary>
	/// Copied into the master volume in Awake.
	/// </summary>
	public float DefaultMasterVolume = 1.0f;

	public bool LockForSyncChangesFlag = false;
	
	/// <summary>
	/// Sound numbers are indices into this array, with SndClipNames read in parallel; an empty name
	/// leaves that clip reachable only by number.
	/// </summary>
	public AudioClip[] SndClips = null;
	public string[] SndClipNames = null;

	/// <summary>
	/// Element i is bound to clip i in Awake; null entries and entries past the clip count are
	/// ignored.
	/// </summary>
	public AudioSource[] ExtAudioSources = null;
	public bool[] SyncSnds = null;

	////////////////////////////////////////////////////////////////////////////
	// Public static member functions:

	
	public static bool SetActiveSoundsScript( string name)
	{
		BririvanSoundsScript singleton;
		// Switching to a different set first destroys the AudioSource components the old set
		// created and stops its coroutines, while sources it was given are kept. An unregistered
		// name returns false and leaves the active set unchanged.
		if (msSoundsScriptNameList.TryGetValue(name, out singleton)) {
			if (singleton != msSingleton) {
				if (msSingleton != null)
					msSingleton.DeleteAllAudioSrc();
				msSingleton = singleton;
			}
			return true;
		}

		return false;
	}

	public static bool SetActiveSoundsScript( SystemLanguage language)
	{
		BririvanSoundsScript singleton;
		// Same switch as the name overload, keyed by the language registered in Awake.
		if (msSoundsScriptLanguageList.TryGetValue(language, out singleton)) {
			if (singleton != msSingleton) {
				if (msSingleton != null)
					msSingleton.DeleteAllAudioSrc();
				msSingleton = singleton;
			}
			return true;
		}
		
		return false;
	}

	public static int AddSndClip( string sndName, AudioClip sndClip)
	{
		// Grows both parallel arrays by one and stores the clip at the new last index, which it
		// returns, e.g. 5 existing clips give index 5. The name lookup built in Awake is not
		// updated here, so the returned number is the handle to use.
		if (msSingleton == null)
			return -1;
		
		// Resize Snd Arrays:
		Array.Resize(ref msSingleton.SndClips, msSingleton.SndClips.Length+1);
		Array.Resize(ref msSingleton.SndClipNames, msSingleton.SndClips.Length);

		int sndNr = msSingleton.SndClips.Length-1;
		msSingleton.SndClips[sndNr] = sndClip;

		// Set Snd name:
		msSingleton.SndClipNames[sndNr] = sndName;
		return sndNr;
	}

	public static void SetAudioSource( string sndName, AudioSource audioSrc)
	{
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			msSingleton.SetAudioSrc( sndNr, audioSrc);
	}

	public static void SetAudioSource( int sndNr, AudioSource audioSrc)
	{
		if (msSingleton == null)
			return;

		msSingleton.SetAudioSrc(sndNr, audioSrc);
	}

	//------------------------------------------------------------------------

	public static int GetSndNr( string sndName)
	{
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return -1;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			return sndNr;
		
		return -1;
	}

	//------------------------------------------------------------------------

	public static void Play( string sndName)
	{
		Play( sndName, false, false, 0);
	}

	public static void Play( string sndName, bool loopFlag)
	{
		Play( sndName, false, loopFlag, 0);
	}
	
	public static void Play( string sndName, bool multiSndsFlag, bool loopFlag, float fadeInTime)
	{
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			Play( sndNr, multiSndsFlag, loopFlag, fadeInTime);
	}

	//------------------------------------------------------------------------

	public static void Play( int sndNr)
	{
		Play( sndNr, false);
	}

	public static void Play( int sndNr, bool loopFlag)
	{
		Play( sndNr, false, loopFlag, 0);
	}

	public static void Play( int sndNr, bool multiSndsFlag, bool loopFlag, float fadeInTime)
	{
		if (msSingleton == null)
			return;
		
		// Passing true creates and attaches an AudioSource on this sound's first play;
		// out-of-range numbers yield null.
		AudioSrcClass audioSrc = msSingleton.GetAudioSrc( sndNr, true);
		if (audioSrc == null)
			return;
		
		audioSrc.mAudioSrc.loop = loopFlag;
		// PlayOneShot lets the clip overlap copies already sounding on this source, whereas Play
		// restarts it.
		if (multiSndsFlag)
			audioSrc.mAudioSrc.PlayOneShot(audioSrc.mAudioSrc.clip);
		else
			audioSrc.mAudioSrc.Play();

		// With a fade, the coroutine is started by name and ramps up to mVolume. Without one,
		// clearing mFadingFlag makes any running fade quit at its next check, and the volume jumps
		// to the stored level.
		if (fadeInTime > 0) {
			audioSrc.mFadeTime = fadeInTime;
			audioSrc.mFadePauseFlag = false;
			msSingleton.StartCoroutine( "FadeInCoR", audioSrc);
		} else {
			audioSrc.mFadingFlag = false;
			audioSrc.mAudioSrc.volume = audioSrc.mVolume;
		}
	}

	//------------------------------------------------------------------------

	public static void Stop( string sndName)
	{
		Stop( sndName, 0);
	}

	public static void Stop( string sndName, float fadeOutTime)
	{
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			Stop( sndNr, fadeOutTime);
	}
	
	//------------------------------------------------------------------------

	public static void Stop( int sndNr)
	{
		Stop( sndNr, 0);
	}

	public static void Stop( int sndNr, float fadeOutTime)
	{
		if (msSingleton == null)
			return;

		// False here, so stopping a sound that never played finds no source and does nothing.
		AudioSrcClass audioSrc = msSingleton.GetAudioSrc( sndNr, false);
		if (audioSrc == null)
			return;
		
		// Clearing mFadePauseFlag makes the fade end in Stop; an immediate stop also clears
		// mFadingFlag so a running fade gives up.
		if (fadeOutTime > 0) {
			audioSrc.mFadeTime = fadeOutTime;
			audioSrc.mFadePauseFlag = false;
			msSingleton.StartCoroutine( "FadeOutCoR", audioSrc);
		} else {
			audioSrc.mAudioSrc.Stop();
			audioSrc.mFadingFlag = false;
		}
	}

	public static void StopAll()
	{
		StopAll(0);
	}

	public static void StopAll( float fadeOutTime)
	{
		if (msSingleton == null || msSingleton.mAudioSources == null)
			return;

		// mAudioSources can be longer than the clip list; those extra indices get null from
		// GetAudioSrc and are skipped.
		for( int i = 0; i < msSingleton.mAudioSources.Length; ++ i)
			Stop( i, fadeOutTime);
	}
	
	//------------------------------------------------------------------------

	public static void Pause( string sndName)
	{
		Pause( sndName, 0);
	}

	public static void Pause( string sndName, float fadeOutTime)
	{
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			Pause( sndNr, fadeOutTime);
	}

	//------------------------------------------------------------------------

	public static void Pause( int sndNr)
	{
		Pause( sndNr, 0);
	}

	public static void Pause( int sndNr, float fadeOutTime)
	{
		if (msSingleton == null)
			return;
		
		AudioSrcClass audioSrc = msSingleton.GetAudioSrc( sndNr, false);
		if (audioSrc == null)
			return;
		
		// Same as Stop, but the fade ends in Pause; an immediate pause does not touch the fade
		// state.
		if (fadeOutTime > 0) {
			audioSrc.mFadeTime = fadeOutTime;
			audioSrc.mFadePauseFlag = true;
			msSingleton.StartCoroutine( "FadeOutCoR", audioSrc);
		} else {
			audioSrc.mAudioSrc.Pause();
		}
	}

	public static void PauseAll()
	{
		PauseAll(0);
	}

	public static void PauseAll( float fadeOutTime)
	{
		if (msSingleton == null || msSingleton.mAudioSources == null)
			return;
		
		for( int i = 0; i < msSingleton.mAudioSources.Length; ++ i)
			Pause( i, fadeOutTime);
	}

	//------------------------------------------------------------------------

	public static bool IsPlaying( string sndName)
	{
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return false;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			return IsPlaying( sndNr);

		return false;
	}

	//------------------------------------------------------------------------

	public static bool IsPlaying( int sndNr)
	{
		if (msSingleton == null)
			return false;
		
		AudioSrcClass audioSrc = msSingleton.GetAudioSrc( sndNr, false);
		if (audioSrc == null)
			return false;

		return audioSrc.mAudioSrc.isPlaying;
	}


	//------------------------------------------------------------------------

	public static float MasterVolume
	{
		get {
			// Reads 1 when no set is active.
			if (msSingleton == null)
				return 1f;
			
			return msSingleton.mMasterVolume;
		}
		set {
			if (msSingleton == null)
				return;

			msSingleton.mMasterVolume = value;

			// Reapplies each existing source's local volume so its level follows the new master,
			// e.g. local 0.5 with master 0.4 gives 0.2. Sounds without a source pick up the master
			// when their source is created.
			for( int i = 0; i < msSingleton.SndClips.Length; ++ i) {
				AudioSrcClass audioSrc = msSingleton.GetAudioSrc( i, false);
				if (audioSrc != null)
					SetVolume( i, audioSrc.mLocalVolume);
			}
		}
	}

	public static void SetVolume( string sndName, float volume)
	{
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			SetVolume( sndNr, volume);
	}


	public static void SetVolume( int sndNr, float volume)
	{
		if (msSingleton == null)
			return;
		
		AudioSrcClass audioSrc = msSingleton.GetAudioSrc( sndNr, false);
		if (audioSrc == null)
			return;

		// mVolume is the target used by Play and the fades; during a fade only the target changes,
		// and the fade applies it when it finishes.
		audioSrc.mVolume = volume * msSingleton.mMasterVolume;
		audioSrc.mLocalVolume = volume;
		
		if (!audioSrc.mFadingFlag)
			audioSrc.mAudioSrc.volume = volume * msSingleton.mMasterVolume;
	}

	public static float GetVolume( string sndName)
	{
		// Returns 1 with no active set but 0 for an unknown name; the value is the per-sound
		// volume before the master factor.
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return 1f;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			return GetVolume( sndNr);
		
		return 0f;
	}

	public static float GetVolume( int sndNr)
	{
		if (msSingleton == null)
			return 1f;
		
		AudioSrcClass audioSrc = msSingleton.GetAudioSrc( sndNr, false);
		if (audioSrc != null)
			return audioSrc.mLocalVolume;

		return 0f;
	}

	//------------------------------------------------------------------------

	public static float GetClipLength( string sndName)
	{
		if (msSingleton == null || msSingleton.mSndClipNames == null)
			return 0f;
		
		int sndNr;
		if (msSingleton.mSndClipNames.TryGetValue(sndName, out sndNr))
			return GetClipLength( sndNr);
		
		return 0;
	}

	public static float GetClipLength( int sndNr)
	{
		if (msSingleton == null || msSingleton.SndClips == null)
			return 0f;
		
		if (sndNr < 0 || sndNr >= msSingleton.SndClips.Length)
			return 0;

		return msSingleton.SndClips[sndNr].length;
	}


	////////////////////////////////////////////////////////////////////////////
	// MonoBehaviour messages:
	
	void Awake()
	{
		// Both checks run before anything is registered, so a duplicate throws without touching
		// the tables. Empty names and the Unknown language are never added below, so they never
		// clash.
		if (msSoundsScriptNameList.ContainsKey(Name)) {
			throw new UnityException( "SoundsScriptName already exists!");
		}
		if (msSoundsScriptLanguageList.ContainsKey(Language)) {
			throw new UnityException( "SoundsScriptLanguage already exists!");
		}

		mMasterVolume = DefaultMasterVolume;
		if (Name.Length > 0)
			msSoundsScriptNameList.Add( Name, this);

		if (Language != SystemLanguage.Unknown)
			msSoundsScriptLanguageList.Add( Language, this);

		if (DefaultFlag)
			msSingleton = this;

		// Starts with one slot; SetAudioSrc and GetAudioSrc grow it on demand.
		mAudioSources = new AudioSrcClass[1];
		// SortedList.Add throws if the same name appears twice.
		for( int i = 0; i < SndClipNames.Length; ++ i) {
			if (SndClipNames[i].Length > 0)
				mSndClipNames.Add( SndClipNames[i], i);
		}

		// Any AudioSource already on this object whose clip matches an entry in SndClips is
		// adopted as a user-owned source for that index.
		AudioSource[] audioSrcs = GetComponents<AudioSource>();
		foreach (AudioSource audioSrc in audioSrcs) {
			for( int i = 0; i < SndClips.Length; ++ i) {
				if (audioSrc.clip == SndClips[i])
					SetAudioSrc( i, audioSrc);
			}
		}

		for( int i = 0; i < ExtAudioSources.Length; ++ i) {
			// External sources map by index to clips; SetAudioSrc grows the slot array as needed.
			if (ExtAudioSources[i] != null && i < SndClips.Length)
				SetAudioSrc( i, ExtAudioSources[i]);
		}

		if (DontDestroyOnLoadLevelFlag)
			GameObject.DontDestroyOnLoad( gameObject);
	}

	private bool SetAudioSrc( int sndNr, AudioSource audioSrc)
	{
		// Binds a supplied source to a sound index: it is flagged user-owned so this script never
		// destroys it, keeps its own current volume as the local volume, and gets that index's
		// clip. A source this script created for the index is destroyed first. Growth is sndNr +
		// 10, e.g. index 3 on a one-slot array gives 13 slots.
		if (sndNr < 0 || sndNr >= SndClips.Length)
			return false;

		// Increase Snd array if needed:
		if (sndNr >= mAudioSources.Length)
			Array.Resize( ref mAudioSources, sndNr + 10);
		
		// Delete Snd, if already exists:
		AudioSrcClass prevAudioSrc = GetAudioSrc( sndNr, false);
		if (prevAudioSrc != null && !prevAudioSrc.mUserAudioSourceFlag) {
			Destroy(prevAudioSrc.mAudioSrc);
			mAudioSources[sndNr] = null;
		}

		AudioSrcClass newAudioSrc = new AudioSrcClass( audioSrc, audioSrc.volume, true, mMasterVolume);
		audioSrc.clip = SndClips[sndNr];

		mAudioSources[sndNr] = newAudioSrc;
		return true;
	}

	private AudioSrcClass GetAudioSrc( int sndNr, bool addNewFlag)
	{
		// Returns null when out of range or not yet created; with addNewFlag it adds a
		// script-owned AudioSource at local volume 1 with playOnAwake off.
		if (sndNr < 0 || sndNr >= SndClips.Length)
			return null;
		
		// Increase Snd array if needed:
		if (sndNr >= mAudioSources.Length)
			Array.Resize( ref mAudioSources, sndNr + 10);

		AudioSrcClass audioSrc = mAudioSources[sndNr];

		// Add AudioSrc if not existing:
		if (audioSrc == null && addNewFlag == true) {
			audioSrc = new AudioSrcClass (
				gameObject.AddComponent<AudioSource> (), 1f, false, mMasterVolume);
			audioSrc.mAudioSrc.clip = SndClips [sndNr];
			audioSrc.mAudioSrc.playOnAwake = false;
			mAudioSources [sndNr] = audioSrc;
		}
		return audioSrc;
	}

	
	IEnumerator FadeInCoR( AudioSrcClass audioSrc)
	{
		// Each fade bumps the counter and keeps its value; an older coroutine sees a different id
		// after its wait and exits, so only the latest fade drives the volume.
		++audioSrc.mFadeCoRId;
		uint id = audioSrc.mFadeCoRId;

		// If a fade was already running, e.g. a fade-out, the fade-in continues from the current
		// level instead of dropping to 0.
		if (!audioSrc.mFadingFlag) {
			audioSrc.mAudioSrc.volume = 0f;
			audioSrc.mFadingFlag = true;
		}

		// Volume per 0.1 s tick, e.g. target 0.8 over 2 s gives 0.04 per tick, about 20 ticks.
		float step = audioSrc.mVolume * 1f/10f / audioSrc.mFadeTime;

		while (audioSrc.mAudioSrc.volume < audioSrc.mVolume && audioSrc.mAudioSrc.isPlaying) {
			audioSrc.mAudioSrc.volume += step;
			
			yield return new WaitForSeconds(1f/10f);
			
			if (id != audioSrc.mFadeCoRId || !audioSrc.mFadingFlag)
				yield break;
		}

		// Snaps to the exact target, since the last step can overshoot.
		audioSrc.mAudioSrc.volume = audioSrc.mVolume;
		audioSrc.mFadingFlag = false;
	}

	IEnumerator FadeOutCoR( AudioSrcClass audioSrc)
	{
		++audioSrc.mFadeCoRId;
		uint id = audioSrc.mFadeCoRId;
		
		audioSrc.mFadingFlag = true;
		
		float step = audioSrc.mVolume * 1f/10f / audioSrc.mFadeTime;
		
		// Also ends early once the source stops playing.
		while (audioSrc.mAudioSrc.volume > 0.0f && audioSrc.mAudioSrc.isPlaying) {
			audioSrc.mAudioSrc.volume -= step;
			yield return new WaitForSeconds(1f/10f);
			
			if (id != audioSrc.mFadeCoRId || !audioSrc.mFadingFlag)
				yield break;
		}

		// mFadePauseFlag is set by Pause calls and cleared by Stop calls.
		if (audioSrc.mFadePauseFlag)
			audioSrc.mAudioSrc.Pause();
		else
			audioSrc.mAudioSrc.Stop();

		// Restores the stored level so the source is audible again when next played or resumed.
		audioSrc.mAudioSrc.volume = audioSrc.mVolume;
		audioSrc.mFadingFlag = false;
	}


	void OnDestroy()
	{
		// A duplicate rejected in Awake leaves the registered instance's entries alone.
		if (msSoundsScriptNameList.ContainsKey(Name) && msSoundsScriptNameList[Name] == this)
			msSoundsScriptNameList.Remove(Name);
		if (msSoundsScriptLanguageList.ContainsKey(Language) && msSoundsScriptLanguageList[Language] == this)
			msSoundsScriptLanguageList.Remove(Language);

		// With no active set, the static calls do nothing until another is chosen.
		if (msSingleton == this)
			msSingleton = null;
	}
	

	////////////////////////////////////////////////////////////////////////////
	// Private member functions:

	private void DeleteAllAudioSrc()
	{
		// Coroutines stop first so no fade touches a destroyed source; user-owned sources keep
		// their entries.
		StopAllCoroutines();

		for( int i = 0; i < mAudioSources.Length; ++ i) {
			if (mAudioSources[i] != null && !mAudioSources[i].mUserAudioSourceFlag) {
				Destroy(mAudioSources[i].mAudioSrc);
				mAudioSources[i] = null;
			}
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Private nested classes:

	private class AudioSrcClass
	{
		internal AudioSource mAudioSrc;
		/// <summary>
		/// Effective target: local volume times master volume.
		/// </summary>
		internal float mVolume;
		/// <summary>
		/// Per-sound volume as set by SetVolume, before the master factor.
		/// </summary>
		internal float mLocalVolume;
		/// <summary>
		/// True for sources handed in from outside; this script never destroys those.
		/// </summary>
		internal bool mUserAudioSourceFlag;

		/// <summary>
		/// Counts fades started on this source; a fade coroutine runs only while its captured value
		/// still matches.
		/// </summary>
		internal uint mFadeCoRId;
		/// <summary>
		/// True while a fade owns the volume, so SetVolume only updates the target.
		/// </summary>
		internal bool mFadingFlag;
		internal bool mFadePauseFlag;

		/// <summary>
		/// Fade duration in seconds, set before each fade coroutine starts.
		/// </summary>
		internal float mFadeTime;

		internal AudioSrcClass( AudioSource audioSrc, float localVolume, bool userAudioSourceFlag, float masterVolume)
		{
			mAudioSrc = audioSrc;
			mLocalVolume = localVolume;
			// Uses the master volume of the set that owns the source.
			mVolume = localVolume * masterVolume;
			mUserAudioSourceFlag = userAudioSourceFlag;

			mFadeCoRId = 0;
			mFadingFlag = false;
			mFadePauseFlag = false;

			mFadeTime = 0;

		}
	}
	/// <summary>
	/// Entries indexed by sound number; may be longer than SndClips, with null slots until a source
	/// exists.
	/// </summary>
	AudioSrcClass[] mAudioSources;

	////////////////////////////////////////////////////////////////////////////
	// Member variables:
	private static BririvanSoundsScript msSingleton = null;
	/// <summary>
	/// Registries of live instances for SetActiveSoundsScript; OnDestroy removes an instance's own
	/// entries.
	/// </summary>
	private static SortedList<string, BririvanSoundsScript> msSoundsScriptNameList = new SortedList<string, BririvanSoundsScript>();
	private static SortedList<SystemLanguage, BririvanSoundsScript> msSoundsScriptLanguageList = new SortedList<SystemLanguage, BririvanSoundsScript>();

	/// <summary>
	/// Maps clip name to index, filled in Awake from SndClipNames.
	/// </summary>
	private SortedList<string, int> mSndClipNames = new SortedList<string, int>();

	/// <summary>
	/// Multiplier for every per-sound volume, initialized from DefaultMasterVolume in Awake.
	/// </summary>
	private float mMasterVolume = 1f;
}
