using System;
using UnityEngine;
using System.Collections;

namespace welrara
{
    public class prirorio_highScoreMenuScript : MonoBehaviour
    {
        /// <summary>
        /// msHighestScore and msLowestScore hold the points of the first and last stored entries
        /// and are refreshed by each readHiScores call. Being public static, they are readable once
        /// Awake has run, even before the menu is shown.
        /// </summary>
        public static int msHighestScore;
        /// <summary>
        /// Credits of the last score stored by writeHiScores; it is 10000 until a score is written.
        /// </summary>
        public static int msLastWrittenScore = 10000;
        public static int msLowestScore;
        /// <summary>
        /// Set in Awake: the first from this object, the next two from the object named "UI
        /// DropDown".
        /// </summary>
        private prirorio_facebookMenuScript faceBookMenuCon;
        private prirorio_takeScreenShot faceBookCon;
        private prirorio_dropDownScript dropDownScript;
        /// <summary>
        /// Receives an OnNewScoreAdded message with the credits each time a score is written.
        /// </summary>
        public GameObject OnNewScoreAddedObj;
        /// <summary>
        /// hiScoreGroup sits at local y 0 when the menu is shown and y 500 when hidden. coverGroup,
        /// the faceplate, sits at y 0 when shown and y -290 when hidden, and its child colliders
        /// are enabled only while it is up.
        /// </summary>
        public GameObject hiScoreGroup;
        public GameObject coverGroup;
        /// <summary>
        /// Rows top to bottom: item n shows scoreList[n-1].
        /// </summary>
        public GameObject hiScoreItem1;
        public GameObject hiScoreItem2;
        public GameObject hiScoreItem3;
        public GameObject hiScoreItem4;
        public GameObject hiScoreItem5;
        public GameObject hiScoreItem6;
        public GameObject hiScoreItem7;
        public GameObject hiScoreItem8;
        public GameObject hiScoreItem9;
        public GameObject hiScoreItem10;
        /// <summary>
        /// Each button has an on and an off sprite; the enable/disable helpers swap which one is
        /// visible and toggle the on sprite's BoxCollider.
        /// </summary>
        public UISprite eintragenBTN;
        public UISprite eintragenBTNoff;
        public UISprite closeBTN;
        public UISprite saveBTN;
        public UISprite facebookBTN;
        public UISprite facebookBTNoff;
        public UILabel rankPointsLabel;
        public UILabel nameLabel;
        public UILabel facebookLabel;
        public UISprite nameField;
        public UISprite rankField;
        public UILabel adviceLabel;
        public UILabel loaderLabel;
        private prirorio_hiscoreItemScript hsItem1Script;
        private prirorio_hiscoreItemScript hsItem2Script;
        private prirorio_hiscoreItemScript hsItem3Script;
        private prirorio_hiscoreItemScript hsItem4Script;
        private prirorio_hiscoreItemScript hsItem5Script;
        private prirorio_hiscoreItemScript hsItem6Script;
        private prirorio_hiscoreItemScript hsItem7Script;
        private prirorio_hiscoreItemScript hsItem8Script;
        private prirorio_hiscoreItemScript hsItem9Script;
        private prirorio_hiscoreItemScript hsItem10Script;
        /// <summary>
        /// Working copy of the ten entries, index 0 highest. sortScores may put a provisional row
        /// in it that is only stored if writeHiScores runs.
        /// </summary>
        private string[] scoreList = new string[10];
        private string score1;
        private string score2;
        private string score3;
        private string score4;
        private string score5;
        private string score6;
        private string score7;
        private string score8;
        private string score9;
        private string score10;
        /// <summary>
        /// Index where the current credits fit, set by sortScores and used by writeHiScores as the
        /// slot to overwrite; 10 means the credits rank below every entry.
        /// </summary>
        private int foundRank;
        /// <summary>
        /// The credits this screen saved last, or -1. The same credits are not offered again.
        /// </summary>
        private int mSavedCredits = -1;
        /// <summary>
        /// Which faceplate mode is up; hsButtonClicked reads these to decide what the close button
        /// does.
        /// </summary>
        public bool showingEnlist;
        public bool showingFacebook;
        private int loaderCounter;
        /// <summary>
        /// Per-game PlayerPrefs key, so each game keeps its own list.
        /// </summary>
        private string mHighscoreKey;
        /// <summary>
        /// Name being typed; Update caps it at 12 characters and strips '@' and ','.
        /// </summary>
        private string playerName = string.Empty;
        private TouchScreenKeyboard keyboard;
        /// <summary>
        /// Set by OpenKeyboard and cleared when input finishes or the menu hides. While set, Update
        /// polls the keyboard and most buttons are ignored.
        /// </summary>
        private bool keyboardOpen;
        public bool isOnScreen;

        private void Awake()
        {
            faceBookMenuCon = gameObject.GetComponent<prirorio_facebookMenuScript>();
            faceBookCon = GameObject.Find("UI DropDown").GetComponent<prirorio_takeScreenShot>();
            dropDownScript = GameObject.Find("UI DropDown").GetComponent<prirorio_dropDownScript>();
            mHighscoreKey = Slotgame.gameName + "_HIGHSCORE";
            // An empty store gets the ten default entries, so readHiScores below has something to
            // parse.
            if (!PlayerPrefs.HasKey(mHighscoreKey))
            {
                writeDefaultHiScores();
            }
            // The kiosk's "reset games" marks the game with "_Reset" = 1: the list goes back to the
            // seed once, and the key stays so that the kiosk's button stays off.
            if (PlayerPrefs.GetInt(Slotgame.gameName + "_Reset") == 1)
            {
                PlayerPrefs.SetInt(Slotgame.gameName + "_Reset", 0);
                writeDefaultHiScores();
            }

            // Fills scoreList and the static highest/lowest values at load. The stored string must
            // hold ten valid entries.
            readHiScores();
        }

        private void Start()
        {
            hsItem1Script = hiScoreItem1.GetComponent<prirorio_hiscoreItemScript>();
            hsItem2Script = hiScoreItem2.GetComponent<prirorio_hiscoreItemScript>();
            hsItem3Script = hiScoreItem3.GetComponent<prirorio_hiscoreItemScript>();
            hsItem4Script = hiScoreItem4.GetComponent<prirorio_hiscoreItemScript>();
            hsItem5Script = hiScoreItem5.GetComponent<prirorio_hiscoreItemScript>();
            hsItem6Script = hiScoreItem6.GetComponent<prirorio_hiscoreItemScript>();
            hsItem7Script = hiScoreItem7.GetComponent<prirorio_hiscoreItemScript>();
            hsItem8Script = hiScoreItem8.GetComponent<prirorio_hiscoreItemScript>();
            hsItem9Script = hiScoreItem9.GetComponent<prirorio_hiscoreItemScript>();
            hsItem10Script = hiScoreItem10.GetComponent<prirorio_hiscoreItemScript>();
            // Starts with the faceplate in loader mode, which also slides the cover up over the
            // rows.
            showFacePlate("loader");
        }

        public void show()
        {
            iTween.MoveTo(
                hiScoreGroup,
                iTween.Hash(
                    new object[]
                        {
                            "time",
                            (float)0.4,
                            "y",
                            0,
                            "isLocal",
                            true,
                            "ignoreTimeScale",
                            true,
                            "easeType",
                            "easeInOutCubic"
                        }));
            // Order matters: readHiScores discards any provisional row left from an earlier
            // showing, sortScores ranks the credits and inserts a new one, and displayHighscores
            // draws the result.
            readHiScores();
            checkRank();
            sortScores();
            displayHighscores();
            isOnScreen = true;
            // Marks the screenshot helper as driven by this menu; hide clears it again.
            faceBookCon.controlledBy = "hiscoreMenu";
        }

        public void hide()
        {
            iTween.MoveTo(
                hiScoreGroup,
                iTween.Hash(
                    new object[]
                        {
                            "time",
                            (float)0.4,
                            "y",
                            500,
                            "isLocal",
                            true,
                            "ignoreTimeScale",
                            true,
                            "easeType",
                            "easeInOutCubic"
                        }));
            // Resets the faceplate to loader mode and clears both mode flags, so the next show
            // starts from that state.
            showFacePlate("loader");
            isOnScreen = false;
            faceBookCon.controlledBy = string.Empty;
            // Deactivates any open touch keyboard. Clearing keyboardOpen stops Update from polling
            // it and lets buttons respond again.
            if (keyboard != null)
            {
                keyboard.active = false;
            }

            keyboardOpen = false;
        }

        /// <summary>
        /// Fills the faceplate for a mode and slides it up to y 0. The loop first enables every
        /// collider under coverGroup; each mode then turns off the colliders of the parts it hides.
        /// Any other mod string only enables the colliders and moves the plate.
        /// </summary>
        public void showFacePlate(string mod)
        {
            var aColliders = coverGroup.GetComponentsInChildren<Collider>();
            for (int i = 0; i < aColliders.Length; i++)
            {
                aColliders[i].enabled = true;
            }

            switch (mod)
            {
                case "loader":
                    this.loaderLabel.enabled = true;
                    this.rankPointsLabel.enabled = false;
                    this.nameLabel.enabled = false;
                    this.rankField.enabled = false;
                    this.nameField.enabled = false;
                    this.nameField.GetComponent<Collider>().enabled = false;
                    this.adviceLabel.enabled = false;
                    this.saveBTN.enabled = false;
                    this.saveBTN.GetComponent<Collider>().enabled = false;
                    this.facebookLabel.enabled = false;
                    this.facebookBTN.enabled = false;
                    this.facebookBTN.GetComponent<Collider>().enabled = false;
                    this.facebookBTNoff.enabled = false;
                    this.showingEnlist = false;
                    this.showingFacebook = false;
                    break;
                // Shows the rank line, name field, advice and save button. Their colliders keep
                // the state the loop above gave them.
                case "enlist":
                    this.loaderLabel.enabled = false;
                    this.rankPointsLabel.enabled = true;
                    this.nameLabel.enabled = true;
                    this.rankField.enabled = true;
                    this.nameField.enabled = true;
                    this.adviceLabel.enabled = true;
                    this.saveBTN.enabled = true;
                    this.facebookLabel.enabled = false;
                    this.facebookBTN.enabled = false;
                    this.facebookBTN.GetComponent<Collider>().enabled = false;
                    this.facebookBTNoff.enabled = false;
                    this.showingEnlist = true;
                    this.showingFacebook = false;
                    break;
                // Only the facebook label and an enabled facebook button remain visible.
                case "facebook":
                    this.facebookLabel.enabled = true;
                    this.enableFacebookBTN();
                    this.loaderLabel.enabled = false;
                    this.rankPointsLabel.enabled = false;
                    this.nameLabel.enabled = false;
                    this.rankField.enabled = false;
                    this.nameField.enabled = false;
                    this.nameField.GetComponent<Collider>().enabled = false;
                    this.adviceLabel.enabled = false;
                    this.saveBTN.enabled = false;
                    this.saveBTN.GetComponent<Collider>().enabled = false;
                    this.showingEnlist = false;
                    this.showingFacebook = true;
                    break;
            }

            iTween.MoveTo(
                coverGroup,
                iTween.Hash(
                    new object[]
                        {
                            "time",
                            (float)0.4,
                            "y",
                            0,
                            "isLocal",
                            true,
                            "ignoreTimeScale",
                            true,
                            "easeType",
                            "easeInOutCubic"
                        }));
        }

        /// <summary>
        /// Slides the faceplate down to y -290 and disables its colliders at once, so they stop
        /// taking clicks while it moves. Only showingEnlist is cleared here, not showingFacebook.
        /// </summary>
        public void hideFacePlate()
        {
            iTween.MoveTo(
                coverGroup,
                iTween.Hash(
                    new object[]
                        {
                            "time",
                            (float)0.4,
                            "y",
                            -290,
                            "isLocal",
                            true,
                            "ignoreTimeScale",
                            true,
                            "easeType",
                            "easeInOutCubic"
                        }));
            showingEnlist = false;
            var aColliders = coverGroup.GetComponentsInChildren<Collider>();
            for (int i = 0; i < aColliders.Length; i++)
            {
                aColliders[i].enabled = false;
            }
        }

        /// <summary>
        /// Reaches the same hidden state without animation: it stops any tween on the cover and
        /// snaps it to y -290. The mode flags are left as they are.
        /// </summary>
        public void disableFaceplate()
        {
            iTween.Stop(coverGroup);
            Vector3 aPos = coverGroup.transform.localPosition;
            aPos.y = -290;
            coverGroup.transform.localPosition = aPos;
            var aColliders = coverGroup.GetComponentsInChildren<Collider>();
            for (int i = 0; i < aColliders.Length; i++)
            {
                aColliders[i].enabled = false;
            }
        }

        private void disableEintragenBTN()
        {
            this.eintragenBTNoff.enabled = true;
            this.eintragenBTN.enabled = false;
            this.eintragenBTN.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        private void enableEintragenBTN()
        {
            this.eintragenBTN.enabled = true;
            this.eintragenBTNoff.enabled = false;
            this.eintragenBTN.gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// Used after a facebook press; only showFacePlate("facebook") turns the button back on.
        /// </summary>
        private void disableFacebookBTN()
        {
            this.facebookBTNoff.enabled = true;
            this.facebookBTN.enabled = false;
            this.facebookBTN.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        private void enableFacebookBTN()
        {
            this.facebookBTN.enabled = true;
            this.facebookBTNoff.enabled = false;
            this.facebookBTN.gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        private void OpenKeyboard()
        {
            // only open keyboard if its not already open
            if (!keyboardOpen)
            {
                // The keyboard opens with the current playerName, so reopening it resumes the
                // earlier text.
                keyboard = TouchScreenKeyboard.Open(playerName, TouchScreenKeyboardType.ASCIICapable);
                TouchScreenKeyboard.hideInput = false;
                keyboardOpen = true; // custom flag to handle keybord state better
            }
        }

        private void writeFakeScore()
        {
            Debug.Log("write fake scores");
            playerName = "test";
            disableEintragenBTN();
            writeHiScores();
            readHiScores();
            displayHighscores();
            showFacePlate("loader");
            hideFacePlate();
        }

        private void Update()
        {
            if (keyboardOpen && keyboard != null)
            {
                // check if anything is written into the textfield
                playerName = keyboard.text;

                // Cutting happens before the separators are removed, so a capped name that
                // contained a comma ends shorter than 12 characters.
                if (playerName.Length > 12)
                {
                    playerName = playerName.Substring(0, 12);
                }

                // '@' and ',' are the field and entry separators of the stored string. Left in,
                // they would shift the fields that readHiScores and displayHighscores index.
                playerName = playerName.Replace("@", string.Empty);
                playerName = playerName.Replace(",", string.Empty);

                nameLabel.text = playerName; // display text immediatly ;-)
                // Writes the trimmed text back only when it changed, so the keyboard's own field
                // shows what will be saved.
                if (playerName != keyboard.text)
                {
                    keyboard.text = playerName; // sync text fields
                }

                // check if input is done
                if (keyboard.done)
                {
                    keyboardOpen = false; // reset flag as keyboard is closed
                    // A canceled keyboard only clears keyboardOpen; nothing is stored and the
                    // enlist plate stays up.
                    if (!keyboard.wasCanceled) // check if input was canceled
                    {
                        disableEintragenBTN(); // prevent multiple entries in highscore list
                        Debug.Log("write scores");
                        writeHiScores();
                        // Reading back replaces the working list with what was stored and
                        // refreshes msHighestScore and msLowestScore.
                        readHiScores();
                        displayHighscores();
                        // Loader mode is set first so both mode flags are cleared before the plate
                        // slides away.
                        showFacePlate("loader");
                        hideFacePlate();
                    }
                }
            }
        }

        /// <summary>
        /// Seeds ten default entries, all dated today, with points falling from 12000 to 10200. The
        /// context menu lets this run from the editor, where Awake has not set mHighscoreKey, so
        /// the key is rebuilt when not playing.
        /// </summary>
        [ContextMenu("ResetHighscoreList")]
        private void writeDefaultHiScores()
        {
            if (!Application.isPlaying)
            {
                mHighscoreKey = Slotgame.gameName + "_HIGHSCORE";
            }

            Debug.Log("Writing default hiscores. Key=" + mHighscoreKey);
            string aDate = DateTime.Now.ToString("dd.MM.yyyy");
            PlayerPrefs.SetString(
                mHighscoreKey,
                "Ralnelix Magie@" + aDate + "@12000,Ralnelix Magie@" + aDate + "@11700,Ralnelix Magie@" + aDate +
                "@11600,Ralnelix Magie@" + aDate + "@10800,Ralnelix Magie@" + aDate + "@10750,Ralnelix Magie@" + aDate +
                "@10600,Ralnelix Magie@" + aDate + "@10580,Ralnelix Magie@" + aDate + "@10560,Ralnelix Magie@" + aDate +
                "@10400,Ralnelix Magie@" + aDate + "@10200");
        }

        /// <summary>
        /// Overwrites the slot at foundRank with the typed name, today's date and the credits, then
        /// stores all ten entries. sortScores has already moved the old entries down and filled
        /// that slot with the provisional row, so it needs to have set foundRank below 10 during
        /// this showing.
        /// </summary>
        private void writeHiScores()
        {
            string aDate = DateTime.Now.ToString("dd.MM.yyyy");
            scoreList[foundRank] = playerName + "@" + aDate + "@" + (Slotgame.creditMeter.Credits);
            Debug.Log("writing score: " + playerName + "@" + aDate + "@" + (Slotgame.creditMeter.Credits));
            PlayerPrefs.SetString(
                mHighscoreKey,
                scoreList[0] + "," + scoreList[1] + "," + scoreList[2] + "," + scoreList[3] + "," + scoreList[4] +
                "," + scoreList[5] + "," + scoreList[6] + "," + scoreList[7] + "," + scoreList[8] + "," +
                scoreList[9]);
            msLastWrittenScore = Slotgame.creditMeter.Credits;
            mSavedCredits = Slotgame.creditMeter.Credits;
            // Unity's SendMessage passes the new score's credits to the listener object.
            OnNewScoreAddedObj.SendMessage("OnNewScoreAdded", Slotgame.creditMeter.Credits);
        }

        private void readHiScores()
        {
            // Splitting on ',' must yield at least ten entries, or the indexing below throws. Any
            // provisional row in scoreList is overwritten.
            string[] aHiScoreitems = PlayerPrefs.GetString(mHighscoreKey).Split(",".ToCharArray());
            score1 = aHiScoreitems[0];
            scoreList[0] = score1;
            print(score1);
            score2 = aHiScoreitems[1];
            scoreList[1] = score2;
            print(score2);
            score3 = aHiScoreitems[2];
            scoreList[2] = score3;
            print(score3);
            score4 = aHiScoreitems[3];
            scoreList[3] = score4;
            print(score4);
            score5 = aHiScoreitems[4];
            scoreList[4] = score5;
            print(score5);
            score6 = aHiScoreitems[5];
            scoreList[5] = score6;
            print(score6);
            score7 = aHiScoreitems[6];
            scoreList[6] = score7;
            print(score7);
            score8 = aHiScoreitems[7];
            scoreList[7] = score8;
            print(score8);
            score9 = aHiScoreitems[8];
            scoreList[8] = score9;
            print(score9);
            score10 = aHiScoreitems[9];
            scoreList[9] = score10;
            print(score10);
            // Highest and lowest come from the first and last entries, which relies on the stored
            // list being in descending order. Both entries need a numeric third '@' field, or
            // int.Parse throws.
            string[] aItem = scoreList[0].Split("@".ToCharArray());
            msHighestScore = int.Parse(aItem[2]);
            aItem = scoreList[9].Split("@".ToCharArray());
            msLowestScore = int.Parse(aItem[2]);
        }

        /// <summary>
        /// Returns the first index whose points the current credits meet or exceed, or 10 if they
        /// are below all ten. A tie ranks above the stored entry. With the default list (12000,
        /// 11700, 11600, 10800, …) and 11000 credits, the result is 3.
        /// </summary>
        public int checkRank()
        {
            print("chk rank list len " + scoreList.Length);
            for (int i = 0; i < scoreList.Length; i++)
            {
                string[] foundItem = scoreList[i].Split("@".ToCharArray());
                if (Slotgame.creditMeter.Credits >= int.Parse(foundItem[2]))
                {
                    print("higher than " + i + " - " + foundItem[2]);
                    return i;
                }
            }
            return 10;
        }

        /// <summary>
        /// When the credits reach the list and differ from the credits this screen last saved, it
        /// moves the entries from foundRank down by one. It then puts a provisional "Aktuelles
        /// Spiel" row with the current credits at foundRank, so the old tenth entry falls off.
        /// </summary>
        private void sortScores()
        {
            foundRank = checkRank();
            ArrayList aSortContainer = new ArrayList();
            print("your rank is " + foundRank);
            if (foundRank < 10 && Slotgame.creditMeter.Credits != mSavedCredits)
            {
                enableEintragenBTN();
                string aDate = DateTime.Now.ToString("dd.MM.yyyy");
                // foundRank is zero-based, so index 3 shows as "Rang 4".
                rankPointsLabel.text = "Rang " + (foundRank + 1) + " - " + aDate + " - " +
                                       Slotgame.creditMeter.Credits.ToString() + " Punkte";
                int ri;
                // Collects the entries from foundRank to the end in order, taking the one at
                // foundRank before it is replaced.
                for (ri = 0; ri < scoreList.Length; ri++)
                {
                    if (ri == foundRank)
                    {
                        aSortContainer.Add(scoreList[ri]);
                        scoreList[ri] = "Aktuelles Spiel @" + aDate + "@" + (Slotgame.creditMeter.Credits);
                    }

                    if (ri > foundRank)
                    {
                        aSortContainer.Add(scoreList[ri]);
                    }
                }

                int ci;
                // Writes back all but the last collected entry, each one slot lower. For foundRank
                // 3, seven are collected (old 3 to 9) and six are written to slots 4 to 9, so old
                // 9 is dropped. For foundRank 9, one is collected and none is written.
                for (ci = 0; ci < aSortContainer.Count - 1; ci++)
                {
                    scoreList[foundRank + 1 + ci] = (string)aSortContainer[ci];
                }

                unHiliteAll();
                // Only ranks 3 to 9 (rows 4 to 10) get a highlight, and unHiliteAll likewise
                // resets only those rows; a new top-three rank gets none here.
                switch (foundRank)
                {
                    case 3:
                        hsItem4Script.hilite(true);
                        break;
                    case 4:
                        hsItem5Script.hilite(true);
                        break;
                    case 5:
                        hsItem6Script.hilite(true);
                        break;
                    case 6:
                        hsItem7Script.hilite(true);
                        break;
                    case 7:
                        hsItem8Script.hilite(true);
                        break;
                    case 8:
                        hsItem9Script.hilite(true);
                        break;
                    case 9:
                        hsItem10Script.hilite(true);
                        break;
                }
            }
            else
            {
                // Below the tenth entry, or these credits are saved already, so the entry button is
                // shown disabled.
                disableEintragenBTN();
            }
        }

        private void unHiliteAll()
        {
            hsItem4Script.hilite(false);
            hsItem5Script.hilite(false);
            hsItem6Script.hilite(false);
            hsItem7Script.hilite(false);
            hsItem8Script.hilite(false);
            hsItem9Script.hilite(false);
            hsItem10Script.hilite(false);
        }

        /// <summary>
        /// Each row gets its entry's name, date and points fields, with the date wrapped as "- date
        /// -". Every entry needs three '@' fields.
        /// </summary>
        private void displayHighscores()
        {
            string[] aItem = scoreList[0].Split("@".ToCharArray());
            hsItem1Script.setName(aItem[0].ToString());
            hsItem1Script.setDate("- " + aItem[1] + " -");
            hsItem1Script.setPoints(aItem[2].ToString());
            aItem = scoreList[1].Split("@".ToCharArray());
            hsItem2Script.setName(aItem[0].ToString());
            hsItem2Script.setDate("- " + aItem[1] + " -");
            hsItem2Script.setPoints(aItem[2].ToString());
            aItem = scoreList[2].Split("@".ToCharArray());
            hsItem3Script.setName(aItem[0].ToString());
            hsItem3Script.setDate("- " + aItem[1] + " -");
            hsItem3Script.setPoints(aItem[2].ToString());
            aItem = scoreList[3].Split("@".ToCharArray());
            hsItem4Script.setName(aItem[0].ToString());
            hsItem4Script.setDate("- " + aItem[1] + " -");
            hsItem4Script.setPoints(aItem[2].ToString());
            aItem = scoreList[4].Split("@".ToCharArray());
            hsItem5Script.setName(aItem[0].ToString());
            hsItem5Script.setDate("- " + aItem[1] + " -");
            hsItem5Script.setPoints(aItem[2].ToString());
            aItem = scoreList[5].Split("@".ToCharArray());
            hsItem6Script.setName(aItem[0].ToString());
            hsItem6Script.setDate("- " + aItem[1] + " -");
            hsItem6Script.setPoints(aItem[2].ToString());
            aItem = scoreList[6].Split("@".ToCharArray());
            hsItem7Script.setName(aItem[0].ToString());
            hsItem7Script.setDate("- " + aItem[1] + " -");
            hsItem7Script.setPoints(aItem[2].ToString());
            aItem = scoreList[7].Split("@".ToCharArray());
            hsItem8Script.setName(aItem[0].ToString());
            hsItem8Script.setDate("- " + aItem[1] + " -");
            hsItem8Script.setPoints(aItem[2].ToString());
            aItem = scoreList[8].Split("@".ToCharArray());
            hsItem9Script.setName(aItem[0].ToString());
            hsItem9Script.setDate("- " + aItem[1] + " -");
            hsItem9Script.setPoints(aItem[2].ToString());
            aItem = scoreList[9].Split("@".ToCharArray());
            hsItem10Script.setName(aItem[0].ToString());
            hsItem10Script.setDate("- " + aItem[1] + " -");
            hsItem10Script.setPoints(aItem[2].ToString());
        }

        /// <summary>
        /// Dispatches on the pressed object's name; unknown names only play the sound and log.
        /// Every case except the facebook button does nothing while the keyboard is open.
        /// </summary>
        public void hsButtonClicked(GameObject btn)
        {
            BririvanSoundsScript.Play("DdmButtonPressed");
            Debug.Log("hs con clicked " + btn);
            switch (btn.name)
            {
                case "hsMenu_closeBTN":
                    if (!keyboardOpen)
                    {
                        // With the enlist plate up, close only lowers the plate; otherwise both
                        // the menu and the drop-down hide.
                        if (this.showingEnlist)
                        {
                            hideFacePlate();
                        }
                        else if (this.showingFacebook)
                        {
                            this.hide();
                            Debug.Log("hiscoreMenu hide after facebook -> mainCon reset()");
                            this.showingFacebook = false;
                            this.dropDownScript.hide();
                        }
                        else
                        {
                            this.hide();
                            this.dropDownScript.hide();
                        }
                    }

                    break;
                case "hsMenu_eintragenBTN":
                    if (!keyboardOpen)
                    {
                        showFacePlate("enlist");
                    }

                    break;
                case "hsMenu_speichernBTN":
                    if (!keyboardOpen)
                    {
                        print("save");
                        OpenKeyboard();
                    }

                    break;
                case "hsMenu_fieldName":
                    if (!keyboardOpen)
                    {
                        print("name");
                        OpenKeyboard();
                    }

                    break;
                case "hsMenu_facebookBTN":
                    // Hides this menu, gives both facebook helpers the "hiscore" text and starts a
                    // screenshot save in high score mode. The button is then disabled so it cannot
                    // fire twice.
                    this.hide();
                    this.faceBookMenuCon.setMessageText("hiscore");
                    this.faceBookCon.setMessageText("hiscore");
                    this.faceBookCon.highScoreMode = true;
                    this.faceBookCon.controlledBy = "hiscoreMenu";
                    this.faceBookCon.startSaveImage(true, true);
                    this.disableFacebookBTN();
                    break;
            }
        }
    }
}
