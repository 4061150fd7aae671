// Stand-in for the Unity engine: the frame loop, time, coroutines, Resources, Screen, Debug and Random (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's entry: frames of a fixed 1/30 s.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int importing;
        internal static long frame;
        internal static double Now => frame * (double)FrameTime;

        /// <summary>Clears the scene, the imported prefabs and loaded assets, time and the random seed.</summary>
        public static void Reset()
        {
            foreach (var go in objects) go.dead = true;
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            frame = 0;
            importing = 0;
            Time.time = 0;
            Resources.Clear();
            Random.rng = new System.Random(1);
        }

        /// <summary>The live root objects of the scene, in creation order.</summary>
        public static GameObject[] SceneRoots() => objects.FindAll(go => go.live && !go.Dead && go.transform.parent == null).ToArray();

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Ceiling(seconds / FrameTime - 0.001); i < n; i++) Frame();
        }

        /// <summary>One frame: Start (once) then Update on the enabled scripts of active live objects,
        /// then coroutines, then the objects passed to Destroy are removed.</summary>
        public static void Frame()
        {
            frame++;
            Time.time = (float)Now;
            var scripts = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.live && !go.Dead && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour mb) scripts.Add(mb);
            foreach (var mb in scripts)
                if (!mb.started && Ready(mb))
                {
                    mb.Wake();
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (var mb in scripts)
                if (mb.started && Ready(mb)) Send(mb, "Update");
            foreach (var co in routines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.Dead || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.stepped < frame && Now >= co.wakeAt) co.Step();
            }
            routines.RemoveAll(c => c.done);
            foreach (var o in destroyQueue.ToArray()) Kill(o);
            destroyQueue.Clear();
            objects.RemoveAll(go => go.dead);
        }

        static bool Ready(MonoBehaviour mb) => !mb.Dead && mb.enabled && mb.gameObject.activeInHierarchy;

        static void Kill(Object o)
        {
            if (o is Component c)
            {
                c.dead = true;
                c.go.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
            MarkDead(go);
        }

        static void MarkDead(GameObject go)
        {
            go.dead = true;
            foreach (var t in go.transform.children) MarkDead(t.gameObject);
        }

        /// <summary>Calls a message method (public or private, also in base classes) if the script has it.</summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            var type = mb.GetType();
            if (!messages.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[(type, message)] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, null) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always one fixed 1/30 s step, unlike Unity, where deltaTime follows the real length of
        /// the previous frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float time { get; internal set; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal double wakeAt;
        internal long stepped;

        internal void Step()
        {
            stepped = Engine.frame;
            try
            {
                if (!routine.MoveNext()) done = true;
                else wakeAt = routine.Current is WaitForSeconds w ? Engine.Now + w.seconds - 1e-6 : 0;
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Assets from the Resources folder beside the assembly, prefabs from <see cref="Import"/>.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The import step: the prefab at path is built (once, when first loaded) by build;
        /// the objects built are assets, not part of the scene, until Instantiate copies them.</summary>
        public static void Import(string path, Func<GameObject> build) => prefabs[path] = build;

        internal static void Clear()
        {
            prefabs.Clear();
            cache.Clear();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            var key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var o)) return o;
            if (type == typeof(GameObject))
            {
                if (!prefabs.TryGetValue(path, out var build)) return null;
                Engine.importing++;
                try { o = build(); }
                finally { Engine.importing--; }
                o.name = Path.GetFileName(path);
            }
            else
            {
                var full = Path.Combine(Root, path);
                var dir = Path.GetDirectoryName(full);
                var file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) : null;
                if (file == null) return null;
                // Assets other than text come back as blank instances carrying only the file name,
                // where Unity loads the file's content.
                o = type == typeof(TextAsset) ? new TextAsset(File.ReadAllText(file)) : (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileName(full);
            }
            return cache[key] = o;
        }

        /// <summary>Everything of that type under the folder (and its sub-folders).</summary>
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            var paths = new List<string>();
            if (typeof(T) == typeof(GameObject))
                paths.AddRange(new List<string>(prefabs.Keys).FindAll(p => p.StartsWith(folder + "/")));
            else if (Directory.Exists(Path.Combine(Root, folder)))
                foreach (var f in Directory.GetFiles(Path.Combine(Root, folder), "*", SearchOption.AllDirectories))
                    paths.Add(Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/'));
            paths.Sort(StringComparer.Ordinal);
            return paths.ConvertAll(p => Load<T>(p)).FindAll(x => x != null).ToArray();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size whose safe area is the whole screen, whereas Unity reports the
        /// device's real resolution and insets.
        /// </summary>
        public static int width => 750;
        public static int height => 1334;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    /// <summary>Seeded on Engine.Reset, so runs repeat.</summary>
    public static class Random
    {
        /// <summary>
        /// A fixed seed, reset by Engine.Reset, so every run gives the same sequence; Unity's
        /// generator starts from a different seed on each run unless InitState is called.
        /// </summary>
        internal static System.Random rng = new System.Random(1);
        public static int Range(int minInclusive, int maxExclusive) => minInclusive >= maxExclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
    }
}
