// Stand-in for Unity's engine, not Unity: the built-in components, attributes and services that
// src/ calls. Nothing is drawn; the start reads these to print what the screen would show.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        // Set by the host where the player touches.
        public static Vector3 mousePosition;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel,
            transform.position.y + (p.y - Screen.height / 2f) * UnitsPerPixel, transform.position.z + p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            Screen.width / 2f + (p.x - transform.position.x) / UnitsPerPixel,
            Screen.height / 2f + (p.y - transform.position.y) / UnitsPerPixel, p.z - transform.position.z);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener
    {
        public static bool pause;
        // What the player hears: each clip that starts while sound is not paused.
        public static readonly List<string> heard = new List<string>();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (!AudioListener.pause && clip != null) AudioListener.heard.Add(clip.name);
        }

        public void Stop() => isPlaying = false;
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
        internal static void ClearQuitting() => quitting = null;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Audio
{
    // Sound.cs imports this namespace; the mixer it holds in Unity is not used here.
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Tilemaps
{
    // Board.cs imports this namespace; no tilemap is used.
    public class Tilemap : Component { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.SceneCount;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.SceneName(Engine.activeScene) };
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.LoadScene(Engine.SceneIndex(sceneName));
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
