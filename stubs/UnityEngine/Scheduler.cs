// Stand-in for the Unity engine: the player loop. Keeps the live objects, sends the engine's messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) by reflection, runs coroutines,
// Invoke calls, delayed Destroy and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scheduler
    {
        private const BindingFlags MessageFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static readonly Queue<KeyValuePair<string, bool>> levelLoads = new Queue<KeyValuePair<string, bool>>();

        private class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeatRate;
        }

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            gameObjects.Remove(go);
        }

        internal static IEnumerable<GameObject> GameObjects()
        {
            return gameObjects.ToArray();
        }

        internal static IEnumerable<Object> AllActiveObjects(Type type)
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        // Called when a component's object becomes active: Awake the first time, then OnEnable.
        internal static void Wake(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour mb)
                {
                    behaviours.Add(mb);
                }
                Message(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                Message(c, "OnEnable");
            }
        }

        internal static void Forget(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                started.Remove(mb);
                coroutines.RemoveAll(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        // Engine messages take no argument; SendMessage may pass one.
        private static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = (type, name, withArgument);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(MessageFlags | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name && candidate.GetParameters().Length <= (withArgument ? 1 : 0) && !candidate.IsGenericMethodDefinition)
                        {
                            m = candidate;
                            if (candidate.GetParameters().Length == 0)
                            {
                                break;
                            }
                        }
                    }
                }
                methods[key] = m;
            }
            return m;
        }

        internal static bool HasMessage(Component c, string name)
        {
            return Find(c.GetType(), name, true) != null;
        }

        // Calls the named method of a MonoBehaviour if it has one; a coroutine method (Start) is started.
        internal static object Message(Component c, string name, object value = null, bool withArgument = false)
        {
            if (!(c is MonoBehaviour mb))
            {
                return null;
            }
            MethodInfo m = Find(c.GetType(), name, withArgument);
            if (m == null)
            {
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            object result;
            try
            {
                result = m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            if (result is IEnumerator routine && name == "Start")
            {
                StartCoroutine(mb, routine);
                return null;
            }
            return result;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && match(co))
                {
                    co.finished = true;
                    coroutines.Remove(co);
                }
            }
        }

        // Advances a coroutine to its next wait.
        private static void Step(Coroutine co)
        {
            co.waitingFor = null;
            while (co.stack.Count > 0 && !co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = current is WaitForSeconds w ? (object)(Time.time + w.seconds) : current;
                return;
            }
            co.finished = true;
            coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingFor;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (w is float until)
            {
                return Time.time >= until;
            }
            if (w is Coroutine other)
            {
                return other.finished;
            }
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished || !Ready(co, endOfFrame))
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.finished = true;
                    coroutines.Remove(co);
                    continue;
                }
                Step(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (Time.time < i.time || !invokes.Contains(i))
                {
                    continue;
                }
                if (i.repeatRate >= 0f)
                {
                    i.time += Math.Max(i.repeatRate, 0.0001f);
                }
                else
                {
                    invokes.Remove(i);
                }
                if (!i.owner.destroyed)
                {
                    Message(i.owner, i.method);
                }
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (Time.time >= d.Value)
                {
                    destroys.Remove(d);
                    d.Key.DestroyNow();
                }
            }
        }

        internal static void LoadLevel(string name, bool additive)
        {
            levelLoads.Enqueue(new KeyValuePair<string, bool>(name, additive));
        }

        // Drops the objects not kept with DontDestroyOnLoad, then builds the named scene.
        internal static void RunLevelLoads()
        {
            while (levelLoads.Count > 0)
            {
                KeyValuePair<string, bool> load = levelLoads.Dequeue();
                if (!load.Value)
                {
                    foreach (GameObject go in gameObjects.ToArray())
                    {
                        if (go.transform.parent == null && !go.keptOnLoad)
                        {
                            go.DestroyNow();
                        }
                    }
                    Application.loadedLevelName = load.Key;
                }
                EngineHost.BuildScene(load.Key);
            }
        }

        internal static void RunFrame()
        {
            Time.BeginFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!started.Contains(mb) && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    started.Add(mb);
                    Message(mb, "Start");
                }
            }
            // FixedUpdate is sent once per frame here, unlike Unity, which runs it on a fixed
            // timestep, zero or several times in a frame.
            CallAll("FixedUpdate");
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            CallAll("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            RunLevelLoads();
            if (EngineHost.QuitRequested && !quitSent)
            {
                Quit();
            }
        }

        private static bool quitSent;

        // Sends OnApplicationQuit to every script, then destroys every object.
        private static void Quit()
        {
            quitSent = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed)
                {
                    Message(mb, "OnApplicationQuit");
                }
            }
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    go.DestroyNow();
                }
            }
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (started.Contains(mb) && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    Message(mb, message);
                }
            }
        }
    }
}
