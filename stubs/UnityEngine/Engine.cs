// Stand-in for the Unity engine: not the engine. Runs the loaded scene's frames plainly: messages by name,
// coroutines, trigger contacts the host reports, deferred destroys and scene loads, and the static services
// the scripts call (time, input, scenes, prefs, settings). No rendering, sound or physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: reset it, report contacts, run frames.</summary>
    public static class Engine
    {
        /// <summary>The player log: print and exceptions thrown by scripts.</summary>
        public static TextWriter log = Console.Error;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly HashSet<Object> doomed = new HashSet<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Collider, Collider)> contacts = new List<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static double time;
        internal static int? sceneToLoad;

        /// <summary>A fresh engine: no scene, no scenes in the build, nothing saved or pressed.</summary>
        public static void Reset()
        {
            Clear();
            time = 0;
            Time.deltaTime = 0;
            Input.keysDown.Clear();
            Input.mouseButtonsDown.Clear();
            Input.axes.Clear();
            PlayerPrefs.floats.Clear();
            QualitySettings.level = 0;
            SceneManager.scenes.Clear();
            SceneManager.active = -1;
            SceneManager.sceneLoaded = null;
            Application.quitting = null;
        }

        static void Clear()
        {
            roots.Clear();
            behaviours.Clear();
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
            sceneToLoad = null;
        }

        /// <summary>Takes a built object out of the scene, to serve as a prefab: it never runs and is never found.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
            gameObject.inScene = false;
            return gameObject;
        }

        /// <summary>Every object of the scene, active or not, top-level ones in order, each before its children.</summary>
        internal static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

        internal static IEnumerable<GameObject> Tree(GameObject gameObject) =>
            new[] { gameObject }.Concat(gameObject.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        /// <summary>Physics: a's and b's colliders meet: OnTriggerEnter to both now, OnTriggerStay each later frame.</summary>
        public static void Touch(Collider a, Collider b)
        {
            contacts.Add((a, b));
            a.gameObject.SendMessage("OnTriggerEnter", b);
            b.gameObject.SendMessage("OnTriggerEnter", a);
        }

        /// <summary>Physics: a and b part: OnTriggerExit to both.</summary>
        public static void Leave(Collider a, Collider b)
        {
            contacts.RemoveAll(c => c == (a, b) || c == (b, a));
            a.gameObject.SendMessage("OnTriggerExit", b);
            b.gameObject.SendMessage("OnTriggerExit", a);
        }

        /// <summary>
        /// One frame of deltaTime seconds: trigger stays, Start, Update, agents, coroutines, destroys, the scene
        /// load, then this frame's key and button downs are let go.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            contacts.RemoveAll(c => !c.Item1.gameObject.activeInHierarchy || !c.Item2.gameObject.activeInHierarchy);
            foreach (var (a, b) in contacts.ToList())
            {
                a.gameObject.SendMessage("OnTriggerStay", b);
                b.gameObject.SendMessage("OnTriggerStay", a);
            }
            var running = behaviours.Where(Runs).ToList();
            foreach (var behaviour in running.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
            foreach (var behaviour in running.Where(Runs))
                Call(behaviour, "Update", null);
            foreach (var agent in All().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<AI.NavMeshAgent>()))
                agent.Move(deltaTime);
            foreach (var routine in routines.ToList())
            {
                routines.Remove(routine);
                if (routine.owner.gameObject.activeInHierarchy)
                    if (time + 1e-4 < routine.resumeAt) routines.Add(routine);
                    else Resume(routine);
            }
            foreach (var gone in doomed.OfType<GameObject>().Where(o => !o.destroyed).ToList())
                Remove(gone);
            doomed.Clear();
            if (sceneToLoad is int index) Load(index);
            Input.keysDown.Clear();
            Input.mouseButtonsDown.Clear();
        }

        static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>Awake, once, for each behaviour of an active object, in creation order.</summary>
        internal static void AwakeAll()
        {
            foreach (var behaviour in behaviours.Where(b => !b.awoken && b.gameObject.activeInHierarchy).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake", null);
            }
        }

        static void Remove(GameObject gameObject)
        {
            if (gameObject.transform.parent == null) roots.Remove(gameObject);
            else gameObject.transform.parent.children.Remove(gameObject.transform);
            foreach (var each in Tree(gameObject))
            {
                each.destroyed = true;
                behaviours.RemoveAll(b => b.gameObject == each);
            }
        }

        static void Load(int index)
        {
            Clear();
            SceneManager.active = index;
            SceneManager.scenes[index].build();
            AwakeAll();
            SceneManager.sceneLoaded?.Invoke(SceneManager.GetActiveScene());
        }

        internal static void Resume(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext()) return;
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                return;
            }
            routine.resumeAt = time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 1e-3);
            routines.Add(routine);
        }

        /// <summary>Calls a message by name, public or private, if the behaviour has it; a script's exception is logged.</summary>
        internal static void Call(MonoBehaviour behaviour, string name, object value)
        {
            var key = (behaviour.GetType(), name);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                log.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Q, E, X, C }

    /// <summary>What the host says is pressed: downs hold for one frame, axes until set again.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
    }

    public static class Physics
    {
        /// <summary>The nearest collider of an active object on a layer in the mask, each a sphere of radius 0.5.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var nearest = maxDistance;
            var ray = direction.normalized;
            foreach (var target in Engine.All())
            {
                if (!target.activeInHierarchy || (layerMask & (1 << target.layer)) == 0 || target.GetComponent<Collider>() == null)
                    continue;
                var toOrigin = origin - target.transform.position;
                var b = Vector3.Dot(toOrigin, ray);
                var discriminant = b * b - Vector3.Dot(toOrigin, toOrigin) + 0.25f;
                if (discriminant < 0) continue;
                var distance = -b - MathF.Sqrt(discriminant);
                if (distance < 0) distance = -b + MathF.Sqrt(discriminant);
                if (distance < 0 || distance > nearest) continue;
                nearest = distance;
                hitInfo = new RaycastHit { transform = target.transform };
            }
            return hitInfo.transform != null;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public static float GetFloat(string key, float defaultValue) => floats.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetFloat(string key, float value) => floats[key] = value;
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Application
    {
        /// <summary>Raised by Quit, for the host to end the run.</summary>
        public static Action quitting;
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public GameObject[] GetRootGameObjects() => Engine.roots.ToArray();
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int active = -1;

        /// <summary>Raised when a scene has loaded, for the host.</summary>
        public static Action<Scene> sceneLoaded;

        /// <summary>The host names the scenes in build order, each with the builder that makes its objects.</summary>
        public static void AddToBuild(string name, Action build) => scenes.Add((name, build));

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < scenes.Count) Engine.sceneToLoad = sceneBuildIndex;
            else Engine.log.WriteLine("Scene " + sceneBuildIndex + " is not in the build");
        }

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        public static Scene GetActiveScene() =>
            new Scene { name = active < 0 ? "" : scenes[active].name };
    }
}
