/*
 * Exercises a round of the game through the Host frame loop. Tests enter the game scene with the
 * World helpers, then press taps, keys and named buttons and let frames pass with Wait. They check
 * the game's static fields, saved PlayerPrefs, scene objects and printed lines. Values saved with
 * PlayerPrefs before ToGame are what the game reads on start, which is how tests pick a
 * background, a diamond count or a weak-round streak. Static fields such as Play.currScore are set
 * directly between steps to reach a case quickly, for example a score of 9 just before a tenth
 * point.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : World {
    /// <summary>
    /// HexToColor is given only the hex digits, because the colors saved and compared by the game
    /// carry a leading '#'.
    /// </summary>
    static Color Hex(string color) => AppHelper.HexToColor(color.Trim('#'));

    [Fact]
    public void LevelSetsUpPairedPlatformsFromTheSavedBackground() {
        // The saved background color decides which platform colors the checks below expect.
        PlayerPrefs.SetString("LastBgColor", "#7BECB900");
        ToGame();
        WaitUntil(2);
        var platforms = Knife.platforms;
        // There are 27 platforms, the last named Platform_26; the exact string relies on
        // Vector3.ToString dropping trailing zeros.
        Assert.Equal(27, platforms.Count);
        Assert.Equal("(245, -71.5, 4.3)", Obj("Platform_26").transform.position.ToString());
        string[] colors = platforms.Select(p => p.GetComponent<App.Base>().color).ToArray();
        // Colors come in pairs: platforms 0 and 1 share one color, and 2 and 3 share the next.
        Assert.Equal(new[] { "#94BF8EFF", "#94BF8EFF", "#66A791FF", "#66A791FF" }, colors.Take(4));
        // The renderer's material gets the same color as the platform's Base, checked here on the
        // green channel.
        Assert.Equal(Hex("#66A791FF").g, platforms[3].GetComponent<MeshRenderer>().sharedMaterial.color.g);
        Assert.Equal(25 + 5 - 1 / 7f - 0.4f, Obj("MaxCutLine").transform.position.x, 3);
    }

    [Fact]
    public void TapSpeedsTheKnifeButNotOnAButton() {
        ToGame();
        WaitUntil(1.6f);
        float angle = Obj("Trail").transform.eulerAngles.x;
        // The tap raises the trail's sine frequency to 6.8 in the same frame it is pressed.
        Host.Tap();
        Assert.Equal(6.8f, Obj("Trail").GetComponent<TrailSinMovement>().frequency, 3);
        Host.Frame();
        // One frame later the trail's angle has moved less than 8 degrees either way from where it
        // was before the tap, so the speed-up makes no jump.
        Assert.InRange(Obj("Trail").transform.eulerAngles.x - angle, -8, 8);
        Assert.Contains("sound Slice", Printed());
        Overshoot();
        // Host.Click also presses the mouse, but it marks that frame's press as over UI, so the
        // knife must not take it as a tap.
        Host.Click("RewindButton");
        Assert.False(Knife.addedSpeed);
    }

    [Fact]
    public void TapAfterAGreenCutVibratesWhenVibrationIsOn() {
        ToGame();
        CutShortBy(0.5f);
        // Output so far is drained here, so the check after the tap sees only what that tap
        // printed.
        Printed();
        Host.Tap();
        Assert.Contains("haptic LightImpact", Printed());
        // With vibration off, the same green cut followed by a tap must print no haptic line.
        Manager.vibrationOn = false;
        CutShortBy(0.5f);
        Host.Tap();
        Assert.DoesNotContain("haptic", Printed());
    }

    [Fact]
    public void TapAfterAYellowCutDoesNotVibrate() {
        ToGame();
        // A cut 2 short is the yellow case, against 0.5 short for green in the test above.
        CutShortBy(2);
        Printed();
        Host.Tap();
        Assert.DoesNotContain("haptic", Printed());
    }

    [Fact]
    public void PerfectCutKeepsTheWidthAndScores() {
        ToGame();
        Printed();
        // A cut 1.29 short is still perfect and 1.31 short (next test) is not, so the edge of the
        // perfect window lies between them.
        CutShortBy(1.29f);
        Assert.Equal(10, Knife.widthLeft);
        Assert.Equal(1, Play.perfectCutCount);
        Assert.Equal(1, Play.currScore);
        Assert.Contains("sound Perfect1", Printed());
        Assert.True(Get<Text>("PerfectText").color.a > 0);
        Assert.Single(Knife.slices);
        // The score text is checked only after 0.1 s, six frames, rather than in the frame of the
        // cut.
        Host.Wait(0.1f);
        Assert.Equal("1", Get<Text>("ScoreText").text);
    }

    [Fact]
    public void CutJustOutsideThePerfectWindowShrinksThePlatforms() {
        ToGame();
        // A streak of three perfect cuts is reset to 0 by a cut that misses the window.
        Play.perfectCutCount = 3;
        CutShortBy(1.31f);
        // 10 - 1.31 = 8.69: the width loses exactly what the cut fell short by, and the newest
        // platform is scaled to match.
        Assert.Equal(8.69f, Knife.widthLeft, 3);
        Assert.Equal(0, Play.perfectCutCount);
        Assert.Equal(8.69f, Knife.platforms.Last().transform.localScale.x, 3);
        Assert.Contains("sound DecreasePlatform", Printed());
    }

    [Fact]
    public void FivePerfectCutsGrowThePlatformsSevenPercentUpToTen() {
        ToGame();
        // Four perfect cuts are already counted, so this cut is the fifth.
        Play.perfectCutCount = 4;
        Knife.widthLeft = 9;
        CutShortBy(0.5f);
        // 9 * 1.07 = 9.63.
        Assert.Equal(9.63f, Knife.widthLeft, 3);
        Assert.True(Get<Text>("SizeUpText").color.a > 0);
        CutShortBy(0.5f);
        // 9.63 * 1.07 = 10.30, which is capped at 10; a further perfect cut at 10 grows nothing
        // and plays no growth sound.
        Assert.Equal(10, Knife.widthLeft);
        Assert.Contains("sound IncreasePlatform", Printed());
        CutShortBy(0.5f);
        Assert.Equal(10, Knife.widthLeft);
        Assert.DoesNotContain("sound IncreasePlatform", Printed());
    }

    [Fact]
    public void OvershootOpensTheRewindOffer() {
        ToGame();
        Overshoot();
        // Overshooting hides the gameplay screen without scoring, and the camera then stands still
        // for a whole second.
        Assert.False(Obj("GameplayScreen").activeSelf);
        Assert.Equal(0, Play.currScore);
        float x = Camera.position.x;
        Host.Wait(1);
        Assert.Equal(x, Camera.position.x);
    }

    [Fact]
    public void EveryTenthPointAddsADiamondAndSpeedsTheCamera() {
        ToGame();
        // The score is set to 9, so this cut makes the tenth point.
        Play.currScore = 9;
        CutShortBy(0.5f);
        Assert.Equal(1, Play.diamonds);
        Assert.True(Get<Text>("PlusOneText").color.a > 0);
        float x = Camera.position.x;
        Host.Frame();
        // One frame is 1/60 s, so moving 5/60 in one frame means the camera now travels 5 units a
        // second.
        Assert.Equal(5f / 60, Camera.position.x - x, 4);
    }

    [Fact]
    public void BackgroundFollowsTheNextPlatform() {
        ToGame();
        CutShortBy(0.5f);
        // After 0.6 s, the saved background matches the one derived from the current platform's
        // color, and the camera shows it.
        Host.Wait(0.6f);
        string background = Manager.GetBackground(Knife.currentPlatform.GetComponent<App.Base>().color);
        Assert.Equal(background, Manager.lastBgColor);
        Assert.Equal(Hex(background).b, UnityEngine.Camera.main.backgroundColor.b, 3);
    }

    [Fact]
    public void UnansweredRewindEndsTheRoundAfterFiveSeconds() {
        ToGame();
        Overshoot();
        // Wait(4.9) runs 294 frames and Wait(0.2) runs 12 more, so the game-over screen must
        // appear between 4.9 s and 5.1 s, with the timer image empty by then.
        Host.Wait(4.9f);
        Assert.False(Obj("GameOverScreen").activeSelf);
        Host.Wait(0.2f);
        Assert.Equal(0, Get<Image>("RewindTimer").fillAmount);
        Assert.True(Obj("GameOverScreen").activeSelf);
    }

    [Fact]
    public void RewindAdGoesOnFromTheLastCut() {
        ToGame();
        CutShortBy(2);
        // The camera must resume at most 4.2/60 past the last cut's position, not from the start
        // of the round.
        float cutAt = Knife.previousCutPos;
        Overshoot();
        Host.Click("RewindButton");
        Assert.Contains("ad rewarded", Printed());
        Assert.InRange(Camera.position.x - cutAt, 0, 4.2f / 60);
        Assert.True(Obj("GameplayScreen").activeSelf);
        CutShortBy(0.5f);
        // Both the cut before the rewind and the cut after it count toward the score.
        Assert.Equal(2, Play.currScore);
        // Five seconds after the rewind, no leftover timer has ended the round.
        Host.Wait(5);
        Assert.False(Obj("GameOverScreen").activeSelf);
    }

    [Fact]
    public void GameOverSavesTheBestScoreAndAddsTheDiamonds() {
        PlayerPrefs.SetInt("Diamonds", 4);
        ToGame();
        CutShortBy(0.5f);
        Play.diamonds = 2;
        Overshoot();
        Host.Click("NoThanksButton");
        Assert.Equal(1, PlayerPrefs.GetInt("MaxScore"));
        // 4 saved plus 2 earned gives 6; the ad button then adds 20, and Escape saves the 26.
        Assert.Equal(6, PlayerPrefs.GetInt("Diamonds"));
        Assert.Equal("6", Get<Text>("Text").text);
        Assert.Contains("analytics LevelComplete level_name=Game", Printed());
        Host.Click("AdForDiamondsButton");
        Assert.Equal("26", Get<Text>("Text").text);
        Assert.Equal("+ 20", Get<Text>("GameOverPlusOneText").text);
        Host.Key(KeyCode.Escape);
        Assert.Equal(26, PlayerPrefs.GetInt("Diamonds"));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void ThirdWeakRoundShowsAnInterstitialUnlessNoAds(int noads, bool shown) {
        // Two weak rounds are already counted, which makes this the third. With noads set to 1, no
        // interstitial prints, and the counter returns to 0 either way.
        PlayerPrefs.SetInt("weakGamesCounter", 2);
        PlayerPrefs.SetInt("noads", noads);
        ToGame();
        Overshoot();
        Host.Click("NoThanksButton");
        Assert.Equal(shown, Printed().Contains("ad interstitial"));
        Assert.Equal(0, Manager.weakGamesCounter);
    }

    [Fact]
    public void StrongRoundEndsTheWeakStreak() {
        PlayerPrefs.SetInt("weakGamesCounter", 2);
        ToGame();
        // A score of 12 keeps the round from counting as weak.
        Play.currScore = 12;
        Overshoot();
        Host.Click("NoThanksButton");
        Assert.Equal(0, Manager.weakGamesCounter);
        Assert.DoesNotContain("ad interstitial", Printed());
    }

    [Fact]
    public void RestartReloadsTheRound() {
        ToGame();
        CutShortBy(0.5f);
        Overshoot();
        Host.Click("NoThanksButton");
        Host.Click("TapToRestartButton");
        Assert.Equal("Game", ActiveScene);
        Assert.Equal(0, Play.currScore);
        // The restarted round starts its camera back at x 20.
        Assert.Equal(20, Camera.position.x);
    }

    [Fact]
    public void HomeTearsDownAndReturnsToTheMenuOnANewBackground() {
        ToGame();
        Overshoot();
        Host.Click("NoThanksButton");
        Host.Click("HomeButton");
        string background = Manager.lastBgColor;
        Assert.Contains(background, Manager.backgrounds.Values);
        Host.Wait(1.7f);
        // 1.7 s after Home, the first platform has dropped more than 10 below the level's -71.5
        // and the walls sit below 0; by 3.7 s the menu scene is loaded.
        Assert.True(Obj("Platform_0").transform.position.y < -71.5f - 10);
        Assert.True(Obj("Walls").transform.position.y < 0);
        Host.Wait(2);
        Assert.Equal("MainMenu", ActiveScene);
        Host.Frame();
        // One frame after the menu loads, its camera shows the background that was chosen when
        // Home was clicked.
        Assert.Equal(Hex(background).r, UnityEngine.Camera.main.backgroundColor.r, 3);
    }

    [Fact]
    public void EscapeInTheGameEndsTheRoundAndGoesToTheMenu() {
        ToGame();
        CutShortBy(0.5f);
        Host.Key(KeyCode.Escape);
        // Escape during play still records the best score before leaving for the menu.
        Assert.Equal(1, PlayerPrefs.GetInt("MaxScore"));
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void GameOverScreenSettingsAndPanels() {
        ToGame();
        Overshoot();
        Host.Click("NoThanksButton");
        Host.Click("SettingsButton");
        Host.Click("VibrationButton");
        // The vibration button saves 0 over its default. The no-ads button on its own leaves noads
        // at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("VibrationOn"));
        Host.Click("PrivacyButton");
        Host.Click("PolicyButton");
        Assert.Contains("open https://", Printed());
        Host.Click("MissionsButton");
        Assert.True(Obj("MissionsPanel").activeSelf);
        Host.Click("NoAdsButton");
        Assert.Equal(0, Manager.noads);
    }

    [Fact]
    public void SavedStateSurvivesARestartOfTheProgram() {
        ToGame();
        CutShortBy(0.5f);
        Host.Key(KeyCode.Escape);
        // Reset drops any PlayerPrefs values that were not written to the file, so the 1 shown
        // below proves the score was saved.
        Host.Reset();
        ToMenu();
        Assert.False(Obj("PrivacyPolicyPanel").activeSelf);
        Assert.Equal("1", Get<Text>("MaxScoreText").text);
    }
}
