/*
 * Shows and hides a dialog through the Animator bool ShowDialogFlag, and reports the user's answer
 * by SendMessage. SetDialogCallback must be called before OnClick. OnClick sends the bool to the
 * named method and then closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBoxScript : MonoBehaviour {

  public Text TextObj;
  public Animator AnimatorObj;

  GameObject mDialogCallbackObj;
  string mDialogCallback = string.Empty;

  // use for initialization
  void Awake () {
	 AnimatorObj.SetBool("ShowDialogFlag", false);
  }

  public void SetDialogCallback(GameObject go, string callback) {
	 mDialogCallbackObj = go;
	 mDialogCallback = callback;
  }
  public void Show() {
	 AnimatorObj.SetBool("ShowDialogFlag", true);
  }
  public bool isActive {
	 get {
		// Still true while the closing animation plays, until base layer 0 reaches
		// ClosedDialogAnimation.
		return (
		  AnimatorObj.GetCurrentAnimatorStateInfo(0).IsName("ClosedDialogAnimation") == false ||
		  AnimatorObj.GetBool("ShowDialogFlag")
		  );
	 }
  }
  public string text {
	 get {
		return TextObj.text;
	 }
	 set {
		TextObj.text = value;
	 }
  }

  public void OnClick(bool flag) {
	 mDialogCallbackObj.SendMessage(mDialogCallback, flag);
	 AnimatorObj.SetBool("ShowDialogFlag", false);
  }
}
