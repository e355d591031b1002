/*
 * Builds the row of platforms in the play scene. Start finds the knife's KnifeControl, whose
 * platforms list holds every spawned platform, and places the spawn cursor at x -15 with width 10.
 * Once PlaySceneManager reports the level is set up, Update spawns the opening run of platforms a
 * single time. TearDownPlatforms shrinks them back with staggered delays.
 */
using UnityEngine;
using System;
using App;

public class PlatformControl : MonoBehaviour
{
    public static PlatformControl instance;

    public float currplatformWidth;
    [SerializeField]
    private float currDist;
    public float currPlatformXPos;
    private bool leftSide;

    GameObject knife;
    [NonSerialized]
    public KnifeControl s_kc;
    private bool initialPlatformsSpawned;

    private int pairCount;

    private int colorIndex;
    private void Awake()
    {
        // Only the first instance is kept as the shared reference.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        knife = GameObject.FindGameObjectWithTag("Knife");
        s_kc = knife.GetComponent<KnifeControl>();

        currPlatformXPos = -15;
        currplatformWidth = 10;

        Camera.main.backgroundColor = AppHelper.HexToColor(GameManager.instance.lastBgColor.Trim('#'));
        PlaySceneManager.instance.fogBg.color = Camera.main.backgroundColor;
        // Platform colours start from the palette entry that matches the saved background colour.
        colorIndex = GameManager.instance.GetColorIndexFromBgColor(GameManager.instance.lastBgColor);
    }

    private void SetupInitialPlatforms()
    {
        GameObject p = null;
        float delay = 0.01f;
        // The loop spawns 26 platforms, 10 units apart. The first 12 grow after delays of 0.01,
        // 0.11 and so on up to 1.11 s; from i = 12 on they grow at once. One more platform is
        // added below, for 27 in all.
        for (int i = 0; i <= 25; i++)
        {            
            p = SpawnNewPlatform();
            p.GetComponent<Base>().Grow(i > 11 ? 0 : delay);            
            delay += 0.1f;

            currPlatformXPos += 10;            
        }

        p = SpawnNewPlatform();
        p.GetComponent<Base>().Grow(0);
        currPlatformXPos += 10;

        // This flag stops Update from spawning the opening run again.
        initialPlatformsSpawned = true;
    }

    public void TearDownPlatforms()
    {
        float delay = 0;
        // The delays are spread over 1.5 s. With 30 platforms the step is 0.05 s, and the last one
        // starts shrinking at 1.45 s. Reverse works in place, so the list stays in reversed order
        // afterwards.
        float increment = 1.5f / s_kc.platforms.Count;
        s_kc.platforms.Reverse();
        foreach (var platform in s_kc.platforms)
        {
            platform.GetComponent<Base>().Shrink(delay);
            delay += increment;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!PlaySceneManager.instance.gameOver)
        {
            if (GetComponent<PlaySceneManager>().levelHasBeenSetUp && !initialPlatformsSpawned)
            {
                SetupInitialPlatforms();
            }
        }
    }

    public GameObject SpawnNewPlatform()
    {
        // Every two spawns the colour index advances and wraps at the end of the palette. With 5
        // colours and an index of 3, the pairs take colours 3, then 4, then 0.
        pairCount++;
        GameObject newPlatform = Instantiate(GetComponent<PlaySceneManager>().currentPlatformToSpawn);

        // The name uses the count before Add, so names run Platform_0, Platform_1 and so on.
        newPlatform.name = "Platform_" + s_kc.platforms.Count;
        newPlatform.transform.localScale = new Vector3(currplatformWidth, 150, 10.5f);

        // Platforms alternate between z -5.2 and 4.3. Because leftSide starts false, the first one
        // sits at 4.3.
        if (leftSide)
        {
            newPlatform.transform.position = new Vector3(currPlatformXPos, -71.5f, -5.2f);
            leftSide = false;
        }
        else
        {
            newPlatform.transform.position = new Vector3(currPlatformXPos, -71.5f, 4.3f);
            leftSide = true;
        }

        s_kc.platforms.Add(newPlatform);

        newPlatform.GetComponent<MeshRenderer>().materials[0].SetColor("_Color", AppHelper.HexToColor(GameManager.instance.colors[colorIndex].Trim('#')));
        newPlatform.GetComponent<Base>().color = GameManager.instance.colors[colorIndex];
        if (pairCount >= 2)
        {
            pairCount = 0;
            colorIndex++;
            if (colorIndex == GameManager.instance.colors.Count)
            {
                colorIndex = 0;
            }
        }

        return newPlatform;
    }
}
