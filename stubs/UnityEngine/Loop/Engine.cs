// Stands in for the Unity player's core: the static world (objects, components, scenes), message
// dispatch by name, the wake/enable/disable rules, Destroy, scene switching and the frame loop
// that the example and the tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const double Epsilon = 1e-6;

        internal sealed class InvokeCall
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
            internal long seq;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        internal static long invokeSeq;
        /// <summary>While above zero (a scene builder or a clone is being made) new objects do not wake.</summary>
        internal static int hold;
        internal static Scene activeScene = new Scene(-1, "");
        internal static int pendingScene = -1;
        internal static AsyncOperation pendingAsync;

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string), Handlers> methodCache = new Dictionary<(Type, string), Handlers>();
        static readonly List<string> guiLabels = new List<string>();
        static readonly List<string> errors = new List<string>();
        static bool inLogListener;

        public static List<string> GuiLabels { get { return guiLabels; } }
        public static List<string> Errors { get { return errors; } }
        public static bool QuitRequested { get; internal set; }

        public static string PrefsFile
        {
            get { return PlayerPrefs.file; }
            set { PlayerPrefs.Open(value); }
        }

        /// <summary>Adds a scene; the build index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static int SceneCount { get { return scenes.Count; } }

        /// <summary>Wipes the static world: objects (persistent too), scenes, prefs, time, input, timers, tweens, logs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            Coroutine.running.Clear();
            scenes.Clear();
            hold = 0;
            activeScene = new Scene(-1, "");
            pendingScene = -1;
            pendingAsync = null;
            PlayerPrefs.Open(null);
            PlayerPrefs.DeleteAll();
            Time.now = 0;
            Time.real = 0;
            Time.frame = 0;
            Time.timeScale = 1f;
            Input.down.Clear();
            Resources.cache.Clear();
            Random.Reseed(0);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            SceneManager.ClearListeners();
            Application.ClearListeners();
            EventSystems.EventSystem.current = null;
            DG.Tweening.Core.TweenRunner.Clear();
            ChartboostSDK.Chartboost.Clear();
            guiLabels.Clear();
            errors.Clear();
            QuitRequested = false;
        }

        /// <summary>
        /// One frame of 1/60 s: pending scene load, pending Starts, Update, due Invokes, coroutines,
        /// tweens, OnGUI, end-of-frame Destroys; then time advances and pressed keys are released.
        /// </summary>
        public static void Step()
        {
            // Each frame this stub sends only Start, Update and OnGUI, unlike Unity, which also
            // sends FixedUpdate and LateUpdate, so scripts' handlers of those names never run
            // here.
            LoadPendingScene();
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (c.live && !c.started && !c.destroyed)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            foreach (Component c in components.ToArray())
            {
                if (c.live && c.started)
                {
                    Send(c, "Update");
                }
            }
            RunInvokes();
            Coroutine.Tick();
            try
            {
                DG.Tweening.Core.TweenRunner.Update(Time.deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            guiLabels.Clear();
            // OnGUI is sent once a frame here, unlike Unity, which sends it at least twice a frame
            // (layout and repaint) and again for each input event.
            foreach (Component c in components.ToArray())
            {
                if (c.live && c.started)
                {
                    Send(c, "OnGUI");
                }
            }
            FlushDestroys();
            Time.now += Time.deltaTime;
            // Real time advances a fixed 1/60 s a frame whatever the frame actually took, unlike
            // Unity, whose real time follows the clock.
            Time.real += 1.0 / 60;
            Time.frame++;
            Input.down.Clear();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.down.Add(key);
        }

        /// <summary>Live root objects in creation order, persistent ones included.</summary>
        public static List<GameObject> Roots()
        {
            return objects.FindAll(go => !go.destroyed && go.transform.parentTransform == null);
        }

        // ---- messages ----

        /// <summary>A script's methods of one name: the one without parameters and those taking one argument (the rest optional).</summary>
        sealed class Handlers
        {
            internal MethodInfo none;
            internal List<MethodInfo> one = new List<MethodInfo>();
        }

        static Handlers Methods(Type type, string name)
        {
            if (!methodCache.TryGetValue((type, name), out Handlers found))
            {
                found = new Handlers();
                for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition)
                        {
                            continue;
                        }
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 0 && found.none == null)
                        {
                            found.none = m;
                        }
                        else if (ps.Length > 0 && Array.TrueForAll(ps, p => p.Position == 0 || p.IsOptional))
                        {
                            found.one.Add(m);
                        }
                    }
                }
                methodCache[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls the named method if the target has one; exceptions are logged. False when there is none.</summary>
        internal static bool Send(Object target, string name, object arg = null, bool withArg = false)
        {
            return Dispatch(target, name, arg, withArg, out object result);
        }

        internal static object Call(Object target, string name, object arg, bool withArg)
        {
            Dispatch(target, name, arg, withArg, out object result);
            return result;
        }

        static bool Dispatch(Object target, string name, object arg, bool withArg, out object result)
        {
            result = null;
            Handlers handlers = Methods(target.GetType(), name);
            // With an argument, the method whose parameter takes it as it is comes first; a string
            // (the console's send) is otherwise converted to the parameter's type.
            MethodInfo method = withArg ? handlers.one.Find(m => arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) ?? handlers.one.Find(m => arg is string && m.GetParameters()[0].ParameterType.IsPrimitive) : null;
            method = method ?? handlers.none;
            if (method == null)
            {
                return false;
            }
            try
            {
                object[] args = null;
                if (method != handlers.none)
                {
                    ParameterInfo[] ps = method.GetParameters();
                    args = Array.ConvertAll(ps, p => p.Position == 0 ? (p.ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)) : p.DefaultValue);
                }
                result = method.Invoke(target, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }

        // ---- waking, enabling, destroying ----

        /// <summary>Brings a component's messages in line with its state: Awake once, OnEnable / OnDisable on change.</summary>
        internal static void Sync(Component c)
        {
            if (hold > 0 || c.destroyed)
            {
                return;
            }
            if (c.gameObject.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            bool active = c.gameObject.activeInHierarchy;
            bool want = active && c.IsOn && !c.destroyed;
            if (want && !c.live)
            {
                c.live = true;
                Send(c, "OnEnable");
            }
            else if (!want && c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
            if (!active && c is MonoBehaviour mb)
            {
                Coroutine.StopWhere(co => co.owner == mb);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (hold > 0)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Sync(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>OnDisable then OnDestroy (for components that woke), then the object is gone and detached.</summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                List<Component> all = new List<Component>(go.GetComponentsInChildren<Component>(true));
                foreach (Component c in all)
                {
                    Disable(c);
                }
                foreach (Component c in all)
                {
                    Finish(c);
                }
                foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.destroyed = true;
                }
                go.transform.SetParent(null, false);
            }
            else if (o is Component c && !(c is Transform))
            {
                Disable(c);
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(o is Component))
            {
                o.destroyed = true;
            }
        }

        static void Disable(Component c)
        {
            if (c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
        }

        static void Finish(Component c)
        {
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- timers and scenes ----

        static void RunInvokes()
        {
            List<InvokeCall> due = invokes.FindAll(c => c.due <= Time.now + Epsilon);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (InvokeCall call in due)
            {
                if (!invokes.Remove(call) || call.target.destroyed)
                {
                    continue;
                }
                if (!Send(call.target, call.method))
                {
                    Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
                }
            }
        }

        static void LoadPendingScene()
        {
            if (pendingScene < 0)
            {
                return;
            }
            AsyncOperation op = pendingAsync;
            // Unlike Unity, where progress follows the actual load, an async load here waits while
            // progress is below 0.9 and adds 0.3 a frame; from 0 it reads 0.3, 0.6 and 0.9 after
            // three frames, and the scene is built on the fourth.
            if (op != null && op.progress < 0.9f - Epsilon)
            {
                op.progress += 0.3f;
                return;
            }
            int index = pendingScene;
            pendingScene = -1;
            pendingAsync = null;
            Scene previous = activeScene;
            foreach (GameObject go in Roots())
            {
                if (!go.persistent)
                {
                    DestroyNow(go);
                }
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
            activeScene = new Scene(index, scenes[index].Key);
            hold++;
            try
            {
                scenes[index].Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                hold--;
            }
            foreach (Component c in components.ToArray())
            {
                Sync(c);
            }
            if (op != null)
            {
                op.progress = 1f;
                op.isDone = true;
            }
            SceneManager.RaiseActiveSceneChanged(previous, activeScene);
        }

        // ---- logging ----

        /// <summary>Writes a log line to the console, records errors and raises Application.logMessageReceived.</summary>
        internal static void Log(LogType type, string text)
        {
            bool error = type == LogType.Error || type == LogType.Exception;
            Console.Out.WriteLine(error ? "[error] " + text : type == LogType.Warning ? "[warning] " + text : text);
            if (error)
            {
                errors.Add(text);
            }
            if (inLogListener)
            {
                return;
            }
            inLogListener = true;
            try
            {
                Application.RaiseLog(text, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
                errors.Add(e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                inLogListener = false;
            }
        }
    }
}
