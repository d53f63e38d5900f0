/*
 * Acts as a pickup or drop-off stop, chosen by its tag. When the player's car enters, it freezes
 * the car, hides the canvas and fades the camera. It then shows the waiting riders or exitters on
 * the client camera and disables itself. A pickup stop switches on nextObj at once, while a
 * drop-off stop does so only on levels 7, 9 and 10 before their first objective is cleared.
 * RiderNearDoor later hides the same passengers using the same index rules.
 */
using UnityEngine;

public class ObjectivePosition : MonoBehaviour {

	public GamePlayManager gpm;
	public LevelManager lm;
	public GameObject nextObj;

	void Start () {

		// The guide arrow points at whichever stop ran Start most recently.
		gpm.arrow.gameObject.GetComponent<MyLookAt>().target = gameObject.transform;
	}



	public void OnTriggerEnter(Collider other)
	{

		if (gameObject.tag == "Start" && other.gameObject.tag == "Player") {

			gpm.playerCar.GetComponent<Rigidbody> ().isKinematic = true;

			gpm.mainCanvas.SetActive (false);
			gpm.fadeIn (1.5f);
			Invoke ("ClientComesToCar", 1.0f);

		}

		if (gameObject.tag == "End" && other.gameObject.tag == "Player") {

			gpm.playerCar.GetComponent<Rigidbody> ().isKinematic = true;

			gpm.mainCanvas.SetActive (false);
			gpm.fadeIn (1.5f);

			Invoke ("ClientExitsCar", 1.0f);
		}

		
	}

	public void ClientComesToCar(){

		showClients ();

		gpm.mainCam.SetActive (false);
		gpm.clientCam.SetActive (true);

		gameObject.SetActive (false);
		nextObj.SetActive (true);

	}

	public void ClientExitsCar(){

		showExitters ();

		gpm.mainCam.SetActive (false);
		gpm.clientCam.SetActive (true);

		gameObject.SetActive (false);

		Invoke ("checkLevel", 2f);

	}

	public void checkLevel(){
		
		if (GameConstants.activeLevel == 10) {

			if (GameConstants.firstObjectiveCleared) {
				
			} else {

				nextObj.SetActive (true);
			}
		} else if(GameConstants.activeLevel == 9)
		{
			
			if (GameConstants.firstObjectiveCleared) {
				
			} else {
				
				nextObj.SetActive (true);
			}
		}

		else if(GameConstants.activeLevel == 7)
		{
			if (GameConstants.firstObjectiveCleared) {

			} else {
				nextObj.SetActive (true);
			}

		}
		
		
	}

	public void showClients(){

		if(GameConstants.firstObjectiveCleared){
			// After the first objective only the single rider at index riderCount is shown. On
			// level 7 (count 6), riders 0–5 appear the first time and rider 6 the second.
			for (int i = GameConstants.riderCount [GameConstants.activeLevel] ; i < GameConstants.riderCount [GameConstants.activeLevel] + 1 ; i++) {
				lm.riders [i].SetActive (true);
			}
		}

		else{
			for (int i = 0; i <  GameConstants.riderCount [GameConstants.activeLevel] ; i++) {
				lm.riders [i].SetActive (true);
			}
		}


	}

	public void showExitters(){
		if (GameConstants.firstObjectiveCleared) {
			for (int i = GameConstants.exitterCount [GameConstants.activeLevel] ; i < GameConstants.exitterCount [GameConstants.activeLevel] + 1 ; i++) {
				lm.exitters [i].SetActive (true);
			}
		} 
		else {
			for (int i = 0; i < GameConstants.exitterCount [GameConstants.activeLevel] ; i++) {
				lm.exitters [i].SetActive (true);
			}
		}

	}

	public void OnTriggerExit(Collider other)
	{

	}





}
