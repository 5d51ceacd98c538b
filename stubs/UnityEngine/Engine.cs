// A plain stand-in for the Unity engine: the objects, the frame loop and the build's scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the start needs to play the engine's part.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Object> destroys = new();
        internal static int frameCount;

        public static IEnumerable<GameObject> Objects => objects;

        // Takes the build's scenes, each a name and the code that builds it, and loads the first in place of all there was.
        public static void Start(params (string name, Action build)[] scenes)
        {
            objects.ForEach(o => o.kept = false);
            Input.SetHeld(new Dictionary<string, float>());
            Input.EndFrame();
            SceneManager.buildList = scenes;
            SceneManager.LoadScene(0);
            SceneManager.LoadPending();
        }

        // One frame of one fixed step.
        public static void Step()
        {
            frameCount++;
            // Awake runs here, at the start of the first frame an object is active, not while it
            // is loaded or made as in Unity.
            foreach (var b in Active<MonoBehaviour>().Where(b => !b.awake))
            {
                b.awake = true;
                Call(b, "Awake");
            }
            foreach (var b in Active<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it as many times as fixed
            // steps fit into the frame's time, zero included.
            foreach (var b in Running()) Call(b, "FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            foreach (var b in Running()) Call(b, "Update");
            foreach (var b in Running())
            {
                foreach (var c in b.coroutines.Where(c => c.frame < frameCount).ToList())
                {
                    if (!c.routine.MoveNext()) b.coroutines.Remove(c);
                }
            }
            Input.EndFrame();
            foreach (var target in destroys)
            {
                target.destroyed = true;
                if (target is GameObject gameObject) Destroy(gameObject);
            }
            destroys.Clear();
            objects.RemoveAll(o => o.destroyed);
            SceneManager.LoadPending();
        }

        internal static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        private static IEnumerable<MonoBehaviour> Running() => Active<MonoBehaviour>().Where(b => b.enabled && b.started);

        // Destroys the object with its children.
        internal static void Destroy(GameObject gameObject)
        {
            foreach (var o in objects.Where(o => o.transform.IsUnder(gameObject.transform)))
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
        }

        // Calls the method of that name, private or not, on every MonoBehaviour of the object.
        internal static void Send(GameObject gameObject, string message, object argument)
        {
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
        }

        private static void Call(MonoBehaviour behaviour, string name, object argument = null)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        internal static (string name, Action build)[] buildList;
        private static int? pending;
        private static Scene active;

        public static Scene GetActiveScene() => active;

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(buildList, s => s.name == sceneName));

        internal static void LoadPending()
        {
            if (pending is not int index) return;
            pending = null;
            foreach (var o in Engine.objects.Where(o => !o.kept && o.transform.parent == null).ToList()) Engine.Destroy(o);
            Engine.objects.RemoveAll(o => o.destroyed);
            active = new Scene { buildIndex = index, name = buildList[index].name };
            buildList[index].build();
        }
    }
}
