using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with PlayerPrefs emptied, the settings on and scene 0 freshly loaded, then
/// plays through the start's own commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        GlobalValue.isSound = true;
        GlobalValue.isVibrate = true;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run("load 0");
    }

    /// <summary>
    /// Runs the start's commands and returns what they printed.
    /// </summary>
    protected static string Run(params string[] commands)
    {
        return Printed(() => Array.ForEach(commands, Program.Run));
    }

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected static Image ImageOf(string name)
    {
        return GameObject.Find(name).GetComponent<Image>();
    }

    protected static int Scene
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }
}
