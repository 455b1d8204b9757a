// Stand-in for the Unity engine: the object model (objects, components, transforms, scripts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool dead;

		public static implicit operator bool(Object o) => o is not null && !o.dead;

		/// <summary>
		/// Casts to GameObject, so cloning a component or asset throws here, whereas Unity's
		/// Instantiate copies any Object.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original, null, false);

		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) =>
			Engine.Clone((GameObject)original, parent, worldPositionStays);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var g = Engine.Clone((GameObject)original, null, false);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj) Engine.doomed.Add(((GameObject)obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// A component passed here throws on the cast, whereas Unity keeps that component's
			// GameObject.
			if (target) ((GameObject)target).keep = true;
		}

		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true, keep;
		internal List<Component> comps = new();

		/// <summary>A RectTransform among the types becomes the transform, as on a UI object.</summary>
		public GameObject(string name = "GameObject", params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			comps.Add(transform);
			foreach (var t in components.Where(t => t != typeof(RectTransform)))
				Attach((Component)Activator.CreateInstance(t));
			if (Engine.buildingPrefab == 0) Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => this && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => active = value;

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() =>
			!active ? new T[0] : comps.OfType<T>().Concat(transform.kids.SelectMany(k => k.gameObject.GetComponentsInChildren<T>())).ToArray();

		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		Component Attach(Component c)
		{
			c.gameObject = this;
			comps.Add(c);
			return c;
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		/// <summary>Calls the named method, private ones too, on each script of this object that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in comps.OfType<MonoBehaviour>().ToList())
				Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	/// <summary>Positions add up along the parents; rotation and scale are kept but not composed.</summary>
	public class Transform : Component
	{
		internal Transform up;
		internal List<Transform> kids = new();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get => up; set => SetParent(value); }

		public Vector3 position
		{
			get => up ? up.position + localPosition : localPosition;
			set => localPosition = up ? value - up.position : value;
		}

		public Quaternion rotation { get => localRotation; set => localRotation = value; }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var world = position;
			up?.kids.Remove(this);
			up = p;
			p?.kids.Add(this);
			if (worldPositionStays) position = world;
		}

		public Transform GetChild(int index) => kids[index];
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<(string name, IEnumerator it, float wake)> routines = new();

		public void StartCoroutine(string methodName) =>
			Run(methodName, (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

		public void StartCoroutine(IEnumerator routine) => Run(null, routine);

		public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);

		void Run(string name, IEnumerator it)
		{
			var r = (name, it, 0f);
			routines.Add(r);
			Step(r);
		}

		/// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much scaled time.</summary>
		internal void Step((string name, IEnumerator it, float wake) r)
		{
			if (!r.it.MoveNext()) { routines.Remove(r); return; }
			float wake = Time.time + (r.it.Current is WaitForSeconds w ? w.seconds : 0f);
			int i = routines.IndexOf(r);
			if (i >= 0) routines[i] = (r.name, r.it, wake);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
