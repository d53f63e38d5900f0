/*
 * Counts down a per-level time limit and shows it as minutes and seconds. When one second or less
 * remains it raises GameConstants.isLevelFail, which GamePlayManager watches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	public bool stop = false;
	float minutes;
	float seconds;
	public Text text;

	public float timeLeft = 300f;

	void Start () {

		// Any level outside 1–10 gets 300 seconds.
		switch (GameConstants.activeLevel) {

		case 1:
			startTimer (120);
			break;
		
		case 2:
			startTimer (120);
			break;
		
		case 3:
			startTimer (145);
			break;

		case 4:
			startTimer (145);
			break;

		case 5:
			startTimer (165);
			break;

		case 6:
			startTimer (165);
			break;

		case 7:
			startTimer (240);
			break;

		case 8:
			startTimer(200);
			break;

		case 9:
			startTimer(300);
			break;

		case 10:
			startTimer(300);
			break;

		default:
			startTimer (300);
			break;
			
		}
	}

	public void startTimer(float from){
		stop = false;
		timeLeft = from;
		// Calling Update once here fills in the text before the first frame.
		Update ();
		StartCoroutine(updateCoroutine());
	}

	void Update(){
		if (stop) {
			return;
		}

		timeLeft -= Time.deltaTime;

		minutes = Mathf.Floor (timeLeft/60);
		seconds = timeLeft % 60;

		// The {1:00} format rounds, so 59.7 would show as 60; clamping keeps it at 59.
		if (seconds > 59) {
			seconds = 59;
		}

		// Once time drops below zero, the display holds at 0:00 and both Update and the coroutine
		// stop.
		if (minutes < 0) {
			stop = true;
			minutes = 0;
			seconds = 0;
		} 
		
		text.text = string.Format("{0:0}:{1:00}", minutes, seconds);
		
		if (timeLeft <= 1) {

			GameConstants.isLevelFail = true;

		}




	}

	IEnumerator updateCoroutine() {

		while (!stop) {
			
			text.text = string.Format("{0:0}:{1:00}", minutes, seconds);
			
			yield return new WaitForSeconds(0.2f);
			
		}

	}



}
