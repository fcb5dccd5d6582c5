// Stand-in for the Unity engine's scripting API (UnityEngine), which cannot be had here: only the
// members that the game's scripts and the example call. Engine.cs holds the engine's own part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) => o is not null && !o.destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Destruction takes effect at once here, unlike Unity, which destroys objects only after
        /// the current frame's updates. A destroyed component also stays in its object's component
        /// list, so GetComponent still returns it (equal to null), while Unity removes it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                Engine.Unload(go);
            }
            else
                obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        /// <summary>Clones the object's tree with its components; every reference into the tree
        /// (fields, arrays, event listeners) points into the clone.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(root, null, map);
            copy.name = root.name + "(Clone)";
            foreach (var c in copy.GetComponentsInChildren<Component>(true))
                if (c is not Transform)
                    RemapFields(c, map);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            foreach (var c in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included.
                // Unity copies only serialized fields and leaves the rest at their initial values.
                var copy = (Component)c.MemberwiseClone();
                if (copy is MonoBehaviour b)
                    b.awoken = b.started = false;
                map[c] = copy;
                go.components.Add(copy);
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x => x.Target == null ? x
                        : Delegate.CreateDelegate(x.GetType(), Remap(x.Target, map), x.Method)).ToArray());
            }
            // Events and the closures of their listeners are copied too, as Unity copies serialized data.
            if (value is not UnityEventBase && !value.GetType().IsDefined(typeof(CompilerGeneratedAttribute)))
                return value;
            if (map.TryGetValue(value, out var done))
                return done;
            var copy = memberwiseClone.Invoke(value, null);
            map[value] = copy;
            RemapFields(copy, map);
            return copy;
        }

        static void RemapFields(object copy, Dictionary<object, object> map)
        {
            for (var t = copy.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.FieldType.IsValueType)
                        f.SetValue(copy, Remap(f.GetValue(copy), map));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            includeInactive || activeInHierarchy
                ? GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray()
                : new T[0];

        /// <summary>The active object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        /// <summary>
        /// Rotation is a plain field here and is never combined with the parent's, unlike Unity's
        /// world-space rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Setting the parent keeps localPosition, so the world position shifts with the new
        /// parent; Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }

        /// <summary>
        /// Sums local offsets up the chain and ignores rotation and scale, unlike Unity's position;
        /// it is also internal and read-only here.
        /// </summary>
        internal Vector3 position => parent is null ? localPosition : parent.position + localPosition;

        /// <summary>
        /// Matches direct children by exact name only; Unity's Transform.Find also accepts a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        /// <summary>Rotates about z, then x, then y, as Unity does; angles in degrees.</summary>
        public static Quaternion Euler(Vector3 e)
        {
            static Quaternion About(float deg, int axis)
            {
                double half = deg * Math.PI / 360;
                float s = (float)Math.Sin(half);
                return new Quaternion(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0, (float)Math.Cos(half));
            }
            return About(e.y, 1) * About(e.x, 0) * About(e.z, 2);
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour { }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty body: nothing is emitted, whereas Unity's ParticleSystem.Play starts the system.
        /// </summary>
        public void Play() { }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying;
        /// <summary>
        /// Only sets the flag, so no sound plays and isPlaying stays true until Stop; in Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random();
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        internal const string file = "PlayerPrefs.txt";
        internal static Dictionary<string, int> saved;

        static Dictionary<string, int> Prefs => saved ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Prefs.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();
        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        /// <summary>Saves the prefs and ends the run (Engine.quit).</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quit = true;
            Debug.Log("Application quit");
        }

        /// <summary>
        /// Only logs the address, which is why the tests read it from Output; Unity opens it in the
        /// browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Open URL " + url);

        /// <summary>Unloads the scene's objects and builds the scene registered under that name.</summary>
        public static void LoadLevel(string name)
        {
            Engine.Clear();
            Engine.scenes[name]();
        }
    }

    public static class Social
    {
        /// <summary>
        /// Always reports success at once and logs the score; Unity's ReportScore goes through the
        /// platform's social service, whose callback can report failure.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Leaderboard " + board + ": score " + score + " reported");
            callback(true);
        }
    }
}
