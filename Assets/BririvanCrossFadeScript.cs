/*
 * Fades the screen to black and back by tweening the colour of this object's MeshRenderer, which
 * is placed in front of the main camera. One instance registers itself as the static singleton in
 * Awake, and the static FadeIn and FadeOut calls run coroutines on it, so that instance must exist
 * first. Each coroutine waits while another fade holds mIsFadingFlag, so a FadeOut followed by a
 * FadeIn play one after the other instead of fighting over the colour.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshRenderer))]
public class BririvanCrossFadeScript : MonoBehaviour
{
  private static BririvanCrossFadeScript msSingleton;
  public float FadeTime = 3.0f;
  private bool mIsFadingFlag;
  private BririvanSpriteScript mSpriteScript;    
  private Material mMaterial;

  static public void FadeIn()
  {
    msSingleton.StartCoroutine("FadeInCoR");
  }
  
  static public void FadeOut()
  {
    msSingleton.StartCoroutine("FadeOutCoR");
  }

  static public bool IsFadingFlag {
    get { return msSingleton.mIsFadingFlag; }
  }

  void Awake()
  {
    if(msSingleton != null) {
      if(msSingleton != this) {
        throw new UnityException("CrossFadeScript is a Singleton");
      }
    } else {
      msSingleton = this;
      Init();
    }
  }
  
  void Init()
  {
    mSpriteScript = gameObject.AddComponent<BririvanSpriteScript>();
    
    // A transparent shader lets the alpha of the material colour control coverage; the renderer
    // stays hidden until a fade-out enables it.
    GetComponent<Renderer>().material.shader = Shader.Find ("Transparent/Diffuse");
    GetComponent<Renderer>().enabled = false;

    mSpriteScript.TexWidth = 1500;
    mSpriteScript.TexHeight = 1500;
    
    // Places the sprite at x and y 0, two units from the camera toward z 0: a camera at z -10 puts
    // it at z -8.
    mSpriteScript.transform.position = new Vector3(0,0,Camera.main.transform.position.z < 0 ? Camera.main.transform.position.z + 2:Camera.main.transform.position.z - 2);
  }
  
  IEnumerator FadeInCoR()
  {    
    while(mIsFadingFlag == true) {
      yield return null;
    }
    
    mIsFadingFlag = true;
    
    float t = 0f;    
    
    while(t < FadeTime) {
      GetComponent<Renderer>().material.color = Color.Lerp(Color.black,Color.clear, t / FadeTime);
      // The blend is t / FadeTime, so with FadeTime 3 it reaches 0.5, half-transparent black,
      // after about 1.5 s.
      t += Time.smoothDeltaTime;
      yield return null;
    }
    
    // The loop exits as soon as t passes FadeTime, before the blend reaches exactly 1, so the
    // final colour is forced here before the renderer is hidden.
    GetComponent<Renderer>().material.color = Color.clear;
    GetComponent<Renderer>().enabled = false;
    
    mIsFadingFlag = false;
  }
  
  IEnumerator FadeOutCoR()
  {    
    while(mIsFadingFlag == true) {
      yield return null;
    }
    
    mIsFadingFlag = true;
    
    float t = 0f;    
    
    GetComponent<Renderer>().enabled = true;
    
    while(t < FadeTime) {
      GetComponent<Renderer>().material.color = Color.Lerp(Color.clear, Color.black ,t / FadeTime);
      t += Time.smoothDeltaTime;
      yield return null;
    }
    
    GetComponent<Renderer>().material.color = Color.black;
    // The renderer stays enabled and black, keeping the screen covered until the next FadeIn; the
    // flag is released one frame later.
    yield return null;
    
    mIsFadingFlag = false;
  }
  
  void OnDestroy()
  {
    if(msSingleton == this) {
      msSingleton = null;
    }
  }
}
