// Stand-in for UnityEngine's player services the game calls: Time, Screen, Application,
// SystemInfo, Debug, Input (touches and keys set by the host), assets (Sprite, AudioClip, Font,
// TextAsset are blank named placeholders), AudioSource (prints each clip it plays), Animator, Camera, CanvasGroup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum SystemLanguage { English, Korean, Japanese, Unknown }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Application
    {
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = 60;
        /// <summary>URLs the game asked the device to open, newest last.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested { get; private set; }
        public static bool IsPlaying(Object obj) => true;
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("[device] open " + url); }
        public static void Quit() { quitRequested = true; Debug.Log("[device] quit"); }
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        /// <summary>No advertising id on this machine: answers at once with an empty id.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            callback("", false, "no advertising id on this device");
            return true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName.ToLowerInvariant();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>Fingers on the screen this frame, set by the host or a test.</summary>
        public static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static void PressKey(KeyCode key) => down.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        internal static void EndFrame() { down.Clear(); touches.Clear(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object
    {
        public Rect rect => new Rect(0, 0, 100, 100);
    }
    public class AudioClip : Object { }
    public class Font : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Names of the clips played, in order: the sound the player would hear.</summary>
        public static readonly List<string> played = new List<string>();
        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
            Console.Error.WriteLine("[sound] " + clip.name);
            if (played.Count > 1000) played.RemoveAt(0);
        }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void SetBool(string name, bool value) { }
    }

    public class Camera : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }
}
