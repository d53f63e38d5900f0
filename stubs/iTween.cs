// Stand-in for the iTween tween library: MoveTo and the camera fade, tweened linearly over scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	/// <summary>The camera fade: 0 clear, 1 black.</summary>
	public static float cameraFade;
	static GameObject fader;
	float elapsed, time;
	Action<float> apply;
	string oncomplete;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) hash [args [i]] = args [i + 1];
		return hash;
	}

	static void Tween (GameObject target, Hashtable args, Action<float> apply) {
		iTween tween = target.AddComponent<iTween> ();
		tween.time = Convert.ToSingle (args ["time"]);
		tween.apply = apply;
		tween.oncomplete = args ["oncomplete"] as string;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Vector3 from = target.transform.position, to = (Vector3)args ["position"];
		Tween (target, args, p => target.transform.position = from + (to - from) * p);
	}

	public static GameObject CameraFadeAdd () {
		if (!Engine.objects.Contains (fader)) {
			fader = new GameObject ("iTween Camera Fade");
			cameraFade = 0;
		}
		return fader;
	}

	public static void CameraFadeTo (Hashtable args) {
		float from = cameraFade, to = Convert.ToSingle (args ["amount"]);
		Tween (CameraFadeAdd (), args, p => cameraFade = from + (to - from) * p);
	}

	void Update () {
		elapsed += Time.deltaTime;
		// Progress is linear, and only time, position, amount and oncomplete are read; iTween
		// itself defaults to easeOutExpo easing.
		apply (Math.Min (1, elapsed / time));
		if (elapsed >= time) {
			gameObject.components.Remove (this);
			if (oncomplete != null) gameObject.SendMessage (oncomplete);
		}
	}
}
