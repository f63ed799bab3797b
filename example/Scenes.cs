using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes in code, standing in for the engine's scene files: 0 Home, 1 to 45 the
/// levels (three worlds of 15, one layout), 46 Store. Only what the scripts find, read or are
/// wired to is built; art is a named placeholder and every clip is silent.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.scenes.Add(new KeyValuePair<string, Action>("Home", Home));
        for (int n = 1; n <= 45; n++)
        {
            SceneManager.scenes.Add(new KeyValuePair<string, Action>("Level" + n, Level));
        }
        SceneManager.scenes.Add(new KeyValuePair<string, Action>("Store", Store));
    }

    static void Home()
    {
        Common();
        HomeManager home = Make("HomeManager", null, typeof(HomeManager)).GetComponent<HomeManager>();
        home.ocean_txt = Label("ocean_txt", null);
        home.desert_txt = Label("desert_txt", null);
        home.snow_text = Label("snow_text", null);
        foreach (string field in new[] { "onVibrateSprite", "offVibrateSprite", "onSoundSprite", "offSoundSprite" })
        {
            Set(home, field, new Sprite { name = field });
        }

        GameObject settings = Make("settingPopUp", null);
        settings.SetActive(false);
        GameObject sub = Make("subSettingPop", settings);
        Button("Sound", sub, home.soundBtn, typeof(Image));
        Button("Vibrate", sub, home.vibrateBtn, typeof(Image));
        Button("noAdsBtn", sub, home.noAdsBtn);
        GameObject ask = Make("AdsAskPop", settings);
        ask.SetActive(false);
        Button("removeAdsConfirm", ask, home.removeAdsConfirm);
        Button("cancel", ask, home.cancel);
        Button("closeSetting", settings, home.closeSetting);
        Set(home, "settingPopUp", settings);
        Set(home, "subSettingPop", sub);
        Set(home, "AdsAskPop", ask);

        Button("store", null, home.store);
        Button("setting", null, home.setting);
        Button("achievement", null, home.achievement);
        Button("leaderboard", null, home.leaderboard);
        Cannons();
        // Child 0 of each level button is its lock, shown until the level is done.
        foreach (string world in new[] { "OceanLevels", "DesertLevels", "SnowLevels" })
        {
            GameObject levels = Make(world, null);
            for (int n = 1; n <= 15; n++)
            {
                Make("lock", Make("level" + n, levels));
            }
        }
        Make("PremiumFeaturesManager", null, typeof(PremiumFeaturesManager));
    }

    static void Level()
    {
        Common(typeof(Animator));
        GameManager game = Make("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        Set(game, "scoreDisplay", Make("scoreDisplay", null, typeof(TextMesh)).GetComponent<TextMesh>());
        game.progressObj = Make("progressObj", null);
        Make("bar", game.progressObj, typeof(Image)).GetComponent<Image>().fillAmount = 0;
        Label("text", Make("currentLevel", game.progressObj));
        Label("text", Make("nextLevel", game.progressObj));
        Label("levelTxt", game.progressObj);

        // The error panel sits beside the fail popup's content (child 0), which it replaces.
        game.failPanel = Make("failPanel", null);
        game.failPanel.SetActive(false);
        GameObject content = Make("content", game.failPanel);
        Set(game, "failCurrentScoreTxt", Label("failCurrentScoreTxt", content));
        Set(game, "failBestScoreTxt", Label("failBestScoreTxt", content));
        Set(game, "continueBtn", Button("continueBtn", content, game.continueAgain, typeof(RectTransform), typeof(Image)));
        GameObject frame = Make("waitFrame", content, typeof(Image));
        game.failWaitProgressor = Make("failWaitProgressor", frame, typeof(Image));
        Button("retry", content, game.retry);
        Button("homebtn", content, game.homebtn);
        game.ErrPanel = Make("ErrPanel", game.failPanel, typeof(Image));
        game.ErrPanel.GetComponent<Image>().sprite = new Sprite { name = "noInternet" };
        game.ErrPanel.SetActive(false);
        Button("okBtn", game.ErrPanel, null);

        game.completePanel = Make("completePanel", null);
        game.completePanel.SetActive(false);
        Set(game, "completeLevelTxt", Label("completeLevelTxt", game.completePanel));
        Set(game, "completeCurrentScoreTxt", Label("completeCurrentScoreTxt", game.completePanel));
        Set(game, "completeBestScoreTxt", Label("completeBestScoreTxt", game.completePanel));
        Button("nxtBtn", game.completePanel, game.nxtBtn);
        Button("retry", game.completePanel, game.retry);
        Button("homebtn", game.completePanel, game.homebtn);

        Cannons();
        Label("coinTxt", null);
        Make("dynamicGem", null, typeof(Animator)).GetComponent<Animator>().enabled = false;
        Make("fire", null, typeof(Animator));
        GameObject fireBall = Button("fireBallBtn", null, game.BoostFireButton);
        Make("meter", fireBall, typeof(Image)).GetComponent<Image>().fillAmount = 0;
        // Child 2 of the cannon shows while a boost is armed.
        GameObject cannon = Make("cannon", null, typeof(Press_Space_to_Fire));
        Make("body", cannon);
        Make("muzzle", cannon);
        GameObject boost = Make("boostFire", cannon, typeof(Image));
        boost.GetComponent<Image>().sprite = new Sprite { name = "boostFire" };
        boost.SetActive(false);
        for (int n = 1; n <= 3; n++)
        {
            Make("bottle" + n, null).tag = "Bottle";
        }
        // The main bottle's child 0 holds its rings; the level is complete at one ring left.
        GameObject mainBottle = Make("mainBottle", null);
        mainBottle.tag = "mainBottle";
        GameObject rings = Make("rings", mainBottle);
        for (int n = 1; n <= 4; n++)
        {
            Make("ring" + n, rings);
        }
    }

    /// <summary>
    /// Store buttons c1 to c16 under currentCannonBtn, only c1 shown. Child 1 is the lock label:
    /// even cannons cost 50 gems a number, odd ones open once their level is done.
    /// </summary>
    static void Store()
    {
        Common(typeof(camShake));
        Label("pointText", null);
        Button("Back", null, null);
        swipe strip = Make("strip", null, typeof(swipe)).GetComponent<swipe>();
        GameObject current = Make("currentCannonBtn", null);
        Sprite locked = new Sprite { name = "locked" };
        Sprite play = new Sprite { name = "play" };
        for (int n = 1; n <= 16; n++)
        {
            strip.certainPos.Add(-5f * (n - 1));
            GameObject button = Button("c" + n, current, null, typeof(storeManage), typeof(Image));
            button.SetActive(n == 1);
            storeManage cannon = button.GetComponent<storeManage>();
            cannon.lockedSprite = locked;
            cannon.playSprite = play;
            Make("model", button, typeof(Image)).GetComponent<Image>().sprite = new Sprite { name = "cannon" + n };
            Text label = Label("lock", button);
            if (n > 1 && n % 2 == 0)
            {
                cannon.onGems = true;
                label.text = (n * 50).ToString();
            }
            else if (n > 1)
            {
                cannon.onLevel = true;
                Set(cannon, "levelValue", n);
                label.text = "LEVEL " + n;
            }
        }
    }

    /// <summary>
    /// Every scene has a SoundManager with silent half-second clips named after its fields, and a
    /// camera tagged MainCamera.
    /// </summary>
    static void Common(params Type[] cameraParts)
    {
        SoundManager sound = Make("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        foreach (FieldInfo field in typeof(SoundManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(sound, AudioClip.Create(field.Name, 22050, 1, 44100, false));
            }
        }
        List<Type> parts = new List<Type>(cameraParts);
        parts.Add(typeof(Camera));
        Make("Main Camera", null, parts.ToArray()).tag = "MainCamera";
    }

    /// <summary>
    /// The 16 cannon models, all hidden; the scripts show the current one.
    /// </summary>
    static void Cannons()
    {
        GameObject cannons = Make("Cannons", null);
        for (int n = 1; n <= 16; n++)
        {
            GameObject model = Make("cannon" + n, cannons, typeof(Image));
            model.GetComponent<Image>().sprite = new Sprite { name = "cannon" + n };
            model.SetActive(false);
        }
    }

    static GameObject Make(string name, GameObject parent, params Type[] parts)
    {
        GameObject made = new GameObject(name, parts);
        if (parent != null)
        {
            made.transform.SetParent(parent.transform);
        }
        return made;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent, typeof(Text)).GetComponent<Text>();
    }

    /// <summary>
    /// A button wired to its handler, as the scene file would wire it.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action onClick, params Type[] parts)
    {
        GameObject button = Make(name, parent, parts);
        button.AddComponent<Button>();
        if (onClick != null)
        {
            button.GetComponent<Button>().onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>
    /// A serialized private field, set as the scene file would set it.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
