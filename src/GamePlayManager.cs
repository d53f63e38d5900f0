/*
 * Runs the gameplay scene. On start it resets the shared level flags, then watches
 * GameConstants.isLevelFail each frame so it can show the fail panel once. It also handles the
 * pause, restart, menu and next-level buttons. The stop scripts reach its cameras, canvas and car
 * through public fields and call fadeIn and LevelComplete. Pause, fail and completion set
 * Time.timeScale to 0, so resuming and each scene change set it back to 1.
 */
using UnityEngine;

public class GamePlayManager : MonoBehaviour {

	public GameObject playerCar;
	public GameObject mainCam;
	public GameObject clientCam;
	public GameObject arrow;
	public GameObject mainCanvas;
	public GameObject handbrake;
	public GameObject siren;
	public GameObject pausePanel;
	public GameObject levelFailPanel;
	public GameObject levelCompletePanel;
	public GameObject nextButton;
	public LevelManager lm;
	public DialogScript dialogScript;

	private bool sirenCheck;
	private bool oneTimeCheck;



	void Start () {

		GameConstants.isLevelComplete = false;
		GameConstants.isLevelFail = false;

		Time.timeScale = 1;

		GameConstants.firstObjectiveCleared = false;
		GameConstants.secondObjectiveCleared = false;
			

		// sirenCheck starts false, so this first call turns the siren off and makes the next call
		// turn it on.
		toggleSiren ();
	}
	
	// Update is called once per frame
	void Update () {

		Debug.Log ("activeLevel: " + GameConstants.activeLevel);
	
		handbrake.SetActive (false);
	
		// oneTimeCheck keeps GameOver from running again every frame after the Timer raises the
		// flag.
		if (GameConstants.isLevelFail && !oneTimeCheck) {
			GameOver ();
			oneTimeCheck = true;
		}

		if(Input.GetKeyUp("escape"))
		{
			pauseGame ();	
		}
	}


	public void toggleSiren(){

		if(sirenCheck){
			siren.SetActive (true);
			sirenCheck = false;
		}
		else{
			siren.SetActive (false);
			sirenCheck = true;
		}

	}


	public void pauseGame(){

		Time.timeScale = 0;
		pausePanel.SetActive (true);

	}

	public void resumeGame(){
		
		Time.timeScale = 1f;
		pausePanel.SetActive (false);
		
	}

	public void toMainMenu(){
		AdsHandler.Instance.ShowAdmobInterstitial();
		AdsHandler.Instance.InitializeAdmobInterstitial();
		Time.timeScale = 1;
		Application.LoadLevel ("MainMenu");

	}


	public void restartGame(){

		Time.timeScale = 1f;
		AdsHandler.Instance.ShowAdmobInterstitial();

		Application.LoadLevel ("GamePlay");
		
	}

	public void nextLevel(){

		Time.timeScale = 1f;

		// A missing key reads as 0. Beating the highest unlocked level raises the saved value:
		// finishing level 3 with 3 stored saves 4, while replaying level 2 just moves on to 3.
		if(GameConstants.activeLevel >= PlayerPrefs.GetInt(GameConstants.unlockedLevels, 0)){

			GameConstants.activeLevel ++;
			PlayerPrefs.SetInt(GameConstants.unlockedLevels ,GameConstants.activeLevel);
			PlayerPrefs.Save();
			Application.LoadLevel ("GamePlay");
		}else{
			GameConstants.activeLevel ++;
			Application.LoadLevel ("GamePlay");
		}
		
	}

	public void GameOver(){
		Time.timeScale = 0;
		AdsHandler.Instance.ShowChartboost();
		levelFailPanel.SetActive (true);
		Debug.Log ("Game Over");	
	}

	public void LevelComplete(){
		Time.timeScale = 0;
		AdsHandler.Instance.ShowChartboost();
		levelCompletePanel.SetActive (true);
		Debug.Log ("Level Complete");

	}

	/////FADE IN FADE OUT///////
	
	public void fadeIn(float time){
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 1f, "time", time));
		// fadeOut runs 2 seconds later to bring the view back.
		Invoke ("fadeOut", 2f);
	}
	
	public void fadeOut(){
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 0f, "time", 1.5));
	}


}
