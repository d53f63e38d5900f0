/*
 * Turns this object every frame so its forward axis faces the target.
 */
using UnityEngine;

public class MyLookAt : MonoBehaviour {

	public Transform target;
	

	void Update () {
		transform.LookAt (target);
	}
}
