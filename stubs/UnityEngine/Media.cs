// Stand-in for the Unity engine: what a player sees and hears is printed on standard output, and
// the keys the start holds are the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        public float speed = 1f;
        Dictionary<string, object> values;

        public void SetInteger(string key, int value) => Set(key, value);
        public void SetBool(string key, bool value) => Set(key, value);

        void Set(string key, object value)
        {
            // Made on first use, so that clones of a prefab don't share it.
            values ??= new Dictionary<string, object>();
            if (values.TryGetValue(key, out var old) && old.Equals(value)) return;
            values[key] = value;
            Console.WriteLine($"{gameObject.name} {key} {value}");
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float left;

        public bool isPlaying => left > 0;

        public void Play()
        {
            left = loop ? float.PositiveInfinity : clip.length;
            Console.WriteLine("play " + clip.name);
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("stop " + clip.name);
            left = 0;
        }

        // Sound runs in real time, so game time stopping doesn't hold it.
        internal void Tick()
        {
            if (isPlaying && (left -= 1f / Engine.frameRate) <= 0) Console.WriteLine("stop " + clip.name);
        }
    }

    public static class Input
    {
        /// <summary>Axis name to its negative and positive keys.</summary>
        public static Dictionary<string, (string, string)> axes = new Dictionary<string, (string, string)>();
        static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

        /// <summary>Holds these keys from the next frame on; they go down in that frame only.</summary>
        public static void Hold(params string[] keys)
        {
            held = new HashSet<string>(keys);
            down = new HashSet<string>(keys);
        }

        internal static void EndFrame() => down = new HashSet<string>();

        public static float GetAxis(string axis) =>
            (held.Contains(axes[axis].Item2) ? 1 : 0) - (held.Contains(axes[axis].Item1) ? 1 : 0);

        public static bool GetKeyDown(string key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f;
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene builders the start registers, by build index.</summary>
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static void LoadScene(int sceneBuildIndex) => Engine.load = sceneBuildIndex;
    }
}
