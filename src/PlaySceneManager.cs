/*
 * Runs one round of the slicing game scene. It sets up the level, mirrors the score and gem count
 * to the HUD each frame, and ends the round through GameOver, which banks gems, saves the best
 * score, reports analytics and may show an ad. ShowRewind can pause the round on a rewind offer
 * instead. Its five-second timer either runs out into SkipRewind and GameOver, or is cut short by
 * a rewarded ad whose event handler calls UseRewind. Leaving restarts or reloads scenes, and
 * MainMenu first plays the fall-and-fade exit in EndGameAnimation. Persistent state lives on
 * GameManager's singleton, which these methods read and write.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using App;
using UnityEngine.Analytics;

public class PlaySceneManager : MonoBehaviour
{
    /// <summary>
    /// Static handle, also used inside this class by IncreaseDiamondsText and
    /// ChangeBgColorCoroutine. Awake fills it only while it is null. Unity's null check also treats
    /// an object destroyed by an earlier scene load as null, so each reload of the scene hands the
    /// handle to the new manager.
    /// </summary>
    public static PlaySceneManager instance = null;
    /// <summary>
    /// NonSerialized, so every load starts at false whatever the inspector holds. GameOver sets it
    /// to true, which stops the play timer in Update and keeps the Back key from running GameOver a
    /// second time.
    /// </summary>
    [System.NonSerialized]
    public bool gameOver = false;
    public int currScore = 0;
    /// <summary>
    /// Gems picked up in this round only. Start zeroes them, and GameOver adds them to
    /// GameManager's bank once.
    /// </summary>
    public int diamonds = 0;
    public int perfectCutCount = 0;

    [SerializeField]
    GameObject gameOverScreen;
    [SerializeField]
    GameObject gameplayScreen;
    [SerializeField]
    GameObject rewindScreen;
    [SerializeField]
    Text scoreText;
    [SerializeField]
    Text gameOverScoreText;
    [SerializeField]
    Text gameOverTopScoreText;
    [SerializeField]
    GameObject knifeBlade;
    [SerializeField]
    GameObject knife;
    [SerializeField]
    GameObject knifeWire;
    [SerializeField]
    GameObject bgObj;
    public GameObject cutLine;
    public GameObject cutLineMax;
    public AudioClip[] slicesSFX;
    public AudioClip[] perfectSfx;
    public AudioClip perfectSlice;
    public AudioClip decresePlatform;
    public AudioClip increasePlatform;
    public AudioClip buttonSfx;
    public AudioClip sliceSfx;
    [SerializeField]
    Material redScheme;
    [SerializeField]
    Material greenScheme;
    [SerializeField]
    Material yellowScheme;
       public GameObject mainBg;
    [SerializeField]
    GameObject wallForSlice1;
    [SerializeField]
    GameObject wallForSlice2;
    [SerializeField]
    GameObject slicedObject1;
    [SerializeField]
    GameObject slicedObject2;
    /// <summary>
    /// Holds the inspector entries plus every AudioSource that Start finds on the main camera.
    /// PlayAudio plays through the first entry, so the list must not stay empty.
    /// </summary>
    [SerializeField]
    List<AudioSource> auso = new List<AudioSource>();
    [SerializeField]
    GameObject sbGreen;
    [SerializeField]
    GameObject sbRed;
    [SerializeField]
    GameObject sbYellow;
    [SerializeField]
    GameObject bg1;
    [SerializeField]
    GameObject bg2;
    [SerializeField]
    GameObject bg3;
    [SerializeField]
    GameObject base1;
    [SerializeField]
    GameObject base2;
    [SerializeField]
    GameObject base3;
    [SerializeField]
    GameObject aimGreen;
    [SerializeField]
    GameObject aimRed;
    [SerializeField]
    GameObject aimYellow;
    [SerializeField]
    GameObject splitWall1;
    [SerializeField]
    GameObject splitWall2;
    [SerializeField]
    GameObject splitWall3;
    [SerializeField]
    Transform presetWallTransform;
    [SerializeField]
    Transform presetWallBaseTransform;
    [SerializeField]
    List<Material> bgMats = new List<Material>();
    public Material sliceMaterial;
    public GameObject currentPlatformToSpawn;
    public GameObject currentSlicesToSpawn;
    public GameObject currentWallForSlice;
    public Fade sizeUpText;
    public Fade perfectText;
    public Text diamondsText;
    public Fade plusOneText;
    public Fade plusOneTextDiamond;

    public Text gameOverDiamondsText;
    public Fade gameOverPlusOneText;
    public Fade gameOverPlusOneTextDiamond;

    public bool levelHasBeenSetUp = false;
    /// <summary>
    /// The knife's KnifeControl, cached in Awake. The rewind methods restore its cut state and
    /// reach its parent's TrailSinMovement through it.
    /// </summary>
    KnifeControl s_kc;
    public Image loadingBg;
    public Image fogBg;
    /// <summary>
    /// Play time in seconds, counted only while the round is running. GameOver reports it as
    /// seconds_played.
    /// </summary>
    float secondsElapsed = 0;
    public GameObject privacyPolicyPanel;
    /// <summary>
    /// True only between ShowRewind and the UseRewind or SkipRewind call that closes the offer.
    /// </summary>
    public bool inRewind = false;
    public GameObject tapToRestartButton;
    public GameObject adForDiamondsButton;
    public Graphic currentScore;
    public Graphic topScore;
    public Graphic topScoreIcon;
    public Graphic missionsButton;
    public Graphic noAdsButton;
    public Graphic shareButton;
    public Graphic rateUsButton;
    public Graphic settingsButton;
    /// <summary>
    /// The running background fade, kept so that ChangeBgColor can stop it before starting another
    /// one.
    /// </summary>
    Coroutine changeBgColorCoroutine;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Cached here, before any Start runs, so rewind calls can use it at any point.
        s_kc = knife.GetComponent<KnifeControl>();

        // Puts the screens in play layout: the game-over panel is hidden, the HUD is shown, and
        // both cut lines stay off until gameplay code turns them on.
        gameOverScreen.SetActive(false);
        gameplayScreen.SetActive(true);
        knifeBlade.SetActive(true);
        cutLine.SetActive(false);
        cutLineMax.SetActive(false);

        Knife.instance.SetActivePlayerKnife();
    }

    // Start is called before the first frame update
    void Start()
    {
        GameManager.instance.GetComponent<AdsManager>().InitAds();

        // Must run before any PlayAudio call, because PlayAudio indexes the first entry of auso.
        GetAudioSourceComponents();
        SetupLevel();

        // Resets the per-round counters. The round's gem count is zero here, so the HUD shows just
        // the banked total.
        diamonds = 0;
        perfectCutCount = 0;
        secondsElapsed = 0;
        diamondsText.text = GameManager.instance.diamonds.ToString();

        UIParticles.instance.StartUIParticles();
        GameManager.instance.playCount++;

        // The intro fade lasts 0.5 seconds, and StartGameplay is invoked a second after the fade
        // ends.
        Invoke("StartGameplay", 1.5f);
        StartCoroutine("GameplayIntroAnimation");

        RefreshUI();

        EventManager.StartListening("NoAdsPurchased", delegate ()
        {
            RefreshUI();
        });

        // One handler serves both rewarded ads and branches on the type that ShowRewardedAd
        // recorded. A Rewind ad resumes play, and a Diamonds ad refreshes the game-over gem total
        // and plays the "+ 20" pop-up.
        EventManager.StartListening("RewardedAdFinished", delegate ()
        {
            if (GameManager.instance.GetComponent<AdsManager>().GetAdType() == AdType.Rewind)
            {
                UseRewind();
            }

            if (GameManager.instance.GetComponent<AdsManager>().GetAdType() == AdType.Diamonds)
            {
                gameOverDiamondsText.text = GameManager.instance.diamonds.ToString();
                gameOverPlusOneText.GetComponent<Text>().text = "+ 20";
                gameOverPlusOneText.FadeOnce();
                gameOverPlusOneTextDiamond.FadeOnce();
            }
        });

        AnalyticsEvent.LevelStart(SceneManager.GetActiveScene().name, null);

        MoreMountains.NiceVibrations.MMVibrationManager.iOSInitializeHaptics();
    }

    /// <summary>
    /// Fades the loading overlay out over the last background color. Alpha runs from 1 to 0 over
    /// 0.5 seconds: at 0.25 seconds it is 0.5. Color.Lerp clamps t, so a last frame that overshoots
    /// 1 still ends at exactly 0.
    /// </summary>
    IEnumerator GameplayIntroAnimation()
    {
        // Trim strips any '#' from either end before the hex is parsed.
        Color col = AppHelper.HexToColor(GameManager.instance.lastBgColor.Trim('#'));
        loadingBg.color = new Color(col.r, col.g, col.b, 0);

        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.5f;
            loadingBg.color = Color.Lerp(new Color(loadingBg.color.r, loadingBg.color.g, loadingBg.color.b, 1), new Color(loadingBg.color.r, loadingBg.color.g, loadingBg.color.b, 0), percentageComplete);

            yield return null;
        }
    }

    void StartGameplay()
    {

    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = currScore.ToString();

        // Back on Android closes the round through GameOver so score and gems are saved, unless
        // the round is already over, then leaves at once without the exit animation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!gameOver)
            {
                GameOver();
            }
            SceneManager.LoadScene("MainMenu");
        }

        if (!gameOver)
        {
            secondsElapsed += Time.deltaTime;
        }
    }

    private void GetAudioSourceComponents()
    {
        foreach (AudioSource source in Camera.main.GetComponents<AudioSource>())
        {
            auso.Add(source);
        }
    }

    /// <summary>
    /// Picks the slice prefab and copies the wall's shared material into sliceMaterial. Reading
    /// sharedMaterial does not create a per-renderer copy of the material. The method then marks
    /// the level as set up.
    /// </summary>
    void SetupLevel()
    {
        int rand = UnityEngine.Random.Range(0, 3);
        GameObject hObj = new GameObject();

        switch (rand)
        {
            case 0:
                currentSlicesToSpawn = slicedObject1;
                break;

            case 1:
                currentSlicesToSpawn = slicedObject1;
                break;

            case 2:
                currentSlicesToSpawn = slicedObject1;
                break;
        }

        sliceMaterial = currentWallForSlice.GetComponent<MeshRenderer>().sharedMaterial;

        levelHasBeenSetUp = true;
    }

    /// <summary>
    /// Ends the round. It saves the best score, banks the round's gems and swaps the HUD for the
    /// game-over panel. It then counts weak rounds for ad pacing and flushes PlayerPrefs.
    /// </summary>
    public void GameOver()
    {
        UIParticles.instance.StopUIParticles();

        gameOver = true;
        gameOverScoreText.text = currScore.ToString();

        // The test is strictly greater, so a score that only ties the best does not rewrite it.
        if (currScore > GameManager.instance.maxScore)
        {
            Debug.Log("saving score");
            PlayerPrefs.SetInt("MaxScore", currScore);
            GameManager.instance.maxScore = currScore;
        }

        // The only place where this round's gems join the bank. IncreaseDiamondsText shows the sum
        // earlier but stores nothing.
        GameManager.instance.SetDiamonds(GameManager.instance.diamonds + diamonds);
        gameOverDiamondsText.text = GameManager.instance.diamonds.ToString();
        gameOverTopScoreText.text = GameManager.instance.maxScore.ToString();

        // Located by the child path "Diamonds/Text", so renaming that child breaks this line.
        gameOverScreen.transform.Find("Diamonds/Text").GetComponent<Text>().text = GameManager.instance.diamonds.ToString();
        gameOverScreen.SetActive(true);
        gameplayScreen.SetActive(false);
        rewindScreen.SetActive(false);
        knifeBlade.SetActive(false);
        cutLine.SetActive(false);
        cutLineMax.SetActive(false);

        var parameters = new Dictionary<string, object>();
        parameters.Add("seconds_played", secondsElapsed);
        parameters.Add("points", GameManager.instance.maxScore);

        AnalyticsEvent.LevelComplete(SceneManager.GetActiveScene().name, parameters);


        // Rounds under 12 points count as weak. Three weak rounds in a row, for example scores of
        // 5, 9 and 11, reach the threshold. The counter then resets and an interstitial plays
        // unless no-ads was bought. Any round of 12 or more clears the streak.
        if (currScore < 12)
        {
            GameManager.instance.IncreaseWeakGamesCounter();
        }
        else
        {
            GameManager.instance.ResetWeakGamesCounter();
        }

        if (GameManager.instance.weakGamesCounter >= 3)
        {
            GameManager.instance.ResetWeakGamesCounter();
            if (GameManager.instance.noads == 0)
            {
                GameManager.instance.GetComponent<AdsManager>().ShowGameplayAd();
            }
        }

        // Writes pending PlayerPrefs changes, such as MaxScore, to disk now rather than waiting
        // for application quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Freezes play on the rewind offer: the camera and the knife's trail movement stop while the
    /// timer runs.
    /// </summary>
    public void ShowRewind()
    {
        inRewind = true;

        UIParticles.instance.StopUIParticles();

        gameOverScreen.SetActive(false);
        gameplayScreen.SetActive(false);
        rewindScreen.SetActive(true);

        Camera.main.GetComponent<CameraMovement>().StopCamera();
        s_kc.transform.parent.GetComponent<TrailSinMovement>().allowMovement = false;

        // Started by name, so the StopCoroutine("RewindAutoClose") calls in UseRewind and
        // SkipRewind can stop it.
        StartCoroutine("RewindAutoClose");
    }

    /// <summary>
    /// Drains the timer image over 5 seconds: at 2.5 seconds fillAmount is 0.5. When it empties
    /// with no choice made, the offer is declined through SkipRewind.
    /// </summary>
    IEnumerator RewindAutoClose()
    {
        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        Image img = rewindScreen.transform.Find("RewindTimer").GetComponent<Image>();

        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 5f;
            img.fillAmount = Mathf.Lerp(1, 0, percentageComplete);

            yield return null;
        }

        SkipRewind();
    }

    /// <summary>
    /// Only requests the ad. The rewind itself happens in UseRewind, called from the
    /// RewardedAdFinished handler set up in Start.
    /// </summary>
    public void UseRewindForAd()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.GetComponent<AdsManager>().ShowRewardedAd(AdType.Rewind);
    }

    public void UseRewind()
    {
        inRewind = false;

        StopCoroutine("RewindAutoClose");
        PlayAudio(buttonSfx);

        rewindScreen.SetActive(false);
        gameplayScreen.SetActive(true);
        // Gives the knife back the cut length it had before the failed cut and clears its in-cut
        // flags, so play resumes from the prior state.
        s_kc.cutLength = s_kc.previousCutLength;
        s_kc.cutting = false;
        s_kc.addedSpeed = false;
        s_kc.transform.parent.GetComponent<TrailSinMovement>().ResetMovement();

        // Resumes the camera before RewindCamera so that the camera is running again when it is
        // moved back.
        Camera.main.GetComponent<CameraMovement>().ResumeCamera();
        Camera.main.GetComponent<CameraMovement>().RewindCamera();
        UIParticles.instance.StartUIParticles();
    }

    public void SkipRewind()
    {
        // Undoes the movement freeze from ShowRewind before the round ends through GameOver.
        s_kc.transform.parent.GetComponent<TrailSinMovement>().allowMovement = true;
        inRewind = false;

        StopCoroutine("RewindAutoClose");
        Camera.main.GetComponent<CameraMovement>().ResumeCamera();
        PlayAudio(buttonSfx);

        GameOver();
    }

    public void Restart()
    {
        PlayAudio(buttonSfx);
        gameOverScreen.SetActive(false);
        rewindScreen.SetActive(false);
        gameplayScreen.SetActive(true);

        // Reloads the game scene from scratch. The new manager's Start zeroes the round counters
        // again.
        SceneManager.LoadScene("Game");
    }

    public void MainMenu()
    {
        PlayAudio(buttonSfx);

        // Picks a random palette color and stores its background before EndGameAnimation starts.
        // The animation reads lastBgColor to tint its overlay, so this order must hold.
        string newBg = GameManager.instance.GetBackground(GameManager.instance.colors[Random.Range(0, GameManager.instance.colors.Count)]);
        GameManager.instance.SetLastBgColor(newBg);


        StartCoroutine("EndGameAnimation");
    }

    /// <summary>
    /// Exit sequence of about 3.15 seconds. Platforms are torn down, and after 1.5 seconds the
    /// walls get physics and fall. The UI fades out over 0.15 seconds, a one-second pause follows,
    /// and the overlay fades in over 0.5 seconds before the menu loads.
    /// </summary>
    IEnumerator EndGameAnimation()
    {
        Color col = AppHelper.HexToColor(GameManager.instance.lastBgColor.Trim('#'));
        loadingBg.color = new Color(col.r, col.g, col.b, 0);

        tapToRestartButton.SetActive(false);
        adForDiamondsButton.SetActive(false);

        PlatformControl.instance.TearDownPlatforms();

        // For any non-zero platform count this works out to 1.5 seconds: with 6 platforms, 6 ×
        // 0.25 = 1.5.
        yield return new WaitForSeconds(PlatformControl.instance.s_kc.platforms.Count * (1.5f / PlatformControl.instance.s_kc.platforms.Count));

        // Turning on the constant force and gravity and clearing isKinematic lets the walls drop
        // under physics.
        Walls.instance.GetComponent<ConstantForce>().enabled = true;
        Walls.instance.GetComponent<Rigidbody>().useGravity = true;
        Walls.instance.GetComponent<Rigidbody>().isKinematic = false;

        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.15f;
            missionsButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            noAdsButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            shareButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            rateUsButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            settingsButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            currentScore.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            topScore.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            topScoreIcon.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);

            yield return null;
        }

        yield return new WaitForSeconds(1f);

        startedLerpingTime = Time.time;
        percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.5f;
            loadingBg.color = Color.Lerp(new Color(loadingBg.color.r, loadingBg.color.g, loadingBg.color.b, 0), new Color(loadingBg.color.r, loadingBg.color.g, loadingBg.color.b, 1), percentageComplete);

            yield return null;
        }

        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// With sound switched off in GameManager, every button and effect stays silent.
    /// </summary>
    public void PlayAudio(AudioClip _audioToPlay)
    {
        if (GameManager.instance.soundOn)
        {
            auso[0].PlayOneShot(_audioToPlay);
        }
    }

    public void ShowSizeUpText()
    {
        sizeUpText.FadeOnce();
    }

    public void ShowPerfectText()
    {
        perfectText.FadeOnce();
    }

    /// <summary>
    /// Shows the banked gems plus this round's gems, which are not banked until GameOver. A bank of
    /// 40 with 3 gems collected shows "43".
    /// </summary>
    public void IncreaseDiamondsText()
    {
        diamondsText.text = (GameManager.instance.diamonds + instance.diamonds).ToString();
        plusOneText.FadeOnce();
        plusOneTextDiamond.FadeOnce();
    }

    /// <summary>
    /// Stops any fade still running so two coroutines never fight over the camera color.
    /// </summary>
    public void ChangeBgColor(string toColor)
    {
        if (changeBgColorCoroutine != null)
        {
            StopCoroutine(changeBgColorCoroutine);
        }

        changeBgColorCoroutine = StartCoroutine(ChangeBgColorCoroutine(toColor));
    }

    IEnumerator ChangeBgColorCoroutine(string toColorStr)
    {
        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        // Starts from the camera's current color, even mid-fade, so a fade that is interrupted and
        // restarted does not jump.
        Color fromColor = Camera.main.backgroundColor;
        Color toColor = AppHelper.HexToColor(GameManager.instance.GetBackground(toColorStr).Trim('#'));

        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.5f;
            Camera.main.backgroundColor = Color.Lerp(fromColor, toColor, percentageComplete);
            // Keeps the fog image the same color as the camera background on every frame.
            PlaySceneManager.instance.fogBg.color = Camera.main.backgroundColor;

            yield return null;
        }

        // Stored only when the fade completes. A fade stopped by a newer ChangeBgColor call leaves
        // lastBgColor unchanged.
        GameManager.instance.SetLastBgColor(GameManager.instance.GetBackground(toColorStr));
    }


    [SerializeField] GameObject settingsPanel;
    [SerializeField] GameObject missionsPanel;
    [SerializeField] Sprite soundOnSprite, soundOffSprite, vibrationOnSprite, vibrationOffSprite;
    public void ToggleSettingsPanel()
    {
        PlayAudio(buttonSfx);
        settingsPanel.SetActive(!settingsPanel.activeInHierarchy);
        SetSettingsPanel();
    }

    /// <summary>
    /// The click plays before the flip, so it is heard when turning sound off and is silent when
    /// turning it on.
    /// </summary>
    public void ToggleSound()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.soundOn = !GameManager.instance.soundOn;
        // Stored as 1 for on and 0 for off.
        PlayerPrefs.SetInt("SoundOn", System.Convert.ToInt32(GameManager.instance.soundOn));
        SetSettingsPanel();
        GameManager.instance.MuteMusic(!GameManager.instance.soundOn);
    }

    public void ToggleVibration()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.vibrationOn = !GameManager.instance.vibrationOn;
        PlayerPrefs.SetInt("VibrationOn", System.Convert.ToInt32(GameManager.instance.vibrationOn));
        SetSettingsPanel();
    }

    /// <summary>
    /// Finds the buttons by the child names "SoundButton" and "VibrationButton", then shows the on
    /// or off sprite for each setting.
    /// </summary>
    public void SetSettingsPanel()
    {
        settingsPanel.transform.Find("SoundButton").GetComponent<Image>().sprite = (GameManager.instance.soundOn ? soundOnSprite : soundOffSprite);
        settingsPanel.transform.Find("VibrationButton").GetComponent<Image>().sprite = (GameManager.instance.vibrationOn ? vibrationOnSprite : vibrationOffSprite);
    }

    public void OpenMissionsPanel()
    {
        PlayAudio(buttonSfx);
        missionsPanel.SetActive(true);
    }

    public void CloseMissionsPanel()
    {
        PlayAudio(buttonSfx);
        missionsPanel.SetActive(false);
    }


    /// <summary>
    /// Hands the purchase to IAPManager. Start hooks RefreshUI to the NoAdsPurchased event.
    /// </summary>
    public void BuyNoAds()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.GetComponent<IAPManager>().BuyNoAds();
     }

    public void RestorePurchases()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.GetComponent<IAPManager>().RestorePurchases();
    }

    public void RefreshUI()
    {
    }

    public void ShowDiamonsAd()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.GetComponent<AdsManager>().ShowRewardedAd(AdType.Diamonds);
    }

    /// <summary>
    /// Opens the policy page in the external browser.
    /// </summary>
    public void OpenPrivacyPolicy()
    {
        PlayAudio(buttonSfx);
        Application.OpenURL("https://www.studio-games.example/slice-it");
    }

    public void OpenPrivacyPolicyPanel()
    {
        privacyPolicyPanel.SetActive(true);
    }

    /// <summary>
    /// Records acceptance in GameManager, then hides the panel.
    /// </summary>
    public void AcceptPrivacyPolicy()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.SetPrivacyPolicyAccepted();
        privacyPolicyPanel.SetActive(false);
    }
}
