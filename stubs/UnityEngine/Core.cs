// Stands in for the Unity engine: maths, time, input, the screen, the camera, sound, saved
// settings and the application. What a player would see or hear is printed as one line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public static class Mathf
    {
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (System.Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + System.Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// A random point inside a sphere of radius 1.
        /// </summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3((float)generator.NextDouble() * 2 - 1, (float)generator.NextDouble() * 2 - 1, (float)generator.NextDouble() * 2 - 1);
                    if (p.x * p.x + p.y * p.y + p.z * p.z <= 1)
                    {
                        return p;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Frames are a fixed 1/60 s; time is the start of the current frame.
    /// </summary>
    public static class Time
    {
        public static float deltaTime
        {
            get { return 1f / 60f; }
        }

        internal static float time
        {
            get { return Engine.frameCount * deltaTime; }
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>
    /// This frame's input, set by the start and cleared at the end of the frame.
    /// </summary>
    public static class Input
    {
        public static KeyCode releasedKey;
        public static bool mouseDown, mouseUp;
        public static Vector3 mousePosition;

        public static bool GetKeyUp(KeyCode key)
        {
            return key != KeyCode.None && key == releasedKey;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
        /// <summary>
        /// Fixed at 1080 by 1920 pixels, unlike Unity, where these give the size of the screen the
        /// game is running on.
        /// </summary>
        public const int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject tagged = GameObject.FindGameObjectWithTag("MainCamera");
                return tagged == null ? null : tagged.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger)
        {
            System.Console.WriteLine(gameObject.name + " animates " + trigger);
        }

        /// <summary>
        /// The body is empty, so a trigger stays set, unlike Unity, which clears it.
        /// </summary>
        public void ResetTrigger(string trigger)
        {
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>
    /// Art is a blank placeholder: a sprite is only its name.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A silent clip: only its name and its length.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        /// <summary>
        /// playOnAwake is never read here, so nothing plays when a source wakes. In Unity the clip
        /// starts on awake when this is true.
        /// </summary>
        public bool loop, playOnAwake = true;
        float playingUntil = -1f;

        /// <summary>
        /// A source plays for its clip's length of game time.
        /// </summary>
        public bool isPlaying
        {
            get { return Time.time < playingUntil - 0.0001f; }
        }

        public void Play()
        {
            // loop is ignored: isPlaying turns false one clip length after Play even when loop is
            // set, whereas Unity keeps repeating the clip.
            playingUntil = Time.time + clip.length;
            System.Console.WriteLine("sound " + clip.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Ints and strings are kept apart, as in Unity, and saved in PlayerPrefs.txt in the working
    /// folder (the device's storage) on every change, so they outlive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        static Dictionary<string, string> strings = new Dictionary<string, string>();

        static PlayerPrefs()
        {
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts[0] == "int")
                    {
                        ints[parts[1]] = int.Parse(parts[2]);
                    }
                    else
                    {
                        strings[parts[1]] = parts[2];
                    }
                }
            }
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in ints)
            {
                lines.Add("int\t" + pair.Key + "\t" + pair.Value);
            }
            foreach (KeyValuePair<string, string> pair in strings)
            {
                lines.Add("string\t" + pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            string value;
            return strings.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            ints.Clear();
            strings.Clear();
            Save();
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// Set by the start's "net on|off".
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int loadedLevel
        {
            get { return SceneManager.GetActiveScene().buildIndex; }
        }

        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index);
        }

        public static void Quit()
        {
            // This only prints, and the run goes on afterwards, unlike Unity's player, which
            // closes.
            System.Console.WriteLine("application quits");
        }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Caching
    {
        public static bool ClearCache()
        {
            return true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
