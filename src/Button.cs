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

    int pressed_frame = -1;

    void OnGUI()
    {
        // OnGUI runs more than once a frame, and only the call that saw the press returns true.
        if (GUI.Button(rect, text)) pressed_frame = Time.frameCount;
    }

    public bool IsDownPressed()
    {
        return Time.frameCount == pressed_frame + 1;
    }
}
