/*
 * Flashes four siren lights in a repeating pattern. Each step sets which lights are on and
 * schedules the next step 0.1 seconds later, so a full cycle takes 0.4 seconds.
 */
using UnityEngine;

public class SirenScript : MonoBehaviour {

	public GameObject[] siren;

	void Start () {
	
		first ();
	}


	public void first(){
		// The siren array needs at least four elements.
		siren [0].SetActive (true);
		siren [1].SetActive (false);
		siren [2].SetActive (false);
		siren [3].SetActive (false);
		Invoke ("second", 0.1f);
	}

	public void second(){
		siren [0].SetActive (true);
		siren [1].SetActive (true);
		siren [2].SetActive (false);
		siren [3].SetActive (false);
		Invoke ("third", 0.1f);
	}

	public void third(){
		siren [0].SetActive (false);
		siren [1].SetActive (false);
		siren [2].SetActive (true);
		siren [3].SetActive (false);
		Invoke ("fourth", 0.1f);
	}

	public void fourth(){
		siren [0].SetActive (false);
		siren [1].SetActive (false);
		siren [2].SetActive (true);
		siren [3].SetActive (true);
		Invoke ("first", 0.1f);
	}


}
