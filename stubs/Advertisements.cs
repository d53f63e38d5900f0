// Stand-in for Unity Ads (UnityEngine.Advertisements): each call writes one log line and does nothing else.
namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static void Initialize (string gameId) { Debug.Log ("Advertisement.Initialize " + gameId); }
		public static void Show () { Debug.Log ("Advertisement.Show"); }
	}
}
