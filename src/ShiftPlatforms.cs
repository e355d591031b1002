/*
 * Resizes and repacks the newest platforms after a cut shortens them. ShiftAllPlatforms scales the
 * last 23 entries of the knife's platform list to the new length and lays them end to end from a
 * shifted left anchor. SetNextMaxCutLinePos places the max-cut marker just inside the right edge
 * of the knife's current platform. Both read the KnifeControl found through the "Knife" tag in
 * Start, so neither can run before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using App;

public class ShiftPlatforms : MonoBehaviour
{
    [SerializeField]
    GameObject maxCutLine;

    GameObject knife;
    KnifeControl s_kc;
    /// <summary>
    /// A scratch list, filled and cleared within each ShiftAllPlatforms call.
    /// </summary>
    public List<GameObject> affectedPlatforms = new List<GameObject>();

    void Start()
    {
        knife = GameObject.FindGameObjectWithTag("Knife");
        s_kc = knife.GetComponent<KnifeControl>();
    }

    public void ShiftAllPlatforms(float _lengthBefore, float _lengthLeft)
    {
        // Half of the removed length. Going from 4 to 3 gives 0.5.
        float deltaToLeft = (_lengthBefore - _lengthLeft) / 2;

        // Takes the 23 newest platforms, newest first. The knife's list must hold at least 23
        // entries, or indexing throws.
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 1]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 2]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 3]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 4]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 5]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 6]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 7]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 8]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 9]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 10]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 11]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 12]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 13]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 14]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 15]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 16]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 17]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 18]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 19]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 20]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 21]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 22]);
        affectedPlatforms.Add(s_kc.platforms[s_kc.platforms.Count - 23]);

        foreach (var p in affectedPlatforms)
        {
            p.transform.localScale = new Vector3(_lengthLeft, p.transform.localScale.y, p.transform.localScale.z);
        }

        // After Reverse, the oldest of the 23 comes first and serves as the anchor for the rest.
        affectedPlatforms.Reverse();

        // Moves the anchor left by half the removed length.
        affectedPlatforms[0].transform.position = new Vector3(affectedPlatforms[0].transform.position.x - deltaToLeft,
                                                              affectedPlatforms[0].transform.position.y,
                                                              affectedPlatforms[0].transform.position.z);

        bool first = true;
        int distance = 1;
        foreach (var p in affectedPlatforms)
        {
            if (first)
            {
                first = false;
                continue;
            }

            // Packs each following platform one new length further right. With the anchor at x 10
            // and a length of 3, they land at 13, 16, 19 and so on.
            p.transform.position = new Vector3(affectedPlatforms[0].transform.position.x + (_lengthLeft * distance),
                                               p.transform.position.y,
                                               p.transform.position.z);
            distance++;
        }

        affectedPlatforms.Clear();
    }

    public void SetNextMaxCutLinePos()
    {
        GameObject pl = s_kc.currentPlatform;

        // Right edge of the platform, minus a seventh of the line's width, minus 0.4. A platform
        // at x 5 with width 4 and a line of width 1.4 gives 7 − 0.2 − 0.4 = 6.4.
        maxCutLine.transform.position = new Vector3(pl.transform.position.x + (pl.transform.localScale.x / 2) - maxCutLine.transform.localScale.x / 7f - 0.4f, maxCutLine.transform.position.y, maxCutLine.transform.position.z);
    }
}
