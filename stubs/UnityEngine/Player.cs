// Stand-in for the Unity engine's player loop. The start, the tests and any driver call Frame or
// Run; each frame sends Start, FixedUpdate and Update to the active behaviours, fires the
// InvokeRepeating calls that are due, steps the coroutines and then carries out the destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Player
    {
        static List<GameObject> scene_ = new List<GameObject>();
        static List<Object> pendingDestroy_ = new List<Object>();
        static List<Coroutine> coroutines_ = new List<Coroutine>();
        static List<Invocation> invocations_ = new List<Invocation>();
        static Dictionary<string, MethodInfo> methods_ = new Dictionary<string, MethodInfo>();
        /// <summary>Times within this of each other count as equal, so that frames of 1/30 s add up to whole seconds.</summary>
        internal const float Epsilon = 1e-4f;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        /// <summary>Runs one frame of the given length in real seconds (scaled by Time.timeScale).</summary>
        public static void Frame(float seconds = 1f / 30f)
        {
            Time.Advance(seconds);
            foreach (Behaviour b in LiveBehaviours())
            {
                if (!b.started_ && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started_ = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in LiveBehaviours()) Send(b, "FixedUpdate");
            foreach (Behaviour b in LiveBehaviours()) Send(b, "Update");
            foreach (Invocation call in invocations_.ToArray())
            {
                while (call.owner != null && Time.time >= call.next - Epsilon)
                {
                    call.next += call.rate;
                    Send(call.owner, call.method);
                }
            }
            invocations_.RemoveAll(c => c.owner == null);
            foreach (Coroutine co in coroutines_.ToArray())
            {
                if (co.startFrame_ != Time.frameCount && co.Ready()) co.Step();
            }
            coroutines_.RemoveAll(c => c.done_);
            Input.EndFrame();
            // Objects destroyed from OnDisable/OnDestroy of this pass go too, as in Unity.
            while (pendingDestroy_.Count > 0)
            {
                Object[] batch = pendingDestroy_.ToArray();
                pendingDestroy_.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        /// <summary>Runs frames until the given number of real seconds has passed.</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
            int frames = (int)Math.Round(seconds / step);
            for (int i = 0; i < frames; i++) Frame(step);
        }

        /// <summary>What loading a new scene does: every object not kept by DontDestroyOnLoad is destroyed.</summary>
        public static void LoadLevel()
        {
            foreach (GameObject go in scene_.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroy_) DestroyNow(go);
            }
        }

        /// <summary>Sends OnApplicationPause to every behaviour, as the engine does when the app goes to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in LiveBehaviours()) Send(b, "OnApplicationPause", paused);
        }

        /// <summary>Forgets the whole scene and starts time afresh, as a new run of the game.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene_)
            {
                go.destroyed_ = true;
                foreach (Component c in go.components_) c.destroyed_ = true;
            }
            scene_.Clear();
            pendingDestroy_.Clear();
            coroutines_.Clear();
            invocations_.Clear();
            Time.Reset();
            Input.EndFrame();
            Screen.width = 1024;
            Screen.height = 614;
            PlayerPrefs.Forget();
            Resources.Forget();
            Application.isQuit = false;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return scene_.ToArray(); }

        static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in scene_.ToArray())
            {
                if (go.destroyed_ || !go.activeInHierarchy) continue;
                foreach (Component c in go.components_.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b is MonoBehaviour && b.enabled && !b.destroyed_) list.Add(b);
                }
            }
            return list;
        }

        internal static void Register(GameObject go) { scene_.Add(go); }

        internal static void Quit()
        {
            foreach (Behaviour b in LiveBehaviours()) Send(b, "OnApplicationQuit");
        }

        /// <summary>Awake on the first activation, then OnEnable when the behaviour is enabled.</summary>
        internal static void Activate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (!b.awoken_)
            {
                b.awoken_ = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed_ && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        /// <summary>Applies a change to the hierarchy below go and sends OnEnable or OnDisable where the active state changed.</summary>
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            List<GameObject> objects = Subtree(go);
            bool[] before = objects.Select(o => o.activeInHierarchy).ToArray();
            change();
            if (go.isAsset_) return;
            for (int i = 0; i < objects.Count; i++)
            {
                bool now = objects[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in objects[i].components_.ToArray())
                {
                    if (now) Activate(c);
                    else if (c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnDisable");
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children_) list.Add(child.gameObject);
            }
            return list;
        }

        internal static void DestroyLater(Object obj)
        {
            if ((object)obj == null) return;
            GameObject go = obj as GameObject;
            if ((go != null && go.isAsset_) || (obj is Component && ((Component)obj).gameObject.isAsset_)) DestroyNow(obj);
            else if (!pendingDestroy_.Contains(obj)) pendingDestroy_.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed_) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                Dispose(c, c.gameObject.activeInHierarchy);
                c.gameObject.components_.Remove(c);
                return;
            }
            List<GameObject> objects = Subtree(go);
            foreach (GameObject o in objects)
            {
                bool active = o.activeInHierarchy;
                foreach (Component c in o.components_.ToArray()) Dispose(c, active);
            }
            foreach (GameObject o in objects)
            {
                o.destroyed_ = true;
                scene_.Remove(o);
            }
            Transform parent = go.transform.parent_;
            if (parent != null) parent.children_.Remove(go.transform);
        }

        static void Dispose(Component c, bool active)
        {
            Behaviour b = c as Behaviour;
            if (b != null && !c.gameObject.isAsset_)
            {
                if (active && b.enabled) Send(b, "OnDisable");
                if (b.awoken_) Send(b, "OnDestroy");
            }
            c.destroyed_ = true;
        }

        /// <summary>Calls a message by name, like the engine: the most derived method of that name, public or not.</summary>
        internal static bool Send(Component target, string method, params object[] args)
        {
            Type type = target.GetType();
            string key = type.FullName + ":" + method + ":" + args.Length;
            MethodInfo info;
            if (!methods_.TryGetValue(key, out info))
            {
                for (Type t = type; t != null && info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                }
                methods_[key] = info;
            }
            if (info == null) return false;
            try
            {
                info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            co.Step();
            if (!co.done_) coroutines_.Add(co);
            return co;
        }

        internal static void StartInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invocations_.Add(new Invocation { owner = owner, method = method, next = Time.time + delay, rate = rate });
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds_;

        public WaitForSeconds(float seconds) { seconds_ = seconds; }
    }

    /// <summary>A running coroutine; it waits for what it yielded, then steps on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        MonoBehaviour owner_;
        IEnumerator routine_;
        float resumeAt_;
        internal int startFrame_;
        internal bool done_;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            owner_ = owner;
            routine_ = routine;
            startFrame_ = Time.frameCount;
        }

        internal bool Ready()
        {
            if (owner_ == null || !owner_.gameObject.activeInHierarchy)
            {
                done_ = true;
                return false;
            }
            object current = routine_.Current;
            if (current is WaitForSeconds) return Time.time >= resumeAt_ - Player.Epsilon;
            if (current is Coroutine) return ((Coroutine)current).done_;
            return true;
        }

        internal void Step()
        {
            if (!routine_.MoveNext())
            {
                done_ = true;
                return;
            }
            WaitForSeconds wait = routine_.Current as WaitForSeconds;
            if (wait != null) resumeAt_ = Time.time + wait.seconds_;
        }
    }
}
