using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes its Image to flashColor and back to the colour it had at Awake over duration seconds.
/// </summary>
public class FlashImage : MonoBehaviour {

    public Color flashColor = new Color(1, 0, 0);
    public float duration = 0.5f;

    private Image img;
    private Color normalColor;

    void Awake() {
        img = GetComponent<Image>();
        normalColor = img.color;
    }

    public void FlashOnce() {
        StopCoroutine("Flash");
        StartCoroutine("Flash");
    }

    IEnumerator Flash() {
        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1) {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / duration;
            img.color = Color.Lerp(flashColor, normalColor, percentageComplete);

            yield return null;
        }
    }
}
