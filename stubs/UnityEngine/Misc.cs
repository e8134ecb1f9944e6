// Stand-in for the Unity engine: time, screen, console, input fed by the host, the orthographic camera,
// and the renderers, sound and UI parts the scripts touch (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// This is fixed at 0.02 seconds, unlike Unity, which reports how long the last frame took.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1200 by 400, unlike Unity, which reports the real window.
        /// </summary>
        public static int width => 1200;
        public static int height => 400;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { P, N, F, G, V, H, Delete, LeftShift, RightShift, Keypad9, Keypad0, Alpha9, Alpha0 }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }

    /// <summary>Fed by the host: a key or button is down for one frame, held until released, up for
    /// the frame after its release; the wheel lasts one frame. Mouse buttons are codes 0 to 2.</summary>
    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
        static float wheel;
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => down.Contains(10 + (int)key);
        public static bool GetKey(KeyCode key) => held.Contains(10 + (int)key);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? wheel : 0;

        public static void SetKey(KeyCode key, bool pressed) => Set(10 + (int)key, pressed);
        public static void SetMouseButton(int button, bool pressed) => Set(button, pressed);
        public static void Scroll(float value) => wheel = value;
        static void Set(int code, bool pressed)
        {
            if (pressed ? held.Add(code) : held.Remove(code))
                (pressed ? down : up).Add(code);
        }
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            wheel = 0;
        }
    }

    /// <summary>Orthographic: orthographicSize is half the view's height; screen (0, 0) is the bottom left.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Host.components.OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 o = transform.position;
            return new Vector3(o.x + (p.x / Screen.width * 2 - 1) * HalfWidth, o.y + (p.y / Screen.height * 2 - 1) * orthographicSize, o.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 o = transform.position;
            return new Vector3(((p.x - o.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - o.y) / orthographicSize + 1) / 2 * Screen.height, p.z - o.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
    }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[2];
        public int positionCount => points.Length;
        public void SetVertexCount(int count) => Array.Resize(ref points, count);
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints "sound: " and the clip's name where Unity would play the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() => calls.ForEach(c => c());
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => calls.Add(call);
        public void Invoke(T value) => calls.ForEach(c => c(value));
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Toggle : Behaviour
    {
        bool on;
        public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform;
        public float weight;
    }

    /// <summary>Puts its object at its source's position and z-angle each frame.</summary>
    public class ParentConstraint : Behaviour
    {
        internal Transform source;
        /// <summary>
        /// Ignores the index and the weight and keeps a single source, unlike Unity, which sets the
        /// source at that index of its list.
        /// </summary>
        public void SetSource(int index, ConstraintSource s) => source = s.sourceTransform;
        internal void Follow()
        {
            transform.position = source.position;
            transform.rotation = source.rotation;
        }
    }

    /// <summary>Keeps the offset from its source that it had when it was enabled.</summary>
    public class PositionConstraint : Behaviour
    {
        internal Transform source;
        internal Vector3 offset;
        public int AddSource(ConstraintSource s)
        {
            source = s.sourceTransform;
            // Always returns 0 and ignores the weight, where Unity returns the new source's index
            // in its list.
            return 0;
        }
        internal override void OnEnabled() => offset = transform.position - source.position;
        internal void Follow() => transform.position = source.position + offset;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Ignores the index and only raises a flag for the host, unlike Unity, which loads the
        /// scene with that build index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Host.loadAsked = true;
    }
}
