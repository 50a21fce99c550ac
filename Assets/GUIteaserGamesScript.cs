using UnityEngine;
using System.IO;

// The teaser of one game in the GAMES box: its store item, its scene and, when it comes from the
// games data server, its bundle and the progress of its download.
[System.Serializable]
public class GUIteaserGamesScript : MonoBehaviour
{
	public string gameName;
	public string sceneName;
	public string storeItem;
	private UILabel textLabel;
	private string mText;

	// item: data_games field 4, the store item that sells the game, empty when it is free;
	// level: field 3, the game's scene, or its bundle file ("scene.unity3d") on the games data server
	public virtual void  init ( string nam, string item, string level ){
		gameName = nam;
		storeItem = item;
		sceneName = Path.GetFileNameWithoutExtension(level);
		if (level != sceneName)
			AssetBundleLoaderManagerScript.AddBundle(sceneName, level);
		textLabel = transform.Find("text").GetComponent<UILabel>();
		mText = textLabel.text;
	}

	public virtual void  Update (){
		if (AssetBundleLoaderManagerScript.IsLoading(sceneName))
			textLabel.text = "Laden " + Mathf.RoundToInt(AssetBundleLoaderManagerScript.LoadingProgress(sceneName) * 100) + "%";
		else
			textLabel.text = mText;
	}

	public virtual void  buyStoreItem (){
		if (storeItem != "" && !SoomlaManagerScript.IsOwned(storeItem))
			SoomlaManagerScript.BuyItem(storeItem);
	}

	public virtual bool IsReadyToPlay (){
		return storeItem == "" || SoomlaManagerScript.IsOwned(storeItem);
	}

	public virtual string getSceneName (){
		return sceneName;
	}

	// held down: a downloaded game offers to delete its files
	public virtual void  OnPmMouseHold (){
		if (AssetBundleLoaderManagerScript.IsBundle(sceneName) && AssetBundleLoaderManagerScript.IsBundleLoadedOrInApp(sceneName))
			GameObject.Find("main").SendMessage("DeleteGame", sceneName);
	}
}
