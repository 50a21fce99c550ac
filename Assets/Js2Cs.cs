/*
 * Calls public static methods by class and method name through reflection on the Assembly-CSharp
 * assembly, which is loaded once when the class is first used. Each variant unboxes the result to
 * its own type. A class name that GetType cannot find yields null, so the call throws
 * NullReferenceException.
 */
using UnityEngine;
using System.Reflection;

public static class Js2Cs {
  static Assembly msAssem = Assembly.Load("Assembly-CSharp");

  public static void VoidInvoke(string className, string methodName, params object[] args) {
    // The default binder picks the overload by argument count and types. Any return value is
    // discarded.
    msAssem.GetType(className).InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, args);
  }
  public static int IntInvoke(string className, string methodName, params object[] args) {
    // Unboxing needs the exact type: a method returning short or long throws InvalidCastException
    // here, and a null result throws NullReferenceException.
    return (int)(msAssem.GetType(className).InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, args));
  }
  public static uint UintInvoke(string className, string methodName, params object[] args) {
    return (uint)(msAssem.GetType(className).InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, args));
  }
  public static long LongInvoke(string className, string methodName, params object[] args) {
    return (long)(msAssem.GetType(className).InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, args));
  }
  public static float FloatInvoke(string className, string methodName, params object[] args) {
    return (float)(msAssem.GetType(className).InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, args));
  }
  public static bool BoolInvoke(string className, string methodName, params object[] args) {
    return (bool)(msAssem.GetType(className).InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, args));
  }
  public static string StringInvoke(string className, string methodName, params object[] args) {
    // A null result passes through as null, unlike the value-type variants.
    return (string)(msAssem.GetType(className).InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, args));
  }
}
