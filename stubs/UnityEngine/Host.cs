// Stand-in for the game engine's player loop: the one non-engine entry of the stand-in. The console
// player registers scene builders here and drives frames (physics, Update, coroutines, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        public static string SceneName;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static string pendingLoad;
        internal static double time;
        static int frame;
        static bool building;
        static List<Routine> routines = new List<Routine>();
        static List<Action> posted = new List<Action>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
            public int yieldFrame;
            public bool endOfFrame;
        }

        // Clears the world and the devices; the data folder (may be null) keeps PlayerPrefs and screenshots.
        public static void Reset(string dataFolder, int? seed)
        {
            objects.Clear();
            routines.Clear();
            posted.Clear();
            pendingLoad = null;
            time = 0;
            Time.timeScale = 1f;
            Input.mousePosition = default;
            Input.down = Input.up = false;
            Random.rng = seed.HasValue ? new System.Random(seed.Value) : new System.Random();
            PlayerPrefs.Open(dataFolder);
            Application.persistentDataPath = dataFolder ?? System.IO.Path.GetTempPath().TrimEnd('/');
            Application.internetReachability = NetworkReachability.NotReachable;
            AudioListener.volume = 1f;
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.instance = null;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        // A prefab: kept out of the scene (not found, not updated, no physics).
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        public static void Touch(float x, float y, bool down, bool up)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.down = down;
            Input.up = up;
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            var due = posted;
            posted = new List<Action>();
            foreach (var a in due) Guard(a);
            Physics2D.Step(Time.deltaTime);
            foreach (var go in objects.ToArray())
            {
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!go.activeInHierarchy) break;
                    if (!b.started) { b.started = true; Call(b, "Start"); }
                    Call(b, "Update");
                }
            }
            foreach (var r in routines.ToArray())
                if (!r.endOfFrame && frame > r.yieldFrame && time >= r.wakeAt - 1e-6) Advance(r);
            foreach (var r in routines.ToArray())
                if (r.endOfFrame) Advance(r);
            Input.down = Input.up = false;
            if (pendingLoad != null) Load(pendingLoad);
        }

        public static void Load(string name)
        {
            pendingLoad = null;
            var key = Scenes.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            if (key == null) { Debug.Log("Scene '" + name + "' couldn't be loaded"); return; }
            foreach (var go in objects.ToArray()) if (!go.keep && go.Alive) go.DestroyNow();
            SceneName = key;
            int from = objects.Count;
            building = true;
            Scenes[key]();
            building = false;
            Wake(objects.Skip(from).ToArray());
        }

        // Awake of every active behaviour, then Start, in creation order.
        internal static void Wake(GameObject[] fresh)
        {
            foreach (var go in fresh) Awaken(go);
            foreach (var go in fresh)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy && !b.started) { b.started = true; Call(b, "Start"); }
        }

        // An object activated later gets Awake at once, its children too.
        internal static void Awaken(GameObject go)
        {
            if (building || !objects.Contains(go) || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            foreach (var child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        internal static void Post(Action action) => posted.Add(action);

        internal static MethodInfo Method(MonoBehaviour b, string name, bool withValue)
        {
            var key = (b.GetType(), name, withValue);
            if (!methods.TryGetValue(key, out var m))
            {
                var all = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == name);
                methods[key] = m = all.OrderBy(x => x.GetParameters().Length == (withValue ? 1 : 0) ? 0 : 1).FirstOrDefault();
            }
            return m;
        }

        // An exception in a callback is printed and the frame goes on.
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b, name, arg != null);
            if (m != null) Guard(() => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message + " (at " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")"); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            bool more = false;
            r.endOfFrame = false;
            if (r.owner.Alive) Guard(() => more = r.body.MoveNext());
            if (!more) { routines.Remove(r); return; }
            r.yieldFrame = frame;
            r.wakeAt = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
        }
    }
}
