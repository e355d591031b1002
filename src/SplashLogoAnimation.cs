/*
 * Plays the splash and then loads the menu. Two coroutines run side by side. One fades this
 * object's image in and then out over 2.3 seconds. The other waits 2 seconds, fades img1 out over
 * 1 second, darkens the overlay over 0.5 seconds, and loads MainMenu about 3.5 seconds in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashLogoAnimation : MonoBehaviour
{
    public Sprite[] sprites;
    public Image img1;
    public Image loadingBg;
    Image img;

    void Start()
    {
        img = GetComponent<Image>();

        // Starts the overlay fully transparent so the logo is visible until the final fade.
        loadingBg.color = new Color(0, 0, 0, 0);

        StartCoroutine("SplashCoroutine");
        StartCoroutine("SplashCoroutine2");
    }

    /// <summary>
    /// Each half lasts 1.15 seconds, and Color.Lerp clamps any overshoot past 1.
    /// </summary>
    IEnumerator SplashCoroutine()
    {
        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 1.15f;
            img.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);

            yield return null;
        }

        startedLerpingTime = Time.time;
        percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 1.15f;
            img.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);

            yield return null;
        }
    }

    IEnumerator SplashCoroutine2()
    {
        // Starts during the logo's fade-out, 0.3 seconds before it ends, so the two fades overlap.
        yield return new WaitForSeconds(2f);   

        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 1f;
            img1.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);

            yield return null;
        }

        startedLerpingTime = Time.time;
        percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.5f;
            loadingBg.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), percentageComplete);

            yield return null;
        }

        // Loads only after the overlay is fully black, so the scene switch is hidden.
        SceneManager.LoadScene("MainMenu");
    }
}
