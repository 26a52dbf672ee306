using System;
using UnityEngine;

/// <summary>
/// A text on the screen, drawn with its style while enabled.
/// </summary>
[Serializable]
public class gui_label : MonoBehaviour
{
    public string text = string.Empty;
    public GUIStyle gui_style;
    public Rect rect = new Rect(0, 0, 300, 50);

    void OnGUI()
    {
        GUI.Label(rect, text, gui_style);
    }
}
