/*
 * Checks the thresholds, refusals and branches that the jobs rest on: prices and levels, settings,
 * network state, and the timing of panels, ads and sounds. Complete plays a level to its finished
 * panel, so tests can read what one completion prints.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    static string Complete(int level)
    {
        // 2.6 s is the 1.2 s until the reward plus the 1.4 s until the complete panel shows.
        return Run("load " + level, "destroy mainBottle/rings/ring1", "destroy mainBottle/rings/ring2", "destroy mainBottle/rings/ring3", "wait 2.6");
    }

    [Fact]
    public void StoreUnlocksGemCannonsOnOpeningOnlyAboveThePriceAndLevelCannonsOnlyPastTheirLevel()
    {
        // At exactly the 100-gem price and levelReached 3, neither c2 nor c3 unlocks on opening.
        // One more of each unlocks both and leaves 101 - 100 = 1 gem.
        PlayerPrefs.SetInt("gems", 100);
        PlayerPrefs.SetInt("levelReached", 3);
        Run("tap store", "swipe left", "swipe left");
        Assert.Equal("", PlayerPrefs.GetString("c2"));
        Assert.Equal("", PlayerPrefs.GetString("c3"));
        PlayerPrefs.SetInt("gems", 101);
        PlayerPrefs.SetInt("levelReached", 4);
        // Reopening the store by name runs its opening check again.
        Run("load Store", "swipe left", "swipe left");
        Assert.Equal(1, PlayerPrefs.GetInt("gems"));
        Assert.Equal("isAvailable", PlayerPrefs.GetString("c2"));
        Assert.Equal("isAvailable", PlayerPrefs.GetString("c3"));
    }

    [Fact]
    public void ALockedCannonOutOfReachShakesTheCameraAndVibratesOnlyWhenOn()
    {
        // With empty prefs there are no gems and no level reached, so c3 is out of reach.
        Run("tap store", "swipe left", "swipe left");
        string seen = Run("tap c3");
        Assert.Contains("sound notAvailableClip", seen);
        Assert.Contains("vibrates for 75 ms", seen);
        Vector3 shaken = Camera.main.transform.localPosition;
        Assert.True(shaken.x != 0 || shaken.y != 0 || shaken.z != 0);
        // The shake is over within half a second and leaves the camera back at x 0.
        Run("wait 0.5");
        Assert.Equal(0f, Camera.main.transform.localPosition.x);
        GlobalValue.isVibrate = false;
        Assert.DoesNotContain("vibrates", Run("tap c3"));
        // Reaching level 4 is enough for the tap itself to unlock c3.
        PlayerPrefs.SetInt("levelReached", 4);
        Assert.Contains("sound buyClip", Run("tap c3"));
    }

    [Fact]
    public void SwipeIsIgnoredWhileAUiElementIsSelected()
    {
        Run("tap store");
        // Selecting c1 by hand means the leftward drag of 500 units that follows must leave c1 in
        // view.
        EventSystem.current.currentSelectedGameObject = GameObject.Find("c1");
        Engine.Frame(() => Input.mouseDown = true);
        Engine.Frame(() =>
        {
            Input.mouseUp = true;
            Input.mousePosition = new Vector3(-500, 0, 0);
        });
        Assert.True(Shown("c1"));
    }

    [Theory]
    [InlineData(2, "cannon_begin")]
    [InlineData(8, "shooter_expert")]
    [InlineData(15, "cannon_master")]
    [InlineData(30, "cannon_champion")]
    [InlineData(35, "cannon_challenger")]
    [InlineData(40, "cannon_specialist")]
    public void CompletingTheHighestLevelUnlocksTheAchievementOfItsStep(int level, string achievement)
    {
        // A levelReached equal to the played level makes this completion the highest so far, so it
        // moves to level + 1 and unlocks that step's achievement.
        PlayerPrefs.SetInt("levelReached", level);
        string seen = Complete(level);
        Assert.Equal(level + 1, PlayerPrefs.GetInt("levelReached"));
        Assert.Contains("achievement " + achievement + " unlocked", seen);
    }

    [Fact]
    public void ReplayingALowerLevelKeepsLevelReachedAndEverySecondCompletionShowsAnInterstitial()
    {
        PlayerPrefs.SetInt("levelReached", 5);
        // With ads_f at 1 this completion shows an interstitial, and the next one, Complete(5),
        // does not.
        PlayerPrefs.SetInt("ads_f", 1);
        string seen = Complete(3);
        Assert.Equal(5, PlayerPrefs.GetInt("levelReached"));
        Assert.Contains("game services: 3 reported to leaderboard_levels", seen);
        Assert.DoesNotContain("achievement", seen);
        Assert.Contains("ad: interstitial shown", seen);
        Assert.DoesNotContain("interstitial", Complete(5));
    }

    [Fact]
    public void LoadingALowerLevelRestartsTheScore()
    {
        // Reloading the same level keeps the score of 40. Only the lower level 2 resets it.
        Run("load 3", "pref CurrentScore 40", "load 3");
        Assert.Equal(40, PlayerPrefs.GetInt("CurrentScore"));
        Run("load 2");
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
    }

    [Fact]
    public void EscapeInALevelWaitsWhileAPopupIsOpen()
    {
        // Escape is ignored while either the complete panel or the fail panel is open, so scene 1
        // stays active.
        Run("load 1", "activate completePanel", "key Escape");
        Assert.Equal(1, Scene);
        Run("deactivate completePanel", "activate failPanel", "key Escape");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void WithoutNetworkContinueShowsTheErrorPanelUntilOkOrEscape()
    {
        // With the network off, continue shows the error panel in place of the content. Escape
        // then closes only the error panel and leaves the fail panel and the level.
        Run("load 1", "activate failPanel", "net off");
        Assert.Contains("sound notInternetClip", Run("tap continueBtn"));
        Assert.True(Shown("ErrPanel"));
        Assert.False(Shown("content"));
        Run("tap okBtn");
        Assert.False(Shown("ErrPanel"));
        Assert.True(Shown("content"));
        Run("tap continueBtn", "key Escape");
        Assert.False(Shown("ErrPanel"));
        Assert.True(Shown("failPanel"));
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void BoostIsRefusedWhileRunningWithAPartMeterOrOnAFinishedLevel()
    {
        // There are three refusals: a second tap while the boost runs, a meter at 0.9 after a
        // fresh load, and a full meter once every ring is gone.
        Run("load 1", "fill fireBallBtn/meter 1", "tap fireBallBtn");
        Assert.DoesNotContain("canBool", Run("tap fireBallBtn"));
        Assert.DoesNotContain("canBool", Run("load 1", "fill fireBallBtn/meter 0.9", "tap fireBallBtn"));
        Assert.DoesNotContain("canBool", Run("fill fireBallBtn/meter 1", "destroy mainBottle/rings/ring1", "destroy mainBottle/rings/ring2", "destroy mainBottle/rings/ring3", "tap fireBallBtn"));
    }

    [Fact]
    public void ABusySoundPlaysOnASecondSourceAndNothingPlaysWhenSoundIsOff()
    {
        SoundManager sound = Object.FindObjectOfType<SoundManager>();
        // The clip from the setting tap is still playing when closeSetting's clip starts, so the
        // second plays on one extra child source, which is gone 0.6 s later.
        Run("wait 1");
        Assert.Equal(2, Run("tap setting", "tap closeSetting").Split("sound buttonClip").Length - 1);
        Assert.Equal(1, sound.transform.childCount);
        Run("wait 0.6");
        Assert.Equal(0, sound.transform.childCount);
        // With sound off, onButtonTap prints nothing.
        GlobalValue.isSound = false;
        Assert.Equal("", Printed(sound.onButtonTap));
    }
}
