// The host's part: builds the three scenes the scripts load, as the editor's scene files would.
// Objects carry the names and tags the scripts search, every field the scripts dereference is set
// (through reflection, as the engine's serializer does), and each button's onClick is wired to
// its method. The art is blank: sprites, clips and materials carry only a name.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects directly in code. Program plays the scenes through Host, and the
/// scripts find these objects by the names and tags given here.
/// </summary>
public static class Scenes {
    /// <summary>
    /// These property names must match fields on the target, because Set copies each property into
    /// the field of the same name. MainMenu and Game both apply this object, so the menu and the
    /// play scene share the same four Sprite instances.
    /// </summary>
    static readonly object SettingsSprites = new {
        soundOnSprite = Blank("SoundOn"), soundOffSprite = Blank("SoundOff"),
        vibrationOnSprite = Blank("VibrationOn"), vibrationOffSprite = Blank("VibrationOff")
    };
    /// <summary>
    /// Applied to each of the four knife items in MainMenu, so all four KnifeButtons hold the same
    /// five Sprite objects.
    /// </summary>
    static readonly object KnifeButtonSprites = new {
        inactiveBg = Blank("InactiveBg"), activeBg = Blank("ActiveBg"), actionTextSelectSprite = Blank("Select"),
        actionTextActiveSprite = Blank("Active"), actionTextUnlockSprite = Blank("Unlock")
    };

    /// <summary>
    /// Program calls this before loading Splash, so all three names are known by the first
    /// LoadScene. Each name maps to the builder method below that creates that scene's objects.
    /// </summary>
    public static void Register() {
        Host.RegisterScene("Splash", Splash);
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("Game", Game);
    }

    /// <summary>
    /// Holds no camera, event manager or background particles; only MainMenu and Game call
    /// MainCamera and Scripts.
    /// </summary>
    static void Splash() {
        // GameManager, AudioSource, AdsManager and IAPManager all go on this one object. The ads
        // and store scripts say they live on it.
        GameObject gameManager = Obj("GameManager");
        Add<GameManager>(gameManager);
        Add<AudioSource>(gameManager);
        Add<AdsManager>(gameManager);
        Add<IAPManager>(gameManager);
        GameObject canvas = Ui("Canvas");
        // Alpha 0 makes the splash logo start fully transparent.
        Image logo = Img("SplashLogo", canvas, new Color(1, 1, 1, 0));
        Add<SplashLogoAnimation>(logo.gameObject, new { img1 = Img("StudioLogo", canvas), loadingBg = Img("LoadingBg", canvas) });
    }

    static void MainMenu() {
        MainCamera();
        Scripts();
        GameObject knife = Obj("Knife");
        // Skins creates the four children first, so the array's order is the skin index order.
        Add<App.Knife>(knife, new { knifes = Skins(knife) });
        GameObject canvas = Ui("Canvas");
        GameObject control = Obj("MainMenuControl");
        Add<AudioSource>(control);
        // The menu is kept in a local so the button listeners below can bind its methods. Its
        // fields are filled later by the two Set calls; the listeners are delegates to this same
        // instance, so setting fields afterwards does not disturb them.
        MainMenuControl menu = Add<MainMenuControl>(control);

        Image logo = Img("Logo", canvas);
        logo.transform.localPosition = new Vector3(0, 300, 0);
        Add<Outline>(logo.gameObject);
        // The logo has a button of its own, and pressing it calls SliceItLogo.
        GameObject logoButton = Btn("LogoButton", canvas, menu.SliceItLogo);
        // Both slice animation objects start inactive, each with an Animator whose state stays
        // null until Play is called.
        GameObject sliceAnim1 = Ui("SliceAnim1", canvas, false), sliceAnim2 = Ui("SliceAnim2", canvas, false);
        Add<Animator>(sliceAnim1);
        Add<Animator>(sliceAnim2);
        GameObject particles = Obj("SliceParticles");
        Add<ParticleEffectPosition>(particles, new { gameLogo = logo.gameObject });

        GameObject play = Btn("PlayButton", canvas, menu.Play);
        GameObject settings = Btn("SettingsButton", canvas, menu.ToggleSettingsPanel);
        // Here the settings panel is built active and moved 1900 down. The Game scene builds its
        // settings panel inactive instead.
        GameObject settingsPanel = SettingsPanel(canvas, true, menu.ToggleSound, menu.ToggleVibration, menu.RestorePurchases, menu.OpenPrivacyPolicyPanel);
        settingsPanel.transform.localPosition = new Vector3(0, -1900, 0);
        GameObject skins = Btn("KnifeSkinsButton", canvas, menu.OpenKnifeSkinsPanel);
        GameObject skinsPanel = Ui("KnifeSkinsPanel", canvas, false);
        // The knife items sit three levels down, under ScrollView, Viewport and Content. The whole
        // skins panel starts inactive.
        GameObject content = Ui("Content", Ui("Viewport", Ui("ScrollView", skinsPanel)));
        for (int i = 1; i <= 4; i++) {
            GameObject item = Ui("Knife" + i, content);
            // The id is the loop number as a string; for i = 3 the object is "Knife3" with id "3".
            // bg is an Image on the item itself, and actionText is an Image on a child.
            KnifeButton button = Add<KnifeButton>(item, new { id = i.ToString(), bg = Add<Image>(item), actionText = Img("ActionText", item), buyImage = Ui("BuyImage", item), skinImage = Ui("SkinImage", item) });
            // A second Set call adds the sprite fields, since the per-item fields and the shared
            // sprites come from two separate objects.
            Set(button, KnifeButtonSprites);
            // Each item's Button calls Select on that item's own KnifeButton.
            Add<Button>(item).onClick.AddListener(button.Select);
        }
        // Btn has already added the Image that FlashImage reads and keeps as its normal colour.
        Add<FlashImage>(Btn("AdForDiamondsButton", skinsPanel, menu.ShowDiamonsAd));
        Btn("CloseSkinsButton", skinsPanel, menu.CloseKnifeSkinsPanel);
        GameObject missions = Btn("MissionsButton", canvas, menu.OpenMissionsPanel);
        GameObject missionsPanel = Ui("MissionsPanel", canvas, false);
        Btn("CloseMissionsButton", missionsPanel, menu.CloseMissionsPanel);
        GameObject noAds = Btn("NoAdsButton", canvas, menu.BuyNoAds);
        GameObject privacyPanel = PrivacyPanel(canvas, menu.AcceptPrivacyPolicy, menu.OpenPrivacyPolicy);

        // Shorthand members such as sliceAnim1 or settingsPanel use the local's name as the field
        // name. Many UI objects are created inline here. Each button field gets the Image that Btn
        // put on that button. loadingBg is opaque black.
        Set(menu, new {
            sliceAnim1, sliceAnim2, sliceLogoButton = logoButton, sliceParticles = Add<ParticleSystem>(particles),
            maxScoreText = Txt("MaxScoreText", canvas), highScoreText = Img("BestLabel", canvas), highScoreIcon = Img("BestIcon", canvas),
            diamondsText = Txt("DiamondsText", canvas), settingsPanel, knifeSkinsPanel = skinsPanel, missionsPanel,
            buttonSfx = Clip("Button"), settingsButton = settings.GetComponent<Image>(), missionsButton = missions.GetComponent<Image>(),
            noAdsButton = noAds.GetComponent<Image>(), knifeSkinsButton = skins.GetComponent<Image>(), logo, playButton = play,
            playButtonText = Img("PlayButtonText", play), privacyPolicyPanel = privacyPanel, loadingBg = Img("LoadingBg", canvas, new Color(0, 0, 0, 1))
        });
        Set(menu, SettingsSprites);
    }

    /// <summary>
    /// The knife hangs 8 below the trail's pivot, which swings about x: it dips into the candy
    /// near the low point of each swing. The camera, the rig's root, starts over the left edge of
    /// the first platform to cut, so a timely tap lands the dip just short of its right edge and
    /// the slow swing with no tap lands past it.
    /// </summary>
    static void Game() {
        GameObject camera = MainCamera();
        // With no rotation set, the trail pivot below sits at world (20, 12.47, 0), in the candy's
        // z plane. The knife starts at world (20, 12.47, -8).
        camera.transform.position = new Vector3(20, 10, -30);
        Add<AudioSource>(camera);
        Add<CameraMovement>(camera);
        GameObject trail = Obj("Trail", camera, new Vector3(0, 2.47f, 30));
        GameObject knife = Obj("Knife", trail, new Vector3(0, 0, -8));
        knife.tag = "Knife";
        Add<TrailSinMovement>(trail, new { amplitude = 60f, knifeAim = Mesh("KnifeAim", trail), knifeWire = Mesh("KnifeWire", trail) });
        GameObject prefabs = Obj("Prefabs");
        // Because Prefabs is inactive, the platform and slice templates built under it are
        // inactive in the hierarchy.
        prefabs.SetActive(false);
        GameObject platform = Mesh("Platform", prefabs);
        Add<App.Base>(platform);
        Add<KnifeControl>(knife, new { sliceObj90 = Slice("Slice90", prefabs), sliceObj270 = Slice("Slice270", prefabs), knifeSpeedUpMult = 8f });
        // The knife's collider is only 0.2 thick along x.
        Add<BoxCollider>(knife, new { size = new Vector3(0.2f, 1, 1) });
        Add<App.Knife>(knife, new { knifes = Skins(knife) });
        // With the box's default size of 1, the candy spans x 0 to 10000 and y 3.5 to 5.5.
        GameObject candy = Obj("Candy", null, new Vector3(5000, 4.5f, 0));
        candy.tag = "CANDY!!!";
        candy.transform.localScale = new Vector3(10000, 2, 20);
        Add<BoxCollider>(candy);
        Scripts();
        GameObject walls = Obj("Walls");
        Add<Walls>(walls);
        // Rigidbody.Fall moves an object only when useGravity is on and isKinematic is off. The
        // walls therefore stay where they are until both of those are changed.
        Add<Rigidbody>(walls, new { useGravity = false, isKinematic = true });
        Add<ConstantForce>(walls, new { enabled = false });
        // MaxCutLine goes to ShiftPlatforms and is also set as the scene's cutLineMax, so both
        // read one object at y 5.
        GameObject maxCutLine = Obj("MaxCutLine", null, new Vector3(0, 5, 0));

        GameObject manager = Obj("PlaySceneManager");
        manager.tag = "PlaySceneManager";
        // Kept in a local so the rewind, game-over and panel buttons can bind its methods before
        // Set fills its fields.
        PlaySceneManager scene = Add<PlaySceneManager>(manager);
        Add<ShiftPlatforms>(manager, new { maxCutLine });
        Add<PlatformControl>(manager);

        GameObject canvas = Ui("Canvas");
        GameObject gameplay = Ui("GameplayScreen", canvas);
        // The rewind screen starts hidden, with its timer, rewind button and no-thanks button
        // inside it.
        GameObject rewind = Ui("RewindScreen", canvas, false);
        Img("RewindTimer", rewind);
        Btn("RewindButton", rewind, scene.UseRewindForAd);
        Btn("NoThanksButton", rewind, scene.SkipRewind);
        GameObject gameOver = Ui("GameOverScreen", canvas);
        GameObject privacyPanel = PrivacyPanel(canvas, scene.AcceptPrivacyPolicy, scene.OpenPrivacyPolicy);
        GameObject missionsPanel = Ui("MissionsPanel", gameOver, false);
        Btn("CloseMissionsButton", missionsPanel, scene.CloseMissionsPanel);
        Btn("HomeButton", gameOver, scene.MainMenu);

        // knifeBlade and knife both point at the same knife object. The slice wall starts at x 20,
        // the camera's starting x, and at y 4.5, the candy's centre. The settings panel here
        // starts inactive. The game-over diamonds text is a child named "Text" under "Diamonds".
        Set(scene, new {
            gameOverScreen = gameOver, gameplayScreen = gameplay, rewindScreen = rewind, knifeBlade = knife, knife,
            cutLine = Obj("CutLine"), cutLineMax = maxCutLine, slicedObject1 = Obj("SlicedObject"), currentPlatformToSpawn = platform,
            currentWallForSlice = Mesh("WallForSlice", null, new Vector3(20, 4.5f, 0)),
            perfectSfx = new[] { Clip("Perfect1"), Clip("Perfect2"), Clip("Perfect3"), Clip("Perfect4"), Clip("Perfect5") },
            decresePlatform = Clip("DecreasePlatform"), increasePlatform = Clip("IncreasePlatform"), buttonSfx = Clip("Button"), sliceSfx = Clip("Slice"),
            scoreText = Txt("ScoreText", gameplay), diamondsText = Txt("DiamondsText", gameplay),
            perfectText = FadeText("PerfectText", gameplay, "PERFECT"), sizeUpText = FadeText("SizeUpText", gameplay, "SIZE UP"),
            plusOneText = FadeText("PlusOneText", gameplay, "+1"), plusOneTextDiamond = FadeImage("PlusOneDiamond", gameplay),
            gameOverScoreText = Txt("GameOverScoreText", gameOver), gameOverTopScoreText = Txt("GameOverTopScoreText", gameOver),
            gameOverDiamondsText = Txt("Text", Ui("Diamonds", gameOver)), gameOverPlusOneText = FadeText("GameOverPlusOneText", gameOver, ""),
            gameOverPlusOneTextDiamond = FadeImage("GameOverPlusOneDiamond", gameOver),
            tapToRestartButton = Btn("TapToRestartButton", gameOver, scene.Restart), adForDiamondsButton = Btn("AdForDiamondsButton", gameOver, scene.ShowDiamonsAd),
            settingsButton = Btn("SettingsButton", gameOver, scene.ToggleSettingsPanel).GetComponent<Image>(),
            settingsPanel = SettingsPanel(gameOver, false, scene.ToggleSound, scene.ToggleVibration, scene.RestorePurchases, scene.OpenPrivacyPolicyPanel),
            missionsButton = Btn("MissionsButton", gameOver, scene.OpenMissionsPanel).GetComponent<Image>(), missionsPanel,
            noAdsButton = Btn("NoAdsButton", gameOver, scene.BuyNoAds).GetComponent<Image>(),
            shareButton = Img("ShareButton", gameOver), rateUsButton = Img("RateUsButton", gameOver), currentScore = Img("CurrentScore", gameOver),
            topScore = Img("TopScore", gameOver), topScoreIcon = Img("TopScoreIcon", gameOver), privacyPolicyPanel = privacyPanel,
            fogBg = Img("FogBg", canvas, new Color(1, 1, 1, 0)), loadingBg = Img("LoadingBg", canvas)
        });
        Set(scene, SettingsSprites);
    }

    /// <summary>
    /// Camera.main finds the camera through the MainCamera tag, so both play scenes depend on it.
    /// </summary>
    static GameObject MainCamera() {
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        return camera;
    }

    /// <summary>The scene's event manager and background particles.</summary>
    static void Scripts() {
        // Each scene's EventManager sets the static instance, so listeners register on the manager
        // of the scene that is loaded.
        Add<EventManager>(Obj("EventManager"));
        GameObject particles = Obj("UIParticles");
        Add<ParticleSystem>(particles);
        Add<UIParticles>(particles);
    }

    static GameObject[] Skins(GameObject knife) {
        return new[] { Obj("Skin1", knife), Obj("Skin2", knife), Obj("Skin3", knife), Obj("Skin4", knife) };
    }

    /// <summary>
    /// The active flag lets MainMenu build the panel shown and Game build it hidden. The four
    /// buttons are always created in the same order.
    /// </summary>
    static GameObject SettingsPanel(GameObject parent, bool active, UnityAction sound, UnityAction vibration, UnityAction restore, UnityAction privacy) {
        GameObject panel = Ui("SettingsPanel", parent, active);
        Btn("SoundButton", panel, sound);
        Btn("VibrationButton", panel, vibration);
        Btn("RestoreButton", panel, restore);
        Btn("PrivacyButton", panel, privacy);
        return panel;
    }

    static GameObject PrivacyPanel(GameObject parent, UnityAction accept, UnityAction policy) {
        // The privacy panel always starts inactive, whichever scene builds it.
        GameObject panel = Ui("PrivacyPolicyPanel", parent, false);
        Btn("AcceptButton", panel, accept);
        Btn("PolicyButton", panel, policy);
        return panel;
    }

    /// <summary>A slice prefab: its first child carries the mesh and the CutSliceControl.</summary>
    static GameObject Slice(string name, GameObject parent) {
        GameObject slice = Obj(name, parent);
        // The slice root has no components of its own; CutSliceControl sits on the SliceMesh child
        // beside its MeshRenderer.
        Add<CutSliceControl>(Mesh("SliceMesh", slice));
        return slice;
    }

    static GameObject Obj(string name, GameObject parent = null, Vector3 localPosition = default) {
        GameObject go = new GameObject(name);
        // With a null parent the object stays at the scene root, so its local position is also its
        // world position. The parent is set before the position, so the position is taken relative
        // to that parent.
        go.transform.parent = parent?.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Mesh(string name, GameObject parent, Vector3 localPosition = default) {
        GameObject go = Obj(name, parent, localPosition);
        // Each mesh gets its own new Material named after the object. MeshRenderer.material copies
        // it once per object on first use.
        Add<MeshRenderer>(go, new { sharedMaterial = new Material(name) });
        return go;
    }

    static GameObject Ui(string name, GameObject parent = null, bool active = true) {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent?.transform;
        // Deactivating a parent leaves the children created under it later inactive in the
        // hierarchy as well.
        go.SetActive(active);
        return go;
    }

    static Image Img(string name, GameObject parent, Color? color = null) {
        Image image = Add<Image>(Ui(name, parent));
        // Passing no colour keeps the Image's default colour.
        image.color = color ?? image.color;
        return image;
    }

    static Text Txt(string name, GameObject parent) {
        return Add<Text>(Ui(name, parent));
    }

    /// <summary>A text shown only while its Fade runs.</summary>
    static Fade FadeText(string name, GameObject parent, string text) {
        // Fade gets its Graphic through GetComponent, so the transparent Text must sit on the same
        // object as the Fade, as it does here.
        Text label = Add<Text>(Ui(name, parent), new { text, color = new Color(1, 1, 1, 0) });
        return Add<Fade>(label.gameObject);
    }

    static Fade FadeImage(string name, GameObject parent) {
        return Add<Fade>(Img(name, parent, new Color(1, 1, 1, 0)).gameObject);
    }

    static GameObject Btn(string name, GameObject parent, UnityAction onClick) {
        GameObject go = Ui(name, parent);
        Add<Image>(go);
        // The Image is added before the Button. Callers that need the button's Image read it back
        // with GetComponent.
        Add<Button>(go).onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Clips and sprites carry only a name; PlayOneShot prints that name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Sprite Blank(string name) => new Sprite { name = name };

    static T Add<T>(GameObject go, object fields = null) where T : Component {
        // When fields is null, the new component keeps its default field values.
        return Set(go.AddComponent<T>(), fields);
    }

    /// <summary>Sets the fields named by the properties of fields, private ones included.</summary>
    static T Set<T>(T target, object fields) {
        // The lookup uses the runtime type of target, not T, so the fields of a subclass are
        // found. With null fields the loop runs over an empty array and nothing is set.
        foreach (PropertyInfo p in fields?.GetType().GetProperties() ?? new PropertyInfo[0]) {
            Field(target.GetType(), p.Name).SetValue(target, p.GetValue(fields));
        }
        return target;
    }

    static FieldInfo Field(Type type, string name) {
        // Without DeclaredOnly, GetField returns private fields of the given type only, not those
        // declared on its base types. A private field declared on a base class is therefore found
        // only by the recursive call on BaseType. A name found on no type in the chain ends at a
        // null base type, and the lookup fails there.
        return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);
    }
}
