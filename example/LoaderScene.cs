using UnityEngine;

// The LOADER scene (build index 0), which loads the level kept in "levelToLoad", and the slot
// game's own start scene, which waits and then loads the game.
public static class LoaderScene
{
	public static void Build()
	{
		new GameObject("loaderSceneMain").AddComponent<prirorio_bririvan_loaderSceneMain>();
	}

	public static void BuildLoadGame()
	{
		BririvanLoadGameScript load = new GameObject("loadGame").AddComponent<BririvanLoadGameScript>();
		load.LoadSceneName = "welrara";
	}
}
