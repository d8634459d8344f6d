// Stand-in for Unity's services and built-in components that the game's scripts use: Debug, Screen,
// Camera, Input, Application, Resources, Texture2D, PlayerPrefs, and plain placeholders for art and
// sound (Sprite, AudioClip, SpriteRenderer, Animator, AudioSource, colliders, WWW).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageSharp;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a portrait 1080 by 1920 whatever the host does; Unity reports the real screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Orthographic: the screen spans twice the size in height, times the aspect in width.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(transform.position.x + (point.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                transform.position.y + (point.y / Screen.height * 2 - 1) * orthographicSize, transform.position.z + point.z);
        }
    }

    public enum KeyCode
    {
        Escape,
        Home,
        Menu
    }

    public static class Input
    {
        /// <summary>The keys the host holds down this frame.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here; Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Prints the link instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state played last.</summary>
        public string state;

        /// <summary>
        /// Only records the state name; nothing animates.
        /// </summary>
        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        /// <summary>
        /// Prints the clip's name even when mute is set; in Unity a muted source is silent.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip?.name);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class WWW
    {
        public string error;

        public WWW(string url)
        {
            // No request is made: every URL ends in this error at once, unlike Unity, which
            // downloads it.
            error = "No network: " + url;
        }
    }

    public class Texture2D : Object
    {
        readonly ImageResult image;

        public Texture2D(byte[] png)
        {
            image = ImageResult.FromMemory(png, ColorComponents.RedGreenBlueAlpha);
        }

        public int width => image.Width;
        public int height => image.Height;

        /// <summary>y = 0 is the bottom row, as in Unity.</summary>
        public Color GetPixel(int x, int y)
        {
            int i = ((height - 1 - y) * width + x) * 4;
            return new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
        }
    }

    public static class Resources
    {
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Reads "name.asset": lines of "field: value", an int or the PNG file of a Texture2D.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Folder, path + ".asset");
            if (!File.Exists(file))
            {
                return null;
            }
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = path;
            foreach (string[] pair in File.ReadAllLines(file).Select(l => l.Split(':', 2)).Where(p => p.Length == 2))
            {
                FieldInfo field = typeof(T).GetField(pair[0].Trim());
                string value = pair[1].Trim();
                field.SetValue(asset, field.FieldType == typeof(Texture2D)
                    ? new Texture2D(File.ReadAllBytes(Path.Combine(Folder, value))) { name = value }
                    : Convert.ChangeType(value, field.FieldType));
            }
            return asset;
        }
    }

    /// <summary>Kept in a file named by the host, so a second start goes on where the first left off.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('\t', 2)))
                {
                    values[pair[0]] = pair[1];
                }
            }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out string v) ? int.Parse(v) : 0;
        public static void SetInt(string key, int value) => values[key] = value.ToString();
        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        /// <summary>
        /// Values reach the file only here; Unity also writes them when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
    }
}
