// Stand-in for the Unity engine: UnityEngine.UI, .EventSystems and .Events, as plain data and callbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T>(T arg);

	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new();

		internal UnityEventBase Copy()
		{
			var e = (UnityEventBase)MemberwiseClone();
			e.calls = new(calls);
			return e;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (UnityAction c in calls.ToList()) c(); }
	}

	public class UnityEvent<T> : UnityEventBase
	{
		public void AddListener(UnityAction<T> call) => calls.Add(call);
		public void Invoke(T arg) { foreach (UnityAction<T> c in calls.ToList()) c(arg); }
	}
}

namespace UnityEngine.EventSystems
{
	using UnityEngine.Events;

	public enum EventTriggerType { PointerDown, PointerUp, BeginDrag, EndDrag }

	/// <summary>Calls its entries on pointer events; a disabled one calls none.</summary>
	public class EventTrigger : MonoBehaviour
	{
		public List<(EventTriggerType eventID, UnityAction callback)> triggers = new();
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public enum TextAnchor { MiddleCenter }

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public TextAnchor alignment;
		public Font font;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>A disabled or non-interactable button ignores taps.</summary>
	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new();
	}

	public class Scrollbar : Behaviour
	{
		public float size;
	}

	public class Slider : Behaviour
	{
		public float value;
		public UnityEvent<float> onValueChanged = new();
	}

	/// <summary>A drag moves content; velocity is the drag's speed while it lasts.</summary>
	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		public Vector2 velocity;
		public bool inertia = true;
	}

	public class Dropdown : Behaviour { }
}
