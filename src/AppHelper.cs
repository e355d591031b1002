using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public static class AppHelper {

    /// <summary>
    /// Parses "RRGGBBAA" hex, without the leading '#', into a colour.
    /// </summary>
    public static Color HexToColor(string hex) {
        float[] channels = new float[4];
        for (int i = 0; i < 4; i++) {
            channels[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
        }
        return new Color(channels[0], channels[1], channels[2], channels[3]);
    }

    /// <summary>
    /// True when this frame's press went to a UI element rather than the play area.
    /// </summary>
    public static bool IsPointerOverUIObject() {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
