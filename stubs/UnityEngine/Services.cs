// Stand-in for the Unity engine: animator flags, sound, touches, saved preferences, scene loading,
// the UI and its pointer events, as the scripts use them; nothing is drawn or heard. Not Unity's
// code; written from what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Component
    {
        Dictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.bools = new(bools);
            return copy;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Playback never ends in this stub: isPlaying stays true until Stop. In Unity it turns
        /// false once the clip has finished.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;

        public Touch(Vector2 position, TouchPhase phase)
        {
            this.position = position;
            this.phase = phase;
        }
    }

    public static class Input
    {
        static Touch[] touches = Array.Empty<Touch>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        // For the host: the touches of the next frame.
        public static void SetTouches(params Touch[] next) => touches = next;
    }

    // Kept in memory; Save writes a plain file (PLAYERPREFS, else playerprefs.txt), read at first use.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(Path)
            ? File.ReadLines(Path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new();

        /// <summary>
        /// Ints and strings share one text store here, so GetInt on a key set with a non-numeric
        /// string throws, where Unity returns the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
        public static string GetString(string key, string defaultValue) => Prefs.GetValueOrDefault(key, defaultValue);
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void Save() => File.WriteAllLines(Path, Prefs.Select(p => p.Key + "=" + p.Value));

        internal static void Forget() => prefs = null;
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit = true;
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    // The scene goes and the next one is built at the start of the next frame.
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(Engine.SceneIndex(sceneName));
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Slider : Component
    {
        /// <summary>
        /// A plain field with no bounds, while Unity's Slider clamps value between its minValue and
        /// maxValue.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(Vector2 position) => this.position = position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
