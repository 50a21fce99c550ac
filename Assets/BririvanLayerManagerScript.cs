/*
 * Holds an editable list of layer names as a singleton and maps a name to its index, or to a
 * one-bit mask for that index. It also runs in edit mode, where a duplicate instance is logged and
 * destroyed instead of throwing as it does in play mode.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class BririvanLayerManagerScript : MonoBehaviour {
  private static BririvanLayerManagerScript msSingleton;
  public List<string> Layers;

	/// <summary>
	/// Returns -1 when no instance is registered, the name is empty, or the name is not in the
	/// list; otherwise it returns its position, e.g. 5 for the sixth entry.
	/// </summary>
	static public int GetLayerNr(string layerName)
	{
	  if(msSingleton == null || layerName.Length == 0) {
	    return -1;
    }

	  int layer_index = msSingleton.Layers.IndexOf(layerName);
	  
	  if(layer_index >= 0) {
	    return layer_index;
    }

	  return -1;
  }
	
  
	/// <summary>
	/// Same lookup returned as a mask, with 0 on failure: index 5 gives 1 &lt;&lt; 5 = 32.
	/// </summary>
	static public int GetLayerValue(string layerName)
	{
	  if(msSingleton == null || layerName.Length == 0) {
	    return 0;
    }

	  int layer_index = msSingleton.Layers.IndexOf(layerName);
	  
	  if(layer_index >= 0) {
	    return (1 << layer_index);
    }

	  return 0;
  }
  
  /// <summary>
  /// Refills the list with Unity's names for layers 0 to 31, so each list position matches its
  /// layer number.
  /// </summary>
  [ContextMenu("GetLayers")]
  private void GetLayers()
  {
	  Layers.Clear();
    for(int i = 0; i < 32; i++) {
      Layers.Add(LayerMask.LayerToName(i));
    }
  }
  
  void Awake()
  {
    if(msSingleton != null) {
      if(msSingleton != this) {
        if(Application.isPlaying == true) {
          throw new UnityException("LayerManagerScript is a Singleton");
        }
        Debug.Log("LayerManagerScript is a Singleton");
        DestroyImmediate(this);
      }
    } else {
      msSingleton = this;
    }
  }
  
  void OnDestroy()
  {
    if(msSingleton == this) {
      msSingleton = null;
    }
  }
}
