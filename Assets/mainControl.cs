/*
 * Drives a kiosk menu of six content boxes arranged on an arc that turns with a page-swipe
 * controller. Awake collects the components and seeds default highscores. Start plays an optional
 * intro, then either starts a remote JSON read, polled every half second, or goes straight to
 * static content. mainInit builds the boxes and unlocks the menu. From then on, Update keeps
 * rotation, visibility, the front box index and arrow scrolling in step with the swipe position.
 * The shared flag stopped gates all input and per-frame box work while settings, dialogs, level
 * loads or releases are in progress.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using UnityScript.Lang;

[Serializable]
public class mainControl : MonoBehaviour
{
	[NonSerialized]public static int msPicMemory;
	/// <summary>
	/// Static copy of PmScript, set in Awake and cleared in OnDestroy, so it is null whenever no
	/// instance of this component is alive.
	/// </summary>
	[NonSerialized]public static KioskPageMoveScript msPmScript;
	
	public KioskPageMoveScript PmScript;
	public KioskGamesInfoScript GamesInfoScript;
	public GameObject BgBusySymbol;
	public DialogBoxScript DialogBoxObj;
	public GameObject SettingsButton;
	public GameObject SettingsBackButton;
	public GameObject FacebookButton;
	
 	private JsonMagic jsonReader;
	private detailGUIscript detailGUICon;
	private dataReader dataRdr;
	private GameObject mPushwoosh;
	
	public bool connectionCut;
	public GameObject loaderModelPF;
	private GameObject loaderModel;
	public GameObject boxPF;
	public Transform boxHolder;
	
	public GameObject newsGuiPF;
	public GameObject galerieGuiPF;
	public GameObject gamesGuiPF;
	public GameObject gamesInfoGuiPF;
	public GameObject hiscoreGuiPF;
	public GameObject praevGuiPF;
	public GameObject settingsBoxPF;
	[HideInInspector]public GameObject settingsBox;
	public Camera gameTitleCam;
	public UIPanel overlayPanel;
	public AudioClip swipeSound;
	public AudioClip buttonClickSound;
	public int idx;
	/// <summary>
	/// Box count; together with the 36 degree step in setCirclePosition and Update, six boxes span
	/// 180 degrees of the arc.
	/// </summary>
	int numBoxes = 6;
	menuBoxScript[] boxList;
	/// <summary>
	/// Per box, whether its teaser contents have been filled; on a rebuild, the news and gallery
	/// boxes use it to avoid filling twice.
	/// </summary>
	bool[] contentsCreated;
	
	public int mouseXstart;
	public int mouseXdelta;
	public int mouseYstart;
	public int mouseYdelta;
	public string axisLock = "";
	public bool mLock;
	public float mouseAngle;
	public float rotStart;
	public float mouseAccel;
	private float yVelocity;
	public bool turning = true;
	public bool autoRotation;
	float elasto = 20;
	bool wasAutoScroll;
	float lastRotation;
	
	int frameCount;
	bool boxesCreated;
	/// <summary>
	/// Headline per box index; the index also picks the switch case in createBoxes and the teaser
	/// kind in teaserClicked (0 gallery, 1 news, 2 games, 3 highscores, 4 games info, 5
	/// information).
	/// </summary>
	UnityScript.Lang.Array headlineArray = new UnityScript.Lang.Array(new object[]{"GALERIE","NEWS","GAMES","HIGHSCORES","MY TOP GAME","INFORMATION"});
	/// <summary>
	/// Starts true so per-frame box checks and clicks are ignored until mainInit has built the
	/// boxes.
	/// </summary>
	bool stopped = true;

	public bool mCanPlaySwipeSoundFlag;
	public float mLastPageNr;
	public bool mScrollButtonPressedFlag;
	/// <summary>
	/// Game names collected while building the games box; used later by the reset-games button and
	/// showSettingsScreen.
	/// </summary>
	UnityScript.Lang.Array mGamesNames = new UnityScript.Lang.Array();
	GameObject mButtonResetGames;
	string mGameNameToDelete;
	/// <summary>
	/// Set by DialogLoadGameCallback when the download dialog closes and read afterwards by
	/// destroyAndLoad.
	/// </summary>
	bool mLoadGameFromServerFlag = false;
	public string scoreString;

	public int pushEnabled;
	public float mainVolume;
	
	public virtual void OnDestroy()
	{
		msPmScript = null;
	}
	
	public virtual void Awake()
	{
		Debug.Log("Android");
		msPicMemory = 0;
		msPmScript = PmScript;
		stopped = true;
		jsonReader = this.GetComponent("JsonMagic") as JsonMagic;			
 		dataRdr = this.GetComponent("dataReader") as dataReader;	
		detailGUICon = GameObject.Find("detailView").GetComponent("detailGUIscript") as detailGUIscript;
		mPushwoosh = GameObject.Find("Pushwoosh");
		
		BgBusySymbol.SetActive(true);
		
		// Keeps the device screen awake for as long as the menu runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Runs before Start builds the highscores box, so every game listed in data_games already
		// has a highscore entry to show.
		writeDefaultHiScores();
	}
	
	
	public virtual IEnumerator Start()
	{
		mLastPageNr = PmScript.CurrentPage.x;
		gameTitleCam.enabled = false;
		
		// create loaderModel and position it
		loaderModel = (GameObject) Instantiate(loaderModelPF, new Vector3(0,-0.7f,0), Quaternion.identity );
		Quaternion rot = loaderModel.transform.localRotation;
		Vector3 angle = rot.eulerAngles;
		angle.x = -60;
		rot.eulerAngles = angle;
		loaderModel.transform.localRotation = rot;
		loaderModel.transform.localScale = new Vector3(1,2,1);

		settingsBox = (GameObject) Instantiate(settingsBoxPF, new Vector3(0,-5,-8), Quaternion.identity );

		iTween.Init(boxHolder.gameObject);
		iTween.Init(settingsBox);
		
		// The overlay is shown and the main camera culls every layer while the intro movie runs;
		// both are restored after the optional one-second wait.
		overlayPanel.gameObject.active = true;
		int mem_culling_mask = Camera.main.cullingMask;
		Camera.main.cullingMask = 0;
		
		if (introStatusScript.getIntroFlag())
		{
			playIntroMovie();
			introStatusScript.setIntroFlag(false);
			yield return new WaitForSeconds(1);
		}

		Camera.main.cullingMask = mem_culling_mask;
		overlayPanel.gameObject.active = false;
		// Waits one frame after restoring the camera before the connection check starts loading
		// content.
		yield return null;

		checkConnection();

		if (!PlayerPrefs.HasKey("deviceID"))
			PlayerPrefs.SetString("deviceID", GetUniqueID());
		if (PlayerPrefs.HasKey("volume"))
			mainVolume = PlayerPrefs.GetFloat("volume");
		else
			mainVolume = 0.5f;
		if (PlayerPrefs.HasKey("pushEnabled"))
			pushEnabled = PlayerPrefs.GetInt("pushEnabled");
		else
			pushEnabled = 1;
		// Restores the stored push state in the settings buttons. When push is off, the
		// registration is also sent as disabled, because the settings back button is the only
		// other place it is sent.
		if (pushEnabled==1)
		{
			GameObject.Find("BTN_push_on").GetComponent("settingsButtonScript").SendMessage("toggle",true);
		}
		else
		{
			if (mPushwoosh != null)
				mPushwoosh.SendMessage("Register", false);

			GameObject.Find("BTN_push_off").GetComponent("settingsButtonScript").SendMessage("toggle",true);
		}
		mButtonResetGames = GameObject.Find("BTN_ResetGames");
		GameObject.Find("BTN_RestoreInAppPurchases").GetComponent("settingsButtonScript").SendMessage("toggle",true);

		AudioListener.volume = 1.0f;
		GameObject.Find("volumeSlider").GetComponent("settingsSliderScript").SendMessage("setSliderVal", mainVolume);

		// now it's safe to play intro after each restart
		PlayerPrefs.SetInt("showIntro", 1);

	}

	
	/// <summary>
	/// Builds a random ID from two copies of one GUID string, so a 36-character GUID gives a
	/// 72-character ID.
	/// </summary>
	public virtual string GetUniqueID()
	{
    	string a = System.Guid.NewGuid().ToString();
    	return a + a;
    }
	
	
	public virtual void playIntroMovie()
	{	
		Handheld.PlayFullScreenMovie("mainIntro_s.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
	}
	
	
	/// <summary>
	/// Online and not forced offline: starts the games-info sync and the JSON read, then polls
	/// checkJsonProgress every 0.5 s after a 1 s delay. Otherwise it builds the static layout at
	/// once.
	/// </summary>
	public virtual void checkConnection()
	{	
		Debug.Log("connection: " + Application.internetReachability);
		if (!connectionCut && Application.internetReachability != NetworkReachability.NotReachable )
		{
 			GamesInfoScript.Sync();
			StartCoroutine(jsonReader.read());
			InvokeRepeating("checkJsonProgress",1,.5f);
		}
		else
		{
			Debug.Log("no connection!");
			StartCoroutine(mainInit("static"));
		}
	}
	
	
	/// <summary>
	/// Scales screen pixels to a UI space 640 units tall and insets the buttons 5 units from the
	/// corners. For a 1280x720 screen, ratio is about 0.889, so the settings buttons go to about
	/// (-563.9, -315) and the Facebook button to about (563.9, 315). Width and height are halved in
	/// integer math first, so odd sizes lose half a pixel.
	/// </summary>
	public virtual void positionMainUI()
	{
		float ratio = 640f / Screen.height;
		Vector3 p1 = new Vector3(Screen.width/-2 * ratio + 5, Screen.height/-2 * ratio + 5, 0);
		SettingsButton.transform.localPosition = p1;
		SettingsBackButton.transform.localPosition = p1;
		
		Vector3 p2 = new Vector3(Screen.width/2 * ratio - 5, Screen.height/2 * ratio - 5, 0);
		FacebookButton.transform.localPosition = p2;
	}
	
	
	/// <summary>
	/// Invoked repeatedly from checkConnection; the first call that sees the reader finished
	/// cancels the polling, so mainInit runs only once. A read error falls back to static content.
	/// </summary>
	public virtual void checkJsonProgress()
	{
		if(jsonReader.finished)
		{
			CancelInvoke("checkJsonProgress");

			if (!jsonReader.ErrorFlag)
				StartCoroutine(mainInit("dynamic"));
			else
			{
				Debug.Log("connection error!");
				StartCoroutine(mainInit("static"));
			}
		}
	}
	
	
	/// <summary>
	/// Does nothing while the menu is stopped. On pause it ends the tracker session and stops the
	/// sync. On resume it restarts the session and re-reads the JSON; if the content changed, it
	/// releases the boxes and reloads the KIOSK scene to rebuild everything.
	/// </summary>
	public virtual IEnumerator OnApplicationPause(bool pause)
	{
		if (!stopped)
		{
			if (pause)
			{
				Debug.Log("----- ralnelix app paused -----");
				PrirorioTrackerScript.EndSession();
				GamesInfoScript.StopSync();
			}
			else
			{
				Debug.Log("----- ralnelix app unpaused -----");
				PrirorioTrackerScript.StartSession();
				if (!connectionCut && Application.internetReachability != NetworkReachability.NotReachable )
				{
					yield return StartCoroutine(jsonReader.read());
					
					if (!jsonReader.NoChangesFlag)
					{
						BgBusySymbol.SetActive(true);
						yield return StartCoroutine(Release());
						Application.LoadLevel("KIOSK");
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// stopped is cleared before the three check calls because each of them returns early while
	/// stopped is true. The box holder slides in one second after the loader model is hidden.
	/// </summary>
	public virtual IEnumerator mainInit(string param)
	{
		BgBusySymbol.SetActive(false);
		createBoxes(param);
		mLock = false;
		stopped = false;
		checkMenuBoxVisible();
		checkMenuID();
		activateBoxScrolling(idx);
		
		loaderModel.GetComponent("loaderModelScript").SendMessage("hide");
		
		yield return new WaitForSeconds(1);
		
		showBoxHolder();
		positionMainUI();

		yield return new WaitForSeconds(1);
	}


	/// <summary>
	/// The first call instantiates all six boxes on the arc and fills them from local data or the
	/// JSON lists. A later call, with boxList already set, only revisits the news and gallery
	/// boxes: it reactivates their existing GUI groups and fills them if dynamic content has
	/// arrived. With static content on a first build, those two boxes are deactivated and show the
	/// no-connection symbol.
	/// </summary>
	public virtual void createBoxes(string param)
	{
		Debug.Log("createBoxes "+param);
		bool rebuildFlag = false;
		if (boxList != null)
		{
			Debug.Log("createBoxes - rebuild");
			rebuildFlag = true;
		}
		else
		{
			boxList = new menuBoxScript[numBoxes];
			contentsCreated = new bool[numBoxes];
			Debug.Log("createBoxes boxList created");
		}
			
		int teaserId = 0;
		for (int i=0; i<numBoxes;i++)
		{
			Vector3 boxPos = new Vector3();
			GameObject b = null;
			if (!rebuildFlag)
			{
				// Places box i on a 6.5 unit arc around the holder and turns it to face the
				// holder's centre.
				boxPos = setCirclePosition(boxHolder.position, 6.5f, numBoxes, i);
				b = (GameObject) Instantiate(boxPF, boxPos, Quaternion.identity );
				b.transform.parent = boxHolder;
				b.transform.LookAt(boxHolder.position);
				b.name = "box_"+i;
				b.GetComponent("menuBoxScript").SendMessage("setHeadLine", headlineArray[i]);
				b.GetComponent("menuBoxScript").SendMessage("setID", i);
			}
					
			GameObject grp = null;
			GUIgroupScript grpCon = null;
			switch (i)
			{
				case 2: //games
				{
					Debug.Log("Create GameBox");
					if (!rebuildFlag)
					{
						grp = (GameObject) Instantiate(gamesGuiPF, Vector3.zero, Quaternion.identity );
						grpCon = grp.GetComponent("GUIgroupScript") as GUIgroupScript;
						dataRdr.read("data_games");

						int j = 0;
						// data_games is read in records of 6 strings. Field 0 is the game name,
						// and field 2 equal to requires512MB switches the teaser type; fields 1, 4
						// and 3 are passed through in that order.
						for (int q=0; q < dataRdr.dataArray.length; q+=6)
						{
							mGamesNames.Push(dataRdr.dataArray[q] as string); 	// save game names for game levels & settings
							
							grpCon.createTeaserBox((dataRdr.dataArray[q+2] as string)=="requires512MB" ? "gameRequires512MB" : "games",
											j, 
											dataRdr.dataArray[q] as string, 
											"", 
											dataRdr.dataArray[q+1] as string,
											false, 
											dataRdr.dataArray[q+4] as string, 
											dataRdr.dataArray[q+3] as string);
						
							j++;
						}
						contentsCreated[i] = true;
					}
				} break;
				
				case 3: // highscores
				{
					Debug.Log("Create HighscoreBox");

					if (!rebuildFlag)
					{
						dataRdr.read("data_games");
						grp = (GameObject) Instantiate(hiscoreGuiPF, Vector3.zero, Quaternion.identity );
						grpCon = grp.GetComponent("GUIgroupScript") as GUIgroupScript;
						int j = 0;
						// Only games with a stored highscore key get a teaser, and j counts only
						// those games, so teaser indices stay continuous when one is skipped.
						for (int q=0; q < dataRdr.dataArray.length; q+=6) 
						{
							string scoreString = (dataRdr.dataArray[q] as string) + "_HIGHSCORE";
							if (PlayerPrefs.HasKey(scoreString))
							{
								string h = PlayerPrefs.GetString(scoreString);
								
								grpCon.createTeaserBox(	"hiscores", 
												j, 
												(dataRdr.dataArray[q] as string) +" Highscores", 
												h, 
												"",
												false, "", "");
								j++;
							}
						}
						contentsCreated[i] = true;
					}
				} break;

				case 4: // games info
				{
					Debug.Log("Create GamesInfoBox");
					
					if (!rebuildFlag)
					{
						grp = (GameObject) Instantiate(gamesInfoGuiPF, Vector3.zero, Quaternion.identity );
						grpCon = grp.GetComponent("GUIgroupScript") as GUIgroupScript;

						for (int j = 0; j < GamesInfoScript.GetNrOfGames(); j++)
						{
							grpCon.createTeaserBox(	"gamesInfo", 
												j, 
												GamesInfoScript.GetGameName(j) + " : " + GamesInfoScript.GetGameId(j), 
												"", 
												GamesInfoScript.GetGameId(j),
												false, "", "");
						}
						contentsCreated[i] = true;
					}
				} break;

				case 5: // praevention
				{
					Debug.Log("Create InfoBox");
					if (!rebuildFlag)
					{
						grp = (GameObject) Instantiate(praevGuiPF, Vector3.zero, Quaternion.identity );
						grpCon = grp.GetComponent("GUIgroupScript") as GUIgroupScript;
						dataRdr.read("data_information");

						int j = 0;
						// The step q+=4,q++ advances 5 per record, which matches the id*5 lookup
						// in teaserClicked. Each teaser uses fields 0, 1 and 3 of its record.
						for (int q=0; q < dataRdr.dataArray.length; q+=4,q++) 
						{
							grpCon.createTeaserBox(	"info", 
											j, 
											dataRdr.dataArray[q]as string, 
											dataRdr.dataArray[q+1] as string, 
											"",
											false, dataRdr.dataArray[q+3] as string, "");
							j++;
						}
						contentsCreated[i] = true;
					}
				} break;

				case 1: // news		
				{
					Debug.Log("Create NewsBox");
					
					if (!rebuildFlag)
					{
						grp = (GameObject) Instantiate(newsGuiPF, Vector3.zero, Quaternion.identity );
						grpCon = grp.GetComponent("GUIgroupScript") as GUIgroupScript;
					}
					else
					{
						grpCon = boxList[i].GetComponentInChildren(typeof(GUIgroupScript)) as GUIgroupScript;
						grpCon.deactivateContents(false);
						boxList[i].SendMessage("showNoConnectSym", false);
					}
					
					if (param == "dynamic")
					{
						if (!contentsCreated[i])
							{
							// An empty news list leaves the group deactivated.
							grpCon.deactivateContents((jsonReader.newsList.Count == 0) ? true : false);
						
							int j = 0;
							foreach (News quest in jsonReader.newsList)
							{
								// Stops after ten teasers (j from 0 to 9), so further news items
								// are not shown.
								if (j>9)
								{
									contentsCreated[i] = true;
									break;
								}
								
								if (quest.type == "normal")
									grpCon.createTeaserBox(	"news", 
													j, 
													quest.title, 
													quest.excerpt, 
													quest.imagePath,
													false, quest.permaLink, "");
								else if	(quest.type == "external")
									grpCon.createTeaserBox(	"news", 
													j, 
													quest.title, 
													"", 
													quest.thumbPath,
													true, 
													quest.permaLink, 
													"");
								j++;
							}
							contentsCreated[i] = true;
						}
					}
					else
					{	
						print("grpCon? "+grp);
						if (!rebuildFlag)
						{
							grpCon = grp.GetComponent("GUIgroupScript") as GUIgroupScript;
							grpCon.deactivateContents(true);
							b.GetComponent("menuBoxScript").SendMessage("showNoConnectSym", true);
							contentsCreated[i] = false;
						}
					}
				} break;
				
				case 0: // galerie 
				{			
					Debug.Log("Create GalerieBox");
					
					if (!rebuildFlag)
					{
						grp = (GameObject) Instantiate(galerieGuiPF, Vector3.zero, Quaternion.identity );
						grpCon = grp.GetComponent("GUIgroupScript") as GUIgroupScript;
					}
					else
					{
						grpCon = boxList[i].GetComponentInChildren(typeof(GUIgroupScript)) as GUIgroupScript;
						grpCon.deactivateContents(false);
						boxList[i].SendMessage("showNoConnectSym", false);
					}
					
					if (param == "dynamic")
					{	
						if (!contentsCreated[i])
						{
							grpCon.deactivateContents((jsonReader.videoList.Count == 0) ? true : false);
						
							int j = 0;
							foreach (Videos quest in jsonReader.videoList)
							{
								// Stops after eight teasers (j from 0 to 7), so further videos are
								// not shown.
								if (j>7)
								{
									contentsCreated[i] = true;
									break;
								}
								grpCon.createTeaserBox(	"galerie", 
												j, 
												quest.title, 
												"", 
												quest.thumbPath,
												false, quest.videoPath, "");
								j++;
							}
							contentsCreated[i] = true;
						}
					}
					else
					{
						if (!rebuildFlag)
						{
							grpCon = grp.GetComponent("GUIgroupScript") as GUIgroupScript;
							grpCon.deactivateContents(true);
							b.GetComponent("menuBoxScript").SendMessage("showNoConnectSym", true);
							contentsCreated[i] = false;
						}
					}
				} break;
			}
			
			// A new GUI group is parented slightly in front of its box at 0.32 scale and
			// registered with the box under the box index as its group ID.
			if (!rebuildFlag)
			{
				grp.name = "GUIgroup";
				grp.transform.parent = b.transform;
				grp.transform.localPosition = new Vector3(0,0,-.01f);
				grp.transform.localRotation = Quaternion.identity;
				grp.transform.localScale = new Vector3(.32f,.32f,.32f);
			
				boxList[i] = b.GetComponent("menuBoxScript") as menuBoxScript;
				boxList[i].SendMessage("setGuiGroup", grp);
				boxList[i].SendMessage("setGroupID", i);
			}
						
		}
		
		Resources.UnloadUnusedAssets();
		boxesCreated = true;	
	}
	
	
	/// <summary>
	/// Sets stopped first so Update and the check methods stop touching boxList before the boxes
	/// are destroyed. Callers yield on this before loading another level.
	/// </summary>
	public virtual IEnumerator Release()
	{
		int i;
		stopped = true;
		{
			for (i = 0; i < boxList.Length; ++i)
			{
				UnityEngine.Object.Destroy(boxList[i].gameObject);
			}
		}
		// The array is replaced with empty slots but contentsCreated keeps its values. The menu is
		// stopped first, so nothing walks boxList before a new level loads.
		boxList = new menuBoxScript[numBoxes];
		yield return Resources.UnloadUnusedAssets();
	}
	
	
	/// <summary>
	/// Places box id at an angle of 180-36*id degrees on a circle in the XZ plane; num does not
	/// enter the result. With radius 6.5, id 0 is at 180 degrees (x offset 0, z offset -6.5). id 1
	/// is at 144 degrees (x about +3.82, z about -5.26), and id 5 is at 0 degrees (z offset +6.5).
	/// </summary>
	public virtual Vector3 setCirclePosition(Vector3 center, float radius, int num, int id)
	{
		float ang = 180-36*id;
		Vector3 pos = new Vector3();
		pos.x = center.x + radius * Mathf.Sin(ang*((2*Mathf.PI)/360));
		pos.z = center.z + radius * Mathf.Cos(ang*((2*Mathf.PI)/360));
		pos.y = center.y;
		
		return pos;
	}
	
	
	
	/// <summary>
	/// arr holds the teaser object at 0, the teaser kind at 1 (the box index), the item id at 2,
	/// the link or URL at 3 and, for news, an external flag at 4. After one frame it acts only if
	/// the swipe controller reports a released button and the menu is running. Kinds 3 and 4 take
	/// no action.
	/// </summary>
	public virtual IEnumerator teaserClicked(UnityScript.Lang.Array arr)
	{
		yield return null;

		if (PmScript.UpButtonFlag)
		{
		if (!stopped)
		{
		object kind = arr[1];
		// object.Equals compares the boxed value, so this matches only when arr[1] holds the
		// integer 2.
		if (Equals(kind, 2)) // games
		{
			GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
			GameObject teaser = arr[0] as GameObject;
			teaser.SendMessage("hilite", SendMessageOptions.DontRequireReceiver);
			GUIteaserGamesScript teaser_games_script = teaser.GetComponent("GUIteaserGamesScript") as GUIteaserGamesScript;
			// The buy request is made on every click; the game loads only when the teaser reports
			// it ready to play.
			teaser_games_script.buyStoreItem();
			if (teaser_games_script.IsReadyToPlay())
			{
				Debug.Log("loading game: "+teaser_games_script.getSceneName());
				yield return new WaitForSeconds(.3f);
				gameTitleCam.enabled = true;
				StartCoroutine(destroyAndLoad(teaser_games_script.getSceneName()));
			}
		}
		else if (Equals(kind, 5)) // info
		{
			GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
			(arr[0] as GameObject).SendMessage("hilite", SendMessageOptions.DontRequireReceiver);
			dataRdr.read("data_information");
			var infoN = new News();
			infoN.id = int.Parse(arr[2].ToString());
			// Information records are 5 strings wide, as in createBoxes. For id 2 the title is
			// read from index 10, the content from 12 and the link from 13.
			int numBase = int.Parse(arr[2].ToString())*5;
			infoN.title = dataRdr.dataArray[numBase].ToString();
			infoN.content = dataRdr.dataArray[numBase+2].ToString();
			infoN.permaLink = dataRdr.dataArray[numBase+3].ToString();
							
			detailGUICon.textMode = true;
			detailGUICon.createContent(infoN);
			settingsBox.GetComponent("menuBoxSettingsScript").SendMessage("showHideSettingsButtons", "none");
			yield return new WaitForSeconds(.3f);
			detailGUICon.showView();
			hideMenuBoxes();
			PrirorioTrackerScript.LogEvent("infoOpened", "Info", infoN.title);
		}
		else if (Equals(kind, 1)) // news
		{
			GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
			(arr[0] as GameObject).SendMessage("hilite", SendMessageOptions.DontRequireReceiver);
			int id = int.Parse(arr[2].ToString());

			// A false flag opens the item in the detail view using its index in newsList; a true
			// flag opens the permalink externally through linkClicked.
			if (!(bool)arr[4]) // false->Open
			{
				detailGUICon.createContent(jsonReader.newsList[id] as News);
				yield return new WaitForSeconds(.3f);
				detailGUICon.showView();
				settingsBox.GetComponent("menuBoxSettingsScript").SendMessage("showHideSettingsButtons", "none");
				hideMenuBoxes();
				string newsTitle = (jsonReader.newsList[id] as News).title.ToString();
				Debug.Log("News-Open clicked");
				PrirorioTrackerScript.LogEvent("newsOpened", "News", newsTitle);
			}
			else
			{
				yield return new WaitForSeconds(.3f);
				linkClicked(arr[3] as string);
				Debug.Log("News-Link clicked");
			}
		}
		else if (Equals(kind, 0)) // galerie
		{			
			GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
			(arr[0] as GameObject).SendMessage("hilite", SendMessageOptions.DontRequireReceiver);
			
			string vidUrl = arr[3].ToString();
			Debug.Log("loading video "+arr[3].ToString());
			// The last segment after '/' serves only as the tracked video name; for a/b/clip.mp4
			// it is clip.mp4. The full URL is what gets opened.
			string[] vidNameArr = vidUrl.Split("/"[0]);
			int nameLen = vidNameArr.Length;
			string vidName = vidNameArr[nameLen-1];
			yield return new WaitForSeconds(.3f);
			Application.OpenURL(vidUrl);
			PrirorioTrackerScript.LogEvent("videoOpened", "Video", vidName);
		}
		}
		}
	}



	public virtual void linkClicked(string url)
	{
		Debug.Log("main: link clicked "+url);
		PrirorioTrackerScript.LogEvent("externalLink", "Link", url);
		Application.OpenURL(url);
	}
	
	
	
	public virtual void UIbuttonClicked(GameObject btn)
	{
		switch (btn.name)
		{
			case "FacebookBTN":
			{
				GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
				linkClicked("http://www.facebook.com/ralnelix.magie");
			} break;

			case "settingsBTN":
			{
				if (!stopped)
				{
					GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
					showSettingsScreen(true);
				}
			} break;

			case "settings_backBTN":
			{
				GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
				// Leaving settings is the point where volume and push state are saved and the push
				// registration is updated.
				PlayerPrefs.SetFloat("volume", mainVolume);
				PlayerPrefs.SetInt("pushEnabled", pushEnabled);
				if (mPushwoosh != null)
					mPushwoosh.SendMessage("Register", pushEnabled!=0);
				
				showSettingsScreen(false);
			} break;
			case "BTN_push_on":
			{
				GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
				pushEnabled = 1;
				btn.GetComponent("settingsButtonScript").SendMessage("toggle",true);
				btn.GetComponent("settingsButtonScript").SendMessage("toggleOthers",true);
			} break;
			
			case "BTN_push_off":
			{
				GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
				pushEnabled = 0;
				btn.GetComponent("settingsButtonScript").SendMessage("toggle",true);
				btn.GetComponent("settingsButtonScript").SendMessage("toggleOthers",true);
			} break;
			
			case "BTN_ResetGames":
			{
				settingsButtonScript bts = (btn.GetComponent("settingsButtonScript") as settingsButtonScript);
				// Acts only while the button is toggled on. Each collected game is marked with a
				// NAME_Reset key, and the button is switched off.
				if (bts.isToggled)
				{
					GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
					btn.GetComponent("settingsButtonScript").SendMessage("toggle", false);
					string gameName;
					foreach (var nameEntry in mGamesNames)
					{
						gameName = nameEntry as string;
						PlayerPrefs.SetInt(gameName + "_Reset", 1);
					}
				}
			} break;
			
			case "BTN_RestoreInAppPurchases":
			{
				GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
				btn.GetComponent("settingsButtonScript").SendMessage("toogleClick", false);
				Js2Cs.VoidInvoke("SoomlaManagerScript", "RestoreTransactions", false);
			} break;
		}
	}
	
	public virtual void UIsliderChanged(string nam, float val)
	{
		switch (nam)
		{
			case "volumeSlider":
			{
				mainVolume = val;
			} break;
		}
	}
	
	
	
	public virtual void Update()
	{
		if (boxesCreated)
		{
			Vector3 rot = boxHolder.rotation.eulerAngles;
			// Each page of swipe distance turns the holder 36 degrees, one box step. With
			// PageSize.x of 100 and a local x of -200, the holder turns to 72 degrees, two boxes
			// along.
			rot.y = -PmScript.transform.localPosition.x/PmScript.PageSize.x * 36;
			Quaternion holderRot = boxHolder.rotation;
			holderRot.eulerAngles = rot;
			boxHolder.rotation = holderRot;
		}


		checkMenuBoxVisible();
		checkMenuID();
		activateBoxScrolling(idx);

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
			PrirorioTrackerScript.EndSession();
			Application.Quit();
		}
		// The menu key opens settings while the menu runs and closes them while stopped. It is
		// ignored while the detail view is open.
		if (!Input.GetKeyUp(KeyCode.Home) && Input.GetKeyUp(KeyCode.Menu) && detailGUICon.activated==false) 
		{	
			GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
			if (stopped)
				showSettingsScreen(false);
			else
				showSettingsScreen(true);
		}

		if (PmScript.CurrentPage.x != mLastPageNr)
		{
			mLastPageNr = PmScript.CurrentPage.x;
			GetComponent<AudioSource>().PlayOneShot(swipeSound, mainVolume);
		}
		
		if (!stopped && detailGUICon.activated==false)
		{
			// A new press, or a held press that hit an arrow last frame, casts a ray up to 100
			// units. Only arrows whose parent is the box for the current page count. Each frame
			// the press keeps hitting an arrow, content scrolls by 120 in that direction.
			if (Input.GetMouseButtonDown(0) || (mScrollButtonPressedFlag && Input.GetMouseButton(0)) )
				{
					mScrollButtonPressedFlag = false;
					RaycastHit[] hits = null;
					
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					hits = Physics.RaycastAll (ray, 100);
					for (int i=0;i<hits.Length;i++)
					{
						RaycastHit hit = hits [i];
						if (hit.collider.CompareTag("topArrowBTN") && (hit.collider.transform.parent.name==("box_"+PmScript.CurrentPage.x.ToString())) )
						{
							mScrollButtonPressedFlag = true;
							if (hit.transform.parent.name == "settingsBox")
								settingsBox.GetComponent("menuBoxSettingsScript").SendMessage("scrollContents", -120);
							else
								boxList[idx].SendMessage("scrollContents", -120);
							break;
						}
						else if (hit.collider.CompareTag("btmArrowBTN") && (hit.collider.transform.parent.name==("box_"+PmScript.CurrentPage.x.ToString())) )
						{
							mScrollButtonPressedFlag = true;
							if (hit.transform.parent.name == "settingsBox")
								settingsBox.GetComponent("menuBoxSettingsScript").SendMessage("scrollContents", 120);
							else
								boxList[idx].SendMessage("scrollContents", 120);
							break;
						}
					}
				}
				else
				{
					mScrollButtonPressedFlag = false;
				}
		}
		else
		{
			mScrollButtonPressedFlag = false;
		}

		// Swiping pages is disabled while an arrow is held, the detail view is open or the menu is
		// stopped.
		if (mScrollButtonPressedFlag || detailGUICon.activated || stopped) 
			PmScript.EnabledFlag = false;
		else
			PmScript.EnabledFlag = true;
	}
	
	
	public virtual void checkMenuBoxVisible()
	{
		if (boxesCreated)
		if (!stopped)
		foreach (menuBoxScript box in boxList)
		{
			// Boxes with world z above -3 are hidden and the rest shown, so only the part of the
			// arc nearest the front stays visible.
			if (box.transform.position.z>-3)
				box.SendMessage("hide");
			else
				box.SendMessage("show");
		}
	}



	public virtual void checkMenuID()
	{
		if (boxesCreated)
		if (!stopped)
		foreach (menuBoxScript box in boxList)
		{
			// The front box is the one with local y of 0 and world x strictly between -1 and 1. If
			// none qualifies, idx keeps its previous value.
			if (box.transform.localPosition.y==0)
			if ( box.transform.position.x>-1 )
			if ( box.transform.position.x<1 )
				idx = box.getID();
		}
	}



	/// <summary>
	/// Only the box at index id has its teasers active; every other box has them turned off.
	/// </summary>
	public virtual void activateBoxScrolling(int id)
	{
		if (boxesCreated)
		if (!stopped)
		for (int i = 0; i<boxList.Length; i++)
		{
			menuBoxScript box = boxList[i];
			if (i != id)
			{
				box.activateTeasers(false);
			}
			else
			{
				box.activateTeasers(true);
			}
		}
	}



	/// <summary>
	/// Unlike the check methods, this has no guard, so boxList must be filled when it is called.
	/// </summary>
	public virtual void hideMenuBoxes()
	{
		for (int i = 0; i<boxList.Length; i++)
		{
			boxList[i].SendMessage("hide");
		}
	}



	/// <summary>
	/// Stops the menu first. A game already loaded or built in gets the busy symbol, the boxes are
	/// released and the level loader takes over, with KIOSK as the second argument; for a
	/// non-bundle game the bundle fields are empty and crc is 0. Otherwise a download starts after
	/// the dialog confirms it, or a download in progress is aborted, and the menu runs again.
	/// </summary>
	public virtual IEnumerator destroyAndLoad(string lvl)
	{
		stopped = true;
		if (Js2Cs.BoolInvoke("AssetBundleLoaderManagerScript", "IsBundleLoadedOrInApp", lvl))
		{
			SettingsButton.SetActive(false);
			FacebookButton.SetActive(false);
			BgBusySymbol.SetActive(true);
			
			if (Js2Cs.BoolInvoke("AssetBundleLoaderManagerScript", "IsBundle", lvl))
			{
				string version = Js2Cs.StringInvoke("AssetBundleLoaderManagerScript", "GetVersion");
				string bundle_file = Js2Cs.StringInvoke("AssetBundleLoaderManagerScript", "GetBundleFile", lvl);
				string bundle_crcfile = Js2Cs.StringInvoke("AssetBundleLoaderManagerScript", "GetBundleCrcFile", lvl);
				uint crc = Js2Cs.UintInvoke("AssetBundleLoaderManagerScript", "Crc", lvl);
				
				yield return StartCoroutine(Release());
				Js2Cs.VoidInvoke("LevelLoaderScript", "Load", lvl, "KIOSK", bundle_file, version, crc, bundle_crcfile);
			}
			else
			{
				yield return StartCoroutine(Release());
				uint crc = 0;
				Js2Cs.VoidInvoke("LevelLoaderScript", "Load", lvl, "KIOSK", "", "", crc, "");
			}
		}
		else
		{
			if (!Js2Cs.BoolInvoke("AssetBundleLoaderManagerScript", "IsLoading", lvl))
			{
				DialogBoxObj.SetDialogCallback(gameObject, "DialogLoadGameCallback");
				
				// The integer division happens before the multiply, so the size is first cut to
				// whole megabytes. For example, 5,242,880 bytes with progress 0.4 gives 5 * 0.6 =
				// 3.
				int game_size = Mathf.RoundToInt(Js2Cs.LongInvoke("AssetBundleLoaderManagerScript", "GetBundleSize", lvl) / 1048576 * (1-Js2Cs.FloatInvoke("AssetBundleLoaderManagerScript", "LoadingProgress", lvl)));
				DialogBoxObj.text = "Soll dieses Spiel geladen werden?\nDie Datenmenge beträgt " 
					+ (game_size <= 0 ? "< 1" : "etwa "+game_size)
					+ "MB!";
				DialogBoxObj.Show();
				
				// Waits frame by frame until the dialog closes; its callback sets
				// mLoadGameFromServerFlag before this check.
				while (DialogBoxObj.isActive)
					yield return null;
				
				if (mLoadGameFromServerFlag)
					Js2Cs.BoolInvoke("AssetBundleLoaderManagerScript", "Load", lvl);
			}
			else
				Js2Cs.VoidInvoke("AssetBundleLoaderManagerScript", "AbortLoading", lvl);
			
			stopped = false;
		}
	}
	
	
	
	/// <summary>
	/// Opening stops all page movement and sets stopped. The reset button is then toggled on only
	/// if some collected game still lacks a NAME_Reset key, and the box holder slides away. Closing
	/// clears stopped and slides the holder back.
	/// </summary>
	public virtual void showSettingsScreen(bool para)
	{
		if (para)
		{
			PmScript.StopAll();
			stopped = true;
			mButtonResetGames.GetComponent("settingsButtonScript").SendMessage("toggle", false);
			string gameName;
			foreach (var nameEntry in mGamesNames)
			{
				gameName = nameEntry as string;
				if (!PlayerPrefs.HasKey(gameName + "_Reset"))
				{
					mButtonResetGames.GetComponent("settingsButtonScript").SendMessage("toggle", true);
					break;
				}
			}
			
			settingsBox.GetComponent("menuBoxSettingsScript").SendMessage("show");
			hideBoxHolder();
		}
		else
		{
			stopped = false;
			settingsBox.GetComponent("menuBoxSettingsScript").SendMessage("hide");
			showBoxHolder();
		}
	}



	public virtual void showBoxHolder()
	{
		iTween.Stop(boxHolder.gameObject);
		// Stops any tween in progress so a quick open and close does not leave two tweens
		// fighting. The holder then moves to y = -0.45 over 1 s after a 0.4 s delay.
		iTween.MoveTo(boxHolder.gameObject, iTween.Hash("delay", .4f, "time", 1, "y", -.45f, 
			"easeType", iTween.EaseType.easeOutExpo ));
	}
	
	
	
	public virtual void hideBoxHolder()
	{
		iTween.Stop(boxHolder.gameObject);
		// Moves the holder down to y = -6 over 0.6 s, below the visible area used by
		// showBoxHolder.
		iTween.MoveTo(boxHolder.gameObject, iTween.Hash("time", .6f, "y", -6, 
			"easeType", iTween.EaseType.easeInExpo ));
	}
	

	
	public virtual void writeDefaultHiScores()
	{
		dataRdr.read("data_games");
		// Walks data_games in records of 6 strings. For each game with no highscore or an empty
		// one, it writes ten comma-separated entries of the form name@date@score. The date is
		// today's in dd.MM.yyyy form, and the scores run from 12000 down to 10200.
		for (var n = 0; n < dataRdr.dataArray.length; n += 6) 
		{
			string scoreKey = (dataRdr.dataArray[n] as string) + "_HIGHSCORE";
			
			if (!PlayerPrefs.HasKey(scoreKey) || PlayerPrefs.GetString(scoreKey) == String.Empty)
			{
				Debug.Log("writing default hiscores");
				
				string s = DateTime.Now.ToString("dd.MM.yyyy");
				PlayerPrefs.SetString (scoreKey, 
							"Ralnelix Magie@"+s+"@12000,Ralnelix Magie@"+s+"@11700,Ralnelix Magie@"+s+"@11600,Ralnelix Magie@"+s+"@10800,Ralnelix Magie@"+s+"@10750,Ralnelix Magie@"+s+"@10600,Ralnelix Magie@"+s+"@10580,Ralnelix Magie@"+s+"@10560,Ralnelix Magie@"+s+"@10400,Ralnelix Magie@"+s+"@10200");
			}
		}
	}



	public virtual void DeleteGame(string gameName)
	{
		// stopped stays set until DialogDeleteCallback runs, and the name is kept in a field until
		// then.
		stopped = true;
		mGameNameToDelete = gameName;
		DialogBoxObj.SetDialogCallback(gameObject, "DialogDeleteCallback");
		DialogBoxObj.text = "Soll dieses Spiel gelöscht werden?";
		DialogBoxObj.Show();
	}

	public virtual void DialogDeleteCallback(bool flag)
	{
		GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
		if (flag)
			Js2Cs.VoidInvoke("AssetBundleLoaderManagerScript", "DeleteFiles", mGameNameToDelete);
		stopped = false;
	}
	
	/// <summary>
	/// Stores the user's choice for destroyAndLoad, which waits for the dialog to close before
	/// reading it.
	/// </summary>
	public virtual void DialogLoadGameCallback(bool flag)
	{
		GetComponent<AudioSource>().PlayOneShot(buttonClickSound, mainVolume);
		mLoadGameFromServerFlag = flag;
	}
	
	public virtual void Main()
	{
	}
	
	
}
