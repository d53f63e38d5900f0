/*
 * Sits at the vehicle door and ends each boarding or exiting cutscene. When a walking passenger
 * with the matching tag reaches it, the passenger stops and idles and the camera fades. Two
 * seconds later control returns to the main camera and the car. Passengers are hidden with the
 * same index rules ObjectivePosition used to show them. After an exit it decides whether the level
 * is complete or a second objective begins, and oneTimeCheck and ridersCheck keep several arriving
 * passengers from repeating that work.
 */
using UnityEngine;

public class RiderNearDoor : MonoBehaviour {

	public GamePlayManager gpm;
	public LevelManager lm;

	private bool oneTimeCheck;
	private bool ridersCheck;



	void Start () {
	
	}




	public void OnTriggerEnter(Collider other)
	{
		
		if (gameObject.tag == "RideOn" && other.gameObject.tag == "Client") {
			
			// Clearing go halts the MyWayPoint walk, so the passenger stays at the door.
			other.gameObject.GetComponent<MyWayPoint> ().go = false;
			other.gameObject.GetComponent<Animator> ().SetBool ("startIdle", true);

			gpm.fadeIn(2f);
			Invoke("returnToMainCam",2f);

		}

		if (gameObject.tag == "RideOff" && other.gameObject.tag == "Client2") {
			
			other.gameObject.GetComponent<MyWayPoint> ().go = false;
			other.gameObject.GetComponent<Animator> ().SetBool ("startIdle", true);

			gpm.fadeIn(2f);
			Invoke("returnToMainCam2",2f);


		}
		
		
	}

	public void returnToMainCam(){
		gpm.clientCam.SetActive (false);
		gpm.mainCam.SetActive (true);
		gpm.mainCanvas.SetActive (true);
		hideRiders ();
		gpm.playerCar.GetComponent<Rigidbody> ().isKinematic = false;
	}

		
	public void returnToMainCam2(){
		gpm.clientCam.SetActive (false);
		gpm.mainCam.SetActive (true);
		gpm.mainCanvas.SetActive (true);

		// Each arriving Client2 passenger schedules this call, so ridersCheck lets only the first
		// one hide the exitters and schedule the completion check.
		if (ridersCheck == false) {
			hideExitters ();
			ridersCheck = true;
		}

		gpm.playerCar.GetComponent<Rigidbody> ().isKinematic = false;
	}

	public void hideRiders(){
		
		if(GameConstants.firstObjectiveCleared){
			for (int i = GameConstants.riderCount [GameConstants.activeLevel] ; i < GameConstants.riderCount [GameConstants.activeLevel] + 1 ; i++) {
				lm.riders [i].SetActive (false);
			}
		}
			
		else{
			for (int i = 0; i <  GameConstants.riderCount [GameConstants.activeLevel] ; i++) {
				lm.riders [i].SetActive (false);
			}
		}


	}
	
	public void hideExitters(){
		Debug.Log ("hideExitter: ");
		if (GameConstants.firstObjectiveCleared) {
			Debug.Log ("hideExitter: true" + GameConstants.exitterCount [GameConstants.activeLevel]);
			for (int i = GameConstants.exitterCount [GameConstants.activeLevel] ; i < GameConstants.exitterCount [GameConstants.activeLevel] + 1 ; i++) {
				lm.exitters [i].SetActive (false);
			}
		} 
		else {
			Debug.Log ("hideExitter: false" + GameConstants.exitterCount [GameConstants.activeLevel]);
			for (int i = 0; i < GameConstants.exitterCount [GameConstants.activeLevel] ; i++) {
				lm.exitters [i].SetActive (false);
			}
		}

		Invoke ("showLevelComplete", 1f);
	}

	public void showLevelComplete(){
		
		
		// Levels 7, 9 and 10 have two objectives. The first pass shows new dialog, marks the first
		// objective cleared and resets ridersCheck so the second drop-off is handled; the second
		// pass completes the level.
		if (GameConstants.activeLevel == 10) {
			if (GameConstants.firstObjectiveCleared) {
				if (!oneTimeCheck) {
					gpm.LevelComplete ();
					oneTimeCheck = true;
				}
			} else {
				gpm.dialogScript.dialogText.text = "Now Pick Passengers from College Stop & drop Them to Museum Stop.";
				gpm.dialogScript.MoveToCenter ();
				GameConstants.firstObjectiveCleared = true;
				ridersCheck = false;
			}

		} else if(GameConstants.activeLevel == 9)
		{
			if (GameConstants.firstObjectiveCleared) {
				if (!oneTimeCheck) {
					gpm.LevelComplete ();
					oneTimeCheck = true;
				}
			} else {
				gpm.dialogScript.dialogText.text = "Now Pick Passengers from Park Stop & drop Them to Star Hotel Stop.";
				gpm.dialogScript.MoveToCenter ();
				GameConstants.firstObjectiveCleared = true;
				ridersCheck = false;
			}
			
		}
		
		else if(GameConstants.activeLevel == 7)
		{
			if (GameConstants.firstObjectiveCleared) {
				if (!oneTimeCheck) {
					gpm.LevelComplete ();
					oneTimeCheck = true;
				}
			} else {
				
				gpm.dialogScript.dialogText.text = "Now Pick Passengers from Shopping Mall Stop & drop Them at Hospital Stop.";
				gpm.dialogScript.MoveToCenter ();
				GameConstants.firstObjectiveCleared = true;
				ridersCheck = false;
			}

		}

		else{
			// Other levels complete on their first exit, and oneTimeCheck stops the panel and ad
			// call from repeating.
			if (!oneTimeCheck) {
				gpm.LevelComplete ();
				oneTimeCheck = true;
			}
		}
	}
}
