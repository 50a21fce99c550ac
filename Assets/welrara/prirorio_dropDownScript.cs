/*
 * Controls a slide-down menu panel whose local y sits at 78 when closed and 1 when open. show and
 * hide tween the panel and rotate the triangle, play a sound, and send the new open state to the
 * OnDropDownMenuOpen object through SendMessage. hide also starts the triangle pulsing and closes
 * the high-score and Facebook sub-menus if they are on screen; show stops the pulse. disable
 * pushes the panel further, to y 150, and enable brings it back to 78, each toggling the
 * triangle's collider. showReelsBTN and showPaytableBTN swap which of the paired buttons is
 * visible and clickable.
 */
using Prime31;
using UnityEngine;

namespace welrara
{    
    // needs to be different that the original WelraRa dropdown so bool are correct.
    public class prirorio_dropDownScript : MonoBehaviour
    {
        // references
        public GameObject OnDropDownMenuOpen;
        public UIPanel dropDownPanel;

        public UISprite triangleBTN;
        public UISprite reelsBTN;
        public UISprite paytabelBTN;
        public UISprite hiscoreBTN;
        public UISprite hiscoreBTNOFF;
        public UISprite menuBTN;

        // scripts
        private prirorio_highScoreMenuScript hiScoreMenuCon;
        private prirorio_facebookMenuScript faceBookMenuCon;

        // variables
        private bool isDown;
        private Transform mTriangleButton;
        // setup
        public prirorio_dropDownScript()
        {

        }
        private void Awake()
        {
            // scripts
            hiScoreMenuCon = this.GetComponent<prirorio_highScoreMenuScript>();
            // Both sub-menu scripts are fetched from this same GameObject, and hide() reads
            // isOnScreen on both of them.
            faceBookMenuCon = this.GetComponent<prirorio_facebookMenuScript>();

            // references          
            mTriangleButton = dropDownPanel.transform.Find("triangleBTN");
            hiscoreBTNOFF.enabled = false;

            // setup position
            Vector3 vec = dropDownPanel.transform.localPosition;
            // The panel starts at the closed position without a tween, so the first show() slides
            // it from 78 to 1.
            vec.y = 78;
            dropDownPanel.transform.localPosition = vec;
        }

        private void triangleButtonHandler()
        {
            UnityEngine.Debug.Log("triangle handler");
            if (isDown)
                hide();
            else
                show();
        }

        // properties (attributes)
        public bool isOpen
        {
            get
            {
                return isDown;
            }
        }
        // methods
        public void show()
        {
            // The guard makes a repeated show() a no-op, so the sound and the message fire only
            // when the state actually changes.
            if (!isDown)
            {
                BririvanSoundsScript.Play("DdmOpenClose");
                attract(false);
                isDown = true;
                // ignoreTimeScale keeps the tweens running even while Time.timeScale is 0.
                iTween.MoveTo(dropDownPanel.gameObject, iTween.Hash("time", .25f, "y", 1, "isLocal", true, "easeType", "easeInOutCubic", "ignoreTimeScale", true));
                iTween.RotateTo(triangleBTN.gameObject, iTween.Hash("time", .2f, "z", 0, "isLocal", true, "easeType", "easeInOutCubic", "ignoreTimeScale", true));

                OnDropDownMenuOpen.SendMessage("OnDropDownMenuOpen", isDown);
            }
        }

        public void hide()
        {
            if (isDown)
            {
                BririvanSoundsScript.Play("DdmOpenClose");
                attract(true);
                isDown = false;
                // Stopping first cancels an open tween that may still be running, so it does not
                // compete with the close tween.
                iTween.Stop(dropDownPanel.gameObject);
                iTween.MoveTo(dropDownPanel.gameObject, iTween.Hash("time", .25f, "y", 78, "isLocal", true, "easeType", "easeInOutCubic", "ignoreTimeScale", true));
                iTween.RotateTo(triangleBTN.gameObject, iTween.Hash("time", .2f, "z", 180, "isLocal", true, "easeType", "easeInOutCubic", "ignoreTimeScale", true));

                if (hiScoreMenuCon.isOnScreen)
                    hiScoreMenuCon.hide();
                if (faceBookMenuCon.isOnScreen)               
                    faceBookMenuCon.hide();
              

                OnDropDownMenuOpen.SendMessage("OnDropDownMenuOpen", isDown);
            }
        }

        public void disable()
        {
            // hide() does nothing when the menu is already closed, so the explicit Stop is still
            // needed to cancel a running tween before moving the panel to 150.
            hide();            
            iTween.Stop(dropDownPanel.gameObject);
            iTween.MoveTo(dropDownPanel.gameObject, iTween.Hash("time", .25f, "y", 150, "isLocal", true, "easeType", "easeInOutCubic", "ignoreTimeScale", true));
            if (mTriangleButton != null)
                mTriangleButton.GetComponent<Collider>().enabled = false;
        }

        public void enable()
        {
            // enable has no guard and leaves isDown unchanged; it always returns the panel to the
            // closed position, 78.
            iTween.MoveTo(dropDownPanel.gameObject, iTween.Hash("time", .25f, "y", 78, "isLocal", true, "easeType", "easeInOutCubic", "ignoreTimeScale", true));
            if (mTriangleButton != null)
                mTriangleButton.GetComponent<Collider>().enabled = true;
        }

        public void showReelsBTN()
        {
            // This is the reverse of showPaytableBTN: reels is visible and clickable, paytable is
            // hidden, and the high-score button is swapped for its OFF sprite with the collider
            // turned off.
            reelsBTN.enabled = true;            
            paytabelBTN.enabled = false;
            reelsBTN.GetComponent<BoxCollider>().enabled = true;           
            paytabelBTN.GetComponent<BoxCollider>().enabled = false;
            hiscoreBTN.enabled = false;
            hiscoreBTN.GetComponent<BoxCollider>().enabled = false;
            hiscoreBTNOFF.enabled = true;

        }
        public void showPaytableBTN()
        {
            reelsBTN.enabled = false;           
            paytabelBTN.enabled = true;
            reelsBTN.GetComponent<BoxCollider>().enabled = false;            
            paytabelBTN.GetComponent<BoxCollider>().enabled = true;
            hiscoreBTN.enabled = true;
            hiscoreBTN.GetComponent<BoxCollider>().enabled = true;
            hiscoreBTNOFF.enabled = false;

        }
        public void attract(bool para)
        {
            if (para)
            {
                pulsateButton();
            }
            else
            {
                // Stop on this GameObject ends every iTween attached to it, including the "pulse"
                // ValueTo; the panel and triangle tweens live on other objects.
                iTween.Stop(this.gameObject);             
                triangleBTN.GetComponent<UISprite>().color = new Color(.3f, .3f, .3f);
            }
        }

       

        private void pulsateButton()
        {
            // The value ping-pongs from 0.3 to 1 and back, taking one second per leg, and iTween
            // calls updateTriangle by name with each value.
            iTween.ValueTo(this.gameObject, iTween.Hash("name", "pulse", "time", 1f, "from", .3f, "to", 1f, "loopType", "pingPong", "onUpdate", "updateTriangle", "ignoreTimeScale", true));
        }

        private void updateTriangle(float val)
        {
            // Only the red channel changes: at 0.3 the colour is (0.3, 0.3, 0.3), the same grey
            // attract(false) sets, and at 1 it is (1, 0.3, 0.3).
            triangleBTN.GetComponent<UISprite>().color = new Color(val, .3f, .3f);
        }
    }
}
