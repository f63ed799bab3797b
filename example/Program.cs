using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: it does the Unity player's part. It begins on scene 0 and reads one command a line
/// from standard input; what the game shows or plays is printed as it happens.
/// </summary>
public static class Program
{
    static Program()
    {
        Scenes.Register();
    }

    public static void Main()
    {
        Run("load 0");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    /// <summary>
    /// An action takes one frame, and one more follows so that a scene it loads has started.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        int last = arg.LastIndexOf(' ');
        string path = last < 0 ? arg : arg.Substring(0, last);
        string value = arg.Substring(last + 1);
        switch (words[0])
        {
            case "load":
                int index;
                if (int.TryParse(arg, out index))
                {
                    Act(() => SceneManager.LoadScene(index));
                }
                else
                {
                    Act(() => SceneManager.LoadScene(arg));
                }
                break;
            case "tap":
                Act(() => Tap(arg));
                break;
            case "key":
                Act(() => Input.releasedKey = (KeyCode)Enum.Parse(typeof(KeyCode), arg));
                break;
            case "swipe":
                float from = arg == "left" ? 0.75f : 0.25f;
                Engine.Frame(() => Press(true, from));
                Act(() => Press(false, 1 - from));
                break;
            case "wait":
                for (int i = 0; i < Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i++)
                {
                    Engine.Frame();
                }
                break;
            case "net":
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                {
                    Show(root.transform, root.name);
                }
                break;
            case "activate":
            case "deactivate":
                if (Found(arg))
                {
                    Act(() => Find(arg).SetActive(words[0] == "activate"));
                }
                break;
            case "destroy":
                if (Found(arg))
                {
                    Act(() => UnityEngine.Object.Destroy(Find(arg)));
                }
                break;
            case "fill":
                if (Found(path))
                {
                    Act(() => Find(path).GetComponent<Image>().fillAmount = float.Parse(value, CultureInfo.InvariantCulture));
                }
                break;
            case "pref":
                Act(() => PlayerPrefs.SetInt(path, int.Parse(value)));
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void Act(Action action)
    {
        Engine.Frame(action);
        Engine.Frame();
    }

    /// <summary>
    /// A click on the active button of that name, which becomes the selected UI element.
    /// </summary>
    static void Tap(string name)
    {
        GameObject button = GameObject.Find(name);
        if (button == null || button.GetComponent<Button>() == null)
        {
            Console.WriteLine("no active button " + name);
            return;
        }
        EventSystem.current.currentSelectedGameObject = button;
        button.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// A finger goes down (and so leaves any selected element) or up, at a point across the
    /// screen's middle.
    /// </summary>
    static void Press(bool down, float across)
    {
        if (down)
        {
            EventSystem.current.currentSelectedGameObject = null;
        }
        Input.mouseDown = down;
        Input.mouseUp = !down;
        Input.mousePosition = new Vector3(across * Screen.width, Screen.height / 2, 0);
    }

    /// <summary>
    /// A path such as "failPanel/ErrPanel/okBtn": a root of the scene, then its children.
    /// </summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name == parts[0])
            {
                Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
        }
        return null;
    }

    static bool Found(string path)
    {
        if (Find(path) == null)
        {
            Console.WriteLine("no object " + path);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each active object with a text, a fill or a sprite, by its path.
    /// </summary>
    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        TextMesh mesh = t.GetComponent<TextMesh>();
        Image image = t.GetComponent<Image>();
        if (text != null)
        {
            Console.WriteLine(path + ": " + text.text);
        }
        if (mesh != null)
        {
            Console.WriteLine(path + ": " + mesh.text);
        }
        if (image != null && image.enabled)
        {
            Console.WriteLine(path + ": " + (image.sprite != null ? "sprite " + image.sprite.name : "fill " + image.fillAmount.ToString(CultureInfo.InvariantCulture)));
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), path + "/" + t.GetChild(i).gameObject.name);
        }
    }
}
