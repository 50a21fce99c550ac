/*
 * Captures the screen without the UI and shares it, with a post message, on Facebook through the
 * Prime31 FacebookAndroid and Facebook classes. startSaveImage logs a share event and starts
 * saveImage, which runs one capture at a time. When no texture exists yet or a new one is
 * requested, saveImage hides the GUI camera and two panels, waits for the end of the frame, reads
 * the pixels into a texture shown on the menu's Screenshot renderer, and then restores the UI.
 * Without a valid session it asks for publish permission, and facebookLoginAcc repeats the share
 * after login without a new picture. setMessageText must run first, because sharing reads
 * postMessage.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Prime31;

namespace welrara
{
public class prirorio_takeScreenShot : MonoBehaviour {
  public Camera guiCam;
  
  private GameObject mDropDownPanel;
  private GameObject mFbMenuWindowPanel;

  /// <summary>
  /// Files under persistentDataPath that SendMemFBData reads and DeleteFiles removes.
  /// </summary>
  private string mScreenshotFilename = "FBScreenshot.png";
  private string mPostMessageFilename = "FBPostMessage.txt";
  
 private Texture2D mBackground;
 private string postMessage;
 private Renderer mScreenshotRenderer;
 public bool highScoreMode;
 
 /// <summary>
 /// Serialises saveImage runs: a second call waits until the first has restored the UI.
 /// </summary>
 private bool mSaveImageInUseFlag;
	/// <summary>
	/// Set when sharing had to start a login; facebookLoginAcc uses it to resume the share, and
	/// startSaveImage then skips logging the event a second time.
	/// </summary>
	private bool mNewLoginFlag;
	public string freegames;
	public string controlledBy;
  public bool sendErrorFlag;
	
	private void Start()
	{
	
		// Listen to all impotant events 
		FacebookManager.graphRequestCompletedEvent += FacebookPost;
		FacebookManager.graphRequestFailedEvent += FacebookPostFailed;
		FacebookManager.loginFailedEvent += FacebookLoginFailed;
		FacebookManager.sessionOpenedEvent += facebookLoginAcc;


		// always call init before doing anything else
		FacebookAndroid.init( true );
		
	}
  
  public void startSaveImage(bool sendToFacebookFlag,bool newScreenshotFlag)
  {
    BririvanDebugScript.Log("TakeScreenshot",sendToFacebookFlag);
    
    if(mNewLoginFlag == false) {
	    if(sendToFacebookFlag) {
		 		// Logs the message without the part after its last ':', so "Mein neuer Highscore
		 		// bei X: 120" logs "Mein neuer Highscore bei X".
		 		int pos = postMessage.LastIndexOf(":");
				if(pos < 0) {
					PrirorioTrackerScript.LogEvent("sharedOnfacebook","Message",postMessage.Trim());
				} else {
					PrirorioTrackerScript.LogEvent("sharedOnfacebook","Message",postMessage.Substring(0,pos).Trim());
				}
	    }	    
    }
    StartCoroutine(saveImage(sendToFacebookFlag,newScreenshotFlag));
  }
  
 	public IEnumerator saveImage(bool sendToFacebookFlag,bool newScreenshotFlag)
	{
		while(mSaveImageInUseFlag) {
			yield return null;
		}
		mSaveImageInUseFlag = true;
		mNewLoginFlag = false;

 		mDropDownPanel = GameObject.Find("dropDownPanel");
 		mFbMenuWindowPanel = GameObject.Find("fbMenu_windowPanel");
    mScreenshotRenderer = mFbMenuWindowPanel.transform.Find("Screenshot").GetComponent<Renderer>();
 
    // The UI is hidden only when a picture is about to be taken, so it stays out of the capture.
    if(mBackground == null || newScreenshotFlag) {
	 		guiCam.enabled = false;
			GameObject.Find("UI DropDown").GetComponent<prirorio_highScoreMenuScript>().SendMessage("disableFaceplate");
			mDropDownPanel.SetActiveRecursively(false);
			mFbMenuWindowPanel.SetActiveRecursively(false);
		}

 		string screenshotNameWhitespaces = "picture" + System.DateTime.Now.ToString();
    
    //_______________	remove whitespaces
      string screenshotName = string.Empty;
    screenshotName = screenshotNameWhitespaces.Replace (" ", string.Empty);
    screenshotName = screenshotName.Replace ("/", string.Empty);
    screenshotName = screenshotName.Replace (":", string.Empty);
    ////_____________________

		print("screenshotName "+screenshotName);
 		
    if(mBackground == null || newScreenshotFlag) {
        // ReadPixels has to run after the frame has rendered with the UI hidden, which
        // WaitForEndOfFrame provides.
        yield return new WaitForEndOfFrame();
    
			 if(mBackground == null) {
		 		 // Created once at screen size and bound to the Screenshot renderer; later
		 		 // captures overwrite the same texture.
		 		 mBackground = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
				 mScreenshotRenderer.material.mainTexture = mBackground;
       }
    
			 mBackground.ReadPixels (new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
			 mBackground.Apply ();

       yield return 0;
     }
     
     BririvanDebugScript.Log("FacebookText",postMessage);
     if(sendToFacebookFlag == true) {
				byte[] bytes = mBackground.EncodeToPNG();

				// Without a valid session nothing is posted now and the login is requested
				// instead; with one, the PNG and postMessage are posted and completionHandler
				// reports the result.
				if(FacebookAndroid.isSessionValid() == false) {
					mNewLoginFlag = true;
    	    string[] sAut = new string[]{ "publish_actions" };
		      FacebookAndroid.loginWithPublishPermissions(sAut);		      
		    } else {
					Facebook.instance.postImage(bytes, postMessage, completionHandler);
		    }  
     }
     
	 	guiCam.enabled = true;
		mDropDownPanel.SetActiveRecursively(true);
		mFbMenuWindowPanel.SetActiveRecursively(true);
     
    // Switches the drop-down from the high score menu to the Facebook menu showing the loader;
    // completionHandler later replaces this with the done or error faceplate.
    if(sendToFacebookFlag == true) {
    	GameObject ui_dd = GameObject.Find("UI DropDown");
    	if(ui_dd != null) {
    		ui_dd.GetComponent<prirorio_highScoreMenuScript>().hide();
    		ui_dd.GetComponent<prirorio_facebookMenuScript>().show(false);
    		ui_dd.GetComponent<prirorio_facebookMenuScript>().showFacePlate("loader");
    	}
    }
    
    mSaveImageInUseFlag = false;
	}
  
  /// <summary>
  /// Values other than "anytime" and "hiscore" leave the previous message in place.
  /// </summary>
  public void setMessageText( string para )
  {
    Debug.Log("screenshot setMessage -" + para);
    if(para == "anytime")
    {
      postMessage = "Ich spiele gerade " + Slotgame.gameName + " in der Beispiel Slots App";
    }
    if(para == "hiscore")
    {
      postMessage = "Mein neuer Highscore bei " + Slotgame.gameName + ": " + prirorio_highScoreMenuScript.msLastWrittenScore.ToString();
    }
  }
  
  /// <summary>
  /// With mBackground null, the next saveImage takes a new picture whatever flag it is given.
  /// </summary>
  public void DestroyScreenshot()
  {
    BririvanDebugScript.Log("Screenshot destroyed");
    Object.Destroy(mBackground);
		mBackground = null;
		sendErrorFlag = false;
  }
  
	  /// <summary>
	  /// Records whether the last post failed and shows the matching faceplate if the drop-down
	  /// exists.
	  /// </summary>
	  private void completionHandler( string error, object result )
	{
		
		sendErrorFlag = (error != null);
		GameObject ui_dd = GameObject.Find("UI DropDown");
	 	if(ui_dd != null) {
			if( error != null ) {
				ui_dd.GetComponent<prirorio_facebookMenuScript>().showFacePlate("error");
			} else {
				ui_dd.GetComponent<prirorio_facebookMenuScript>().showFacePlate("done");
			}
		}
	}
 
 
  /// <summary>
  /// Removes the four handlers added in Start, so the static events no longer call into this
  /// destroyed object, and frees the texture.
  /// </summary>
  public void OnDestroy()
  {
		Prime31.FacebookManager.graphRequestCompletedEvent -= FacebookPost;
		Prime31.FacebookManager.graphRequestFailedEvent -= FacebookPostFailed;
		Prime31.FacebookManager.loginFailedEvent -= FacebookLoginFailed;
		Prime31.FacebookManager.sessionOpenedEvent -= facebookLoginAcc;
    DestroyScreenshot();
	}
		
		
	
	private void FacebookPost( object url )
	{
		Debug.Log("FacebookPost!");
	}
	
	
	private void FacebookPostFailed( P31Error error )
	{
		Debug.Log("FacebookPostFailed! " + error);
	}


	/// <summary>
	/// Runs when a session opens; only a login started by saveImage triggers a share, reusing the
	/// existing picture.
	/// </summary>
	void facebookLoginAcc()
	{
	   Debug.Log("facebookLoginAcc!");
	   highScoreMode = false;

		 if(mNewLoginFlag == true) {
				 startSaveImage(true,false);
		 }	      
	}
	
	public static void PostOnFacebook() {

	}


	void FacebookLoginFailed( P31Error error )
	{
		Debug.Log("FacebookLoginFailed! " + error);
	}

		public void postDone() {
		}
		
		/// <summary>
		/// With a valid session, reads a saved message and picture and posts them only if both are
		/// non-empty, deleting the files right after handing them to postImage; a failed read is
		/// swallowed and nothing is posted.
		/// </summary>
		private void SendMemFBData()
		{
			if (FacebookAndroid.isSessionValid())
			{
				byte[] bytes = null;
			
				try {
					postMessage = File.ReadAllText(Application.persistentDataPath + "/" + mPostMessageFilename);
					bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + mScreenshotFilename);
				} catch {
				}
							
				if(postMessage != null && postMessage.Length > 0 && bytes != null && bytes.Length > 0) {
   				Facebook.instance.postImage(bytes, postMessage, completionHandler);
	    		DeleteFiles();
	    	}
		  } 
		}
	
		/// <summary>
		/// Each delete has its own try, so a failure on the first file still lets the second be
		/// deleted.
		/// </summary>
		private void DeleteFiles() {
			try {
				File.Delete (Application.persistentDataPath + "/"+mPostMessageFilename);			
			} catch {
			}
			try {
				File.Delete (Application.persistentDataPath + "/"+mScreenshotFilename);			
			} catch {
			}    
		}

}    


}
