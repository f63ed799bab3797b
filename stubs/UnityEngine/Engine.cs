// Stands in for the Unity engine's player loop. This is not a Unity class: the start (example/)
// calls Frame to run one frame, as the engine's player would.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int frame;
            public float at;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        static List<GameObject> kept = new List<GameObject>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static List<Routine> routines = new List<Routine>();
        internal static int frameCount;
        internal static int sceneToLoad = -1;

        /// <summary>
        /// One frame: Awake and Start for behaviours not yet started, then this frame's input (a
        /// click reaches its button here), Update, the coroutines that are due, and at the end the
        /// destroys and the scene load that were asked for.
        /// </summary>
        public static void Frame(System.Action input = null)
        {
            frameCount++;
            Awake();
            foreach (MonoBehaviour b in ActiveBehaviours())
            {
                if (b.enabled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            if (input != null)
            {
                Guard(input);
            }
            foreach (MonoBehaviour b in ActiveBehaviours())
            {
                if (b.enabled && b.started)
                {
                    Call(b, "Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && frameCount >= r.frame && Time.time >= r.at - 0.0001f)
                {
                    Step(r);
                }
            }
            Input.releasedKey = KeyCode.None;
            Input.mouseDown = Input.mouseUp = false;
            DestroyDue();
            if (sceneToLoad >= 0)
            {
                Load(sceneToLoad);
            }
        }

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad goes, the new scene is built and its active
        /// behaviours wake; what they destroy is gone before the next frame.
        /// </summary>
        static void Load(int index)
        {
            sceneToLoad = -1;
            foreach (GameObject g in roots.ToArray())
            {
                Dispose(g);
            }
            roots.Clear();
            SceneManager.activeIndex = index;
            System.Console.WriteLine("scene " + index + " " + SceneManager.scenes[index].Key + " loaded");
            SceneManager.scenes[index].Value();
            Awake();
            DestroyDue();
        }

        /// <summary>
        /// Active behaviours wake once: those of a new scene as it loads, others when first active.
        /// </summary>
        static void Awake()
        {
            foreach (MonoBehaviour b in ActiveBehaviours())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> found = new List<GameObject>();
            List<GameObject> all = new List<GameObject>(kept);
            all.AddRange(roots);
            foreach (GameObject g in all)
            {
                Collect(g, found);
            }
            return found;
        }

        static void Collect(GameObject g, List<GameObject> found)
        {
            if (g.activeSelf && !g.destroyed)
            {
                found.Add(g);
                foreach (Transform child in g.transform.children)
                {
                    Collect(child.gameObject, found);
                }
            }
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject g in ActiveObjects())
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour b)
                    {
                        found.Add(b);
                    }
                }
            }
            return found;
        }

        internal static void Keep(GameObject g)
        {
            while (g.transform.parent != null)
            {
                g = g.transform.parent.gameObject;
            }
            if (roots.Remove(g))
            {
                kept.Add(g);
            }
        }

        internal static void Unroot(GameObject g)
        {
            roots.Remove(g);
            kept.Remove(g);
        }

        internal static void Destroy(Object obj, float at)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        static void DestroyDue()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time + 0.0001f)
                {
                    destroys.Remove(d);
                    if (d.Key is GameObject g && !g.destroyed)
                    {
                        if (g.transform.parent != null)
                        {
                            g.transform.parent.children.Remove(g.transform);
                        }
                        Unroot(g);
                        Dispose(g);
                    }
                    else if (d.Key is Component c && !c.destroyed)
                    {
                        c.gameObject.components.Remove(c);
                        Dispose(c);
                    }
                }
            }
        }

        static void Dispose(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components.ToArray())
            {
                Dispose(c);
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Dispose(child.gameObject);
            }
        }

        static void Dispose(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b);
                if (b.awoken)
                {
                    Call(b, "OnDestroy");
                }
            }
        }

        /// <summary>
        /// The routine runs at once up to its first yield, as in Unity.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name = null)
        {
            Routine r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Step(r);
        }

        /// <summary>
        /// Without a name, every routine of the owner stops.
        /// </summary>
        internal static void StopCoroutines(MonoBehaviour owner, string name = null)
        {
            routines.RemoveAll(r => r.owner == (object)owner && (name == null || r.name == name));
        }

        static void Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frameCount + 1;
            r.at = wait == null ? 0f : Time.time + wait.seconds;
        }

        internal static object Call(MonoBehaviour b, string method)
        {
            object result = null;
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                Guard(() => result = m.Invoke(b, null));
            }
            return result;
        }

        /// <summary>
        /// As in Unity, an exception in a script is logged and the frame goes on.
        /// </summary>
        static void Guard(System.Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }
}
