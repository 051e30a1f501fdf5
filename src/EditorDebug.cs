/*
 * Calls to Log are left out at compile time unless UNITY_EDITOR is defined; even where they
 * remain, the body is empty, so nothing is logged.
 */
using UnityEngine;
using System.Diagnostics;

public class EditorDebug : MonoBehaviour {

    [Conditional("UNITY_EDITOR")]
    public static void Log(object message)
    {
    }
}
