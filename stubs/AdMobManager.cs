// Stand-in of the game's AdMob ad wrapper (an ad service is not rebuilt): no AdMob ad ever loads here.
using UnityEngine;

public class AdMobManager : MonoBehaviour {

	public void showInterVideo () {
		Debug.Log ("AdMob: no interstitial loaded");
	}

	public bool isRewardReady () {
		return false;
	}

	public void showRewardVideo () {
		Debug.Log ("AdMob: no rewarded video loaded");
	}
}
