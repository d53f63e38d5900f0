/*
 * Shows the current level's objective on a panel that springs to a center target, springs back,
 * and then reveals the gameplay canvas. Start picks the text from GameConstants.activeLevel and
 * then starts a tween chain. In that chain each iTween oncomplete names the next method to call on
 * this GameObject: MoveToCenter, then BackTo, then showUI. RiderNearDoor replaces the text and
 * calls MoveToCenter again to announce a level's second objective.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogScript : MonoBehaviour {

	public GameObject target;
	public GameObject backTarget;
	public Text dialogText;
	public GamePlayManager gpm;


	void Start () {
		// Levels outside 1–10 fall to default and keep whatever text the Text component already
		// holds.
		switch (GameConstants.activeLevel) {

		case 1:
			dialogText.text = "Pick Up Passenger Near Restaurant Stop and Drop Them To Park Stop";
			break;
		
		case 2:
			dialogText.text = "Pick Up Passengers Near North Beach Stop and Drop Them To Intercontinental Hotel Stop";
			break;

		case 3:
			dialogText.text = "Pick Up Passengers Near Hospital Stop and Drop Them To Petting Zoo Stop";
			break;
		case 4:
			dialogText.text = "Pick Up Passengers Near Super Market Stop and Drop Them To Fried Chicken Restaurant Stop";
			break;
		case 5:
			dialogText.text = "Pick Up Passengers Near Hilton Hotel Stop and Drop Them To Max Theater Stop";
			break;
		case 6:
			dialogText.text = "Pick Up Passengers Near Central Park Stop and Drop Them To Super-Market Stop";
			break;
		case 7:
			dialogText.text = "Pick Passengers Near Museum Stop, drop Them to Sheridon Hotel Stop, then Pick Passengers from Shopping Mall Stop & drop Them at Hospital Stop";
			break;
		case 8:
			dialogText.text = "Pick Passengers Near South Beach Stop and Drop Them to Ritz-Cartlon Hotel Stop";
			break;
		case 9:
			dialogText.text = "Pick Passengers Near Museum Stop, drop Them to Beach Carnival Stop, then Pick Passengers from Park Stop & drop Them to Star Hotel Stop";
			break;
		case 10:
			dialogText.text = "Pick Passengers Near University Stop, drop Them to Office Hotel Stop, then Pick Passengers from College Stop & drop Them to Museum Stop";
			break;

		default:
			break;
		}

		MoveToCenter ();
	}
	
	public void BackTo(){
		// The oncomplete name must match showUI exactly, because the gameplay canvas stays hidden
		// until this 4-second tween ends.
		iTween.MoveTo (gameObject, iTween.Hash ("position", backTarget.transform.position, "easetype", "elastic", "oncomplete", "showUI","time", 4.0f));
	}

	public void MoveToCenter(){
		iTween.MoveTo (gameObject, iTween.Hash ("position",target.transform.position,"easetype", "elastic", "oncomplete", "BackTo","time",4.5f));
	}

	public void showUI(){
		gpm.mainCanvas.SetActive (true);
	}
}
