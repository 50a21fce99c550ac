/*
 * Controls one menu panel: its two headline text meshes, the up and down arrows, a no-connection
 * symbol and a shown or hidden position. Scroll, ID and teaser calls are not handled here. They
 * are forwarded by SendMessage to the GUIgroupScript component of the group passed to setGuiGroup,
 * so setGuiGroup must run before any of them.
 */
using UnityEngine;

[System.Serializable]
public class menuBoxScript : MonoBehaviour
{

	public TextMesh  headL;
	public TextMesh  headR;

	public GameObject boxTop;
	public GameObject boxCenter;
	public GameObject boxBottom;
	public GameObject arrowTop;
	public GameObject arrowBtm;
	public GameObject centerPlane;

	private int _id;

	public GameObject guiGroup;
	public GameObject scrollGroup;


	public virtual void  setHeadLine ( string tx  ){  
		(headL.GetComponent(typeof(TextMesh)) as TextMesh).text = tx;
		(headR.GetComponent(typeof(TextMesh)) as TextMesh).text = tx;
	}
   
	public virtual void  setGuiGroup ( GameObject grp  ){  
		guiGroup = grp;
		// scrollGroup is searched under this panel's own transform, not under grp, and keeps its
		// old value when the path is absent.
		if (transform.Find("GUIgroup/clippingPanel/scrollGroup"))
			scrollGroup = transform.Find("GUIgroup/clippingPanel/scrollGroup").gameObject;
	}

	public virtual void setID (int id  ){
		this._id = id;
	}

	public virtual int getID (){
		return _id;
	}
	
	public virtual void  setGroupID ( int id  ){  
		// The group must carry a GUIgroupScript component for this and each of the following
		// forwards.
		guiGroup.GetComponent("GUIgroupScript").SendMessage("setID", id);
	}
  
	public virtual void  scrollContents ( int para  ){  
		guiGroup.GetComponent("GUIgroupScript").SendMessage("scrollContents", para);
	}

    public virtual void  autoScrollEnd (){
		 guiGroup.GetComponent("GUIgroupScript").SendMessage("autoScrollEnd");
	}
 
	public virtual void  activateTeasers ( bool para  ){  
		guiGroup.GetComponent("GUIgroupScript").SendMessage("activateTeasers", para);
	}    

    public virtual void  showNoConnectSym ( bool para  ){
        centerPlane.GetComponent<Renderer>().enabled = para;
	}    
 
	public virtual void  show (){
		var targetPos = transform.localPosition;
		targetPos.y = 0;
		transform.localPosition = targetPos;
	}
	
	
	public virtual void  hide (){
		// Hiding only moves the panel to local y 50; show puts it back at y 0, and x and z stay
		// unchanged.
		int newY = 50;
		var targetPos = transform.localPosition;
		targetPos.y = newY;
		transform.localPosition = targetPos;
	}
    
    
    public virtual void  showTopArrow (){
		// The renderer is written only when its state actually changes.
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
