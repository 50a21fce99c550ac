/*
 * Waits WaitTime seconds and then loads the scene LoadSceneName once it can be streamed. In the
 * web player it first compares the page URL with WebURL and the source file with the last path
 * segment of WebURL, ignoring case. On a mismatch it skips loading unless CheckWebPiratedFlag is
 * off.
 */
using UnityEngine;
using System.Collections;

public class BririvanLoadGameScript : MonoBehaviour {
  public string LoadSceneName;
  public string WebURL;
  public bool CheckWebPiratedFlag = true;
  public float WaitTime = 3;
  
  IEnumerator Start()
  {
    bool is_pirated_flag = false;

    if(Application.isWebPlayer == true) {
      string game_name = string.Empty;
      // Takes the text after the last '/'; if WebURL ends with '/', game_name stays empty.
      int pos = WebURL.LastIndexOf('/');
      if(WebURL.Length > pos + 1) {
        game_name = WebURL.Substring(pos + 1);
      }

      if(string.Compare(Application.srcValue,game_name,true) != 0) {
        is_pirated_flag = true;
      }

      if(string.Compare(Application.absoluteURL,WebURL,true) != 0) {
        is_pirated_flag = true;
      }
    }

    if(!is_pirated_flag || !CheckWebPiratedFlag) {    
      yield return new WaitForSeconds(WaitTime);
      while(Application.CanStreamedLevelBeLoaded(LoadSceneName) == false) {
          yield return null;
      }
      Application.LoadLevel(LoadSceneName);
    }
  }
}
