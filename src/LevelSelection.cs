/*
 * Shows the level buttons, enabling those up to the saved unlocked count and disabling the rest.
 * It stores the picked level in GameConstants before the gameplay scene is loaded.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

	public AudioSource btnSound;
	public GameObject[] locks;


	void Start () {

		checkLevelsAreLocked();

		Time.timeScale = 1;

		Advertisement.Show();
	}



	public void checkLevelsAreLocked(){

		for (int i = 0; i < locks.Length; i++) {
			Debug.Log ("i: " + i);

			// Lock i belongs to level i+1, so with 3 unlocked, locks 0–2 are hidden. Each lock's
			// parent must carry a Button.
			if (i < PlayerPrefs.GetInt(GameConstants.unlockedLevels ,1)) {
				 locks [i].SetActive (false);
				 locks[i].transform.parent.gameObject.GetComponent<Button>().interactable = true;

			} else {
				
				locks[i].transform.parent.gameObject.GetComponent<Button>().interactable = false;
			}

		}
	}


	public void toGamePlay(){
		btnSound.Play ();
		Application.LoadLevel ("GamePlay");
	}


	public void toVehicleSelection(){
		btnSound.Play ();
		Application.LoadLevel ("VehicleSelection");
	}

	public void toMainMenu(){
		btnSound.Play ();
		Application.LoadLevel ("MainMenu");
	}



	public void selectLevel(int num){
		
		btnSound.Play ();
		GameConstants.activeLevel = num;
	}
}
