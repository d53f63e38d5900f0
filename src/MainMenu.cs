/*
 * Drives the main menu: it seeds the unlocked-level count on first run, initializes Unity Ads,
 * quits on Escape, and sends buttons to other scenes or to external store pages.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public AudioSource btnSound;

	void Start () {

		Time.timeScale = 1;
		
		 // Only a first run writes the key, giving 1 unlocked level; saved progress is never reset
		 // here.
		 if(PlayerPrefs.HasKey(GameConstants.unlockedLevels))
		{
		}
		
		else{
			PlayerPrefs.SetInt(GameConstants.unlockedLevels,1);
		}

		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

	}

	void Update(){
		if(Input.GetKeyUp("escape"))
		{
			Application.Quit();
		}
	}

	public void toLevelSelection(){
		btnSound.Play ();
		Application.LoadLevel ("LevelSelection");
	}

	public void toVehicleSelection(){
		btnSound.Play ();
		Application.LoadLevel ("VehicleSelection");
	}

	public void RateUs(){
		btnSound.Play ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.bus.simulator");
	}

	public void MoreApps(){
		btnSound.Play ();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}




}
