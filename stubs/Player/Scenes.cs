// Stand-in for the Unity player's assets: the build scenes and the Resources prefabs as plain
// object graphs with blank art, holding what the scripts look up or are wired to.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Player
{
	static readonly int[] prices = { 0, 100, 200, 400, 600, 800, 1000, 1500, 2000 };

	static void Register()
	{
		Engine.scenes.Add(("mainMenu", MainMenu));
		for (int i = 1; i <= 9; i++)
		{
			int level = i;
			Engine.scenes.Add(("lvl" + level, () => Level(level)));
		}
		Engine.scenes.Add(("selectLvl", SelectLvl));

		var p = Engine.prefabs;
		p["EndPanel"] = () =>
		{
			var panel = Go("EndPanel", null, typeof(RectTransform));
			foreach (var name in new[] { "nextLvl", "prevLvl", "toMenuEnd", "repeatEnd" }) Btn(name, panel.transform, null);
			Text("ScoreEnd", panel.transform, "");
			return panel;
		};
		foreach (var pose in new[] { "HandsForward", "SitOnAss", "RakPos" }) p[pose] = () => Dummy(pose);
		p["redScull"] = () => Go("redScull", null, typeof(Renderer));
		p["blackPnl"] = () => Go("blackPnl", null, typeof(RectTransform), typeof(Image));
		foreach (var sound in new[] { "menuSnd", "gameSnd", "hitSnd", "bounceSnd" }) p[sound] = () => Go(sound, null, typeof(AudioSource));
	}

	static GameObject Go(string name, Transform parent, params Type[] components)
	{
		var g = new GameObject(name, components);
		if (parent) g.transform.SetParent(parent, false);
		return g;
	}

	static Sprite Art(string name) => new Sprite { name = name };

	static Text Text(string name, Transform parent, string text)
	{
		var t = Go(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Btn(string name, Transform parent, UnityAction onClick, Sprite sprite = null)
	{
		var g = Go(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
		g.GetComponent<Image>().sprite = sprite;
		if (onClick != null) g.GetComponent<Button>().onClick.AddListener(onClick);
		return g.GetComponent<Button>();
	}

	static Slider Bar(string name, Transform parent, UnityAction changed)
	{
		var s = Go(name, parent, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
		s.onValueChanged.AddListener(v => changed());
		return s;
	}

	/// <summary>
	/// Entries are (type, callback) pairs that take no argument, unlike Unity's EventTrigger.Entry,
	/// whose callback receives BaseEventData.
	/// </summary>
	static void On(GameObject g, EventTriggerType type, UnityAction call) =>
		(g.GetComponent<EventTrigger>() ?? g.AddComponent<EventTrigger>()).triggers.Add((type, call));

	static void MainMenu()
	{
		// Only a RectTransform stands for the Canvas; in Unity a UI root needs a Canvas component
		// for its children to be drawn.
		var canvas = Go("Canvas", null, typeof(RectTransform)).transform;
		var menu = Go("mainMenuScript", null, typeof(mainMenuScript)).GetComponent<mainMenuScript>();
		menu.btnSnd = Go("btnSnd", null, typeof(AudioSource)).GetComponent<AudioSource>();
		menu.soundOn = Art("soundOn");
		menu.soundOff = Art("soundOff");
		Btn("Play", canvas, menu.onClickPlay);
		Btn("Exit", canvas, menu.onClickExit);
		menu.soundBtn = Btn("soundBtn", canvas, menu.onClickSound);
	}

	static void SelectLvl()
	{
		var canvas = Go("Canvas", null, typeof(RectTransform)).transform;
		var view = Go("scroll", canvas, typeof(RectTransform), typeof(ScrollRect));
		var content = Go("content", view.transform, typeof(RectTransform), typeof(SnapScrolling));
		var snap = content.GetComponent<SnapScrolling>();
		snap.score = Text("score", canvas, "");
		snap.scrollRect = view.GetComponent<ScrollRect>();
		snap.scrollRect.content = (RectTransform)content.transform;
		On(view, EventTriggerType.BeginDrag, () => snap.Scrolling(true));
		On(view, EventTriggerType.EndDrag, () => snap.Scrolling(false));
		snap.panPrefab = Engine.Prefab(() => Go("panel", null, typeof(RectTransform), typeof(Image)));
		((RectTransform)snap.panPrefab.transform).sizeDelta = new Vector2(200, 200);
		snap.locked = Engine.Prefab(() => Go("locked", null, typeof(RectTransform), typeof(Image)));
		snap.locked.GetComponent<Image>().sprite = Art("lock");
		snap.lvlPrice = Engine.Prefab(() => Text("lvlPrice", null, "").gameObject);
		snap.lvlName = Engine.Prefab(() => Text("lvlName", null, "").gameObject);
		snap.font = new Font { name = "font" };
		snap.lvlSprite = Enumerable.Range(1, 9).Select(i => Art("lvl" + i)).ToArray();
		snap.prices = prices;
		snap.snapSpeed = 10;
		snap.scaleSpeed = 10;
		snap.scaleOffset = 3;
		snap.panOffset = 50;
		Btn("back", canvas, snap.backBtn);
	}

	/// <summary>A Player-tagged dummy of 11 parts, kinematic until the launch.</summary>
	static GameObject Dummy(string pose)
	{
		var root = Go(pose, null);
		root.tag = "Player";
		root.transform.position = new Vector3(-4, 12);
		string[] parts = { "headpart", "bodypart", "bodypart (1)", "arm", "arm (1)", "forearm", "forearm (1)", "leg", "leg (1)", "shin", "shin (1)" };
		for (int i = 0; i < parts.Length; i++)
		{
			var g = Go(parts[i], root.transform, typeof(Rigidbody2D), typeof(HingeJoint2D), typeof(Collider2D), typeof(Game));
			g.transform.localPosition = new Vector3(0, -0.4f * i);
			g.GetComponent<Rigidbody2D>().isKinematic = true;
			g.GetComponent<Rigidbody2D>().mass = 5;
			var game = g.GetComponent<Game>();
			game.isHead = i == 0;
			game.isBody = i == 1;
			game.isHand1 = i == 3 || i == 5;
			game.isHand2 = i == 4 || i == 6;
			game.isLeg1 = i == 7 || i == 9;
			game.isLeg2 = i == 8 || i == 10;
			Go("bone", g.transform).SetActive(false);
			Go("break", g.transform).SetActive(false);
			game.go = Go("blood", g.transform);
			game.go.SetActive(false);
			if (i == 0) g.AddComponent<ParticleSystem>();
		}
		return root;
	}

	static void Level(int level)
	{
		var cam = Go("Main Camera", null, typeof(Camera), typeof(SmoothCamera), typeof(SpawnPos));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		var sp = cam.GetComponent<SpawnPos>();
		var canvas = Go("Canvas", null, typeof(RectTransform)).transform;
		var ui = Go("Interface", canvas, typeof(Interface)).GetComponent<Interface>();
		sp.interfaces = ui;
		ui.sp = sp;
		ui.scoreText = Text("score", canvas, "0");
		ui.countdown = Text("countdown", canvas, "");
		var bar = Go("Scrollbar", canvas, typeof(RectTransform), typeof(Scrollbar), typeof(EventTrigger), typeof(Image));
		ui.scroll = bar.GetComponent<Scrollbar>();
		ui.scrollImage = bar.GetComponent<Image>();
		sp.pose1 = Art("handsForward");
		sp.pose2 = Art("sit");
		sp.pose3 = Art("rakom");
		sp.poseBtn = Btn("poseBtn", canvas, sp.ChangePose, sp.pose2);
		ui.bttns = new[] { Btn("launch", canvas, ui.PowerBttn), sp.poseBtn };

		var pause = Btn("pause", canvas, null);
		var ps = pause.gameObject.AddComponent<pauseScript>();
		pause.onClick.AddListener(ps.onPauseclick);
		ps.pause = pause;
		ps.pauseBtn = Art("pauseBtn");
		ps.playBtn = Art("playBtn");
		ps.dark = Go("dark", canvas, typeof(RectTransform), typeof(Image));
		ps.pose = sp.poseBtn.gameObject;
		ps.repeat = Btn("repeat", canvas, ui.repeatBtn).gameObject;
		ps.tomenu = Btn("tomenu", canvas, ui.onMenuClick).gameObject;

		Go("netBG", null);
		foreach (var tag in new[] { "earth", "thorns", "vert" }) Go(tag, null, typeof(Collider2D)).tag = tag;
		var shar = Go("shar", null, typeof(Collider2D), typeof(HingeJoint2D), typeof(SharScript));
		shar.tag = "shar";
		shar.GetComponent<SharScript>().hin = shar.GetComponent<HingeJoint2D>();
		shar.GetComponent<SharScript>().tr = shar.transform;
		var pruzh = Go("pruzh", null, typeof(Collider2D), typeof(Animator), typeof(PruzhScript));
		pruzh.tag = "pruzh";
		pruzh.GetComponent<PruzhScript>().pruzh = new PhysicsMaterial2D { name = "pruzh", bounciness = 4.1f };
		Go("push", null, typeof(Collider2D), typeof(PushScript)).GetComponent<Collider2D>().isTrigger = true;
		var block = Go("block", null, typeof(Collider2D), typeof(BuildMode));
		On(block, EventTriggerType.PointerDown, block.GetComponent<BuildMode>().takePos);
		On(block, EventTriggerType.PointerUp, block.GetComponent<BuildMode>().NottakePos);
		Go("ice", null, typeof(IceScript));

		if (level == 1)
		{
			ui.fmg = Go("generator", null, typeof(HingeJoint2D)).GetComponent<HingeJoint2D>();
			ui.fmg.motor = new JointMotor2D { motorSpeed = 100, maxMotorTorque = 10000 };
			ui.sliderPower = Bar("motorSpeed", canvas, ui.motorSpeed);
			ui.sliderMaxPower = Bar("motorPower", canvas, ui.motorPower);
			ui.sliderMeat = Bar("meat", canvas, ui.MeatChanger);
			bool onGenerator = false;
			Btn("switch", canvas, () => ui.switchToGen(onGenerator = !onGenerator));
		}
	}
}
