/*
 * Plays each job of the game through the start's text commands, then checks the printed lines, the
 * shown objects, PlayerPrefs and the active scene. Every test inherits GameTest's fresh state, so
 * a test sets any prefs it needs before the command that reads them. State carries from one Run to
 * the next within a test, so later asserts build on earlier steps. "wait" steps let delayed
 * effects such as ads, panels and eased values happen before they are checked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test for each job the game offers, played through the start.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void HomeOpensWithBannerCannonAndWorldCounts()
    {
        // Preset to 3 so that the expected 0 shows loading home resets it.
        storeManage.startedButtons = 3;
        // Hiding the locks of OceanLevels/level1 and SnowLevels/level9 should raise the ocean and
        // snow counts to 1/15 each, with desert left at 0/15. The half second gives the banner
        // time to appear.
        string seen = Run("load 0", "deactivate OceanLevels/level1/lock", "deactivate SnowLevels/level9/lock", "wait 0.5");
        Assert.Contains("ad: banner shown", seen);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(0, storeManage.startedButtons);
        // With empty prefs the selected cannon is 1, and its model cannon1 is shown.
        Assert.Equal(1, PlayerPrefs.GetInt("currentCannon"));
        Assert.True(Shown("cannon1"));
        Assert.Equal("1/15", TextOf("ocean_txt"));
        Assert.Equal("0/15", TextOf("desert_txt"));
        Assert.Equal("1/15", TextOf("snow_text"));
    }

    [Fact]
    public void SettingsToggleSoundAndVibrationAndEscapeClosesThenQuits()
    {
        Run("tap setting");
        Assert.Equal("onSoundSprite", ImageOf("Sound").sprite.name);
        // Both toggles start on, so one tap each turns them off, and none of these four taps
        // prints a sound line.
        string seen = Run("tap Sound", "tap Vibrate", "tap closeSetting", "tap setting");
        Assert.False(GlobalValue.isSound);
        Assert.False(GlobalValue.isVibrate);
        Assert.Equal("offSoundSprite", ImageOf("Sound").sprite.name);
        Assert.Equal("offVibrateSprite", ImageOf("Vibrate").sprite.name);
        Assert.DoesNotContain("sound ", seen);
        // A third tap on Vibrate turns it back on and pulses for 50 ms.
        Assert.Contains("vibrates for 50 ms", Run("tap Vibrate"));
        // The first Escape only closes the open settings popup. The second, with no popup open,
        // quits.
        Assert.DoesNotContain("application quits", Run("key Escape"));
        Assert.False(Shown("settingPopUp"));
        Assert.Contains("application quits", Run("key Escape"));
    }

    [Fact]
    public void NoAdsPopupSharesTheReachedLevel()
    {
        PlayerPrefs.SetInt("levelReached", 7);
        // The share text carries the preset levelReached of 7. Cancel brings back the sub-settings
        // popup that the no-ads button hid.
        Run("tap setting", "tap noAdsBtn");
        Assert.False(Shown("subSettingPop"));
        Assert.True(Shown("AdsAskPop"));
        Assert.Contains("share sheet: 7", Run("tap removeAdsConfirm"));
        Run("tap cancel");
        Assert.True(Shown("subSettingPop"));
        Assert.False(Shown("AdsAskPop"));
    }

    [Fact]
    public void FirstTapSignsInAndTheNextOpensThePanel()
    {
        // The leaderboard tap opens its panel at once, because the achievement tap has already
        // signed in.
        Assert.Contains("game services: signed in", Run("tap achievement"));
        Assert.Contains("achievements:", Run("tap achievement"));
        Assert.Contains("leaderboards:", Run("tap leaderboard"));
    }

    [Fact]
    public void StoreOpensAndUnlocksByGemsAndLevel()
    {
        // 250 gems and level 4 let the store unlock c2 for 100 gems and c3 by level as it opens,
        // so only 150 gems are left after the first swipe.
        PlayerPrefs.SetInt("gems", 250);
        PlayerPrefs.SetInt("levelReached", 4);
        Run("tap store");
        Assert.Equal(46, Scene);
        Assert.Equal("250", TextOf("pointText"));
        Assert.Equal("isAvailable", PlayerPrefs.GetString("c1"));
        Assert.Equal("play", ImageOf("c1").sprite.name);
        Run("swipe left");
        Assert.Equal(150, PlayerPrefs.GetInt("gems"));
        Assert.Equal("play", ImageOf("c2").sprite.name);
        Run("swipe left");
        Assert.Equal("isAvailable", PlayerPrefs.GetString("c3"));
        Run("swipe left");
        // c4 stays out of reach. Its child at index 1 is active only while a cannon is locked.
        Assert.Equal("locked", ImageOf("c4").sprite.name);
        Assert.True(GameObject.Find("c4").transform.GetChild(1).gameObject.activeSelf);
        // Two right swipes from c4 land on c2, which is already owned, so tapping it picks it and
        // goes home without charging.
        Run("swipe right", "swipe right", "tap c2");
        Assert.Equal(0, Scene);
        Assert.Equal(150, PlayerPrefs.GetInt("gems"));
    }

    [Fact]
    public void TappingAGemCannonBuysItWithAsManyGemsAsItsPrice()
    {
        // Exactly 100 gems is too few for the unlock on opening, which needs more than the price,
        // but a tap buys c2 and spends all 100.
        PlayerPrefs.SetInt("gems", 100);
        Run("tap store", "swipe left");
        Assert.Equal("locked", ImageOf("c2").sprite.name);
        Assert.Contains("sound buyClip", Run("tap c2"));
        Assert.Equal(0, PlayerPrefs.GetInt("gems"));
        Assert.Equal("isAvailable", PlayerPrefs.GetString("c2"));
        Assert.Equal("play", ImageOf("c2").sprite.name);
        Assert.False(GameObject.Find("c2").transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void PickingAnUnlockedCannonTakesItHome()
    {
        PlayerPrefs.SetString("c3", "isAvailable");
        Run("tap store", "swipe left", "swipe left", "tap c3");
        Assert.Equal(0, Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("currentCannon"));
        Assert.True(Shown("cannon3"));
        Assert.False(Shown("cannon1"));
    }

    [Fact]
    public void BackAndEscapeLeaveTheStore()
    {
        Run("tap store", "tap Back");
        Assert.Equal(0, Scene);
        Run("tap store", "key Escape");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void SwipesStepThroughTheCannonsAndOvershootAtTheEnd()
    {
        Assert.Contains("ad: banner shown", Run("tap store", "wait 0.5"));
        Transform strip = GameObject.Find("strip").transform;
        // One step moves the strip 5 units left, so it rests at -5 with only c2 active.
        Run("swipe left", "wait 1");
        Assert.True(Shown("c2"));
        Assert.False(Shown("c1"));
        Assert.Equal(-5f, strip.position.x);
        // The second right swipe, made from c1, has no cannon to reach, so the strip passes 0 and
        // settles back to it within half a second.
        Run("swipe right", "wait 1", "swipe right");
        Assert.True(Shown("c1"));
        Assert.True(strip.position.x > 0);
        Run("wait 0.5");
        Assert.Equal(0f, strip.position.x);
    }

    [Fact]
    public void LevelStartsWithTheCannonAFreshScoreAndItsLabels()
    {
        // The preset score of 30 must be cleared when the level loads, while the cannon choice of
        // 5 carries over.
        PlayerPrefs.SetInt("currentCannon", 5);
        PlayerPrefs.SetInt("CurrentScore", 30);
        Run("load 4");
        Assert.True(Shown("cannon5"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
        Assert.Equal(4, PlayerPrefs.GetInt("crntLvl"));
        Assert.Equal(1f / 3, Object.FindObjectOfType<GameManager>().tempInt);
        Transform progress = GameObject.Find("progressObj").transform;
        // The next-level marker shows 4 + 1.
        Assert.Equal("5", progress.Find("nextLevel/text").GetComponent<Text>().text);
        Assert.Equal("LEVEL 4", TextOf("levelTxt"));
    }

    [Fact]
    public void HudShowsScoresAndGemsAndEasesTheBar()
    {
        PlayerPrefs.SetInt("gems", 250);
        Run("load 1");
        // The starting amount is set by hand, and after one second of easing the bar's fill should
        // be between 0.15 and 0.16.
        Object.FindObjectOfType<GameManager>().amount = 0.5f;
        // 40 beats the empty best, so it is stored and reported. The later 30 is lower and is not
        // reported.
        string seen = Run("pref CurrentScore 40", "wait 1", "activate failPanel");
        Assert.Equal("40", GameObject.Find("scoreDisplay").GetComponent<TextMesh>().text);
        Assert.Equal(40, PlayerPrefs.GetInt("bestScore"));
        Assert.Contains("game services: 40 reported to leaderboard_score", seen);
        Assert.Equal("BEST - 40", TextOf("failBestScoreTxt"));
        Assert.Equal("250", TextOf("coinTxt"));
        Assert.InRange(ImageOf("bar").fillAmount, 0.15f, 0.16f);
        Assert.DoesNotContain("reported", Run("pref CurrentScore 30"));
    }

    [Fact]
    public void ClearingTheMainBottleCompletesTheLevel()
    {
        // By 1.2 s the camera has played backAnim and the 100-gem reward is paid, but the complete
        // panel only shows after 1.4 s more.
        string seen = Run("load 1", "destroy mainBottle/rings/ring1", "destroy mainBottle/rings/ring2", "destroy mainBottle/rings/ring3", "wait 1.2");
        Assert.Contains("Main Camera animates backAnim", seen);
        Assert.Equal(100, PlayerPrefs.GetInt("gems"));
        Assert.False(Shown("completePanel"));
        seen = Run("wait 1.4");
        Assert.True(Shown("completePanel"));
        Assert.Equal("LEVEL 1", TextOf("completeLevelTxt"));
        Assert.Equal(2, PlayerPrefs.GetInt("levelReached"));
        Assert.Contains("game services: 2 reported to leaderboard_levels", seen);
        Assert.DoesNotContain("interstitial", seen);
    }

    [Fact]
    public void FailCountdownHidesContinueAndTheVideoResumesPlay()
    {
        // Two seconds on the fail panel run out the continue countdown, which shrinks the button
        // to scale 0 and disables its image and the wait frame.
        Run("load 1", "activate failPanel", "wait 2");
        Assert.Equal(0f, GameObject.Find("continueBtn").transform.localScale.x);
        Assert.False(ImageOf("continueBtn").enabled);
        Assert.False(ImageOf("waitFrame").enabled);
        Assert.Contains("ad: rewarded video shown", Run("tap continueBtn"));
        // After the video the panel is inactive, so its button is reached through the panel's
        // transform.
        GameManager game = Object.FindObjectOfType<GameManager>();
        Assert.False(game.failPanel.activeSelf);
        Assert.True(game.failPanel.transform.Find("content/continueBtn").GetComponent<Image>().enabled);
    }

    [Fact]
    public void AFullMeterFiresTheBoost()
    {
        // fireFloat is static, so the 0.8 preset shows that the boost resets it.
        Press_Space_to_Fire.fireFloat = 0.8f;
        string seen = Run("load 1", "fill fireBallBtn/meter 1", "tap fireBallBtn", "wait 0.7");
        Assert.Contains("Main Camera animates canBool", seen);
        Assert.True(Shown("boostFire"));
        Assert.False(GameObject.Find("fire").GetComponent<Animator>().enabled);
        // One more second ends the boost: its sound plays, the meter and fireFloat drop to 0, and
        // boostFire hides.
        seen = Run("wait 1");
        Assert.Contains("sound boostFire at volume 0.25", seen);
        Assert.Equal(0f, ImageOf("meter").fillAmount);
        Assert.Equal(0f, Press_Space_to_Fire.fireFloat);
        Assert.False(Shown("boostFire"));
    }

    [Fact]
    public void NextKeepsTheScoreRetryResetsItAndHomeLeaves()
    {
        Run("load 1", "pref CurrentScore 40", "activate completePanel", "tap nxtBtn");
        Assert.Equal(2, Scene);
        Assert.Equal(40, PlayerPrefs.GetInt("CurrentScore"));
        Run("activate completePanel", "tap retry");
        Assert.Equal(2, Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
        Run("activate completePanel", "tap homebtn");
        Assert.Equal(0, Scene);
        Run("load 1", "key Escape");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void OneSoundManagerPlaysEachClipAtItsVolume()
    {
        // The manager is captured in scene 0, so Assert.Same shows that the same instance is still
        // there after the load, though it is not among level 1's root objects.
        SoundManager sound = Object.FindObjectOfType<SoundManager>();
        Run("load 1");
        Assert.Same(sound, Object.FindObjectOfType<SoundManager>());
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "SoundManager");
        string[,] plays =
        {
            { "onYellowFire", "yellowFire at volume 0.1" }, { "onRedFire", "redFire at volume 0.1" },
            { "onBlueFire", "blueFire at volume 0.1" }, { "onBoostFire", "boostFire at volume 0.25" },
            { "onCoinget", "coinClip at volume 0.2" }, { "onCircleUp", "circleUpClip at volume 0.5" },
            { "onLevelClear", "lvlClearClip at volume 0.2" }, { "onLevelFail", "lvlFailClip at volume 0.2" },
            { "onRingBreak", "ringBreakClip at volume 0.2" }, { "onButtonTap", "buttonClip at volume 0.4" },
            { "onBuyCannon", "buyClip at volume 0.4" }, { "onNotAvailable", "notAvailableClip at volume 0.4" },
            { "onNotinternet_c", "notInternetClip at volume 0.4" }
        };
        // Each row pairs a public SoundManager method, called by reflection, with the single line
        // it must print.
        for (int i = 0; i < plays.GetLength(0); i++)
        {
            // The wait means no clip from the row before is still playing.
            Run("wait 1");
            Assert.Equal("sound " + plays[i, 1] + "\n", Printed(() => typeof(SoundManager).GetMethod(plays[i, 0]).Invoke(sound, null)));
        }
    }

    [Fact]
    public void OnlyTheFirstPremiumManagerIsKept()
    {
        // After scene 0 reloads, the first instance must still be the only one, and it is not
        // among the scene's root objects.
        PremiumFeaturesManager first = PremiumFeaturesManager.Instance;
        Run("load 0");
        Assert.True(first != null);
        Assert.Same(first, PremiumFeaturesManager.Instance);
        Assert.Same(first, Object.FindObjectOfType<PremiumFeaturesManager>());
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "PremiumFeaturesManager");
    }
}
