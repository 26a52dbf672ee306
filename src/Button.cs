using System;
using UnityEngine;

/// <summary>
/// An on-screen button. A press is read in the frame after the one that drew it.
/// </summary>
[Serializable]
public class Button : MonoBehaviour
{
    public string text = string.Empty;
    public Rect rect = new Rect(0, 0, 100, 50);

    bool down = false;

    void OnGUI()
    {
        down = GUI.Button(rect, text);
    }

    public bool IsDownPressed()
    {
        return down;
    }
}
