/*
 * Spins the object about z at 2 degrees per second, independent of frame rate.
 */
using UnityEngine;

[System.Serializable]
public class sunScript : MonoBehaviour
{
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		gameObject.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 2));
	}
}
