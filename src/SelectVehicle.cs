/*
 * Enables the large car when GameConstants.activeCar is 1 and the small car for any other value.
 */
using UnityEngine;

public class SelectVehicle : MonoBehaviour {

	public GameObject largeCar;
	public GameObject smallCar;

	void Start () {

		if (GameConstants.activeCar == 1) {
			largeCar.SetActive (true);
			smallCar.SetActive(false);
		}
		else {
			largeCar.SetActive (false);
			smallCar.SetActive(true);
		}
		
	}
}
