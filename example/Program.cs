// The start: does the engine's part. Builds each level's objects in code (textures are blank
// placeholders named after their fields), loads "Splash" and runs frames at a fixed step, with
// the player's input from standard input; prints what a player would see and hear.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Begin (int pads, string level)
	{
		Application.levels = new[] { "Splash", "Menu", "Prototype" };
		Application.build = Build;
		Application.hasQuit = false;
		// A fixed step of 1/30 s, so 30 frames are one second of game time and 150 frames are
		// five.
		Time.deltaTime = 1f / 30;
		Input.joystickNames = Enumerable.Repeat ("pad", pads).ToArray ();
		Input.held.Clear ();
		Input.axes.Clear ();
		Application.LoadLevel (level);
	}

	/// <summary>
	/// A texture here carries only a size and a name, and GUI records the name, so every screen
	/// prints as the names of its textures.
	/// </summary>
	static Texture2D Blank (string name, int width = 1280, int height = 720)
	{
		return new Texture2D (width, height) { name = name };
	}

	public static void Build (string level)
	{
		switch (level) {
		case "Splash":
			var splash = new GameObject ("Splash").AddComponent<SplashScreipts> ();
			splash.TOJam = Blank ("TOJam");
			splash.MELBEZO = Blank ("MELBEZO");
			break;
		case "Menu":
			var menu = new GameObject ("Menu").AddComponent<Menu> ();
			menu.bg = Blank ("bg");
			menu.help = Blank ("help");
			menu.credit = Blank ("credit");
			menu.startButtonOn = Blank ("startButtonOn", 300, 100);
			menu.startButtonOff = Blank ("startButtonOff", 300, 100);
			menu.helpButtonOn = Blank ("helpButtonOn", 300, 100);
			menu.helpButtonOff = Blank ("helpButtonOff", 300, 100);
			menu.creditButtonOn = Blank ("creditButtonOn", 300, 100);
			menu.creditButtonOff = Blank ("creditButtonOff", 300, 100);
			foreach (var sound in new[] { "MenuConfirm", "MenuUp", "MenuDown" })
				new GameObject (sound).AddComponent<AudioSource> ();
			break;
		case "Prototype":
			var player = new GameObject ("Player");
			player.AddComponent<PlayerManager> ();
			var end = player.AddComponent<EndScreen> ();
			end.leftWins = Blank ("leftWins");
			end.rightWins = Blank ("rightWins");
			end.tie = Blank ("tie");
			end.againButtonOn = Blank ("againButtonOn", 300, 100);
			end.againButtonOff = Blank ("againButtonOff", 300, 100);
			end.menuButtonOn = Blank ("menuButtonOn", 300, 100);
			end.menuButtonOff = Blank ("menuButtonOff", 300, 100);
			foreach (var side in new[] { "LeftSki", "RightSki" }) {
				var ski = new GameObject (side);
				ski.transform.parent = player.transform;
				ski.transform.position = new Vector3 (side == "LeftSki" ? -1 : 1, 0, 0);
				var body = ski.AddComponent<Rigidbody> ();
				body.isKinematic = true;
				body.useGravity = false;
				ski.AddComponent<ParticleSystem> ();
				ski.AddComponent<Collider> ().size = new Vector3 (1, 2, 4);
				ski.AddComponent<SkiScript> ();
			}
			new GameObject ("Direct Emitter").AddComponent<ParticleSystem> ();
			var camera = new GameObject ("Main Camera");
			camera.transform.position = new Vector3 (0, 5, -10);
			camera.AddComponent<Camera> ();
			camera.AddComponent<ShakeCam> ();
			var ground = new GameObject ("Ground");
			ground.AddComponent<Renderer> ().material = new Material ();
			ground.AddComponent<ScrollTexture> ();
			var spawner = new GameObject ("Spawner").AddComponent<SmallObjectSpawner> ();
			spawner.obstacles = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				spawner.obstacles [i] = new GameObject ("Obstacle " + i);
				Application.objects.Remove (spawner.obstacles [i]); // a prefab: kept out of the level
				// Copies made by Instantiate join the object list and carry these components; the
				// prefab itself never runs Start or Update or collides.
				spawner.obstacles [i].AddComponent<MoveScript> ();
				spawner.obstacles [i].AddComponent<Collider> ().size = new Vector3 (2, 6, 2);
			}
			// Obstacle 3 is the large one: its box is size times scale, 1,2,1 × 6 = 6,12,6, and
			// the Large tag makes a ski report a large collision.
			spawner.obstacles [3].transform.localScale = new Vector3 (6, 6, 6);
			spawner.obstacles [3].GetComponent<Collider> ().size = new Vector3 (1, 2, 1);
			spawner.obstacles [3].tag = "Large";
			foreach (var sound in new[] { "Small Crash", "Small Crash 2", "Large Crash", "Large Crash 2" })
				new GameObject (sound).AddComponent<AudioSource> ();
			break;
		}
	}

	// Input, one line a step: "FRAMES: token, token, ..." holds those for FRAMES frames;
	// "name=value" sets an axis, any other token holds a key (KeyCode name) or a virtual button.
	public static void Main (string[] args)
	{
		Begin (args.Length > 1 && args [0] == "--pads" ? int.Parse (args [1]) : 0, "Splash");
		// Set after Begin because Begin puts the plain Build in place; the wrapper prints each
		// level's name as it is built.
		Application.build = level => {
			Console.WriteLine ("level " + level);
			Build (level);
		};
		// screen and log hold what was printed last, so a screen or log line repeated over frames
		// prints once until something else comes between.
		string line, screen = "", log = null;
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null) {
			// "30: A, J" splits into "30" and " A, J"; each line needs a colon, as the tokens are
			// read from the second part.
			var step = line.Split (':', 2);
			// Keys are held only for this line's frames; a key counts as pressed on the first of
			// them alone, and not at all if the line before also held it, since Input compares
			// with the frame before.
			Input.held.Clear ();
			Input.axes.Clear ();
			foreach (var token in step [1].Split (',').Select (t => t.Trim ()).Where (t => t != "")) {
				var axis = token.Split ('=');
				if (axis.Length == 2)
					Input.axes [axis [0]] = float.Parse (axis [1], CultureInfo.InvariantCulture);
				else
					Input.held.Add (token);
			}
			for (int i = int.Parse (step [0]); i > 0 && !Application.hasQuit; i--) {
				Application.Frame ();
				var drawn = string.Join (" ", GUI.drawn);
				if (drawn != screen)
					Console.WriteLine ("screen " + (screen = drawn));
				// Frame never empties the played list, so it is cleared below after each frame's
				// sounds are printed.
				foreach (var sound in AudioSource.played)
					Console.WriteLine ("sound " + sound);
				foreach (var said in Debug.lines.Where (l => l != log))
					Console.WriteLine ("log " + (log = said));
				if (Debug.lines.Count == 0)
					log = null;
				AudioSource.played.Clear ();
				Debug.lines.Clear ();
			}
			// Once per input line, after its frames, and only while Prototype is loaded; the
			// obstacle count leaves out the prefabs, which are not in the object list.
			if (Application.levels [Application.loadedLevel] == "Prototype")
				Console.WriteLine ("ride speed {0:0.00} direction {1:0.00} instability {2} HP {3}/{4} distance {5} obstacles {6}",
					PlayerManager.playersSpeed, PlayerManager.playersDirection, PlayerManager.playersInstability,
					PlayerManager.leftHP, PlayerManager.rightHP, PlayerManager.playerDistance,
					Application.objects.Count (o => o.GetComponent<MoveScript> () != null));
		}
		if (Application.hasQuit)
			Console.WriteLine ("quit");
	}
}
