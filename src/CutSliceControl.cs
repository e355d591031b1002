using UnityEngine;

/// <summary>
/// Sits on a cut slice's mesh; a slice from a perfect cut is tinted perfectColor.
/// </summary>
public class CutSliceControl : MonoBehaviour {

    public Color perfectColor = new Color(1f, 0.84f, 0f);

    public void SetPerfectCut(int perfectCutCount) {
        if (perfectCutCount > 0) {
            GetComponent<MeshRenderer>().material.color = perfectColor;
        }
    }
}
