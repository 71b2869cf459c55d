// Stand-in for the Unity engine (not Unity itself): the frame loop that the host drives, the
// script lifecycle (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable), coroutines and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Every object not yet destroyed, in the order it was made.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building;

        /// <summary>
        /// One frame: a pending scene load, Start, FixedUpdate and the coroutines waiting for it,
        /// Update, the other coroutines, due InvokeRepeating calls, then the queued destroys.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            Input.NextFrame();
            SceneManager.LoadPending();
            foreach (var behaviour in Running(false))
            {
                if (!behaviour.started && behaviour.notified && !behaviour.IsDead)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }
            // FixedUpdate runs once per frame here whenever timeScale is above zero, however long
            // the step is; Unity instead runs it zero or more times per frame, as often as needed
            // to keep a fixed step of Time.fixedDeltaTime.
            if (Time.timeScale > 0)
            {
                foreach (var behaviour in Running(true))
                    Call(behaviour, "FixedUpdate", null);
                ResumeCoroutines(true);
            }
            foreach (var behaviour in Running(true))
                Call(behaviour, "Update", null);
            ResumeCoroutines(false);
            foreach (var behaviour in Running(false))
            {
                foreach (var invocation in behaviour.invocations.ToArray())
                {
                    while (behaviour.invocations.Contains(invocation) && Time.time >= invocation.due && !behaviour.IsDead)
                    {
                        Call(behaviour, invocation.method, null);
                        if (invocation.rate > 0)
                            invocation.due += invocation.rate;
                        else
                            behaviour.invocations.Remove(invocation);
                    }
                }
            }
            // A destroy queued while another is carried out (from OnDisable) still happens this frame.
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>Plays frames of step seconds until the given time has passed.</summary>
        public static void Run(float seconds, float step = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step)
                Frame(step);
        }

        /// <summary>
        /// Keeps an object out of every scene, as a prefab asset: no lifecycle and found by no Find;
        /// Instantiate makes a live copy.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        private static List<MonoBehaviour> Running(bool startedOnly)
        {
            return objects.Where(go => go.IsLive).SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(b => !startedOnly || b.started && b.notified).ToList();
        }

        private static void ResumeCoroutines(bool fixedStep)
        {
            foreach (var behaviour in Running(false))
            {
                foreach (var coroutine in behaviour.coroutines.ToArray())
                {
                    if (behaviour.coroutines.Contains(coroutine) && !behaviour.IsDead && coroutine.Due(fixedStep))
                        coroutine.Step();
                    if (coroutine.done)
                        behaviour.coroutines.Remove(coroutine);
                }
            }
        }

        /// <summary>
        /// Brings each script of the object (and its children) up to date with whether it is active:
        /// Awake once when first active, then OnEnable or OnDisable as it is switched on or off.
        /// </summary>
        internal static void Refresh(GameObject go, bool children = true)
        {
            if (go.destroyed)
                return;
            foreach (Component component in go.components.ToArray())
            {
                bool active = go.IsLive && go.activeInHierarchy;
                if (component is MonoBehaviour behaviour)
                {
                    if (active && !behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake", null);
                        active = go.IsLive && go.activeInHierarchy;
                    }
                    bool wanted = active && behaviour.enabledField && !behaviour.destroyed;
                    if (wanted != behaviour.notified)
                    {
                        behaviour.notified = wanted;
                        Call(behaviour, wanted ? "OnEnable" : "OnDisable", null);
                    }
                    if (!active)
                        behaviour.coroutines.Clear();
                }
                else
                {
                    component.OnEngineActive(active);
                }
            }
            if (children)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Refresh(child.gameObject);
            }
        }

        /// <summary>Wakes a built scene's objects in the order they were made.</summary>
        internal static void Wake(List<GameObject> made)
        {
            foreach (var go in made)
                go.asleep = false;
            foreach (var go in made)
                Refresh(go, false);
        }

        internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDead)
                return;
            if (obj is GameObject go)
            {
                go.asleep = true;
                Refresh(go);
                go.transform.SetParent(null);
                MarkDestroyed(go);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                // Destroying a single script calls only its OnDisable in this stub; Unity also
                // calls that script's OnDestroy.
                if (component is MonoBehaviour behaviour && behaviour.notified)
                {
                    behaviour.notified = false;
                    Call(behaviour, "OnDisable", null);
                }
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
                Call(behaviour, "OnDestroy", null);
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        /// <summary>Ends the run: OnApplicationQuit, then every object is cleared and time reset.</summary>
        internal static void Quit()
        {
            foreach (var behaviour in Running(false).Where(b => b.gameObject.activeInHierarchy))
            {
                // As in Unity, a script's exception here is logged and the application still quits.
                try
                {
                    Call(behaviour, "OnApplicationQuit", null);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            foreach (var go in objects.Where(g => g.transform.parent == null).ToArray())
                DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            Time.Reset();
            Input.NextFrame();
            SceneManager.Reset();
        }

        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Calls a script's method by name, whatever its access; nothing when it has none.</summary>
        internal static object Call(object target, string methodName, object argument)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + methodName;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == methodName && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length);
                    method = candidates.FirstOrDefault();
                }
                methods[key] = method;
            }
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public static class Time
    {
        private static float scale = 1f;

        public static float timeScale { get { return scale; } set { scale = value; } }
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1f;
            time = deltaTime = unscaledDeltaTime = 0f;
        }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private int frameYielded;
        private float resumeAt;
        internal bool done;

        internal bool Due(bool fixedStep)
        {
            if (frameYielded >= Time.frameCount || fixedStep != waitingFor is WaitForFixedUpdate)
                return false;
            // Any yielded value other than WaitForSeconds or WaitForFixedUpdate resumes on the
            // next frame in this stub, even a Coroutine returned by StartCoroutine; Unity waits
            // until a yielded Coroutine has finished.
            return !(waitingFor is WaitForSeconds) || Time.time >= resumeAt;
        }

        /// <summary>Runs the routine to its next yield; a yielded routine runs inside it.</summary>
        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = top.Current;
                frameYielded = Time.frameCount;
                if (waitingFor is WaitForSeconds wait)
                    resumeAt = Time.time + wait.seconds;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate
    {
    }
}
