/*
 * Drives the settings panel: it slides the panel in and out with iTween and switches which of
 * three header buttons (settings, back or Facebook) is visible and clickable. Start looks up the
 * buttons by object name and then hides the panel at once, so it begins off screen with settings
 * and Facebook showing. Scroll, ID and teaser calls are forwarded to the group's
 * GUIgroupSettingsScript component, which the group passed to setGuiGroup must provide.
 */
using UnityEngine;

[System.Serializable]
public class menuBoxSettingsScript : MonoBehaviour
{
	public TextMesh  headL;
	public TextMesh  headR;
	
	public GameObject boxTop;
	public GameObject boxCenter;
	public GameObject boxBottom;
	public GameObject arrowTop;
	public GameObject arrowBtm;
	public GameObject centerPlane;
	
	public UISprite settingsBTN;
	public UISprite settingsBackBTN;
	public UISprite FacebookBTN;

	
	private int _id;

	public GameObject guiGroup;
	public GameObject scrollGroup;

	
	public virtual void  Start (){ 
		// These Find calls replace any inspector assignment, and they throw if no object with that
		// name exists.
		FacebookBTN = UnityEngine.GameObject.Find ("FacebookBTN").GetComponent (typeof(UISprite)) as UISprite;
		settingsBTN = UnityEngine.GameObject.Find ("settingsBTN").GetComponent (typeof(UISprite)) as UISprite;
		settingsBackBTN = UnityEngine.GameObject.Find ("settings_backBTN").GetComponent (typeof(UISprite)) as UISprite;
		
		hide ();
	}
	
	public virtual void  setHeadLine ( string tx  ){  
		(headL.GetComponent(typeof(TextMesh)) as TextMesh).text = tx;
		(headR.GetComponent(typeof(TextMesh)) as TextMesh).text = tx;
	}
   
	public virtual void  setGuiGroup ( GameObject grp  ){  
		guiGroup = grp;
		// The path must exist under this panel; otherwise Find returns null and reading gameObject
		// throws.
		scrollGroup = transform.Find("GUIgroup/clippingPanel/scrollGroup").gameObject;
	}

	public virtual void setID (int id  ){
		this._id = id;
	}

	public virtual int getID (){
		return _id;
	}
	
	public virtual void  setGroupID ( int id  ){  
		guiGroup.GetComponent("GUIgroupSettingsScript").SendMessage("setID", id);
	}
  
	public virtual void  scrollContents ( int para  ){  
		guiGroup.GetComponent("GUIgroupSettingsScript").SendMessage("scrollContents", para);
	}

    public virtual void  autoScrollEnd (){
		 guiGroup.GetComponent("GUIgroupSettingsScript").SendMessage("autoScrollEnd");
	}
 
	public virtual void  activateTeasers ( bool para  ){  
		guiGroup.GetComponent("GUIgroupSettingsScript").SendMessage("activateTeasers", para);
	}    
 
	public virtual void  show (){
		showHideSettingsButtons("back");
		
		// The running tween is stopped first so that a pending hide does not fight this move. The
		// panel waits 0.6 s and then eases to local y 0 over 0.4 s.
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("delay", 0.6f, "time", 0.4f, "y", 0, "isLocal", true, "easeType", "easeOutExpo"));
		

	}
	
	public virtual void  hide (){
		
		showHideSettingsButtons("settings");
		
		iTween.Stop(gameObject);
		// Hiding has no delay and eases to local y -5 over 0.6 s.
		iTween.MoveTo(gameObject, iTween.Hash("time", 0.6f, "y", -5, "isLocal", true, "easeType", "easeInExpo"));
		

	}
    
    public virtual void  showHideSettingsButtons(string para){
		

		// Nothing happens unless all three buttons were found, and an unrecognised para leaves the
		// sprites as they are.
		if(settingsBTN && settingsBackBTN && FacebookBTN){
			if(para == "none"){
				settingsBackBTN.enabled = false;
				settingsBTN.enabled = false;
				FacebookBTN.enabled = false;
				
			}else if(para == "settings"){
				settingsBTN.enabled = true;
				settingsBackBTN.enabled = false;
				FacebookBTN.enabled = true;
				
			}else if(para == "back"){
				settingsBackBTN.enabled = true;
				settingsBTN.enabled = false;
				FacebookBTN.enabled = false;
				
			}
			
			// Each collider follows its sprite, so a hidden button also stops receiving clicks.
			settingsBTN.gameObject.GetComponent<Collider>().enabled = settingsBTN.enabled;
			settingsBackBTN.gameObject.GetComponent<Collider>().enabled = settingsBackBTN.enabled;
			FacebookBTN.GetComponent<Collider>().enabled = FacebookBTN.enabled;
				
			
		}
	}
 
	public virtual void  showTopArrow (){
		if (!arrowTop.GetComponent<Renderer>().enabled)
			arrowTop.GetComponent<Renderer>().enabled = true;
	}
    
	
	public virtual void  hideTopArrow (){
		if (arrowTop.GetComponent<Renderer>().enabled)
			arrowTop.GetComponent<Renderer>().enabled = false;
	}
	
	public virtual void  showBtmArrow (){
		if (!arrowBtm.GetComponent<Renderer>().enabled)
			arrowBtm.GetComponent<Renderer>().enabled = true;
	}
	
	public virtual void  hideBtmArrow (){
		if (arrowBtm.GetComponent<Renderer>().enabled)
			arrowBtm.GetComponent<Renderer>().enabled = false;
	}
}
