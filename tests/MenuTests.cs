/*
 * Tests drive the Splash and MainMenu scenes through the World base, which resets the host, clears
 * PlayerPrefs and captures console output before each test. Each test seeds prefs, reaches the
 * menu with ToMenu (splash plus 4.5 seconds) or Start, then clicks, presses keys or waits through
 * Host. It then checks the active scene name, UI objects found by name, GameManager fields, saved
 * prefs and printed text. Printed empties the capture on every call, so each assertion on it sees
 * only what was printed since the previous call. Host.Reset followed by ToMenu checks what
 * survives a reload.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World {
    [Fact]
    public void SplashLoadsTheMenu() {
        // Start loads Splash and runs one frame; the splash is still active 3 seconds in and the
        // menu is active a second later.
        Start();
        Host.Wait(3);
        Assert.Equal("Splash", ActiveScene);
        Host.Wait(1);
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void MenuStartsFromTheSavedState() {
        PlayerPrefs.SetInt("MaxScore", 7);
        PlayerPrefs.SetInt("Diamonds", 30);
        PlayerPrefs.SetString("LastBgColor", "#6CA582FF");
        ToMenu();
        Assert.Equal("7", Get<Text>("MaxScoreText").text);
        Assert.Equal("30", Get<Text>("DiamondsText").text);
        // The red byte 0x6C is 108, so r should be 108/255, about 0.424, compared to three
        // decimals.
        Assert.Equal(0x6C / 255f, UnityEngine.Camera.main.backgroundColor.r, 3);
        Assert.Contains("ad banner", Printed());
        // Prefs were cleared, so with no accepted flag the policy panel opens on load.
        Assert.True(Obj("PrivacyPolicyPanel").activeSelf);
        Assert.True(Get<Button>("PlayButton").enabled);
    }

    [Fact]
    public void NoAdsOwnedShowsNoBanner() {
        PlayerPrefs.SetInt("noads", 1);
        ToMenu();
        Assert.DoesNotContain("ad banner", Printed());
    }

    [Fact]
    public void AcceptedPolicyStaysClosedAndTheLinkOpens() {
        ToMenu();
        Host.Click("PolicyButton");
        Assert.Contains("open https://", Printed());
        Host.Click("AcceptButton");
        Assert.False(Obj("PrivacyPolicyPanel").activeSelf);
        // Accepting stores the flag as 1, and after playing and pressing Escape back to the menu
        // the panel stays closed.
        Assert.Equal(1, PlayerPrefs.GetInt("privacyPolicyAccepted"));
        Host.Click("PlayButton");
        Host.Wait(1);
        Host.Key(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal("MainMenu", ActiveScene);
        Assert.False(Obj("PrivacyPolicyPanel").activeSelf);
    }

    [Fact]
    public void SettingsSlideInAndToggleSoundAndVibration() {
        ToMenu();
        Host.Click("SettingsButton");
        Host.Wait(0.3f);
        // The settings panel slides from -1900 to -950 on y within 0.3 seconds, and a second click
        // returns it to -1900.
        Assert.Equal(-950, Obj("SettingsPanel").transform.localPosition.y);
        Host.Click("SoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
        Assert.True(Manager.GetComponent<AudioSource>().mute);
        Assert.Equal("SoundOff", Get<Image>("SoundButton").sprite.name);
        // Called only to clear the capture, so the next check sees just the vibration click's
        // output.
        Printed();
        Host.Click("VibrationButton");
        Assert.Equal(0, PlayerPrefs.GetInt("VibrationOn"));
        // With sound off the vibration toggle prints nothing about sound, while with sound back on
        // it prints "sound Button".
        Assert.DoesNotContain("sound", Printed());
        Host.Click("SoundButton");
        Assert.False(Manager.GetComponent<AudioSource>().mute);
        Host.Click("VibrationButton");
        Assert.Contains("sound Button", Printed());
        Host.Click("SettingsButton");
        Host.Wait(0.3f);
        Assert.Equal(-1900, Obj("SettingsPanel").transform.localPosition.y);
    }

    [Fact]
    public void OwnedSkinIsEquippedAndShown() {
        // Only knife 3 is listed as owned, so it shows its skin while knife 2 shows the buy image.
        PlayerPrefs.SetString("AvailableKnifes", "3");
        ToMenu();
        Host.Click("KnifeSkinsButton");
        Assert.True(Get<KnifeButton>("Knife3").skinImage.activeSelf);
        Assert.True(Get<KnifeButton>("Knife2").buyImage.activeSelf);
        Assert.Equal("ActiveBg", Get<Image>("Knife1").sprite.name);
        Host.Click("Knife3");
        Assert.Equal("3", PlayerPrefs.GetString("ActiveKnife"));
        Assert.False(Obj("KnifeSkinsPanel").activeSelf);
        Assert.True(Obj("Skin3").activeSelf);
        Assert.False(Obj("Skin1").activeSelf);
    }

    [Fact]
    public void LockedSkinCostsTwoHundredDiamonds() {
        // Exactly 200 diamonds pays for a locked knife and leaves 0; ownership and the zero
        // balance are still there after Reset and a reload.
        PlayerPrefs.SetInt("Diamonds", 200);
        ToMenu();
        Host.Click("KnifeSkinsButton");
        Host.Click("Knife2");
        Assert.Equal(0, Manager.diamonds);
        Assert.Equal("0", Get<Text>("DiamondsText").text);
        Assert.Equal("2", Manager.activeKnife);
        Assert.True(Obj("Skin2").activeSelf);
        Host.Reset();
        ToMenu();
        Assert.True(Manager.PlayerOwnsKnife("2"));
        Assert.Equal(0, Manager.diamonds);
    }

    [Fact]
    public void TooFewDiamondsFlashTheAdButton() {
        // One diamond short: the purchase is refused, the ad button's green drops to about 0 and
        // returns to 1 after 0.6 seconds.
        PlayerPrefs.SetInt("Diamonds", 199);
        ToMenu();
        Host.Click("KnifeSkinsButton");
        Host.Click("Knife4");
        Assert.False(Manager.PlayerOwnsKnife("4"));
        Assert.Equal(199, Manager.diamonds);
        Assert.Equal(0, Get<Image>("AdForDiamondsButton").color.g, 1);
        Host.Wait(0.6f);
        Assert.Equal(1, Get<Image>("AdForDiamondsButton").color.g);
    }

    [Fact]
    public void AddedKnivesStayOwnedAcrossLoads() {
        ToMenu();
        Manager.AddKnife("3");
        Manager.AddKnife("4");
        Assert.False(Manager.PlayerOwnsKnife("2"));
        // Prefs are saved before Reset, and the reload expects 1, 3 and 4 owned and 2 still not.
        PlayerPrefs.Save();
        Host.Reset();
        ToMenu();
        Assert.True(Manager.PlayerOwnsKnife("1") && Manager.PlayerOwnsKnife("3") && Manager.PlayerOwnsKnife("4"));
        Assert.False(Manager.PlayerOwnsKnife("2"));
    }

    [Fact]
    public void MissionsPanelOpensAndCloses() {
        ToMenu();
        Host.Click("MissionsButton");
        Assert.True(Obj("MissionsPanel").activeSelf);
        Host.Click("CloseMissionsButton");
        Assert.False(Obj("MissionsPanel").activeSelf);
    }

    [Fact]
    public void NoAdsIsUnpaidUnlessTheStoreSaysPaid() {
        ToMenu();
        Host.Click("NoAdsButton");
        Host.Click("RestoreButton");
        Assert.Contains("store purchase noads: not paid", Printed());
        Assert.Equal(0, Manager.noads);
        // The store reports noads unpaid until SetPaid; World.Dispose sets it back to false for
        // later tests.
        Store.AppStore.SetPaid("noads", true);
        Host.Click("RestoreButton");
        Assert.Equal(1, Manager.noads);
        Host.Reset();
        ToMenu();
        Assert.Equal(1, Manager.noads);
        Assert.DoesNotContain("ad banner", Printed());
    }

    [Fact]
    public void DiamondsAdAddsTwenty() {
        // The rewarded ad adds 20 diamonds: 5 becomes 25.
        PlayerPrefs.SetInt("Diamonds", 5);
        ToMenu();
        Host.Click("KnifeSkinsButton");
        Host.Click("AdForDiamondsButton");
        Assert.Contains("ad rewarded", Printed());
        Assert.Equal("25", Get<Text>("DiamondsText").text);
    }

    [Fact]
    public void LogoTapPlaysTheSliceAnimationsAndParticles() {
        ToMenu();
        Host.Click("LogoButton");
        Assert.False(Obj("LogoButton").activeSelf);
        Assert.Equal("SliceIt_Anim_2", Get<Animator>("SliceAnim2").state);
        Assert.True(Get<ParticleSystem>("SliceParticles").isPlaying);
        Assert.Equal("(2, 296, -130)", Obj("SliceParticles").transform.position.ToString());
    }

    [Fact]
    public void PlayLoadsTheGame() {
        // ToGame accepts the policy, presses Play and waits 0.7 seconds.
        ToGame();
        Assert.Equal("Game", ActiveScene);
    }

    [Fact]
    public void EscapeInTheMenuQuitsWithPrefsSaved() {
        ToMenu();
        Host.Key(KeyCode.Escape);
        // Escape in the menu sets Host.quit, prints "quit" and leaves PlayerPrefs.txt in the
        // working directory.
        Assert.True(Host.quit);
        Assert.Contains("quit", Printed());
        Assert.True(File.Exists("PlayerPrefs.txt"));
    }
}
