/*
 * Drives the game through Player.Do commands as a person would, then checks the screen text, the
 * live objects and the saved PlayerPrefs file, and at the end checks Lang on its own. Each test
 * opens with Start, which writes the prefs file, resets the static fields the game keeps in Save,
 * ScoreStatic and AdmobScript, and boots the first scene. Those fields and Engine are shared by
 * every test in the process, so the assembly attribute below runs the tests one at a time. Enter
 * goes from the menu through the level select into a level, and Saved reads one key back from the
 * prefs file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game, played through the player as a person would, then the rules it rests on.</summary>
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own file; GetTempFileName
	/// creates it empty.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();

	/// <summary>Starts the game as a new process would, with these saved prefs ("" for a first launch).</summary>
	string Start(string saved = null)
	{
		// Null leaves the file as it is, so a second Start in one test reads what the first run
		// saved; "" empties it for a first launch.
		if (saved != null) File.WriteAllText(prefs, saved);
		// These statics live on across tests in the one process, so they are set to what a newly
		// started process would hold.
		Save.mute = Save.inGame = Save.wasSound = false;
		Save.gameStarted = true;
		Save.score = Save.levelScore = 0;
		Save.enteredLvls = Save.levelPrices = null;
		ScoreStatic.score = new ScoreStatic();
		AdmobScript.adStarted = false;
		AdmobScript.inter = null;
		Player.Boot(prefs);
		return Player.Screen();
	}

	static string Do(params string[] commands)
	{
		string screen = null;
		foreach (var c in commands) screen = Player.Do(c);
		return screen;
	}

	/// <summary>
	/// The level select is scrolled left by 250 px per level, the panel spacing the snap test
	/// expects, so Enter(3) drags -500 and centres panel 2; the wait lets the snap finish before
	/// the tap.
	/// </summary>
	static string Enter(int level) =>
		Do("tap Play", $"drag scroll {-250 * (level - 1)} 0", "wait 1", $"tap lvl {level}");

	/// <summary>
	/// Expects key=value lines; gives null when the key is missing, and only the text between the
	/// first and second '='.
	/// </summary>
	string Saved(string key) => File.ReadAllLines(prefs).FirstOrDefault(l => l.StartsWith(key + "="))?.Split('=')[1];

	/// <summary>
	/// Find sees only active objects, and a missing name throws on the null result.
	/// </summary>
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	static Transform Body => GameObject.Find("bodypart").transform;

	[Fact]
	public void FirstLaunchWritesDefaultsPlaysMusicAndListsTheLevels()
	{
		// The music is a clone of the menuSnd prefab, hence the "(Clone)" suffix.
		Assert.Contains("sound menuSnd(Clone)", Start(""));
		Assert.Equal(0, PlayerPrefs.GetInt("sv", -1));
		// A first launch writes level keys up to lvl9 and none beyond.
		Assert.True(PlayerPrefs.HasKey("lvl9") && !PlayerPrefs.HasKey("lvl10"));
		var ad = AdmobScript.inter;
		Assert.True(ad.IsLoaded());
		// The ninth level costs 2000 while nothing is saved, so its panel shows the lock and the
		// price and is dimmed.
		Assert.Contains("sprite lvl9 lock \"2000\" \"lvl 9\" dimmed", Do("tap Play"));
		Do("tap back");
		// Going back to the menu does not replace the interstitial that was already loaded.
		Assert.Same(ad, AdmobScript.inter);
	}

	[Fact]
	public void ReturningToTheMenuDoesNotAddTheSavedScoreAgain()
	{
		Start("sv=150");
		// The second visit still shows 150, not 300.
		Assert.Contains("text score: 150", Do("tap Play", "tap back", "tap Play"));
	}

	[Fact]
	public void SoundToggleStopsAndRestartsTheMusic()
	{
		Start("");
		var screen = Do("tap soundBtn");
		Assert.Contains("soundBtn sprite soundOff", screen);
		Assert.DoesNotContain("sound menuSnd", screen);
		screen = Do("tap soundBtn");
		Assert.Contains("soundBtn sprite soundOn", screen);
		Assert.Contains("sound menuSnd(Clone)", screen);
	}

	[Fact]
	public void ExitSavesProgressAndQuits()
	{
		Start("sv=40");
		Enter(1);
		Do("tap pause", "tap tomenu", "tap back");
		// Once Engine.quit is set, Player.Do reports (quit) instead of drawing a screen.
		Assert.EndsWith("(quit)\n", Do("tap Exit"));
		Assert.True(Engine.quit);
		Assert.Equal(("40", "1", "0"), (Saved("sv"), Saved("lvl0"), Saved("lvl1")));
	}

	[Fact]
	public void LevelSelectLocksByPriceSnapsAndOpensTheCentredLevel()
	{
		// 250 points and lvl1 set: enough for levels 2 and 3 (100 and 200), not level 4 (400).
		Start("sv=250\nlvl1=1");
		var screen = Do("tap Play", "wait 1");
		Assert.Contains("text score: 250", screen);
		// The centred panel grows to scale 1.3 and those further off shrink: 0.9 for the next one,
		// 0.8 beyond it.
		Assert.Contains("sprite lvl1 \"lvl 1\" scale 1.3\n", screen);
		Assert.Contains("sprite lvl2 \"lvl 2\" scale 0.9\n", screen);
		Assert.Contains("sprite lvl3 \"lvl 3\" dimmed scale 0.8\n", screen);
		// The unaffordable level keeps its lock and price and its button cannot be tapped.
		Assert.Contains("sprite lvl4 lock \"400\" \"lvl 4\" dimmed scale 0.8 (not tappable)", screen);
		Assert.Contains("(lvl 4 ignores the tap)", Do("tap lvl 4"));
		// From 0 a drag of -180 ends nearer -250 than 0, so the content snaps to panel 1 at x =
		// -250.
		screen = Do("drag scroll -180 0", "wait 1");
		Assert.Equal(1, Get<SnapScrolling>("content").selectedPanId);
		Assert.Equal(-250, Get<SnapScrolling>("content").transform.localPosition.x, 0);
		Assert.Contains("sprite lvl2 \"lvl 2\" scale 1.3\n", screen);
		// Another -500 takes the content to -750, panel 3, the locked level 4; a tap then leaves
		// the level select on screen.
		Assert.StartsWith("> tap lvl 3\n[selectLvl]", Do("drag scroll -500 0", "wait 1", "tap lvl 3"));
		// Dragging back 250 centres panel 2, and the level that opens is lvl3, the centred one,
		// though the tap names lvl 2.
		screen = Do("drag scroll 250 0", "wait 1", "tap lvl 2");
		Assert.StartsWith("> tap lvl 2\n[lvl3]", screen);
		Assert.DoesNotContain("menuSnd", screen);
	}

	[Fact]
	public void PoseButtonCyclesTheDummyAndTheLaunchPart()
	{
		Start("");
		Enter(1);
		var ui = Get<Interface>("Interface");
		var cam = Get<SmoothCamera>("Main Camera");
		Assert.Equal(("HandsForward(Clone)", "headpart"), (GameObject.FindGameObjectWithTag("Player").name, ui.g.name));
		// Each tuple is what one tap leads to: the dummy prefab that replaces the old one, the
		// part the launch acts on, and the sprite the button shows next; three taps return to
		// HandsForward.
		foreach (var (pose, part, sprite) in new[] { ("SitOnAss", "bodypart (1)", "rakom"), ("RakPos", "bodypart", "handsForward"), ("HandsForward", "headpart", "sit") })
		{
			Assert.Contains("poseBtn sprite " + sprite, Do("tap poseBtn"));
			Assert.Equal(pose + "(Clone)", GameObject.FindGameObjectWithTag("Player").name);
			Assert.Single(Engine.objects, g => g.tag == "Player");
			Assert.Equal(part, ui.g.name);
			// After each swap the camera follows the bodypart of the new dummy.
			Assert.Same(Body, cam.target);
		}
	}

	[Fact]
	public void LaunchPushesTheLaunchPartByTheBarThenKicks()
	{
		Start("");
		Enter(1);
		var ui = Get<Interface>("Interface");
		Do("wait 1");
		float size = ui.scroll.size;
		// After a second the power bar reads between 0.75 and 0.85 and its colour is more red than
		// green.
		Assert.InRange(size, 0.75f, 0.85f);
		Assert.True(ui.scrollImage.color.r > ui.scrollImage.color.g);
		// Once launched, the launch button loses its sprite and stops taking taps, and the
		// Scrollbar is gone.
		Assert.Contains("button launch sprite - (not tappable)", Do("tap launch", "wait 0.1"));
		Assert.False(GameObject.Find("Scrollbar"));
		var head = GameObject.Find("headpart");
		var force = head.GetComponent<ConstantForce2D>();
		// With no level force set, the launch part gets 300 times the bar size in x and y and 100
		// times as torque: a size of 0.8 gives 240, 240 and 80.
		Assert.Equal((size * 300, size * 300, size * 100), (force.force.x, force.force.y, force.torque));
		Assert.All(GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<Rigidbody2D>(), rb => Assert.False(rb.isKinematic));
		Assert.True(head.GetComponent<Rigidbody2D>().velocity.x > 0);
		// Counting the 0.1 s waited after the launch tap, the kick comes between about 1.9 and
		// 2.05 seconds after it.
		Do("wait 1.8");
		Assert.False(ScoreStatic.score.wasKicked);
		Do("wait 0.15");
		Assert.True(ScoreStatic.score.wasKicked);
		Assert.NotEqual(0, force.force.x);
		// The force lasts past the kick but is cleared within a further 0.3 s.
		Do("wait 0.3");
		Assert.Equal(0, force.force.x);
	}

	[Fact]
	public void LaunchTakesTheLevelsForceWhenOneIsSet()
	{
		Start("");
		Enter(1);
		var ui = Get<Interface>("Interface");
		(ui.forceX, ui.forceY) = (500, 0);
		Do("tap launch");
		var force = GameObject.Find("headpart").GetComponent<ConstantForce2D>().force;
		Assert.Equal((ui.scroll.size * 500, 0f), (force.x, force.y));
	}

	[Fact]
	public void HitsScoreByPartAndSurface()
	{
		Start("");
		Enter(1);
		var screen = Do("hit leg earth 10", "hit arm vert 9");
		// The expected 19 is the two speeds, 10 + 9, together with two ushib and no perelom; the
		// hit sound is listed only once after both hits.
		Assert.Equal((19, 2, 0), (ScoreStatic.score.scoreInt, ScoreStatic.score.ushib, ScoreStatic.score.perelom));
		Assert.Single(screen.Split('\n'), l => l.Contains("sound hitSnd"));
		// The head at 16 raises the score by 112 (131 - 19), adds one perelom and halves the time
		// scale; the end-panel test expects the same 112 for this hit.
		screen = Do("hit headpart earth 16");
		Assert.Equal((131, 1), (ScoreStatic.score.scoreInt, ScoreStatic.score.perelom));
		Assert.Contains("timeScale 0.5", screen);
		Assert.True(GameObject.Find("bone"));
		// Two seconds later the bone is hidden again and the sound has stopped.
		screen = Do("wait 2");
		Assert.False(GameObject.Find("bone"));
		Assert.Contains("text score: 131\n", screen);
		Assert.DoesNotContain("hitSnd", screen);
		// A hit on the spring plays the bounce sound.
		Assert.Contains("sound bounceSnd(Clone)", Do("hit leg pruzh 5"));
	}

	[Fact]
	public void HardHitsOnEarthOrThornsSeverAndTheHeadBleedsWithASkull()
	{
		Start("");
		Enter(1);
		var head = GameObject.Find("headpart");
		// A hit this hard slows time to 0.1.
		Assert.Contains("timeScale 0.1\n", Do("hit headpart thorns 40"));
		Do("wait 0.1");
		// 40 * 75 + 40 * 25 = 4000, the score expected for the head hitting thorns at 40.
		Assert.Equal(40 * 75 + 40 * 25, ScoreStatic.score.scoreInt);
		Assert.False(head.GetComponent<HingeJoint2D>().enabled);
		// Children were made in the order bone, break, blood, so child 2 is the blood and child 3
		// the skull added by the hit.
		Assert.True(head.transform.GetChild(2).gameObject.activeInHierarchy);
		Assert.True(head.GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal("redScull(Clone)", head.transform.GetChild(3).gameObject.name);
		var leg = GameObject.Find("leg");
		// On earth 34 leaves the leg's joint on and 35 turns it off, so the limit lies between the
		// two.
		Do("hit leg earth 34");
		Assert.True(leg.GetComponent<HingeJoint2D>().enabled);
		Assert.Contains("timeScale 0.1\n", Do("wait 2", "hit leg earth 35"));
		Assert.False(leg.GetComponent<HingeJoint2D>().enabled);
	}

	[Fact]
	public void RunEndsWithCountdownPanelAndSavedScore()
	{
		Start("sv=50");
		Enter(1);
		// The hit before the launch counts toward the run; the countdown shows 3 four seconds
		// after the launch tap, and the end panel is up at seven.
		Do("hit headpart earth 16", "tap launch", "wait 3");
		Assert.Contains("text countdown: 3\n", Do("wait 1"));
		var screen = Do("wait 3");
		Assert.Contains("text ScoreEnd: 112\n", screen);
		Assert.Contains("button nextLvl", screen);
		Assert.DoesNotContain("button prevLvl", screen);
		// The saved score is the old 50 plus the run's 112, and lvl0 is written as 1.
		Assert.Equal(("162", "1"), (Saved("sv"), Saved("lvl0")));
		Do("wait 1");
		// Save.score matches the file one second after the panel appears.
		Assert.Equal(162, Save.score);
		Assert.StartsWith("> tap nextLvl\n[lvl2]", Do("tap nextLvl"));
	}

	/// <summary>
	/// Each row launches with no hits and waits 7 s: level 1 with 0 points offers prevLvl, which
	/// leads to the main menu; level 2 with 150 offers neither; level 9 offers prevLvl to lvl8
	/// though 5000 would buy more; level 8 with 5000 offers nextLvl, which opens lvl9.
	/// </summary>
	[Theory]
	[InlineData(1, "sv=0", "prevLvl", "[mainMenu]")]
	[InlineData(2, "sv=150", null, null)]
	[InlineData(9, "sv=5000", "prevLvl", "[lvl8]")]
	[InlineData(8, "sv=5000", "nextLvl", "[lvl9]")]
	public void EndPanelOffersTheNextLevelWhenAffordableElseThePrevious(int level, string saved, string offered, string goesTo)
	{
		Start(saved);
		Enter(level);
		var screen = Do("tap launch", "wait 7");
		Assert.Equal(offered == "nextLvl", screen.Contains("button nextLvl"));
		Assert.Equal(offered == "prevLvl", screen.Contains("button prevLvl"));
		if (offered != null) Assert.Contains("\n" + goesTo, Do("tap " + offered));
	}

	[Fact]
	public void MovingAgainRestartsTheCountdown()
	{
		Start("");
		Enter(1);
		Do("tap launch", "wait 4.5");
		var body = Body.GetComponent<Rigidbody2D>();
		// Setting the body moving 4.5 s after the launch, before any countdown has shown, stops it
		// from showing.
		body.velocity = new Vector2(3, 0);
		Assert.DoesNotContain("countdown", Do("wait 0.1"));
		body.velocity = Vector2.zero;
		Assert.DoesNotContain("countdown", Do("wait 0.9"));
		// Once the body is at rest again, the countdown first shows between 1.0 and 1.2 seconds
		// later.
		Assert.Contains("text countdown: 3", Do("wait 0.2"));
	}

	[Fact]
	public void PauseStopsTimeAndShowsRepeatAndMenu()
	{
		Start("");
		Enter(1);
		var screen = Do("tap pause");
		Assert.Contains("timeScale 0\n", screen);
		Assert.Contains("button repeat", screen);
		Assert.Contains("button tomenu", screen);
		// While paused the pose button is hidden; unpausing brings it back.
		Assert.DoesNotContain("poseBtn", screen);
		Assert.True(GameObject.Find("dark"));
		screen = Do("tap pause");
		Assert.Contains("timeScale 1\n", screen);
		Assert.DoesNotContain("button repeat", screen);
		Assert.Contains("button poseBtn", screen);
	}

	[Fact]
	public void SandboxSlidersDriveTheGeneratorAndTheSwitchMovesTheCamera()
	{
		Start("");
		Enter(1);
		// The speed slider changes only the motor speed; the torque stays at its 10000.
		Do("slide motorSpeed 300");
		var motor = Get<HingeJoint2D>("generator").motor;
		Assert.Equal((300f, 10000f), (motor.motorSpeed, motor.maxMotorTorque));
		// The power slider sets the torque, and the meat slider sets meatInt on every part of the
		// dummy.
		Do("slide motorPower 1000", "slide meat 20");
		motor = Get<HingeJoint2D>("generator").motor;
		Assert.Equal((300f, 1000f), (motor.motorSpeed, motor.maxMotorTorque));
		Assert.All(GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<Game>(), g => Assert.Equal(20, g.meatInt));
		var cam = Get<SmoothCamera>("Main Camera");
		// Each tap of the switch moves the camera's target between the generator and the dummy's
		// body.
		Do("tap switch", "wait 0.5");
		Assert.Same(GameObject.Find("generator").transform, cam.target);
		Do("tap switch", "wait 0.5");
		Assert.Same(Body, cam.target);
	}

	[Fact]
	public void PropsSpringSwingPushBuildAndTheCamera()
	{
		Start("");
		Enter(1);
		Do("wait 3");
		var cam = GameObject.Find("Main Camera").transform.position;
		Assert.Equal(Body.position.x, cam.x, 2);
		// After three seconds the camera sits on the body, 0.75 above it.
		Assert.Equal(Body.position.y + 0.75f, cam.y, 2);
		var block = GameObject.Find("block").transform;
		// Camera size 5 gives 10 world units over 480 px, so 48 px make one unit and 96 px is the
		// asserted 2 units from the block's start at the origin.
		Do("drag block 96 0");
		Assert.Equal(2, block.position.x, 3);
		Assert.Equal(0, block.position.y, 3);
		Assert.False(block.GetComponent<BuildMode>().takeBuild);
		Do("tap launch", "wait 0.1", "hit leg pruzh 5", "wait 0.02");
		// 0.02 s after a spring hit at speed 5 the leg moves at about 24 in x, and the spring's
		// bounciness has been set to 0.
		Assert.Equal(24, GameObject.Find("leg").GetComponent<Rigidbody2D>().velocity.x, 1);
		Assert.Equal(0, Get<PruzhScript>("pruzh").pruzh.bounciness);
		// z -0.6, w 0.8 is a turn of about -74 degrees about z, the form Quaternion.Euler builds.
		Get<SharScript>("shar").tr.rotation = new Quaternion { z = -0.6f, w = 0.8f };
		Do("wait 0.02");
		Assert.Equal(-60, Get<HingeJoint2D>("shar").motor.motorSpeed, 1);
		Assert.False(Get<PushScript>("push").pushed);
		// Only a contact with the push trigger sets pushed.
		Do("hit leg push 5");
		Assert.True(Get<PushScript>("push").pushed);
	}

	[Fact]
	public void ShowPanelDropsTheMusicBehindABlackPanel()
	{
		Start("");
		Assert.Contains("sound gameSnd(Clone)", Enter(1));
		// The music stops within a second, and the black panel shows for between one and two
		// seconds.
		AudioController.showPanel();
		Assert.DoesNotContain("gameSnd", Do("wait 1"));
		Assert.True(GameObject.Find("blackPnl(Clone)"));
		Do("wait 1");
		Assert.False(GameObject.Find("blackPnl(Clone)"));
	}

	[Fact]
	public void QuittingInALevelSavesProgressForTheNextRun()
	{
		Start("sv=30");
		Enter(1);
		Do("quit");
		Assert.Equal(("30", "1"), (Saved("sv"), Saved("lvl0")));
		// Null keeps the file the quit wrote, so this boot sees the 30 points.
		Start();
		Assert.Contains("text score: 30", Do("tap Play"));
	}

	[Fact]
	public void AdsStartOnceOfferAnInterstitialAndReloadWhenLoaded()
	{
		Start("");
		var first = AdmobScript.inter;
		Enter(1);
		// Repeat reloads the level, and the interstitial object has been replaced by one that is
		// loaded.
		Assert.Contains("\n[lvl1]", Do("tap pause", "tap repeat"));
		Assert.NotSame(first, AdmobScript.inter);
		Assert.True(AdmobScript.inter.IsLoaded());
		var ui = Get<Interface>("Interface");
		// Calls the Interface's ad handler as the ad's loaded event would; a frame later the
		// Interface is a new object and Save.gameStarted is false.
		EventHandler<EventArgs> loaded = ui.onAdLoaded;
		loaded(AdmobScript.inter, EventArgs.Empty);
		Do("wait 0.02");
		Assert.NotSame(ui, Get<Interface>("Interface"));
		Assert.False(Save.gameStarted);
	}

	[Fact]
	public void LangReadsStringsForALanguageAndReportsUnknownOnes()
	{
		var xml = Path.GetTempFileName();
		File.WriteAllText(xml, "<languages><English><string name=\"play\">Play</string></English><Russian><string name=\"play\">Играть</string></Russian></languages>");
		var log = new StringWriter();
		// Lang reports problems on standard error, which is redirected here so the messages can be
		// read.
		Console.SetError(log);
		Assert.Equal("Играть", new Lang(xml, "Russian").getString("play"));
		var lang = new Lang(xml, "English");
		// A name the language lacks gives "" and a message naming it.
		Assert.Equal(("Play", ""), (lang.getString("play"), lang.getString("exit")));
		Assert.Contains("The specified string does not exist: exit", log.ToString());
		// An unknown language gives "" for every name, with its own message.
		Assert.Equal("", new Lang(xml, "German").getString("play"));
		Assert.Contains("The specified language does not exist: German", log.ToString());
	}
}
