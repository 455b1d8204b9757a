// Stand-in for the Unity engine: the frame loop, scenes and Resources, time, prefs, input and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the Unity player does around the scripts. The player (stubs/Player) registers the build
	/// scenes and the Resources prefabs, and runs the frames. No physics solver: bodies move by their
	/// velocity and forces, without gravity, collisions or rotation.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> objects = new();
		public static List<(string name, Action build)> scenes = new();
		public static Dictionary<string, Func<GameObject>> prefabs = new();
		internal static int scene = -1;
		public static bool quit;
		internal static int nextScene = -1, buildingPrefab;
		internal static bool quitting;
		internal static List<(GameObject g, float at)> doomed = new();
		static Dictionary<string, GameObject> loaded = new();

		public static void Reset()
		{
			objects.Clear(); scenes.Clear(); prefabs.Clear(); doomed.Clear(); loaded.Clear();
			scene = nextScene = -1;
			quit = quitting = false;
			Time.time = 0; Time.timeScale = 1;
			Input.mousePosition = default;
			PlayerPrefs.values = null;
		}

		/// <summary>Builds objects as a prefab asset: out of the scene until instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			buildingPrefab++;
			try { return build(); } finally { buildingPrefab--; }
		}

		internal static GameObject Load(string name) =>
			loaded.TryGetValue(name, out var g) ? g : prefabs.ContainsKey(name) ? loaded[name] = Prefab(prefabs[name]) : null;

		/// <summary>A fresh copy of the whole hierarchy; references inside it point into the copy.</summary>
		internal static GameObject Clone(GameObject original, Transform parent, bool worldPositionStays)
		{
			var map = new Dictionary<Object, Object>();
			var g = Copy(original, map);
			g.name = original.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
						else if (v is Events.UnityEventBase e) f.SetValue(c, e.Copy());
					}
			if (parent) g.transform.SetParent(parent, worldPositionStays);
			if (buildingPrefab == 0) Awake(map.Values.OfType<GameObject>());
			return g;
		}

		static GameObject Copy(GameObject s, Dictionary<Object, Object> map)
		{
			var g = (GameObject)s.Copy();
			g.keep = false;
			g.comps = new();
			map[s] = g;
			if (buildingPrefab == 0) objects.Add(g);
			foreach (var c in s.comps)
			{
				var n = (Component)c.Copy();
				n.gameObject = g;
				g.comps.Add(n);
				map[c] = n;
				if (n is MonoBehaviour m) { m.started = false; m.routines = new(); }
			}
			g.transform = (Transform)map[s.transform];
			g.transform.up = null;
			g.transform.kids = new();
			foreach (var k in s.transform.kids)
				Copy(k.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		/// <summary>
		/// Only Awake is sent, both to instantiated copies and to a newly built scene. Unity also
		/// calls OnEnable on each enabled script right after its Awake.
		/// </summary>
		static void Awake(IEnumerable<GameObject> made)
		{
			foreach (var g in made.Where(g => g.activeInHierarchy).ToList())
				g.SendMessage("Awake");
		}

		internal static void Call(Component c, string method, object arg = null)
		{
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		static List<MonoBehaviour> Scripts() =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();

		static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

		/// <summary>One frame of realSeconds: physics, Start and Update, coroutines, LateUpdate, then the end of the frame.</summary>
		public static void Frame(float realSeconds = 0.02f)
		{
			Time.deltaTime = realSeconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var rb in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Rigidbody2D>()).Where(r => !r.isKinematic))
			{
				var f = rb.pending;
				foreach (var cf in rb.gameObject.comps.OfType<ConstantForce2D>().Where(c => c.enabled))
					f += cf.force + cf.relativeForce;
				rb.pending = Vector2.zero;
				rb.velocity += f * (Time.deltaTime / rb.mass);
				rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
			}
			foreach (var b in Scripts().Where(Live))
			{
				if (!b.started) { b.started = true; Call(b, "Start"); }
				if (Live(b)) Call(b, "Update");
			}
			foreach (var b in Scripts())
				foreach (var r in b.routines.ToList())
					if (Live(b) && r.wake <= Time.time && b.routines.Contains(r)) b.Step(r);
			foreach (var b in Scripts().Where(b => b.started && Live(b)))
				Call(b, "LateUpdate");
			EndFrame();
		}

		/// <summary>The end of a frame: due Destroy calls, then a requested scene load or quit.</summary>
		public static void EndFrame()
		{
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
			{
				doomed.Remove(d);
				Kill(d.g);
			}
			if (nextScene >= 0)
			{
				scene = nextScene;
				nextScene = -1;
				foreach (var g in objects.Where(g => g.transform.parent is null && !g.keep).ToList()) Kill(g);
				int first = objects.Count;
				scenes[scene].build();
				Awake(objects.Skip(first));
			}
			if (quitting && !quit)
			{
				foreach (var b in Scripts()) Call(b, "OnApplicationQuit");
				PlayerPrefs.Save();
				quit = true;
			}
		}

		/// <summary>
		/// A destroyed object and its children get no OnDisable or OnDestroy calls here, unlike in
		/// Unity. They are only marked dead, dropped from the object list and detached from their
		/// parent.
		/// </summary>
		static void Kill(GameObject g)
		{
			foreach (var k in g.transform.kids.ToList()) Kill(k.gameObject);
			g.dead = true;
			objects.Remove(g);
			g.transform.up?.kids.Remove(g.transform);
		}
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.Load(path);
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1f, fixedDeltaTime = 0.02f;
	}

	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		public static int loadedLevel => Engine.scene;
		public static string loadedLevelName => Engine.scenes[Engine.scene].name;

		/// <summary>
		/// Only English and Russian exist here, and any UI culture other than Russian is read as
		/// English. Unity's SystemLanguage has many more values and reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage =>
			CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

		public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);

		/// <summary>The run ends at the end of this frame, after OnApplicationQuit.</summary>
		public static void Quit() => Engine.quitting = true;
	}

	/// <summary>Kept in the file at path, a "key=value" a line.</summary>
	public static class PlayerPrefs
	{
		public static string path;
		internal static Dictionary<string, int> values;

		static Dictionary<string, int> All => values ??= !File.Exists(path) ? new() :
			File.ReadAllLines(path).Where(l => l.Contains('=')).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));

		public static void SetInt(string key, int value) => All[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out var v) ? v : defaultValue;
		public static bool HasKey(string key) => All.ContainsKey(key);
		public static void Save() => File.WriteAllLines(path, All.Select(p => p.Key + "=" + p.Value));
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>A load takes effect at the end of the frame and destroys all but DontDestroyOnLoad objects.</summary>
	public static class SceneManager
	{
		public static int sceneCountInBuildSettings => Engine.scenes.Count;
		public static void LoadScene(int sceneBuildIndex) => Engine.nextScene = sceneBuildIndex;
		/// <summary>
		/// A name that is not in the build list gives index -1, so nothing loads and nothing is
		/// reported. Unity logs an error for such a name.
		/// </summary>
		public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
	}
}
