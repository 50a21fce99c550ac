/*
 * Handles drop-down menu buttons by the clicked GameObject's name. It keeps the highscore and
 * facebook panels mutually exclusive, asks the drop-down script to swap the paytable and reels
 * buttons, and sends menuBTN back to the KIOSK scene. Start looks up the menu, facebook and
 * screenshot components on "UI DropDown" and the highscore menu on this GameObject, so
 * buttonClicked depends on Start having run.
 */
using UnityEngine;

using welrara;

namespace welrara
{
public class prirorio_dropDownButtonsScript : MonoBehaviour {
	#region properties
	string gameMode = "normal";

	GameObject dropDownMenu;

	prirorio_highScoreMenuScript hiScoreMenuCon;
	prirorio_facebookMenuScript faceBookMenuCon;

	prirorio_takeScreenShot faceBookCon;

	public Camera dropDownCam;
	
	#endregion
	
	#region start
	// Use this for initialization
	void Start () {
		dropDownMenu = GameObject.Find("UI DropDown");
		hiScoreMenuCon = GetComponent<prirorio_highScoreMenuScript>();
		faceBookMenuCon = GameObject.Find ("UI DropDown").GetComponent<prirorio_facebookMenuScript>();

		faceBookCon = GameObject.Find ("UI DropDown").GetComponent<prirorio_takeScreenShot>();
	}
	#endregion
	#region button clicked
	public void buttonClicked(GameObject obj){
		BririvanSoundsScript.Play("DdmButtonPressed");
		switch(obj.name){
		case "hiscoreBTN":
			// Highscore only opens in "normal" mode and while it is not already shown. An open
			// facebook panel is hidden first.
			if(gameMode == "normal" && hiScoreMenuCon.isOnScreen == false){

				Debug.Log("BTN highscore");

				if(faceBookMenuCon.isOnScreen==true){
					faceBookMenuCon.hide();
				}

				hiScoreMenuCon.show();
				hiScoreMenuCon.hideFacePlate();
	
			}
			break;
		case "shareBTN":
			if(faceBookMenuCon.isOnScreen == false ){
				Debug.Log("BTN facebook");

				if(hiScoreMenuCon.isOnScreen == true){
					hiScoreMenuCon.hide();
				}
				dropDownCam.enabled = false;
				
				// Configures the screenshot component for a non-highscore share before the
				// facebook panel is shown.
				faceBookCon.setMessageText("anytime");
				faceBookCon.highScoreMode = false;
				faceBookMenuCon.show(true);

				dropDownCam.enabled = true;
			}
			break;
		case "paytableBTN":

			if(hiScoreMenuCon.isOnScreen == true){ hiScoreMenuCon.hide(); }
			if(faceBookMenuCon.isOnScreen==true){ faceBookMenuCon.hide(); }
				dropDownMenu.GetComponent<prirorio_dropDownScript>().SendMessage("showReelsBTN");
			break;
		case "reelsBTN":

			dropDownMenu.GetComponent<prirorio_dropDownScript>().SendMessage("showPaytableBTN");
			if(hiScoreMenuCon.isOnScreen == true){ hiScoreMenuCon.hide(); }
			if(faceBookMenuCon.isOnScreen==true){ faceBookMenuCon.hide(); }
			break;
		case "menuBTN":
			// timeScale is static and survives scene loads, so it is reset to 1 before leaving for
			// the kiosk scene.
			Time.timeScale = 1;
			Application.LoadLevel ("KIOSK");
			break;
		}
	}
	#endregion

}

}
