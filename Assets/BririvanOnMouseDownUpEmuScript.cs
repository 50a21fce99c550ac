/*
 * Holds a camera (the main camera if none is set), a raycast distance and a layer mask, with the
 * bits for IgnoreLayers cleared in Awake. The first instance becomes the static one behind
 * RaycastLayerMask and Active, which need an instance to have run Awake. Later instances still
 * build their own mask, readable through RaycastLayerMaskLocal.
 */
using UnityEngine;

public class BririvanOnMouseDownUpEmuScript : MonoBehaviour
{
  private static BririvanOnMouseDownUpEmuScript msSingleton;
  public Camera CameraObj;
  public float RaycastDistance = 1000f;
  public string[] IgnoreLayers;
  public bool DontDestroyOnLoadLevelFlag;
  public bool UseCameraLayerMaskFlag = true;
  private int mLayerMask = int.MaxValue;

  public static int RaycastLayerMask
  {
    get {
      return msSingleton.mLayerMask;
    }
    set {
      msSingleton.mLayerMask = value;
    }
  }
  
  public static bool Active
  {
    get {
      return msSingleton.enabled;
    }
    set {
      msSingleton.enabled = value;
    }
  }
  
  public int RaycastLayerMaskLocal
  {
    get {
      return mLayerMask;
    }
    set {
      mLayerMask = value;
    }
  }
  
  void Awake()
  {
    if(msSingleton == null) {
      msSingleton = this;
    }

    if(CameraObj == null) {
      CameraObj = Camera.main;
    }
    
    // A copy of this object arriving with a later scene does not replace the static instance,
    // because only a null instance is overwritten.
    if(DontDestroyOnLoadLevelFlag == true) {
      Object.DontDestroyOnLoad(gameObject);
    }

    if(IgnoreLayers != null) {
      foreach(string l in IgnoreLayers) {
        // Clearing the bit removes the layer; a repeated name changes nothing, and an unknown
        // one (-1) clears bit 31, which the mask never includes.
        mLayerMask &= ~(1 << (LayerMask.NameToLayer(l) & 31));
      }
    }
  }

  void OnDestroy()
  {
    if(msSingleton == this) {
      msSingleton = null;
    }
  }
}
