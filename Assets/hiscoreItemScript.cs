/*
 * Fills one high-score row with a name, a date and a points value split across two labels, and
 * switches the row between white and black text to highlight it.
 */
using UnityEngine;

[System.Serializable]
public class hiscoreItemScript : MonoBehaviour
{
	public UISprite medalSp;
	public UILabel nameSp;
	public UILabel dateSp;
	public UILabel pointsSpS;
	public UILabel pointsSpL;
	public UILabel pointsSpFix;
	public UILabel rankSP;
	

	public virtual void  setName ( string nam  ){  
			nameSp.text = nam;
    }
	
	public virtual void  setDate ( string dat  ){  
			dateSp.text = dat;
    }
	
	/// <summary>
	/// Splits the points string so its last two characters go to the small label and the rest go to
	/// the large one. For example, "12345" gives large "123" and small "45".
	/// </summary>
	public virtual void  setPoints ( string pts  ){ 
		string smallPts;
		string largePts;
		
		if(pts.Length > 2){
			smallPts = pts.Substring(pts.Length -2);
			largePts = pts.Substring(0, pts.Length -2);
			
			pointsSpL.text = largePts;
			pointsSpS.text = smallPts;
		}else{
			// With two digits or fewer, the large label is cleared.
			pointsSpL.text = "";
			pointsSpS.text = pts;
		}
		
		// The large label is then moved to 20 units left of the small label's x, while its y and z
		// stay as they were.
		Vector3 largePos = pointsSpL.transform.localPosition;
		largePos.x = pointsSpS.transform.localPosition.x - 20;
		pointsSpL.transform.localPosition = largePos;
    }
	
	public virtual void  hilite ( bool para  ){
		// rankSP is optional and checked first; every other label must be assigned.
		if(para){
			if(rankSP)
				rankSP.color = Color.white;
			nameSp.color = Color.white;
			dateSp.color = Color.white;
			pointsSpS.color = Color.white;
			pointsSpL.color = Color.white;
			pointsSpFix.color = Color.white;
		}else{
			if(rankSP)
				rankSP.color = Color.black;
			nameSp.color = Color.black;
			dateSp.color = Color.black;
			pointsSpS.color = Color.black;
			pointsSpL.color = Color.black;
			pointsSpFix.color = Color.black;
		}
	}
}
