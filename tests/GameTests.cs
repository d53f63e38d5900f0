// A test of each thing the game does, then the rules they rest on. Each runs the game's scripts
// through the example's scenes and commands, starting from the main menu with nothing stored.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {

	/// <summary>
	/// Captures everything written to standard error so Logged can count lines. xUnit builds a new
	/// instance for each test, so each test starts with an empty log.
	/// </summary>
	readonly StringWriter log = new StringWriter ();

	/// <summary>
	/// The order matters here. Standard error is redirected before Host.Start, so lines logged
	/// during start-up land in log, including the ads initialize line checked in the first test.
	/// Stored prefs are wiped and the vehicle is set to 1 so every test begins as a first launch
	/// with the large bus.
	/// </summary>
	public GameTests () {
		Console.SetError (log);
		PlayerPrefs.DeleteAll ();
		GameConstants.activeCar = 1;
		Host.Start ();
	}

	/// <summary>
	/// Sends the commands in order and returns only the last command's status, or null when no
	/// commands are given. Assertions match substrings of that pipe-separated status, such as "|
	/// time 1:59 |".
	/// </summary>
	static string Run (params string[] commands) {
		string status = null;
		foreach (string command in commands) status = Host.Command (command);
		return status;
	}

	/// <summary>
	/// First throws when no object has the name, so a missing object fails the test at lookup. If
	/// names are duplicated, the earliest object in Engine.objects wins.
	/// </summary>
	static GameObject Find (string name) {
		return Engine.objects.First (o => o.name == name);
	}

	/// <summary>
	/// Follows the player's path: open level selection, choose the level, enter gameplay. The
	/// returned status is the one from the gameplay load.
	/// </summary>
	static string Play (int level) {
		return Run ("toLevelSelection", "selectLevel " + level, "toGamePlay");
	}

	/// <summary>
	/// Takes a snapshot of activeSelf in array order so it can be compared element by element with
	/// Only.
	/// </summary>
	static bool[] Shown (GameObject[] objects) {
		return objects.Select (o => o.activeSelf).ToArray ();
	}

	/// <summary>
	/// Builds the expected pattern for eight objects, where index i is true only if it is listed.
	/// Only (0, 2) gives true, false, true, then five false, and Only () gives all false.
	/// </summary>
	static bool[] Only (params int[] shown) {
		return Enumerable.Range (0, 8).Select (shown.Contains).ToArray ();
	}

	/// <summary>
	/// Counts whole lines equal to the text. Escaping makes dots and question marks match
	/// literally, and Multiline anchors ^ and $ at each line, so a longer line that merely contains
	/// the text is not counted.
	/// </summary>
	int Logged (string line) {
		return Regex.Matches (log.ToString (), "^" + Regex.Escape (line) + "$", RegexOptions.Multiline).Count;
	}

	[Fact]
	public void FirstLaunchStoresOneAndKeepsAStoredCount () {
		// Wiped prefs must end up with one unlocked level after start-up. Storing 4 and reloading
		// the main menu then checks that the stored count is kept rather than overwritten.
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (1, Logged ("Advertisement.Initialize YOUR_UNITY_ADS_GAME_ID"));
		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 4);
		Assert.Equal ("MainMenu | unlocked 4", Run ("toLevelSelection", "toMainMenu"));
	}

	[Fact]
	public void MainMenuButtonsLoadTheirScenesAndEscapeQuits () {
		// The sound source is fetched before leaving the menu, so it still refers to the main
		// menu's object after the scene load.
		AudioSource sound = Find ("MainMenu").GetComponent<AudioSource> ();
		Assert.StartsWith ("LevelSelection", Run ("toLevelSelection"));
		Assert.True (sound.isPlaying);
		Assert.Equal ("VehicleSelection", Run ("toMainMenu", "toVehicleSelection"));
		// Restarts the host so that escape arrives at a fresh main menu, where it yields "quit".
		Host.Start ();
		Assert.Equal ("quit", Run ("escape"));
	}

	[Fact]
	public void RateUsAndMoreAppsOpenTheStore () {
		// Both buttons are pressed in one run, and each store line must appear exactly once.
		Run ("RateUs", "MoreApps");
		Assert.Equal (1, Logged ("OpenURL https://play.google.com/store/apps/details?id=com.example.bus.simulator"));
		Assert.Equal (1, Logged ("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio"));
	}

	[Fact]
	public void LevelSelectionOpensTheStoredCountOfLevels () {
		// With three levels stored, buttons 1 to 3 open, while level 4 stays non-interactable with
		// its lock shown. Entering the scene also logs one ad show.
		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 3);
		Assert.Equal ("LevelSelection | unlocked 3 | open 1,2,3", Run ("toLevelSelection"));
		Assert.False (Find ("Level 4").GetComponent<Button> ().interactable);
		Assert.True (Find ("Lock 4").activeSelf);
		Assert.Equal (1, Logged ("Advertisement.Show"));
	}

	[Fact]
	public void ChosenLevelIsPlayedAndLevelSelectionButtonsLoadTheirScenes () {
		Assert.StartsWith ("MainMenu", Run ("toLevelSelection", "toMainMenu"));
		Assert.StartsWith ("GamePlay level 3 |", Play (3));
		Host.Start ();
		Assert.Equal ("VehicleSelection", Run ("toLevelSelection", "toVehicleSelection"));
	}

	[Fact]
	public void LevelStartClearsTheFlagsAndHidesTheSiren () {
		// The flags are set true, and the time scale is slowed between selecting and loading. That
		// way the assertions prove the gameplay load itself clears the flags and restores normal
		// speed.
		GameConstants.isLevelComplete = GameConstants.isLevelFail = GameConstants.firstObjectiveCleared = GameConstants.secondObjectiveCleared = true;
		Run ("toLevelSelection", "selectLevel 1");
		Time.timeScale = 0.5f;
		Run ("toGamePlay");
		Assert.False (GameConstants.isLevelComplete || GameConstants.isLevelFail || GameConstants.firstObjectiveCleared || GameConstants.secondObjectiveCleared);
		Assert.Equal (1, Time.timeScale);
		Assert.False (Host.gpm.siren.activeSelf);
	}

	[Fact]
	public void BriefingSlidesInAndOutThenShowsTheHud () {
		// After 4.5 s the briefing sits within 1 unit of its target. At 8.4 s the HUD canvas is
		// still hidden. By 8.6 s the panel is within 0.01 of backTarget and the canvas is shown
		// again.
		Assert.Contains ("dialog: Pick Up Passengers Near North Beach Stop and Drop Them To Intercontinental Hotel Stop", Play (2));
		Run ("wait 4.5");
		Assert.True (Vector3.Distance (Host.dialog.transform.position, Host.dialog.target.transform.position) < 1);
		Run ("wait 3.9");
		Assert.False (Host.gpm.mainCanvas.activeSelf);
		Run ("wait 0.2");
		Assert.True (Vector3.Distance (Host.dialog.transform.position, Host.dialog.backTarget.transform.position) < 0.01f);
		Assert.True (Host.gpm.mainCanvas.activeSelf);
	}

	[Fact]
	public void TimerCountsDownAndFailsTheLevelOnceAtOneSecondLeft () {
		// Level 1 starts at two minutes and shows 1:59 once counting begins. At 118.9 s there is
		// no failure yet; the extra 0.1 s reaches 0:01 and fails the level. The further 5 s wait
		// checks that Game Over and the ad call are each logged only once.
		Assert.Contains ("| time 1:59 |", Play (1));
		Assert.DoesNotContain ("LEVEL FAILED", Run ("wait 118.9"));
		Assert.Contains ("time 0:01 | HUD | LEVEL FAILED", Run ("wait 0.1", "wait 5"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, Logged ("Game Over"));
		Assert.Equal (1, Logged ("AdsHandler.ShowChartboost"));
	}

	/// <summary>
	/// Each row pairs a level with its starting seconds. The range allows up to 0.1 s of countdown
	/// before the check.
	/// </summary>
	[Theory]
	[InlineData (3, 145)]
	[InlineData (5, 165)]
	[InlineData (7, 240)]
	[InlineData (8, 200)]
	[InlineData (10, 300)]
	public void TimerStartsFromTheLevelsTime (int level, float seconds) {
		Play (level);
		Assert.InRange (Host.timer.timeLeft, seconds - 0.1f, seconds);
	}

	[Fact]
	public void LevelWithNoCaseKeepsTheTextAndGetsThreeHundredSeconds () {
		// Level 11 must keep the default briefing text and get a 300 second timer.
		Assert.Contains ("dialog: Pick up the passengers and drop them at their stop", Play (11));
		Assert.InRange (Host.timer.timeLeft, 299.9f, 300);
	}

	[Fact]
	public void EscapePausesAndResumeGameGoesOn () {
		Play (1);
		// Escape during gameplay pauses instead of quitting and sets the time scale to 0. Resuming
		// sets it back to 1.
		Assert.Contains ("| PAUSED |", Run ("escape"));
		Assert.Equal (0, Time.timeScale);
		Assert.DoesNotContain ("PAUSED", Run ("resumeGame"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void SirenTogglesAndFlashesItsLightsInTurn () {
		Play (1);
		Run ("toggleSiren");
		Assert.True (Host.gpm.siren.activeSelf);
		GameObject[] lights = Host.gpm.siren.GetComponent<SirenScript> ().siren;
		string pattern = string.Concat (lights.Select (l => l.activeSelf ? 1 : 0));
		var seen = new System.Collections.Generic.List<string> { pattern };
		for (int frame = 0; frame < 22; frame++) {
			pattern = string.Concat (lights.Select (l => l.activeSelf ? 1 : 0));
			if (pattern != seen.Last ()) seen.Add (pattern);
			Run ("wait 0.02");
		}
		Assert.Equal (new[] { "1000", "1100", "0010", "0011", "1000" }, seen);
		Run ("toggleSiren");
		Assert.False (Host.gpm.siren.activeSelf);
	}

	[Fact]
	public void VehicleChoiceShowsOneBus () {
		Play (1);
		Assert.True (Find ("LargeBus").activeSelf);
		Assert.False (Find ("SmallBus").activeSelf);
		// The new vehicle choice is checked only after restartGame reloads the level.
		GameConstants.activeCar = 2;
		Run ("restartGame");
		Assert.False (Find ("LargeBus").activeSelf);
		Assert.True (Find ("SmallBus").activeSelf);
	}

	[Fact]
	public void ArrowPointsAtTheActiveStopAndTurnsWithTheBus () {
		// The arrow first aims at Start1, facing +z. After the pick-up it aims at End1, facing +x.
		Assert.Contains ("| arrow Start1 |", Play (1));
		Assert.True (Host.arrow.transform.forward.z > 0.99f);
		Assert.Contains ("| arrow End1 |", Run ("drive", "wait 6"));
		Assert.True (Host.arrow.transform.forward.x > 0.99f);
	}

	[Fact]
	public void PickUpBoardsTheRidersThenFreesTheBus () {
		Play (1);
		// Reaching the stop freezes the bus and hides the HUD. After 1.1 s riders 0 to 4 and the
		// client camera appear, and the stops swap. After 5.6 s everything is reversed and the bus
		// is free.
		Assert.Contains ("bus frozen", Run ("drive"));
		Assert.False (Host.gpm.mainCanvas.activeSelf);
		Run ("wait 1.1");
		Assert.Equal (Only (0, 1, 2, 3, 4), Shown (Host.gpm.lm.riders));
		Assert.True (Host.gpm.clientCam.activeSelf);
		Assert.False (Find ("Start1").activeSelf);
		Assert.True (Find ("End1").activeSelf);
		// The rider is held across the wait so the same object is checked once it has stopped
		// walking.
		GameObject rider = Host.gpm.lm.riders [0];
		Run ("wait 2");
		Assert.False (rider.GetComponent<MyWayPoint> ().go);
		Assert.True (rider.GetComponent<Animator> ().GetBool ("startIdle"));
		Assert.Contains ("| HUD | bus free |", Run ("wait 2.5"));
		Assert.Equal (Only (), Shown (Host.gpm.lm.riders));
		Assert.True (Host.gpm.mainCam.activeSelf);
		Assert.False (Host.gpm.clientCam.activeSelf);
	}

	[Fact]
	public void DropOffLetsTheExittersOffAndCompletesTheLevelOnce () {
		Play (1);
		// Drives to the pick-up, waits 6 s to cover boarding, then drives to the drop-off.
		Run ("drive", "wait 6");
		Assert.Contains ("bus frozen", Run ("drive"));
		Run ("wait 1.1");
		Assert.Equal (Only (0, 1, 2, 3, 4), Shown (Host.gpm.lm.exitters));
		// The wait runs well past completion, so the single Level Complete line shows the level is
		// completed only once.
		Assert.Contains ("| HUD | LEVEL COMPLETE | bus free |", Run ("wait 8"));
		Assert.Equal (Only (), Shown (Host.gpm.lm.exitters));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, Logged ("Level Complete"));
	}

	[Theory]
	[InlineData (7, "Pick Passengers from Shopping Mall Stop & drop Them at Hospital Stop")]
	[InlineData (9, "Pick Passengers from Park Stop & drop Them to Star Hotel Stop")]
	[InlineData (10, "Pick Passengers from College Stop & drop Them to Museum Stop")]
	public void TwoLegLevelShowsTheSecondInstructionAndOneMorePassenger (int level, string secondLeg) {
		// count indexes the one extra rider used on the second leg, so Only (count) expects just
		// that rider or exitter to show. If count were 5, only index 5 would be shown.
		int count = GameConstants.riderCount [level];
		Assert.EndsWith (", then " + secondLeg, Play (level));
		Run ("drive", "wait 6", "drive");
		// After the first drop-off, the arrow moves to Start2, terrain texture 1 is reported and
		// the dialog gives the second instruction.
		Assert.Contains ("| arrow Start2 | texture 1 | dialog: Now " + secondLeg + ".", Run ("wait 9"));
		Run ("drive", "wait 1.1");
		Assert.Equal (Only (count), Shown (Host.gpm.lm.riders));
		Run ("wait 5", "drive", "wait 1.1");
		Assert.Equal (Only (count), Shown (Host.gpm.lm.exitters));
		Assert.Contains ("| LEVEL COMPLETE |", Run ("wait 8"));
		Assert.Equal (Only (), Shown (Host.gpm.lm.exitters));
		Assert.Equal (1, Logged ("Level Complete"));
	}

	[Fact]
	public void NextLevelRaisesTheStoredCountRestartAndMenuShowAds () {
		Play (1);
		// nextLevel raises the stored count from 1 to 2 and resets the time scale. Two
		// interstitial lines are expected across the three actions.
		Assert.StartsWith ("GamePlay level 2 |", Run ("pauseGame", "nextLevel"));
		Assert.Equal (2, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
		Assert.Equal (1, Time.timeScale);
		Assert.StartsWith ("GamePlay level 2 |", Run ("pauseGame", "restartGame"));
		Assert.Equal (1, Time.timeScale);
		Assert.StartsWith ("MainMenu", Run ("pauseGame", "toMainMenu"));
		Assert.Equal (2, Logged ("AdsHandler.ShowAdmobInterstitial"));
	}

	[Fact]
	public void NextLevelOnAReplayKeepsTheStoredCount () {
		// Replaying level 2 with 5 stored still loads level 3, but the stored count is neither
		// lowered nor overwritten.
		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 5);
		Play (2);
		Assert.StartsWith ("GamePlay level 3 |", Run ("nextLevel"));
		Assert.Equal (5, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
	}

	[Fact]
	public void WalkerFollowsItsWaypointsAndWrapsToTheFirst () {
		Play (1);
		// Exitter 7 is reused as a walker with two waypoints 3 units apart. At 0.5 s it is about
		// halfway and heading for index 1. By 1 s num has wrapped to 0 while x is still below 3.
		// Setting go to false then freezes its position.
		GameObject walker = Host.gpm.lm.exitters [7];
		MyWayPoint walk = walker.GetComponent<MyWayPoint> ();
		walk.waypoints = new[] { new GameObject ("A"), new GameObject ("B") };
		walk.waypoints [1].transform.position = new Vector3 (3, 0, 0);
		walker.transform.position = new Vector3 (0, 0, 0);
		walker.SetActive (true);
		Run ("wait 0.5");
		Assert.Equal (1, walk.num);
		Assert.InRange (walker.transform.position.x, 1.4f, 1.5f);
		Run ("wait 0.5");
		Assert.Equal (0, walk.num);
		Assert.InRange (walker.transform.position.x, 1.9f, 2.5f);
		walk.go = false;
		Vector3 stopped = walker.transform.position;
		Run ("wait 0.5");
		Assert.Equal (stopped, walker.transform.position);
	}

	[Fact]
	public void RandomWalkerPicksAValidWaypoint () {
		Play (1);
		GameObject walker = Host.gpm.lm.exitters [7];
		MyWayPoint walk = walker.GetComponent<MyWayPoint> ();
		// Every waypoint is the walker itself, so targets are reached at once and random picks
		// follow quickly. Each pick across 50 frames must stay within 0 to 2.
		walk.waypoints = new[] { walker, walker, walker };
		walk.rand = true;
		walker.SetActive (true);
		for (int frame = 0; frame < 50; frame++) {
			Run ("wait 0.02");
			Assert.InRange (walk.num, 0, 2);
		}
	}

	[Fact]
	public void BackgroundMusicSurvivesLoadsAndASecondCopyDestroysItself () {
		// The instance from the first menu must survive the loads. The copy in the reloaded menu
		// must destroy itself, leaving one BgSoundController object.
		BgSoundController first = BgSoundController.Instance;
		Run ("toLevelSelection");
		Assert.Contains (first.gameObject, Engine.objects);
		Run ("toMainMenu");
		Assert.Single (Engine.objects, o => o.name == "BgSoundController");
		Assert.Same (first, BgSoundController.Instance);
	}

	[Fact]
	public void TerrainSurfaceGivesTheMixAndTheHeaviestTexture () {
		// At (60, 0, 60) the weights are 0 and 1, so the main texture is 1. Zeroing both weights
		// at alphamap cell (3, 3) makes the result 0.
		Assert.Contains ("| texture 0 |", Play (1));
		Assert.Equal (new[] { 0f, 1f }, TerrainSurface.GetTextureMix (new Vector3 (60, 0, 60)));
		Assert.Equal (1, TerrainSurface.GetMainTexture (new Vector3 (60, 0, 60)));
		Terrain.activeTerrain.terrainData.SetAlphamaps (3, 3, new float[1, 1, 2]);
		Assert.Equal (0, TerrainSurface.GetMainTexture (new Vector3 (60, 0, 60)));
	}

	[Fact]
	public void FadeInGoesToBlackThenBackToClear () {
		Play (1);
		// fadeIn(1) is about halfway at 0.5 s, fully dark by 1.9 s and clear again by 3.6 s.
		Host.gpm.fadeIn (1);
		Run ("wait 0.5");
		Assert.InRange (iTween.cameraFade, 0.4f, 0.6f);
		Run ("wait 1.4");
		Assert.Equal (1, iTween.cameraFade);
		Run ("wait 1.7");
		Assert.Equal (0, iTween.cameraFade);
	}
}
