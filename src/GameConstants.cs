/*
 * Holds static state shared by scripts across scenes: the chosen level and vehicle, per-level
 * passenger counts, the PlayerPrefs key for unlock progress, and the level result flags.
 */
using UnityEngine;

public static class GameConstants
{

	public static int activeLevel = 1;
	public static int parkingCount = 0;
	public static int activeCar = 1;

	/// <summary>
	/// Indexed directly by activeLevel, so level 1 reads element 1 (5), not element 0.
	/// </summary>
	public static int[] riderCount = {4, 5, 3, 4, 5, 3, 4, 6, 5, 7,1,4,5,5};
	public static int[] exitterCount = {4, 5, 3, 4, 5, 3, 4, 6, 5, 7,1,4,5,5};

	public static string unlockedLevels = "unlockedLevels";
	public static bool isLevelComplete = false;
	public static bool isLevelFail = false;
	public static bool firstObjectiveCleared = false;
	public static bool secondObjectiveCleared = false;

}
