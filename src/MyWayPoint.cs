/*
 * Walks this object through a set of waypoints, either in order with wraparound or at random, for
 * as long as go stays set.
 */
using UnityEngine;

public class MyWayPoint : MonoBehaviour {

	public GameObject[] waypoints;

	public bool go = true;
	public int num;
	public float minDistance;
	public float speed;
	public bool rand;



	void Start () {

	}

	void Update () {

		float distance = Vector3.Distance (gameObject.transform.position, waypoints [num].transform.position);



		if (go) {
			if (distance > minDistance) {

				Move ();

			} else {

				if (rand == false) {

					// After the last index the walk wraps to 0; with 4 waypoints, index 3 goes to
					// 0.
					if (num + 1 == waypoints.Length) {

						num = 0;

					} else {

						num ++;

					}

				} else {

					// The int max is exclusive, so the result is any valid index, and the current
					// one may repeat.
					num = Random.Range (0, waypoints.Length);

				}

			}

		}

	}

	public void Move() {

		gameObject.transform.LookAt (waypoints [num].transform.position);
		gameObject.transform.position += gameObject.transform.forward * speed * Time.deltaTime;

	}
}
