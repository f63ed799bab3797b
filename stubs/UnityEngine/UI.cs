// Stands in for the Unity engine: UI components, scene loading and the event system's selection.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        public class ButtonClickedEvent
        {
            List<System.Action> listeners = new List<System.Action>();

            public void AddListener(System.Action call)
            {
                listeners.Add(call);
            }

            public void RemoveListener(System.Action call)
            {
                listeners.Remove(call);
            }

            /// <summary>
            /// A click: the start's "tap" calls this, as the event system would.
            /// </summary>
            public void Invoke()
            {
                foreach (System.Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;

        public GameObject[] GetRootGameObjects()
        {
            return Engine.roots.ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The build list: each scene's name and the code that builds it. The start fills it.
        /// </summary>
        public static readonly List<KeyValuePair<string, System.Action>> scenes = new List<KeyValuePair<string, System.Action>>();
        internal static int activeIndex = -1;

        /// <summary>
        /// The scene loads at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(scenes.FindIndex(s => s.Key == sceneName));
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = activeIndex };
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        /// <summary>
        /// The UI element last pressed; a press on no element clears it.
        /// </summary>
        public GameObject currentSelectedGameObject;
    }
}
