// A plain stand-in for Unity's UI, scene and input modules, which can't be had here; no part of
// the game. The UI types hold what is set on them and draw nothing; scenes are made by the host
// program through Host.BuildScene; E is pressed by Host.RunFrame.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution;
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static bool initialized;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Runs the BeforeSceneLoad methods once, destroys every root object not kept, has the host
        /// make the scene's objects, then raises sceneLoaded.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!initialized)
            {
                initialized = true;
                RunBeforeSceneLoadMethods();
            }
            foreach (var go in GameObject.all.ToArray())
            {
                if (go.parentObject == null && !go.keptOnLoad) Object.Destroy(go);
            }
            Host.BuildScene?.Invoke(sceneName);
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }

        /// <summary>
        /// Finds the methods by their attribute, in the assemblies built against the engine.
        /// </summary>
        private static void RunBeforeSceneLoadMethods()
        {
            string engine = typeof(GameObject).Assembly.GetName().Name;
            bool UsesEngine(Assembly a) => a.GetReferencedAssemblies().Any(r => r.Name == engine);
            var users = AppDomain.CurrentDomain.GetAssemblies().Where(UsesEngine).ToList();
            var scripts = users.SelectMany(a => a.GetReferencedAssemblies()).Select(Assembly.Load)
                .Where(UsesEngine).Concat(users).Distinct();
            foreach (var method in scripts.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                var attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                if (attribute?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad) method.Invoke(null, null);
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class KeyControl
    {
        public bool wasPressedThisFrame { get; internal set; }
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();

        public KeyControl eKey { get; } = new KeyControl();
    }
}
