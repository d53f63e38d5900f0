// Stand-in for the AdMob/Chartboost ad wrapper AdsHandler: each call writes one log line and does nothing else.
using UnityEngine;

public class AdsHandler {
	static AdsHandler instance = new AdsHandler ();
	public static AdsHandler Instance { get { return instance; } }

	public void ShowAdmobInterstitial () { Debug.Log ("AdsHandler.ShowAdmobInterstitial"); }
	public void InitializeAdmobInterstitial () { Debug.Log ("AdsHandler.InitializeAdmobInterstitial"); }
	public void ShowChartboost () { Debug.Log ("AdsHandler.ShowChartboost"); }
}
