using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The real scripts in the example's levels, run through the stand-in's frame loop.
public class GameTests
{
	/// <summary>
	/// One frame builds the level and runs every Start; sounds from that frame are dropped so each
	/// test sees only those its input causes.
	/// </summary>
	static void Begin (string level, int pads = 0)
	{
		Program.Begin (pads, level);
		Run (1);
		AudioSource.played.Clear ();
	}

	/// <summary>
	/// Replaces the held keys but leaves Input.axes alone, so an axis set by a test stays through
	/// later runs until it is cleared.
	/// </summary>
	static void Run (int frames, params string[] held)
	{
		Input.held.Clear ();
		Input.held.UnionWith (held);
		for (int i = 0; i < frames; i++)
			Application.Frame ();
	}

	/// <summary>
	/// A press needs the key held now and not in the frame before; the empty frame lets a following
	/// Press of the same key count.
	/// </summary>
	static void Press (string key)
	{
		Run (1, key);
		Run (1);
	}

	static string Screen () { return string.Join (" ", GUI.drawn); }
	static Transform Ski (string side) { return GameObject.Find (side).transform; }
	static GameObject[] Obstacles () { return Application.objects.Where (o => o.GetComponent<MoveScript> () != null).ToArray (); }

	[Fact]
	public void SplashShowsEachLogoFiveSecondsThenLoadsMenu ()
	{
		Begin ("Splash");
		// Counting Begin's frame: 146 frames (about 4.9 s) still show the first logo, 156 (5.2 s)
		// the second, and 311 (10.4 s) reach the menu.
		Run (145);
		Assert.Equal ("TOJam", Screen ());
		Run (10);
		Assert.Equal ("MELBEZO", Screen ());
		Run (155);
		Assert.Equal (1, Application.loadedLevel);
		Assert.StartsWith ("bg", Screen ());
	}

	[Fact]
	public void MenuUpAndDownCycleTheButtonsAndWrap ()
	{
		Begin ("Menu");
		Assert.Equal ("bg startButtonOn helpButtonOff creditButtonOff", Screen ());
		Press ("DownArrow");
		Assert.Equal ("bg startButtonOff helpButtonOn creditButtonOff", Screen ());
		Assert.Equal (new[] { "MenuDown" }, AudioSource.played);
		Press ("DownArrow");
		Press ("DownArrow");
		Assert.Equal ("bg startButtonOn helpButtonOff creditButtonOff", Screen ());
		Press ("UpArrow");
		Assert.Equal ("bg startButtonOff helpButtonOff creditButtonOn", Screen ());
		Assert.Equal ("MenuUp", AudioSource.played.Last ());
	}

	[Fact]
	public void HelpAndCreditsShowAndAnyKeyGoesBack ()
	{
		Begin ("Menu");
		Press ("DownArrow");
		Press ("Return");
		Assert.Equal ("help", Screen ());
		Assert.Equal ("MenuConfirm", AudioSource.played.Last ());
		Press ("UpArrow");
		Assert.Equal ("bg startButtonOff helpButtonOn creditButtonOff", Screen ());
		Press ("DownArrow");
		Press ("Return");
		Assert.Equal ("credit", Screen ());
		Press ("Return");
		Assert.Equal ("bg startButtonOff helpButtonOff creditButtonOn", Screen ());
	}

	[Fact]
	public void StartShowsInstructionsThenRidesOnReturnOrAfterTenSeconds ()
	{
		Begin ("Menu");
		Press ("Return");
		Assert.Equal ("help", Screen ());
		Press ("Return");
		Assert.Equal (2, Application.loadedLevel);
		Begin ("Menu");
		Press ("Return");
		// Counting from the Return frame, 297 frames (9.9 s) leave the instructions up and 307
		// (10.2 s) start the ride.
		Run (295);
		Assert.Equal (1, Application.loadedLevel);
		Run (10);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void RReloadsTheLevelAndEscapeQuits ()
	{
		Begin ("Menu");
		Press ("DownArrow");
		Press ("Return");
		Press ("R");
		Assert.Equal ("bg startButtonOn helpButtonOff creditButtonOff", Screen ());
		Assert.False (Application.hasQuit);
		Press ("Escape");
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void PadAxisMovesOnceUntilBackAtZeroAndTriggersSteer ()
	{
		Begin ("Menu", 1);
		Input.axes ["up and down"] = -1;
		// The axis stays at -1 for five frames yet moves the selection one step; it moves again
		// only after a frame back at 0.
		Run (5);
		Assert.Equal ("bg startButtonOff helpButtonOn creditButtonOff", Screen ());
		Input.axes ["up and down"] = 0;
		Run (1);
		Input.axes ["up and down"] = -1;
		Run (1);
		Assert.Equal (new[] { "MenuDown", "MenuDown" }, AudioSource.played);
		Input.axes.Clear ();
		Press ("joystick button 0");
		Assert.Equal ("credit", Screen ());

		Begin ("Prototype", 1);
		// With one pad only P1Trig steers, turning the left ski while the right one stays
		// straight; a second pad lets P2Trig turn the right ski.
		Input.axes ["P1Trig"] = 1;
		Input.axes ["P2Trig"] = 1;
		Run (5);
		Assert.True (Ski ("LeftSki").rotation.y < -0.1f);
		Assert.Equal (0, Ski ("RightSki").rotation.y);
		Begin ("Prototype", 2);
		Input.axes ["P2Trig"] = -1;
		Run (5);
		Assert.True (Ski ("RightSki").rotation.y > 0.1f);
	}

	[Fact]
	public void RideSteersByBothSkis ()
	{
		Begin ("Prototype");
		Run (10, "A", "J");
		Run (4, "L");
		float left = Ski ("LeftSki").rotation.y, right = Ski ("RightSki").rotation.y;
		Assert.True (left < right && right < 0);
		Assert.Equal (left + right, PlayerManager.playersDirection, 4);
		// For example, left -0.2 and right -0.1 give direction -0.3 and speed (1 - 0.1) × 7.5 =
		// 6.75.
		Assert.Equal ((1 - Mathf.Abs (left - right)) * 7.5f, PlayerManager.playersSpeed, 4);
		Assert.Equal (25 + PlayerManager.playersSpeed * 10, GameObject.Find ("Direct Emitter").particleSystem.startSpeed, 4);
		Assert.Equal (0, PlayerManager.playersInstability);
		Assert.True (PlayerManager.playerDistance > 10);
		Assert.Equal ("", Screen ());
	}

	[Fact]
	public void SkisTurnOnlyWithinTheirLimits ()
	{
		Begin ("Prototype");
		Run (60, "A", "J");
		Assert.InRange (Ski ("LeftSki").rotation.y, -0.42f, -0.38f);
		Assert.InRange (Ski ("RightSki").rotation.y, -0.42f, -0.38f);
		Run (60, "D", "L");
		Assert.InRange (Ski ("LeftSki").rotation.y, 0.38f, 0.42f);
		Assert.InRange (Ski ("RightSki").rotation.y, 0.38f, 0.42f);
	}

	[Fact]
	public void InstabilityRisesWhileSkisDivergeAndFallsBack ()
	{
		Begin ("Prototype");
		Run (30, "A", "L");
		float risen = PlayerManager.playersInstability;
		Assert.InRange (risen, 15, 30);
		// The skis spread with instability: at 20 the left sits at x -2 and the right at 2.
		Assert.Equal (-1 - risen * 0.05f, Ski ("LeftSki").position.x, 4);
		Assert.Equal (1 + risen * 0.05f, Ski ("RightSki").position.x, 4);
		Run (15, "D", "J");
		Run (30);
		Assert.True (PlayerManager.playersInstability < risen - 10);
	}

	[Fact]
	public void ObstaclesComeTowardThePlayerAndDriftWithDirection ()
	{
		Begin ("Prototype");
		Run (1);
		var rock = Obstacles () [0].transform;
		Vector3 before = rock.position;
		Run (1, "A");
		// Per frame an obstacle comes speed × 10 / 30 nearer, 2.5 at speed 7.5, and drifts against
		// the direction by direction × 60 / 30.
		Assert.Equal (before.z - PlayerManager.playersSpeed * 10 / 30, rock.position.z, 3);
		Assert.Equal (before.x - PlayerManager.playersDirection * 60 / 30, rock.position.x, 3);
		rock.position = new Vector3 (0, -2, -14);
		Run (1);
		Assert.DoesNotContain (rock.gameObject, Application.objects);
		Assert.True (GameObject.Find ("Ground").GetComponent<Renderer> ().material.mainTextureOffset.y < 0);
	}

	[Fact]
	public void SpawnerSendsWavesUntilGameOver ()
	{
		Begin ("Prototype");
		Assert.Equal (10, Obstacles ().Length);
		Assert.All (Obstacles (), o => Assert.InRange (o.transform.position.x, -300, 300));
		Assert.All (Obstacles (), o => Assert.Equal (350, o.transform.position.z));
		var waves = new System.Collections.Generic.List<int> ();
		for (int frame = 0; frame < 340; frame++) {
			Run (1);
			// A wave is a frame that ends with obstacles still at z 350, where they are spawned;
			// eleven come in 340 frames, one bigger after every five.
			int spawned = Obstacles ().Count (o => o.transform.position.z == 350);
			if (spawned > 0)
				waves.Add (spawned);
		}
		Assert.Equal (new[] { 10, 10, 10, 10, 10, 11, 11, 11, 11, 11, 12 }, waves);
		// Copies keep their prefab's name here, and a large copy is scaled below the prefab's 6.
		Assert.Contains (Obstacles (), o => o.name == "Obstacle 3" && o.transform.localScale.x < 6);
		Assert.All (Obstacles (), o => Assert.True (o.transform.localScale.x > 0));
		Run (120, "A", "L");
		Assert.True (PlayerManager.isGameOver);
		int left = Obstacles ().Length;
		Run (60);
		Assert.Equal (left, Obstacles ().Length);
	}

	[Fact]
	public void DivergingToAFallEndsInATieAndFlingsTheSkis ()
	{
		Begin ("Prototype");
		// Holding A and L turns the skis apart for 120 frames (4 s), until instability brings a
		// fall that both sides share.
		Run (120, "A", "L");
		Assert.True (PlayerManager.isGameOver);
		Assert.Equal (0, PlayerManager.playersSpeed);
		Assert.Equal ("tie againButtonOn menuButtonOff", Screen ());
		foreach (var side in new[] { "LeftSki", "RightSki" }) {
			Assert.Null (Ski (side).parent);
			Assert.True (Ski (side).GetComponentInChildren<ParticleSystem> ().isPlaying);
			Assert.False (Ski (side).rigidbody.isKinematic);
			Assert.True (Ski (side).rigidbody.velocity.y >= 5);
		}
	}

	[Fact]
	public void EndScreenChoosesRideAgainOrMenuAndQuits ()
	{
		Begin ("Prototype");
		Run (120, "A", "L");
		Press ("DownArrow");
		Assert.Equal ("tie againButtonOff menuButtonOn", Screen ());
		Press ("DownArrow");
		Press ("UpArrow");
		Press ("Return");
		Assert.Equal (1, Application.loadedLevel);
		Begin ("Prototype");
		Run (120, "A", "L");
		Press ("R");
		Assert.False (PlayerManager.isGameOver);
		Assert.Equal ("", Screen ());
		Press ("Return");
		Assert.Equal (2, Application.loadedLevel);
		Run (120, "A", "L");
		Press ("Escape");
		Assert.True (Application.hasQuit);
	}
}

public class HitTests
{
	/// <summary>
	/// Copies start at z 5 and y -2 at the given x; a small box at x -1 lines up with the left ski,
	/// which stands at x -1.
	/// </summary>
	static void Hit (int obstacle, float x, int times = 1)
	{
		var prefab = GameObject.Find ("Spawner").GetComponent<SmallObjectSpawner> ().obstacles [obstacle];
		for (int i = 0; i < times; i++)
			Object.Instantiate (prefab, new Vector3 (x, -2, 5), Quaternion.identity);
		for (int i = 0; i < 4; i++) // in contact for three frames, hit once
			Application.Frame ();
	}

	[Fact]
	public void ObstaclesHitTheLegsCrashAndShakeTheCamera ()
	{
		Program.Begin (0, "Prototype");
		Application.Frame ();
		AudioSource.played.Clear ();
		Vector3 origin = Camera.main.transform.position;
		Hit (0, -1);
		Assert.Equal (90, PlayerManager.leftHP);
		Assert.Equal (100, PlayerManager.rightHP);
		Assert.Contains (AudioSource.played.Single (), new[] { "Small Crash", "Small Crash 2" });
		Assert.NotEqual (origin, Camera.main.transform.position);
		for (int i = 0; i < 20; i++)
			Application.Frame ();
		Vector3 d = Camera.main.transform.position - origin;
		Assert.True (d.x * d.x + d.y * d.y + d.z * d.z < 0.01f);
		Hit (3, -3);
		// The large copy costs each leg 20: left 90 to 70, right 100 to 80.
		Assert.Equal (70, PlayerManager.leftHP);
		Assert.Equal (80, PlayerManager.rightHP);
		Assert.Contains (AudioSource.played.Last (), new[] { "Large Crash", "Large Crash 2" });
		// Seven small copies at once are seven contacts of 10 each, taking the left leg from 70 to
		// 0, so the right side wins.
		Hit (1, -1, 7);
		Assert.True (PlayerManager.isGameOver);
		Assert.Equal ("rightWins againButtonOn menuButtonOff", string.Join (" ", GUI.drawn));
	}
}
