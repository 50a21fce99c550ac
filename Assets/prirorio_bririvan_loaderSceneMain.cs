/*
 * Reads the scene index saved under "levelToLoad" in PlayerPrefs on Start, falling back to 2 when
 * the key is missing, and loads that scene.
 */
using UnityEngine;

public class prirorio_bririvan_loaderSceneMain : MonoBehaviour
{
    int loadLevel = 0;

    void Start()
    {
        //get slot level
        if (!PlayerPrefs.HasKey("levelToLoad"))
            loadLevel = 2;
        else
            loadLevel = PlayerPrefs.GetInt("levelToLoad");

        Application.LoadLevel(loadLevel);
    }
}
