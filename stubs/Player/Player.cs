// Stand-in for the Unity player: loads build scene 0, runs the frames at 50 a second, turns typed
// commands into taps, drags, slider moves and contacts, and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Player
{
	static void Main(string[] args)
	{
		Boot(args.Length > 0 ? args[0] : "playerprefs.txt");
		Console.Write(Screen());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Console.Write(Do(line));
		if (!Engine.quit) Console.Write(Do("quit"));
	}

	/// <summary>Starts the game afresh with its PlayerPrefs in the file prefsPath.</summary>
	public static void Boot(string prefsPath)
	{
		Engine.Reset();
		PlayerPrefs.path = prefsPath;
		Register();
		SceneManager.LoadScene(0);
		Next();
	}

	/// <summary>Runs one typed command and returns what the screen shows after it.</summary>
	public static string Do(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		float Num(int fromEnd) => float.Parse(w[^fromEnd], CultureInfo.InvariantCulture);
		string Name(int fromEnd) => string.Join(' ', w[1..^fromEnd]);
		string said = null;
		try
		{
			switch (w[0])
			{
				case "tap": said = Tap(Name(0)); break;
				case "drag": said = Drag(Name(2), Num(2), Num(1)); break;
				case "slide": said = Slide(Name(1), Num(1)); break;
				case "hit": said = Hit(Name(2), w[^2], Num(1)); break;
				case "wait": for (int i = 0; i < Math.Round(Num(1) * 50); i++) Engine.Frame(); break;
				case "quit": Application.Quit(); Engine.EndFrame(); break;
				default: said = "unknown command"; break;
			}
		}
		catch (Exception e) when (e is FormatException or ArgumentException or IndexOutOfRangeException)
		{
			said = "usage: tap NAME, drag NAME DX DY, slide NAME VALUE, hit PART WHAT SPEED, wait SECONDS, quit";
		}
		var shown = new StringBuilder("> " + line + "\n");
		if (said != null) shown.Append("  (" + said + ")\n");
		return Engine.quit ? shown.Append("  (quit)\n").ToString() : shown.Append(Screen()).ToString();
	}

	static bool Visible(GameObject g) => g.activeInHierarchy && (g.GetComponent<Image>() is not Image i || i.enabled);

	static bool InButton(GameObject g) => g.transform.parent is Transform p && p.GetComponent<Button>() != null;

	/// <summary>What a button shows inside it: its children's texts and sprites.</summary>
	static string[] Labels(GameObject g) =>
		g.GetComponentsInChildren<Transform>().Where(k => k.parent == g.transform).Select(k => k.gameObject).Where(Visible)
			.Select(k => k.GetComponent<Text>()?.text is string t ? "\"" + t + "\"" : k.GetComponent<Image>()?.sprite?.name).Where(l => l != null).ToArray();

	/// <summary>The scene, the time scale, and each visible text, button and playing sound.</summary>
	public static string Screen()
	{
		var s = new StringBuilder($"[{Application.loadedLevelName}] timeScale {Time.timeScale:0.##}\n");
		foreach (var g in Engine.objects.Where(Visible))
		{
			if (g.GetComponent<Text>() is Text t && t.enabled && !InButton(g)) s.Append($"  text {g.name}: {t.text}\n");
			if (g.GetComponent<Button>() is Button b)
			{
				var image = g.GetComponent<Image>();
				s.Append($"  button {g.name} {string.Join(" ", Labels(g).Prepend("sprite " + (image?.sprite?.name ?? "-")))}");
				var scale = g.transform.localScale.x;
				s.Append((image?.color.a < 1 ? " dimmed" : "") + (scale != 1 ? $" scale {scale:0.##}" : "") + (b.enabled && b.interactable ? "" : " (not tappable)") + "\n");
			}
			if (g.GetComponent<AudioSource>() is AudioSource a && a.isPlaying) s.Append($"  sound {g.name}\n");
		}
		return s.ToString();
	}

	static void Next()
	{
		Engine.EndFrame();
		Engine.Frame();
	}

	static string Tap(string name)
	{
		var b = Engine.objects.Where(Visible).Select(g => g.GetComponent<Button>())
			.FirstOrDefault(b => b != null && (b.gameObject.name == name || Labels(b.gameObject).Contains("\"" + name + "\"")));
		if (b == null) return "no button " + name;
		if (!b.enabled || !b.interactable) return name + " ignores the tap";
		// Calls onClick directly, with none of the pointer events or raycast a Unity tap goes
		// through, so EventTriggers on the button do not fire and an object over it does not block
		// the tap.
		b.onClick.Invoke();
		Next();
		return null;
	}

	static void Fire(GameObject g, EventTriggerType type)
	{
		if (g.GetComponent<EventTrigger>() is EventTrigger et && et.enabled)
			foreach (var t in et.triggers.Where(t => t.eventID == type)) t.callback();
	}

	/// <summary>Presses on the object, moves the pointer over ten frames, and releases.</summary>
	static string Drag(string name, float dx, float dy)
	{
		var g = GameObject.Find(name);
		if (!g) return "no " + name;
		if (Camera.main is Camera cam)
		{
			var v = cam.WorldToViewportPoint(g.transform.position);
			Input.mousePosition = new Vector3(v.x * cam.pixelWidth, v.y * cam.pixelHeight);
		}
		var scroll = g.GetComponent<ScrollRect>();
		Fire(g, EventTriggerType.PointerDown);
		Fire(g, EventTriggerType.BeginDrag);
		var step = new Vector3(dx, dy) * 0.1f;
		for (int i = 0; i < 10; i++)
		{
			Input.mousePosition += step;
			if (scroll)
			{
				scroll.content.localPosition += step;
				scroll.velocity = step * 50;
			}
			Engine.Frame();
		}
		if (scroll) scroll.velocity = Vector2.zero;
		Fire(g, EventTriggerType.EndDrag);
		Fire(g, EventTriggerType.PointerUp);
		Next();
		return null;
	}

	static string Slide(string name, float value)
	{
		if (GameObject.Find(name)?.GetComponent<Slider>() is not Slider s) return "no slider " + name;
		s.value = value;
		s.onValueChanged.Invoke(value);
		Next();
		return null;
	}

	/// <summary>The part falls onto the object at speed for a frame, both get the contact, then the part is at rest.</summary>
	static string Hit(string part, string what, float speed)
	{
		var p = GameObject.Find(part);
		var o = GameObject.FindGameObjectWithTag(what) ?? GameObject.Find(what);
		if (!p || !o) return "nothing to hit";
		var rb = p.GetComponent<Rigidbody2D>();
		rb.velocity = new Vector2(0, -speed);
		Engine.Frame();
		var trigger = o.GetComponent<Collider2D>();
		if (trigger && trigger.isTrigger)
		{
			// Contacts are sent by SendMessage instead of coming from the physics step, so nothing
			// checks that the two bodies touch.
			o.SendMessage("OnTriggerEnter2D", p.GetComponent<Collider2D>());
			p.SendMessage("OnTriggerEnter2D", trigger);
		}
		else
		{
			// This Collision2D carries only gameObject; Unity's also gives the collider, the
			// contacts and the relative velocity.
			p.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = o });
			o.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = p });
		}
		rb.velocity = Vector2.zero;
		return null;
	}
}
