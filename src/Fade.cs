using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its Graphic at full alpha and fades it out over duration seconds.
/// </summary>
public class Fade : MonoBehaviour {

    public float duration = 1f;

    public void FadeOnce() {
        // A fade still running starts over from full alpha.
        StopCoroutine("FadeOut");
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut() {
        Graphic graphic = GetComponent<Graphic>();
        Color col = graphic.color;

        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1) {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / duration;
            graphic.color = Color.Lerp(new Color(col.r, col.g, col.b, 1), new Color(col.r, col.g, col.b, 0), percentageComplete);

            yield return null;
        }
    }
}
