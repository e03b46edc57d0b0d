// Stand-in for Unity's engine core (UnityEngine): GameObjects with components, the messages Unity sends
// to a MonoBehaviour (Awake when added, Start before its first Update, Update every frame), coroutines,
// SendMessage, Time and Debug, Destroy and Resources for the textures, and PlayerLoop, the host's side
// that runs one frame. Only what the project's scripts call; no scenes, physics or rendering beyond what
// Camera says.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>The objects that hold engine memory (textures) until they are destroyed.</summary>
        internal static readonly List<Object> loaded = new List<Object>();

        public string name;

        public static void Destroy(Object obj) { loaded.Remove(obj); }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.loaded.FindAll(o => o is T).ConvertAll(o => (T)o).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        /// <summary>Every GameObject carries a RectTransform here, as a UI object does in Unity.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            all.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            (component as MonoBehaviour)?.Message("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }

        /// <summary>Calls the method of that name, with no argument, on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                received |= behaviour.Message(methodName);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 eulerAngles { get; set; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class HideInInspector : Attribute { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class MonoBehaviour : Component
    {
        readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, and the rest in the frames after.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add(routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine(methodName, null);
        }

        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Method(methodName);
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
            StartCoroutine((IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null));
        }

        MethodInfo Method(string name)
        {
            return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        internal bool Message(string name)
        {
            MethodInfo method = Method(name);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            return method != null;
        }

        /// <summary>A routine waits a frame on null, and on a CustomYieldInstruction (a WWW) while it keeps waiting.</summary>
        internal void StepCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                if (routine.Current is CustomYieldInstruction wait && wait.keepWaiting)
                    continue;
                if (!routine.MoveNext())
                    coroutines.Remove(routine);
            }
        }

        internal bool HasCoroutines { get { return coroutines.Count > 0; } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// The host's part: what Unity's player loop does each frame for the active GameObjects.
    /// </summary>
    public static class PlayerLoop
    {
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = Active<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Message("Start");
                }
            }
            behaviours.ForEach(b => b.Message("Update"));
            behaviours.ForEach(b => b.StepCoroutines());
            Active<Camera>().ForEach(c => c.Render());
        }

        /// <summary>Runs frames, a millisecond apart, until done says so or ten seconds have gone.</summary>
        public static void RunUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                RunFrame();
                Thread.Sleep(1);
            }
        }

        /// <summary>True while a coroutine on an active object has not ended.</summary>
        public static bool Waiting { get { return Active<MonoBehaviour>().Exists(b => b.HasCoroutines); } }

        static List<T> Active<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in GameObject.all.ToArray())
                if (gameObject.activeSelf)
                    found.AddRange(gameObject.GetComponents<T>());
            return found;
        }
    }
}
