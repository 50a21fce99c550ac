/*
 * Forwards messages to Debug.Log only in development builds while DebugEnabledFlag is true; the
 * two-argument form joins text and message with a space.
 */
using UnityEngine;

public static class BririvanDebugScript {
  static public bool DebugEnabledFlag = true;

  static public void Log(object message) {
    if(Debug.isDebugBuild == true && DebugEnabledFlag == true) {
      Debug.Log(message);
    }
  }
    
  static public void Log(string text,object message) {
    if(Debug.isDebugBuild == true && DebugEnabledFlag == true) {
      Debug.Log(text+" "+message);
    }
  }
}
