using UnityEngine;

/// <summary>
/// Remembers for the whole run of the app whether the intro movie has played: it plays once per
/// start, and only while PlayerPrefs "showIntro" is not 0.
/// </summary>
public class introStatusScript
{
	private static bool msIntroFlag = true;

	public static bool getIntroFlag()
	{
		return msIntroFlag && PlayerPrefs.GetInt("showIntro", 1) != 0;
	}

	public static void setIntroFlag(bool para)
	{
		msIntroFlag = para;
	}
}
