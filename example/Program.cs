// The start: does the engine's part for the game's scripts. It builds each scene in code, runs
// frames through the engine stand-in and takes typed commands, printing a status line after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Turns standard input into frames of the game. Start hands Build to the engine as its scene hook
// and loads MainMenu. Each later line goes to Command, which runs frames and answers with a status
// line, until a script quits or input ends. Build fills the static fields that Press, Drive and
// Status read, so those fields describe the most recently built scene of their kind. The loaded
// flag set by Build makes Frames run one extra step after a load, so the new scene's scripts get
// their Start call.
Host.Start ();
Console.WriteLine (Host.Status ());
string line;
// Stops on end of input, where ReadLine gives null, or as soon as a step has set Engine.quit.
while (!Engine.quit && (line = Console.ReadLine ()) != null)
	Console.WriteLine (Host.Command (line));

public static class Host {

	public static GamePlayManager gpm;
	public static LevelSelection levels;
	public static MyLookAt arrow;
	public static DialogScript dialog;
	public static Timer timer;
	static GameObject door;
	static bool loaded;

	/// <summary>Loads MainMenu, as the engine does with the first scene.</summary>
	public static void Start () {
		Engine.quit = false;
		// Must be set before LoadLevel: the load only records a pending name, and the next
		// Engine.Step destroys the old objects and calls this hook to build the new scene.
		Engine.buildScene = Build;
		Application.LoadLevel ("MainMenu");
		Frames (1);
	}

	/// <summary>Runs n frames, and one more after each scene load so its scripts start.</summary>
	static void Frames (int n) {
		// With n = 1, step 0 runs the pending load and Build sets loaded, so the loop runs a
		// second step although 1 < 1 fails; that step clears loaded and the loop ends unless
		// another load happens.
		for (int i = 0; i < n || loaded; i++) {
			// Cleared before each step, so only a load during this step extends the loop.
			loaded = false;
			Engine.Step ();
			if (Engine.quit) return;
		}
	}

	public static string Command (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float seconds = 0;
		if (words.Length == 1 && words [0] == "escape") {
			// Update sees it through Input.GetKeyUp; Step clears it after the Update pass, so it
			// lasts exactly one frame.
			Engine.keyUp = "escape";
			Frames (1);
		} else if (words.Length == 1 && words [0] == "drive" && Application.loadedLevelName == "GamePlay") {
			Drive ();
		} else if (words.Length == 2 && words [0] == "wait" && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			// Counts frames from the unscaled delta: "wait 1.5" gives 1.5 / 0.02 = 75 frames
			// whatever Time.timeScale is, so paused game time does not advance. The invariant
			// culture makes "1.5" parse the same on any locale.
			Frames ((int)Math.Round (seconds / Engine.delta));
		} else if (!Press (words)) {
			return "unknown command: " + line;
		}
		return Status ();
	}

	/// <summary>A button: the public method of an active script in the scene, as a UI button's onClick calls it.</summary>
	static bool Press (string[] words) {
		int number = 0;
		// Accepts a bare name or a name plus one integer; anything else is not a button.
		if (words.Length == 0 || words.Length > 2 || (words.Length == 2 && !int.TryParse (words [1], out number))) return false;
		foreach (MonoBehaviour script in Engine.objects.Where (o => o.activeSelf).SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ()) {
			// DeclaredOnly limits matches to the script class's own public methods, so inherited
			// ones such as Invoke or StartCoroutine cannot be pressed.
			MethodInfo method = script.GetType ().GetMethod (words [0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			// The parameter list must match exactly: no parameters for one word, a single int for
			// two words. Scripts are searched in scene object order, then component order, and the
			// first match wins.
			if (method != null && method.GetParameters ().Select (p => p.ParameterType).SequenceEqual (words.Skip (1).Select (w => typeof (int)))) {
				method.Invoke (script, words.Length == 2 ? new object[] { number } : null);
				// One frame lets the press take effect, including any scene load it requests,
				// before Status reads the scene.
				Frames (1);
				return true;
			}
		}
		return false;
	}

	/// <summary>Drives the bus toward the arrow's target until a stop freezes it, for a minute at most.</summary>
	static void Drive () {
		Transform bus = gpm.playerCar.transform;
		// 3000 frames of 0.02 s make one minute at time scale 1; the drive ends earlier once
		// something sets the bus's Rigidbody kinematic.
		for (int i = 0; i < 3000 && !gpm.playerCar.GetComponent<Rigidbody> ().isKinematic && !Engine.quit; i++) {
			bus.LookAt (arrow.target);
			// 20 units per second of scaled time, which is 0.4 units per frame at scale 1 and none
			// while timeScale is 0.
			bus.position += bus.forward * (20 * Time.deltaTime);
			// Transform.parent carries no position here, so the door and arrow are moved by hand
			// to stay 2 units left of and 3 units above the bus.
			door.transform.position = bus.position + new Vector3 (-2, 0, 0);
			arrow.transform.position = bus.position + new Vector3 (0, 3, 0);
			Frames (1);
		}
	}

	public static string Status () {
		// GetInt gives 0 when the key has never been stored.
		string unlocked = "unlocked " + PlayerPrefs.GetInt (GameConstants.unlockedLevels);
		if (Engine.quit) return "quit";
		if (Application.loadedLevelName == "MainMenu") return "MainMenu | " + unlocked;
		if (Application.loadedLevelName == "LevelSelection") {
			// Level n counts as open when its button is interactable and its lock child is hidden;
			// for example, only locks[0] inactive gives "open 1".
			return "LevelSelection | " + unlocked + " | open " + string.Join (",", Enumerable.Range (1, levels.locks.Length)
				.Where (n => levels.locks [n - 1].transform.parent.gameObject.GetComponent<Button> ().interactable && !levels.locks [n - 1].activeSelf));
		}
		if (Application.loadedLevelName != "GamePlay") return Application.loadedLevelName;
		// Parts that come back empty, such as hidden panels or a dialog with no tween running, are
		// dropped so they leave no extra separators.
		return string.Join (" | ", new[] {
			"GamePlay level " + GameConstants.activeLevel, "time " + timer.text.text,
			On (gpm.mainCanvas, "HUD"), On (gpm.pausePanel, "PAUSED"), On (gpm.levelFailPanel, "LEVEL FAILED"),
			On (gpm.levelCompletePanel, "LEVEL COMPLETE"), On (gpm.siren, "siren"), On (gpm.clientCam, "client camera"),
			gpm.playerCar.GetComponent<Rigidbody> ().isKinematic ? "bus frozen" : "bus free",
			"arrow " + arrow.target.gameObject.name, "texture " + TerrainSurface.GetMainTexture (gpm.playerCar.transform.position),
			dialog.GetComponent<iTween> () != null ? "dialog: " + dialog.dialogText.text : ""
		}.Where (part => part != ""));
	}

	static string On (GameObject panel, string name) {
		return panel.activeSelf ? name : "";
	}

	/// <summary>
	/// Only a positive radius adds a Collider, so objects made without one never take part in
	/// trigger checks. Inactive objects get no Start or Update until activated.
	/// </summary>
	static GameObject Make (string name, float x, float z, string tag = "Untagged", float radius = 0, bool active = true) {
		GameObject go = new GameObject (name);
		go.transform.position = new Vector3 (x, 0, z);
		go.tag = tag;
		if (radius > 0) go.AddComponent<Collider> ().radius = radius;
		go.SetActive (active);
		return go;
	}

	/// <summary>Builds the named scene with the game's scripts on its objects, as the scene file would.</summary>
	static void Build (string scene) {
		// Tells Frames that a load happened, so it runs one more step for the new scripts' Start.
		loaded = true;
		if (scene == "MainMenu") {
			GameObject menu = Make ("MainMenu", 0, 0);
			menu.AddComponent<MainMenu> ().btnSound = menu.AddComponent<AudioSource> ();
			Make ("BgSoundController", 0, 0).AddComponent<BgSoundController> ();
		} else if (scene == "LevelSelection") {
			GameObject menu = Make ("LevelSelection", 0, 0);
			levels = menu.AddComponent<LevelSelection> ();
			levels.btnSound = menu.AddComponent<AudioSource> ();
			// Ten levels; each lock is a child of its button object, which is how Status finds the
			// button's interactable flag.
			levels.locks = new GameObject[10];
			for (int i = 0; i < 10; i++) {
				GameObject button = Make ("Level " + (i + 1), 0, 0);
				button.AddComponent<Button> ();
				levels.locks [i] = Make ("Lock " + (i + 1), 0, 0);
				levels.locks [i].transform.parent = button.transform;
			}
		} else if (scene == "GamePlay") {
			BuildGamePlay ();
		}
	}

	/// <summary>One scene for every level: stops Start1 -> End1 -> Start2 -> End2, the second leg
	/// on the same two stops; riders walk to the bus door, exitters to the RideOff point.</summary>
	static void BuildGamePlay () {
		gpm = Make ("GamePlayManager", 0, 0).AddComponent<GamePlayManager> ();
		LevelManager lm = gpm.lm = Make ("LevelManager", 0, 0).AddComponent<LevelManager> ();
		// Tagged Player with a trigger radius of 2 so stops and the RideOff point can detect it.
		GameObject bus = gpm.playerCar = Make ("Bus", 0, 0, "Player", 2);
		bus.AddComponent<Rigidbody> ();
		SelectVehicle vehicle = bus.AddComponent<SelectVehicle> ();
		vehicle.largeCar = Make ("LargeBus", 0, 0);
		vehicle.smallCar = Make ("SmallBus", 0, 0);
		// Starts 2 units left of the bus; Drive keeps it there.
		door = Make ("Door", -2, 0, "RideOn", 1.5f);
		door.transform.parent = bus.transform;
		GameObject rideOff = Make ("RideOff", 70, 56, "RideOff", 1.5f);
		foreach (GameObject trigger in new[] { door, rideOff }) {
			RiderNearDoor near = trigger.AddComponent<RiderNearDoor> ();
			near.gpm = gpm;
			near.lm = lm;
		}
		gpm.mainCam = Make ("MainCamera", 0, 0);
		gpm.clientCam = Make ("ClientCamera", 0, 0, active: false);
		gpm.arrow = Make ("Arrow", 0, 3);
		arrow = gpm.arrow.AddComponent<MyLookAt> ();
		gpm.mainCanvas = Make ("HUD", 0, 0, active: false);
		timer = Make ("TimerLabel", 0, 0).AddComponent<Timer> ();
		timer.text = timer.gameObject.AddComponent<Text> ();
		gpm.handbrake = Make ("Handbrake", 0, 0);
		gpm.siren = Make ("Siren", 0, 0);
		gpm.siren.AddComponent<SirenScript> ().siren = Enumerable.Range (0, 4).Select (i => Make ("SirenLight " + i, 0, 0)).ToArray ();
		gpm.pausePanel = Make ("PausePanel", 0, 0, active: false);
		gpm.levelFailPanel = Make ("LevelFailPanel", 0, 0, active: false);
		gpm.levelCompletePanel = Make ("LevelCompletePanel", 0, 0, active: false);
		gpm.nextButton = Make ("NextButton", 0, 0);
		gpm.nextButton.transform.parent = gpm.levelCompletePanel.transform;
		dialog = gpm.dialogScript = Make ("DialogPanel", 0, 500).AddComponent<DialogScript> ();
		dialog.gpm = gpm;
		dialog.target = Make ("DialogTarget", 0, 0);
		dialog.backTarget = Make ("DialogBack", 0, 500);
		dialog.dialogText = Make ("DialogText", 0, 0).AddComponent<Text> ();
		dialog.dialogText.text = "Pick up the passengers and drop them at their stop";
		lm.riders = new GameObject[8];
		lm.exitters = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			// Riders wait inactive near the first stop at x = -5, z 56 to 59.5 and walk to the
			// door; exitters wait near x = 62 and walk to RideOff.
			lm.riders [i] = Walker ("Rider " + i, -5, 56 + i * 0.5f, "Client", door);
			lm.exitters [i] = Walker ("Exitter " + i, 62, 52 + i, "Client2", rideOff);
		}
		// Only Start1 starts active; the two legs share positions, (0, 60) for starts and (60, 60)
		// for ends.
		GameObject[] stops = { Make ("Start1", 0, 60, "Start", 3), Make ("End1", 60, 60, "End", 3, false),
			Make ("Start2", 0, 60, "Start", 3, false), Make ("End2", 60, 60, "End", 3, false) };
		for (int i = 0; i < stops.Length; i++) {
			ObjectivePosition objective = stops [i].AddComponent<ObjectivePosition> ();
			objective.gpm = gpm;
			objective.lm = lm;
			// Each stop points to the one after it; End2 gets null.
			objective.nextObj = i + 1 < stops.Length ? stops [i + 1] : null;
		}
		Terrain terrain = Make ("Terrain", -100, -100).AddComponent<Terrain> ();
		terrain.terrainData = new TerrainData { size = new Vector3 (200, 0, 200) };
		// Indexed [z, x, layer]: in every row, columns 0 to 2 are fully layer 0 and column 3 is
		// fully layer 1.
		float[,,] splat = new float[4, 4, 2];
		for (int z = 0; z < 4; z++)
			for (int x = 0; x < 4; x++)
				splat [z, x, x < 3 ? 0 : 1] = 1;
		terrain.terrainData.SetAlphamaps (0, 0, splat);
	}

	static GameObject Walker (string name, float x, float z, string tag, GameObject goal) {
		// Walkers start inactive with a 0.5 trigger radius, so they only move and collide once
		// something activates them.
		GameObject walker = Make (name, x, z, tag, 0.5f, false);
		walker.AddComponent<Animator> ();
		MyWayPoint walk = walker.AddComponent<MyWayPoint> ();
		walk.waypoints = new[] { goal };
		walk.minDistance = 0.5f;
		walk.speed = 3;
		return walker;
	}
}
