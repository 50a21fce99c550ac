/*
 * Links a UISlider to mainControl: values can be pushed into the slider, and changes are sent back
 * keyed by this object's name.
 */
using UnityEngine;

[System.Serializable]
public class settingsSliderScript : MonoBehaviour
{
	//Vars for sending values back to main
		private mainControl mainCon;
	
	public virtual void  Awake (){ 
		mainCon = UnityEngine.GameObject.Find("main").GetComponent("mainControl") as mainControl;
	}
	
	public virtual void  setSliderVal ( float val  ){
		UISlider slider = (UISlider)GetComponent(typeof(UISlider));
		slider.sliderValue = val;
	}

    public virtual void  UIsliderChanged ( float val  ){  
		mainCon.UIsliderChanged(gameObject.name, val);
    }
}
