/*
 * Makes one settings button a toggle shown by color, yellow when on and grey when off, with
 * helpers for its group and click forwarding to the object named main.
 */
using UnityEngine;

[System.Serializable]
public class settingsButtonScript : MonoBehaviour
{

	public UISlicedSprite btnBG;
	public UILabel btnLabel;
	public GameObject[] toggleGroup;
	
	public bool isToggled;
	private bool mRestoreToogleState;

	
	public virtual void  Start (){ 
	}
	
	public virtual void  toggle ( bool para  ){
		if(para){
			btnBG.color = new Color(1, 0.91f, 0.41f);
			btnLabel.color = new Color(1, 0.91f, 0.41f);
			isToggled = true;
		}else{
			btnBG.color = new Color(0.74f, 0.74f, 0.74f);
			btnLabel.color = new Color(0.74f, 0.74f, 0.74f);
			isToggled = false;
		}
	}
	
	/// <summary>
	/// The button shows para for 0.7 s and then returns to the opposite state. For example,
	/// toogleClick(true) lights it briefly and leaves it off.
	/// </summary>
	public virtual void  toogleClick ( bool para  ){
		//Let the toogle happen interactivly
		mRestoreToogleState = !para;
		toggle(para);
		Invoke("RestoreToogleState", 0.7f);
	}

	void  RestoreToogleState (){
		toggle(mRestoreToogleState);
	}
	
	public virtual void  toggleOthers ( bool para  ){
		//Toggles the others in the related group that are in the given state
		for (int i = 0; i < toggleGroup.Length; i++) {
			// Every group entry needs a settingsButtonScript component, and each one whose state
			// equals para is flipped.
			settingsButtonScript s = toggleGroup[i].GetComponent("settingsButtonScript") as settingsButtonScript;
			if(s.isToggled == para){
				s.toggle(!para);	
			}
		}
	}
	
	public virtual void  UIbuttonClicked ( GameObject btn  ){
		UnityEngine.GameObject.Find("main").SendMessage("UIbuttonClicked", btn);
		Debug.Log ("Click");
	}
}
