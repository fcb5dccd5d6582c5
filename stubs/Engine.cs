// Stand-in for the Unity engine's own part, not its API: the scenes, the frame loop (Awake, Start,
// Update and the other messages), Invoke timers, coroutines, 2-D triggers, and the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Virtual seconds of one frame.</summary>
        public const float frameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static float time, realtime;
        internal static KeyCode keyDown;

        /// <summary>Set by Application.Quit: the run is over.</summary>
        public static bool quit;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due, realDue;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Starts again as a new run would: no scene, prefs as last saved, time at zero,
        /// the ads ready and the store unpaid.</summary>
        public static void NewRun(int seed)
        {
            Clear();
            PlayerPrefs.saved = null;
            Random.generator = new System.Random(seed);
            time = realtime = 0;
            Time.timeScale = 1f;
            quit = false;
            Advertisement.ready = true;
            IAPButton.paid = false;
        }

        internal static void Clear()
        {
            foreach (var o in objects.ToArray())
                Unload(o);
            invokes.Clear();
            routines.Clear();
        }

        internal static void Unload(GameObject go)
        {
            foreach (var child in go.transform.children)
                Unload(child.gameObject);
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        /// <summary>Calls the most derived method of that name, private ones too, as Unity does.</summary>
        static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.Log("Exception in " + target.GetType().Name + "." + message + ": " + e);
            }
        }

        public static void Frame()
        {
            realtime += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            StartNew();
            foreach (var b in Live())
                if (Alive(b) && b.enabled && b.started)
                    Send(b, "Update");
            Triggers();
            foreach (var i in invokes.Where(i => i.due <= time).ToList())
                if (invokes.Remove(i) && Alive(i.owner))
                    Send(i.owner, i.method);
            foreach (var r in routines.ToList())
                if (r.due <= time && r.realDue <= realtime && routines.Remove(r))
                    Step(r);
            StartNew();
        }

        static List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Awake, then Start, for the behaviours that have not had them, until no new
        /// ones appear: what a frame creates has started before the frame ends.</summary>
        static void StartNew()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Live().Where(b => !b.awoken || (b.enabled && !b.started)).ToList()).Count > 0)
            {
                foreach (var b in fresh.Where(b => !b.awoken))
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                foreach (var b in fresh)
                    if (Alive(b) && b.enabled && !b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
            }
        }

        /// <summary>Runs a coroutine to its next yield; it stops with its object.</summary>
        internal static void Step(Routine r)
        {
            if (!Alive(r.owner))
                return;
            try
            {
                if (!r.body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.Log("Exception in coroutine of " + r.owner.GetType().Name + ": " + e);
                return;
            }
            r.due = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            r.realDue = realtime + (r.body.Current is WaitForSecondsRealtime rw ? rw.seconds : 0);
            routines.Add(r);
        }

        /// <summary>OnTriggerEnter2D to both objects when two enabled box colliders on active
        /// objects start to overlap.</summary>
        static void Triggers()
        {
            var boxes = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    if (Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                foreach (var m in a.GetComponents<MonoBehaviour>())
                    if (Alive(m)) Send(m, "OnTriggerEnter2D", b);
                foreach (var m in b.GetComponents<MonoBehaviour>())
                    if (Alive(m)) Send(m, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        /// <summary>Lets the given virtual seconds pass, a frame at a time, without sleeping.</summary>
        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frameTime); n > 0 && !quit; n--)
                Frame();
        }

        /// <summary>A tap on the active object of that name: OnMouseDown to its enabled behaviours.</summary>
        public static bool Tap(string name)
        {
            var go = GameObject.Find(name);
            if (go == null)
                return false;
            foreach (var b in go.GetComponents<MonoBehaviour>())
                if (Alive(b) && b.enabled)
                    Send(b, "OnMouseDown");
            Frame();
            return true;
        }

        /// <summary>The back key, down for one frame.</summary>
        public static void Back()
        {
            keyDown = KeyCode.Escape;
            Frame();
            keyDown = KeyCode.None;
        }
    }
}
