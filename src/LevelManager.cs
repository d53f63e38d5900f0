/*
 * Holds the rider and exitter objects that a level's scripts share.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public GameObject[] riders;
	public GameObject[] exitters;
}
