/*
 * Runs the main menu scene. Start sets up ads and purchases, restores the saved background colour
 * and launches an intro coroutine that fades a loading cover out and the menu controls in. The
 * button handlers play a click sound when sound is on. They also open or close the settings, knife
 * skin, missions and privacy panels, or hand purchases and rewarded ads to components on the
 * GameManager object. The sound and vibration toggles flip GameManager flags, save them to
 * PlayerPrefs as 0 or 1, and redraw the settings icons through SetSettingsPanel. Play fades
 * everything out and the cover in before loading the Game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using App;

public class MainMenuControl : MonoBehaviour
{

    private bool bestScoreDisplayed = false;

    [SerializeField]
    private Image soundIcon;

    [SerializeField]
    private GameObject soundOff;

    [SerializeField]
    private GameObject sliceAnim1;

    [SerializeField]
    private GameObject sliceAnim2;

    [SerializeField]
    private GameObject sliceLogoButton;

    [SerializeField]
    private ParticleSystem sliceParticles;

    [SerializeField]
    private Text maxScoreText;

    [SerializeField]
    private Text diamondsText;

    [SerializeField]
    private GameObject settingsPanel;
    
    public GameObject knifeSkinsPanel;

    [SerializeField]
    private GameObject missionsPanel;

    [SerializeField]
    private Sprite soundOnSprite;

    [SerializeField]
    private Sprite soundOffSprite;

    [SerializeField]
    private Sprite vibrationOnSprite;

    [SerializeField]
    private Sprite vibrationOffSprite;

    public AudioClip buttonSfx;

    public Image settingsButton;
    public Image missionsButton;
    public Image noAdsButton;
    public Image knifeSkinsButton;
    public Graphic highScoreText;
    public Graphic highScoreIcon;
    public Graphic logo;
    public GameObject playButton;
    public Image loadingBg;
    public GameObject privacyPolicyPanel;

    public Image playButtonText;

    /// <summary>
    /// Chooses which slide ToggleSettingsPanel runs next; it starts false, so the first toggle
    /// slides the panel in.
    /// </summary>
    private bool settingsPanelVisible;

    // Use this for initialization
    private void Awake()
    {
        // Runs before the first frame, so the sound and vibration icons already match the flags
        // GameManager holds when the menu appears.
        SetSettingsPanel();
        Knife.instance.SetActivePlayerKnife();
    }

    void Start()
    {
        GameManager.instance.GetComponent<AdsManager>().InitAds();
        GameManager.instance.GetComponent<IAPManager>().Init();

        // The saved colour may carry a leading '#', which is trimmed before parsing. The fade
        // coroutines later copy this camera colour into loadingBg, so the cover blends with the
        // scene only if this line runs before them.
        Camera.main.backgroundColor = AppHelper.HexToColor(GameManager.instance.lastBgColor.Trim('#'));
        StartCoroutine("PlayIntroAnimation");

        UIParticles.instance.StartUIParticles();
        RefreshUI();

        // The purchase and reward events can change the max score or diamond totals, so both
        // labels are rewritten when either event fires.
        EventManager.StartListening("NoAdsPurchased", () =>
        {
            RefreshUI();
        });

        EventManager.StartListening("RewardedAdFinished", () =>
        {
            RefreshUI();
        });
        
        // A noads value of 0 means no purchase. The banner is requested now and again on every
        // BannerLoaded event, which covers a banner that finishes loading after this call.
        if (GameManager.instance.noads == 0)
        {
            // set up listeners
            GameManager.instance.GetComponent<AdsManager>().ShowBanner();
            EventManager.StartListening("BannerLoaded", () =>
            {
                GameManager.instance.GetComponent<AdsManager>().ShowBanner();
            });
        }

        // The privacy panel opens over the menu on each visit until GameManager records
        // acceptance.
        if (!GameManager.instance.privacyPolicyAccepted) {
            //display privacy policy panel
            OpenPrivacyPolicyPanel();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is also the Android back key, so pressing back on the menu quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void Play()
    {
        StartCoroutine("PlayAnimation");
        PlayAudio(buttonSfx);
    }

    IEnumerator PlayAnimation()
    {
        // Disabling the Play button stops further taps from starting a second copy of this
        // coroutine.
        playButtonText.transform.parent.GetComponent<Button>().enabled = false;

        // The cover takes the camera's RGB with alpha 0, so fading it in hides the menu in the
        // scene's own colour.
        loadingBg.color = new Color(Camera.main.backgroundColor.r, Camera.main.backgroundColor.g, Camera.main.backgroundColor.b, 0f);

        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        // The first phase fades every control from opaque to clear over 0.15 s. For example, 0.075
        // s after the start t is 0.5 and each alpha is 0.5. On the last frame t can pass 1, but
        // Color.Lerp clamps it, so the alpha lands at exactly 0.
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.15f;

            settingsButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);

            missionsButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            noAdsButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            knifeSkinsButton.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            highScoreText.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            highScoreIcon.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            playButtonText.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);
            logo.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), percentageComplete);

            yield return null;
        }

        startedLerpingTime = Time.time;
        percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.5f;

            // The RGB is read back from the cover itself each frame, so only the alpha moves,
            // reaching 1 after 0.5 s.
            loadingBg.color = Color.Lerp(new Color(loadingBg.color.r, loadingBg.color.g, loadingBg.color.b, 0f), new Color(loadingBg.color.r, loadingBg.color.g, loadingBg.color.b, 1f), percentageComplete);

            yield return null;
        }

        // The scene loads only after the cover is fully opaque.
        SceneManager.LoadScene("Game");

    }

    IEnumerator PlayIntroAnimation()
    {
        // On the first visit the cover keeps the colour set in the scene. On later visits it takes
        // the camera colour. Only its RGB matters here, because the loop below drives its alpha
        // from 1 down to 0.
        if (GameManager.instance.menuLoaded) {
            loadingBg.color = new Color(Camera.main.backgroundColor.r, Camera.main.backgroundColor.g, Camera.main.backgroundColor.b, 0f);
        }
        GameManager.instance.menuLoaded = true;
        // Play stays disabled until the controls have fully faded in; it is re-enabled after the
        // second phase.
        playButtonText.transform.parent.GetComponent<Button>().enabled = false;

        // Every control is hidden at once so the fade-in below starts from alpha 0.
        settingsButton.color = new Color(1, 1, 1, 0);
        missionsButton.color = new Color(1, 1, 1, 0);
        noAdsButton.color = new Color(1, 1, 1, 0);
        knifeSkinsButton.color = new Color(1,1,1,0);
        highScoreText.color = new Color(1, 1, 1, 0);
        highScoreIcon.color = new Color(1, 1, 1, 0);
        logo.color = new Color(1, 1, 1, 0);
        playButtonText.color = new Color(1, 1, 1, 0);

        // The sequence is 0.5 s to uncover the menu, 0.15 s to fade the controls in, then 0.25 s
        // each way to pulse the logo outline up to alpha 0.4 and back to 0.
        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.5f;

            loadingBg.color = Color.Lerp(new Color(loadingBg.color.r, loadingBg.color.g, loadingBg.color.b, 1f), new Color(loadingBg.color.r, loadingBg.color.g, loadingBg.color.b, 0f), percentageComplete);
             
            yield return null;
        }

        startedLerpingTime = Time.time;
        percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.15f;

            settingsButton.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);
            missionsButton.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);
            noAdsButton.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);
            knifeSkinsButton.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);
            highScoreText.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);
            highScoreIcon.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);
            playButtonText.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);
            logo.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), percentageComplete);
             
            yield return null;
        }

        playButtonText.transform.parent.GetComponent<Button>().enabled = true;

        // The logo must carry an Outline component, because the pulse below writes its
        // effectColor.
        Outline logoOutline = logo.GetComponent<Outline>();

        startedLerpingTime = Time.time;
        percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.25f;

            logoOutline.effectColor = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0.4f), percentageComplete);



            yield return null;
        }

        startedLerpingTime = Time.time;
        percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.25f;

            logoOutline.effectColor = Color.Lerp(new Color(1, 1, 1, 0.4f), new Color(1, 1, 1, 0), percentageComplete);



            yield return null;
        }
    }

    /// <summary>
    /// Hides the static logo button, shows two animated halves and plays the particle burst. Rebind
    /// resets each Animator, so repeated taps restart the animations from their first frame.
    /// </summary>
    public void SliceItLogo()
    {
        sliceParticles.Play();
        sliceLogoButton.SetActive(false);
        sliceAnim1.SetActive(true);
        sliceAnim2.SetActive(true);
        sliceAnim1.GetComponent<Animator>().Rebind();
        sliceAnim2.GetComponent<Animator>().Rebind();
        sliceAnim1.GetComponent<Animator>().Play("SliceIt_Anim_1");
        sliceAnim2.GetComponent<Animator>().Play("SliceIt_Anim_2");
    }

    public void ToggleSettingsPanel()
    {
        PlayAudio(buttonSfx);

        // The branch reads the state before it is flipped below. Each slide starts from its fixed
        // start position, not from where the panel is now.
        if (!settingsPanelVisible)
        {
            StartCoroutine("ShowSettingsPanel");
        } else
        {
            StartCoroutine("HideSettingsPanel");
        }
        settingsPanelVisible = !settingsPanelVisible;
        SetSettingsPanel();
    }

    private IEnumerator ShowSettingsPanel()
    {
        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.25f;

            // Slides the panel from local y -1900 up to -950 over 0.25 s; HideSettingsPanel runs
            // the same path in reverse.
            settingsPanel.transform.localPosition = Vector3.Lerp(new Vector3(0, -1900f, 0), new Vector3(0, -950f, 0), percentageComplete);
                        
            yield return null;
        }
    }

    private IEnumerator HideSettingsPanel()
    {
        float startedLerpingTime = Time.time;
        float percentageComplete = 0;
        while (percentageComplete < 1)
        {
            float timeSinceStarted = Time.time - startedLerpingTime;
            percentageComplete = timeSinceStarted / 0.25f;

            settingsPanel.transform.localPosition = Vector3.Lerp(new Vector3(0, -950f, 0), new Vector3(0, -1900f, 0), percentageComplete);
                        
            yield return null;
        }
    }

    public void ToggleSound()
    {
        // The click plays before the flag flips, so switching sound off still clicks and switching
        // it on is silent.
        PlayAudio(buttonSfx);
        GameManager.instance.soundOn = !GameManager.instance.soundOn;

        // Convert.ToInt32 stores true as 1 and false as 0 under the "SoundOn" key.
        PlayerPrefs.SetInt("SoundOn", Convert.ToInt32(GameManager.instance.soundOn));

        SetSettingsPanel();
        // Music is muted when sound is now off.
        GameManager.instance.MuteMusic(!GameManager.instance.soundOn);
    }

    public void ToggleVibration()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.vibrationOn = !GameManager.instance.vibrationOn;
        PlayerPrefs.SetInt("VibrationOn", Convert.ToInt32(GameManager.instance.vibrationOn));
        SetSettingsPanel();
    }

    public void SetSettingsPanel() 
    {
        // Child objects are looked up by the names "SoundButton" and "VibrationButton", so
        // renaming them in the hierarchy makes Find return null here.
        settingsPanel.transform.Find("SoundButton").GetComponent<Image>().sprite = GameManager.instance.soundOn ? soundOnSprite : soundOffSprite;
        settingsPanel.transform.Find("VibrationButton").GetComponent<Image>().sprite = GameManager.instance.vibrationOn ? vibrationOnSprite : vibrationOffSprite;
    }

    /// <summary>
    /// Visits every KnifeButton under the scroll content. An owned knife is shown unselected and
    /// any other is shown locked. The active-knife check runs last, so the equipped knife always
    /// ends highlighted.
    /// </summary>
    public void OpenKnifeSkinsPanel()
    {
        PlayAudio(buttonSfx);
        knifeSkinsPanel.SetActive(true);   

        Transform content = knifeSkinsPanel.transform.Find("ScrollView/Viewport/Content");

        for (int i = 0; i < content.childCount; i++)
        {
            KnifeButton kb = content.GetChild(i).GetComponent<KnifeButton>();            
            if (GameManager.instance.PlayerOwnsKnife(kb.id))
            {
                kb.SetActive(false);
            } else
            {
                kb.SetLocked();
            }

            if (GameManager.instance.activeKnife == kb.id)
            {
                kb.SetActive(true);
            }
        }
    }

    public void CloseKnifeSkinsPanel()
    {
        PlayAudio(buttonSfx);
        knifeSkinsPanel.SetActive(false);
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
    /// Needs an AudioSource on this GameObject; with sound off the clip is skipped entirely.
    /// </summary>
    public void PlayAudio(AudioClip _audioToPlay)
    {
        if (GameManager.instance.soundOn)
        {
            GetComponent<AudioSource>().PlayOneShot(_audioToPlay);
        }
    }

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


    /// <summary>
    /// Rewrites both counters from GameManager; it is called at start and from the purchase and
    /// reward listeners.
    /// </summary>
    public void RefreshUI()
    {
        maxScoreText.text = GameManager.instance.maxScore.ToString();
        diamondsText.text = GameManager.instance.diamonds.ToString();
    }

    /// <summary>
    /// The reward is not applied here; once the ad finishes, the RewardedAdFinished listener
    /// refreshes the counters.
    /// </summary>
    public void ShowDiamonsAd()
    {
        PlayAudio(buttonSfx);
        GameManager.instance.GetComponent<AdsManager>().ShowRewardedAd(AdType.Diamonds);
    }

    /// <summary>
    /// Opens the privacy policy page in the system browser.
    /// </summary>
    public void OpenPrivacyPolicy()
    {
        PlayAudio(buttonSfx);
        Application.OpenURL("https://www.game-studio.example/slice-it");      
    }

    public void OpenPrivacyPolicyPanel()
    {
        privacyPolicyPanel.SetActive(true);
    }

    public void AcceptPrivacyPolicy()
    {
        //set privacy policy accepted
        PlayAudio(buttonSfx);
        // GameManager records the acceptance, so the privacy panel no longer opens on later
        // visits.
        GameManager.instance.SetPrivacyPolicyAccepted();
        privacyPolicyPanel.SetActive(false);

    }
}
