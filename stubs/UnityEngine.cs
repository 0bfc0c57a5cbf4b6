// A plain stand-in for the Unity engine, which can't be had here; no part of the game. It holds only
// the members that the game, its tests and its example call, doing the engine's part for real:
// objects, tags, hierarchy, components, frames, messages and animator parameters. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Destroys a GameObject with its children at once, calling OnDestroy on their components.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is not GameObject go || go.destroyed) return;
            foreach (var child in go.children.ToArray()) Destroy(child);
            go.transform.SetParent(null);
            go.destroyed = true;
            GameObject.all.Remove(go);
            foreach (var c in go.components)
            {
                MonoBehaviour.behaviours.Remove(c as MonoBehaviour);
                Host.Call(c, "OnDestroy");
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
        }

        /// <summary>
        /// Keeps a root object, and so its children, when the next scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).keptOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentObject;
        internal bool keptOnLoad;
        internal bool destroyed;

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (parentObject == null || parentObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// A Transform added to an object, such as a RectTransform, takes the place of its transform.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform t)
            {
                if (transform != null)
                {
                    t.position = transform.position;
                    t.localScale = transform.localScale;
                    components.Remove(transform);
                }
                transform = t;
            }
            components.Add(component);
            if (component is MonoBehaviour b) MonoBehaviour.behaviours.Add(b);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the method of that name, private ones too, on each of the object's components.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray()) Host.Call(c, methodName, value);
        }

        /// <summary>
        /// Only an object that is active up its parent chain is found.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            gameObject.parentObject?.children.Remove(gameObject);
            gameObject.parentObject = parent?.gameObject;
            parent?.gameObject.children.Add(gameObject);
        }

        public void SetAsFirstSibling()
        {
            List<GameObject> siblings = gameObject.parentObject.children;
            siblings.Remove(gameObject);
            siblings.Insert(0, gameObject);
        }

        /// <summary>
        /// Finds a child by its path of names, such as "Canvas/Panel", inactive ones too.
        /// </summary>
        public Transform Find(string path)
        {
            GameObject go = gameObject;
            foreach (string part in path.Split('/'))
            {
                go = go?.children.Find(c => c.name == part);
            }
            return go?.transform;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, offsetMin, offsetMax;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Collider2D : Behaviour
    {
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;

        public void SetInteger(string name, int value) => parameters[name] = value;

        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public class Font : Object
    {
    }

    public static class Resources
    {
        public static T GetBuiltinResource<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float deltaTime => 0.02f;
    }

    /// <summary>
    /// The stand-in's own: what the host program does in Unity's place.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Makes the objects of the scene named, as the scene's file would in Unity.
        /// </summary>
        public static Action<string> BuildScene;

        /// <summary>
        /// One frame: Start on each behaviour before its first Update, then Update, in the order
        /// that the behaviours were made, on active objects. E is pressed for this frame only.
        /// </summary>
        public static void RunFrame(bool pressE = false)
        {
            Time.frameCount++;
            Keyboard.current.eKey.wasPressedThisFrame = pressE;
            foreach (var b in MonoBehaviour.behaviours.ToArray())
            {
                if (b.started || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in MonoBehaviour.behaviours.ToArray())
            {
                if (b.started && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            Keyboard.current.eKey.wasPressedThisFrame = false;
        }

        internal static void Call(object target, string methodName, object value = null)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, flags);
                if (method == null) continue;
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
                return;
            }
        }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 one => new Vector2(1f, 1f);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public record struct Color(float r, float g, float b, float a);

    public enum RuntimeInitializeLoadType { BeforeSceneLoad }
    public enum RenderMode { ScreenSpaceOverlay }
    public enum TextAnchor { MiddleCenter }
    public enum FontStyle { Bold, Italic }
    public enum HorizontalWrapMode { Wrap }
    public enum VerticalWrapMode { Truncate }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType;
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) => this.loadType = loadType;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }
}
