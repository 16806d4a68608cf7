/*
 * Plain stand-in for the Unity engine, which can't run here: time, input, logging, the
 * application, the screen, the camera, resources and the parts that only hold state.
 */
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale { get; set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode
    {
        A, D, I, J, K, L, S, W,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4,
        LeftArrow, RightArrow, UpArrow, DownArrow,
        Keypad4, Keypad5, Keypad6, Keypad8,
        Space
    }

    /// <summary>Keys are read by name: a KeyCode's name or an input string such as
    /// "joystick 2 button 0". No joystick is connected.</summary>
    public static class Input
    {
        public static bool anyKeyDown { get { return Engine.keysDown.Count > 0; } }

        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetKeyDown(string name) { return Engine.keysDown.Contains(name); }
        public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key.ToString()) || GetKeyDown(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            Engine.axes.TryGetValue(axisName, out value);
            return value;
        }

        /// <summary>
        /// This stub gives GetAxisRaw the same value as GetAxis, while Unity's GetAxis smooths
        /// keyboard input toward the raw value.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static string[] GetJoystickNames() { return new string[0]; }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message, LogType.Log); }
        public static void LogWarning(object message) { Engine.Log(message, LogType.Warning); }
        public static void LogError(object message) { Engine.Log(message, LogType.Error); }

        /// <summary>Draws nothing.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// This stub uses the working directory, while Unity gives a fixed per-application data
        /// folder.
        /// </summary>
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }

        public static void RegisterLogCallback(LogCallback handler) { Engine.logCallback = handler; }

        /// <summary>Ends the host's run after this frame.</summary>
        public static void Quit()
        {
            System.Console.WriteLine("quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These values are fixed at 1920 by 1080 here, while Unity gives the current window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void Box(string text) { System.Console.WriteLine(text); }
        public static void EndArea() { }
    }

    /// <summary>An orthographic camera looking along z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = (float)Screen.width / Screen.height;

        public static Camera main
        {
            // The first live Camera of any kind is returned here, while Unity's Camera.main gives
            // the first enabled camera tagged MainCamera.
            get
            {
                foreach (Component c in Engine.components)
                {
                    if (c is Camera && Engine.Live(c)) return (Camera)c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                p.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
                p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(((position.x - p.x) / (orthographicSize * aspect) + 1) * Screen.width / 2,
                ((position.y - p.y) / orthographicSize + 1) * Screen.height / 2,
                position.z - p.z);
        }
    }

    public static class Resources
    {
        /// <summary>A Sprite named after the file Resources/PATH.png beside the program, or null
        /// when there is none.</summary>
        public static Object Load(string path, System.Type systemTypeInstance)
        {
            // The type argument is ignored and only .png files beside the program are looked for,
            // while Unity loads an asset of the asked type from the project's Resources folders.
            string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".png");
            return File.Exists(file) ? new Sprite(Path.GetFileNameWithoutExtension(file)) : null;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>Plays no animation.</summary>
    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
    }

    public sealed class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }
}
