// Stands in for the Unity engine: the objects a scene is made of, with Unity's rule that a
// destroyed object equals null.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// The object goes at the end of the frame, or t seconds of game time later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.Keep(target as GameObject ?? ((Component)target).gameObject);
        }

        /// <summary>
        /// Like GameObject.Find, this sees active objects only.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Engine.ActiveObjects())
            {
                T found = g.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)b == null)
            {
                return IsNull(a);
            }
            if ((object)a == null)
            {
                return IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Object
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here; in Unity, setting enabled also runs OnEnable or OnDisable,
        /// which this stub never calls.
        /// </summary>
        public bool enabled = true;
    }

    /// <summary>
    /// The engine calls Awake, Start, Update and OnDestroy by name, whether public or private.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        /// <summary>
        /// A routine started by its method's name can be stopped by that name.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string can be set as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A new object is a root of the scene being played or built. Naming RectTransform among
        /// the components gives it a RectTransform, as a UI object has.
        /// </summary>
        public GameObject(string name, params System.Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(System.Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            Engine.roots.Add(this);
            foreach (System.Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; in Unity, SetActive would also run OnEnable or OnDisable on
            // the object's behaviours.
            active = value;
        }

        public T GetComponent<T>() where T : Object
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(System.Type type)
        {
            // Unity runs Awake as soon as a behaviour is added to an active object; here Awake
            // waits for the engine's next Awake pass.
            Component c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.ActiveObjects())
            {
                // Only the whole name is compared, unlike Unity, where a name holding '/' is read
                // as a path through the hierarchy.
                if (g.name == name)
                {
                    return g;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.ActiveObjects().FindAll(g => g.tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.ActiveObjects().Find(g => g.tag == tag);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            else
            {
                Engine.Unroot(gameObject);
            }
            parent = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
        }

        /// <summary>
        /// A path of child names such as "popup/okBtn", inactive children included.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.Find(c => c.gameObject.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        /// <summary>
        /// The world position adds up the parents' positions; there is no rotation or scale here.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value + parent.position * -1f; }
        }
    }

    public class RectTransform : Transform
    {
    }
}
