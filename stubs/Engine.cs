// Stand-in for the Unity engine, not the engine: the frame loop, scene loading, time, input and
// the other static services that src/ uses. EngineLoop and Inspector are the host's side of it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;

        // Scenes are built in code by the host, by name.
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // One frame: Awake and Start where due, FixedUpdate with physics (not while paused), Update,
        // due Invoke calls, then coroutines.
        public static void Step(float seconds = 1f / 60)
        {
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Wake();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.Live && !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            if (Time.timeScale != 0)
            {
                Send("FixedUpdate");
                foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            Send("Update");
            foreach (var call in MonoBehaviour.invokes.Where(i => i.due <= Time.time).ToList())
            {
                MonoBehaviour.invokes.Remove(call);
                call.owner.Send(call.method);
            }
            foreach (var coroutine in MonoBehaviour.coroutines.ToList())
            {
                if (!coroutine.owner.Live || !coroutine.routine.MoveNext())
                    MonoBehaviour.coroutines.Remove(coroutine);
            }
        }

        // Destroys everything, kept objects too, as a fresh start of the program.
        public static void Reset()
        {
            GameObject.roots.ToList().ForEach(Object.Destroy);
            MonoBehaviour.invokes.Clear();
            MonoBehaviour.coroutines.Clear();
            Input.touches = new Touch[0];
            Time.timeScale = 1;
            Time.time = Time.realtimeSinceStartup = 0;
            quit = false;
        }

        internal static void Wake()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Send("Awake");
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                if (behaviour.Live)
                    behaviour.Send(message);
            }
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();
    }

    // Sets serialized private fields the way the inspector does: name, value, name, value...
    public static class Inspector
    {
        public static void Set<T>(T target, params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
                typeof(T).GetField((string)namesAndValues[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, namesAndValues[i + 1]);
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Application
    {
        public static void Quit() => EngineLoop.quit = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        // Destroys the objects not kept across loads, builds the scene, then wakes its objects.
        public static void LoadScene(string sceneName)
        {
            GameObject.roots.Where(g => !g.keep).ToList().ForEach(Object.Destroy);
            active.name = sceneName;
            EngineLoop.scenes[sceneName]();
            EngineLoop.Wake();
        }

        public static Scene GetActiveScene() => active;
    }
}
