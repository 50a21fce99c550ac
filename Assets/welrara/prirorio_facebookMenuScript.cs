/*
 * Drives a Facebook sharing overlay: facebookGroup slides in to local y 0 and out to y 500, and a
 * cover plate (coverGroup) slides between y 0 and -290 to show the loader, error, done or post
 * states. Awake takes the screenshot controller and the drop-down script from the "UI DropDown"
 * object. show can start a screenshot, resets the message, hides the plate, sets the logout button
 * from the session state and claims the controller through controlledBy. hide releases it and
 * destroys the screenshot once the slide-out ends. fbButtonClicked dispatches on the clicked
 * button's name, starting saves and showing loader states.
 */
using Prime31;
using UnityEngine;

namespace welrara
{
    public class prirorio_facebookMenuScript : MonoBehaviour
    {
        // references
        public GameObject facebookGroup;       
        public GameObject coverGroup;
        public UISprite eintragenBTN;
        public UISprite eintragenBTNoff;
        public UISprite logoutBTN;
        public UISprite logoutBTNoff;
        public UISprite closeBTN;
        public UISprite facebookBTN;
        public UISprite facebookBTNoff;      
        public UILabel facebookLabel;        
        public UILabel messageLabel;      
        public UILabel loaderLabel;

        //script
        private prirorio_takeScreenShot faceBookCon;
        private prirorio_dropDownScript dropDownScript;

        // variables
        public bool isOnScreen;



        private void Awake()
        {
            // scripts
            faceBookCon = GameObject.Find("UI DropDown").GetComponent<prirorio_takeScreenShot>();
            dropDownScript = GameObject.Find("UI DropDown").GetComponent<prirorio_dropDownScript>();
        }

        private void Start()
        {
            // The menu starts with the plate in the loader state, which also disables the
            // eintragen button; show() hides the plate later.
            showFacePlate("loader");
        }

        public void show(bool takeScreenshotFlag)
        {
            if (takeScreenshotFlag)
            {
                faceBookCon.startSaveImage(false, true);
            }
            // Every open resets the message to the "anytime" text, replacing any earlier "hiscore"
            // text.
            setMessageText("anytime");
            iTween.MoveTo(facebookGroup, iTween.Hash("time", .4f, "y", 0, "isLocal", true, "ignoreTimeScale", true, "easeType", "easeInOutCubic"));
            isOnScreen = true;
            hideFacePlate();

            enableEintragenBTN();
            logoutBTN.enabled = false;
            logoutBTN.gameObject.GetComponent<BoxCollider>().enabled = false;
            logoutBTNoff.enabled = true;

            // This overrides the three lines above, so in the end the logout button is clickable
            // only when FacebookAndroid.isSessionValid() returns true, and the off sprite shows
            // otherwise.
            logoutBTN.enabled = FacebookAndroid.isSessionValid();
            logoutBTN.gameObject.GetComponent<BoxCollider>().enabled = logoutBTN.enabled;
            logoutBTNoff.enabled = !logoutBTN.enabled;
            faceBookCon.controlledBy = "facebookMenu";
        }

        public void hide()
        {           
            // After the 0.4 s slide to y 500 completes, iTween calls onHided on this GameObject.
            iTween.MoveTo(facebookGroup, iTween.Hash("time", .4f, "y", 500, "isLocal", true, "ignoreTimeScale", true, "easeType", "easeInOutCubic", "onCompleteTarget", gameObject, "onComplete", "onHided"));
            // The flag turns false at once, before the tween finishes, and
            // prirorio_dropDownScript.hide reads it.
            isOnScreen = false;
            faceBookCon.controlledBy = string.Empty;
        }
        private void onHided()
        {
            // The screenshot is destroyed only after the slide-out, so it stays on screen while
            // the menu moves away.
            faceBookCon.DestroyScreenshot();
        }

        public void setMessageText(string para)
        {
            // Any other value of para leaves the label unchanged; the "hiscore" text uses the
            // static msLastWrittenScore.
            if (para == "anytime")           
                messageLabel.text = "Ich spiele gerade " + Slotgame.gameName + " in der Sternenglanz App";           

            if (para == "hiscore")            
                messageLabel.text = "Mein neuer Highscore bei " + Slotgame.gameName + ": " + prirorio_highScoreMenuScript.msLastWrittenScore;            
        }

        public void showFacePlate(string para)
        {
            // Re-enables the colliders that hideFacePlate turned off.
            Collider[] fcollider = coverGroup.GetComponentsInChildren<Collider>();
            foreach (Collider col in fcollider)
                col.enabled = true;
            Debug.Log("show face " + para);
            // loader and done hide the facebook button and disable eintragen, error enables
            // eintragen again, and post disables eintragen, enables the facebook button and swaps
            // the loader label for facebookLabel. An unknown state changes only the colliders and
            // the slide.
            switch (para)
            {
                case "loader":
                    loaderLabel.text = ("... facebook wird kontaktiert ...");
                    loaderLabel.enabled = true;
                    facebookBTN.enabled = false;
                    facebookBTN.GetComponent<Collider>().enabled = false;
                    // Hiding the off sprite as well means neither facebook button sprite is
                    // visible in these states.
                    facebookBTNoff.enabled = false;
                    facebookLabel.enabled = false;

                    disableEintragenBTN();
                    break;
                case "error":
                    loaderLabel.text = ("Ein Fehler ist aufgetreten!");
                    loaderLabel.enabled = true;
                    facebookBTN.enabled = false;
                    facebookBTN.GetComponent<Collider>().enabled = false;
                    facebookBTNoff.enabled = false;
                    facebookLabel.enabled = false;

                    enableEintragenBTN();
                    break;
                case "done":
                    loaderLabel.text = ("Eintragen erfolgreich!");
                    loaderLabel.enabled = true;
                    facebookBTN.enabled = false;
                    facebookBTN.GetComponent<Collider>().enabled = false;
                    facebookBTNoff.enabled = false;
                    facebookLabel.enabled = false;

                    disableEintragenBTN();
                    break;
                case "post":
                    disableEintragenBTN();
                    enableFacebookBTN();

                    facebookLabel.enabled = true;
                    loaderLabel.enabled = false;
                    break;
            }
            // The plate slides in for every state, including unknown ones.
            iTween.MoveTo(coverGroup, iTween.Hash("time", .4f, "y", 0, "isLocal", true, "ignoreTimeScale", true, "easeType", "easeInOutCubic"));
        }

        public void hideFacePlate()
        {
            Collider[] fcollider = coverGroup.GetComponentsInChildren<Collider>();
            foreach (Collider col in fcollider)
                col.enabled = false;
            // Colliders are turned off before the plate slides away, so it cannot be clicked while
            // it moves.
            iTween.MoveTo(coverGroup, iTween.Hash("time", .4f, "y", -290, "isLocal", true, "ignoreTimeScale", true, "easeType", "easeInOutCubic"));
        }



        public void disableEintragenBTN()
        {
            // Each button is a pair of sprites: the off sprite is shown while the real sprite and
            // its collider are turned off, and the enable methods do the reverse.
            eintragenBTNoff.enabled = true;
            eintragenBTN.enabled = false;
            eintragenBTN.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        public void enableEintragenBTN()
        {
            eintragenBTN.enabled = true;
            eintragenBTNoff.enabled = false;
            eintragenBTN.gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        private void disableFacebookBTN()
        {
            facebookBTNoff.enabled = true;
            facebookBTN.enabled = false;
            facebookBTN.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        private void enableFacebookBTN()
        {
            facebookBTN.enabled = true;
            facebookBTNoff.enabled = false;
            facebookBTN.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
       

        // methods
        public void fbButtonClicked(GameObject btn)
        {
            BririvanSoundsScript.Play("DdmButtonPressed");
            UnityEngine.Debug.Log("fb con clicked " + btn);
            // Names not listed here only play the sound and log.
            switch (btn.name)
            {
                case "fbMenu_closeBTN":
                    hide();
                    // hide() runs first, so isOnScreen is already false when the drop-down checks
                    // it during its own hide.
                    dropDownScript.hide();
                    break;

                case "fbMenu_eintragenBTN":

                    // When sendErrorFlag is set, faceBookCon keeps the message text, mode and
                    // controller it already had.
                    if (!faceBookCon.sendErrorFlag)
                    {
                        setMessageText("anytime");
                        faceBookCon.setMessageText("anytime");
                        faceBookCon.highScoreMode = false;
                        faceBookCon.controlledBy = "facebookMenu";
                    }

                    faceBookCon.startSaveImage(true, false);
                    disableEintragenBTN();
                    // The loader plate stays until something calls showFacePlate with another
                    // state.
                    showFacePlate("loader");
                    break;

                case "fbMenu_facebookBTN":
                    UnityEngine.Debug.Log("fbMenu fbButton clicked");
                    // This makes the same startSaveImage(true, false) call as eintragen but leaves
                    // the message, mode and controller unchanged.
                    faceBookCon.startSaveImage(true, false);
                    disableFacebookBTN();
                    break;

                case "fbMenu_logoutBTN":
                    FacebookAndroid.logout();
                    // The button goes to its off sprite right after logout() without checking the
                    // session again.
                    logoutBTN.enabled = false;
                    logoutBTN.gameObject.GetComponent<BoxCollider>().enabled = false;
                    logoutBTNoff.enabled = true;
                    break;
            }
        }
    }
}
