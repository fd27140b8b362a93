/*
 * Draws one static log string in a centered full-screen box on each GUI pass; AddMessage appends a
 * wrapped line and Clear empties it.
 */
using UnityEngine;

public class ScreenLog : MonoBehaviour {

    private static string text = string.Empty;

    GUIStyle logStyle;

    private void OnGUI()
    {
        if (logStyle == null)
        {
            // The style is built inside OnGUI because GUI.skin can only be used there.
            logStyle = new GUIStyle(GUI.skin.box);
            logStyle.alignment = TextAnchor.MiddleCenter;
            logStyle.normal.textColor = Color.white;
        }

        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), text, logStyle);
    }

    public static void AddMessage(string message)
    {
        text += "\n" + Utils.FormatString(message, 50);
    }

    public static void Clear()
    {
        text = string.Empty;
    }
}
