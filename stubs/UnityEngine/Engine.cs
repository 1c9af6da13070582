// Stand-in for the rest of the Unity engine that the game calls: the frame loop on a game clock
// (SceneRunner, driven by the host), Time, Debug, Screen, Application, PlayerPrefs kept in a file,
// Resources read from the Resources folder beside the program, and the few asset and audio types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>The engine's player loop: the host runs frames of the game clock through it.</summary>
    public static class SceneRunner
    {
        public const float FrameTime = 0.05f;

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
            {
                Frame(FrameTime);
            }
        }

        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = MonoBehaviour.all.ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(Live))
            {
                Guard(() =>
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Invoke("Start");
                    }
                    behaviour.Invoke("Update");
                });
            }
            DG.Tweening.Tween.UpdateAll(Time.deltaTime);
            foreach (MonoBehaviour behaviour in behaviours.Where(Live))
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (behaviour.coroutines.Contains(coroutine) && Time.frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime - 1e-4f)
                    {
                        Guard(() => behaviour.Step(coroutine));
                    }
                }
            }
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return behaviour != null && behaviour.gameObject.activeInHierarchy;
        }

        // As in Unity, an exception in a script is logged and the loop goes on.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values here, unlike Unity, where Screen.width and Screen.height are
        /// read-only and give the real screen's size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("[vibrate] the phone vibrates");
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>From the environment's language: LANG=zh_CN.UTF-8 gives Chinese.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang))
                {
                    lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                }
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }

        /// <summary>UNITY_PERSISTENT_DATA_PATH moves the folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "maze3d") : path;
            }
        }

        public static void Quit()
        {
            // Unity ends the player after raising quitting; here the program goes on running.
            Console.WriteLine("[application] quit");
            quitting?.Invoke();
        }
    }

    /// <summary>Kept in PlayerPrefs.txt under Application.persistentDataPath, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string[] pair in File.ReadAllLines(FilePath).Select(l => l.Split('=')).Where(p => p.Length == 2))
                        {
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return values;
            }
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        /// <summary>
        /// The value reaches the file only through Save; Unity also writes PlayerPrefs to disk when
        /// the application quits, which this stub does not do.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        /// <summary>Text assets only: Resources/path.txt beside the program.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Prints what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, even for a clip that does not loop, whereas Unity
            // clears it when the clip has played to its end.
            isPlaying = true;
            Console.WriteLine("[sound] " + clip?.name + (loop ? " (looped)" : ""));
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine("[sound] " + clip?.name + " stopped");
            }
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("[sound] " + oneShot?.name);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }
}
