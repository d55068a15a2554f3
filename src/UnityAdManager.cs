/*
 * Shows Unity Ads and falls back to AdMobManager when a Unity ad is not ready in time. Each flow
 * is a coroutine that polls readiness once per frame while it counts down the shared timeLeft. The
 * interstitial flow hands off to AdMob after one second. The rewarded flow waits up to three
 * seconds and checks for an AdMob reward from the one-second mark. If neither is ready, it shows a
 * localized error and records errorID 1. A finished rewarded ad adds 3 coins. PlayUnityVideoAd
 * reports its result through a callback and records errorID codes 2 to 4. timeLeft and isAdActive
 * are shared fields, so overlapping coroutines overwrite each other's countdown.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdManager : MonoBehaviour {

	/// <summary>
	/// Countdown in seconds, reset by each coroutine at its start.
	/// </summary>
	float timeLeft;
	/// <summary>
	/// True while a coroutine waits. It is set false on timeout or handoff, so the show step after
	/// the loop is skipped.
	/// </summary>
	private bool isAdActive;
	public GameObject totalCoinText;
	public GameObject errorPanel;
	public Text errorText;
	public Text okText;
	private LocalizationUpdate localizationUpdate;
	private AdMobManager admobManager;

	// Use this for initialization
	void Start () {
		if (Advertisement.isSupported && !Advertisement.isInitialized) {
			// The second argument is the test-mode flag, passed as false.
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
		localizationUpdate = (LocalizationUpdate)FindObjectOfType(typeof(LocalizationUpdate));
		admobManager = (AdMobManager)FindObjectOfType (typeof(AdMobManager));
	}
	
	// Update is called once per frame
	void Update () {
		if (Advertisement.IsReady ()) {
		} else {
	
		}
		if (Advertisement.IsReady ("rewardedVideo")) {
		} else {
		}
	}

	/// <summary>
	/// Each pass subtracts one frame's deltaTime. At 60 fps that is about 60 frames before the
	/// AdMob fallback.
	/// </summary>
	IEnumerator showNormalVideo ()
	{
		timeLeft = 1.0f;
		isAdActive = true;
		yield return new WaitForSeconds (0.0f);
		while (!Advertisement.IsReady ()) {
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0) {
				Debug.Log ("Yüklenemedi...");
				admobManager.showInterVideo();
				isAdActive=false;
				break;
			}
			yield return new WaitForSeconds (0.0f);
		}
		// This is still true only if the loop ended because the ad became ready.
		if (isAdActive) {
						Advertisement.Show ();
				}
		isAdActive = false;
		
	}

	public void ShowAd1()
	{
		StartCoroutine(showNormalVideo());
	}

	public void ShowAd()
	{
		// A stored count above 4, such as 5, goes straight to AdMob without checking Unity
		// readiness.
		if (PlayerPrefs.GetInt ("videoNotWatched") > 4) {
						admobManager.showInterVideo ();
				} else {
						if (Advertisement.IsReady ()) {  
								Advertisement.Show ();
						} else {
								admobManager.showInterVideo ();
						}
				}
	}

	IEnumerator showRewardVideo ()
	{
		// The timeout check comes first. Once about one second has passed (timeLeft below 2),
		// AdMob reward readiness is checked every frame until the three seconds run out.
		timeLeft = 3.0f;
		isAdActive = true;
		bool isGReady = false;
		yield return new WaitForSeconds (0.0f);
		while (!Advertisement.IsReady ("rewardedVideo")) {
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0) {
				RectTransform theRectTransform = errorPanel.transform as RectTransform;
				// Moves the panel to the end of its parent's children so it draws on top of its
				// siblings.
				theRectTransform.SetAsLastSibling();
				if (localizationUpdate == null) {
					localizationUpdate =  (LocalizationUpdate)FindObjectOfType(typeof(LocalizationUpdate));
				}
				errorText.GetComponent<Text> ().text = localizationUpdate.GetText ("loadVideoError");
				okText.GetComponent<Text> ().text = localizationUpdate.GetText ("ok");
				errorPanel.SetActive (true);
				PlayerPrefs.SetInt("errorID", 1);
				isAdActive=false;
				break;
			}
			else if (timeLeft < 2.0f) {
				if(admobManager.isRewardReady())
				{
					isGReady = true;
					isAdActive=false;
					break;
				}
			}
			yield return new WaitForSeconds (0.0f);
		}
		if (isAdActive) {
						ShowReward ();
				}
		// isGReady and isAdActive cannot both be true here, so only one ad source is shown.
		if (isGReady) {
			admobManager.showRewardVideo();
				}
		isAdActive = false;
	}

	public void ShowRewardedAd()
	{
		StartCoroutine(showRewardVideo());
	}

	/// <summary>
	/// Readiness is checked again. If the ad is no longer ready, nothing is shown and no result
	/// callback runs.
	/// </summary>
	private void ShowReward()
	{
		if (Advertisement.IsReady ("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		}
	}


	/// <summary>
	/// Only Finished gives a reward. Example: 10 saved coins become 13, and the message reuses the
	/// error panel. Skipped and Failed only log.
	/// </summary>
	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			int totalCoinValue = PlayerPrefs.GetInt ("totalCoin");
			totalCoinValue = totalCoinValue + 3;
			PlayerPrefs.SetInt("totalCoin", totalCoinValue);
			totalCoinText.GetComponent<Text>().text = totalCoinValue.ToString("0");
			RectTransform theRectTransform = errorPanel.transform as RectTransform;
			theRectTransform.SetAsLastSibling();
			if (localizationUpdate == null) {
				localizationUpdate =  (LocalizationUpdate)FindObjectOfType(typeof(LocalizationUpdate));
			}
			errorText.GetComponent<Text> ().text = localizationUpdate.GetText ("earnPoint")+ " +3p";
			okText.GetComponent<Text> ().text = localizationUpdate.GetText ("ok");
			errorPanel.SetActive (true);
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}







	/// <summary>
	/// Reports failure to the callback with errorID 4 on a three-second timeout, 2 on a failed show
	/// and 3 on a skip. Success is reported as true.
	/// </summary>
	IEnumerator showVideoPanel (Action<bool> onVideoPlayed)
	{
		
		timeLeft = 3.0f;
		isAdActive = true;
		yield return new WaitForSeconds (0.0f);
		while (!Advertisement.IsReady ("rewardedVideo")) {
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0) {
				onVideoPlayed (false);
				PlayerPrefs.SetInt("errorID", 4);
				isAdActive=false;
				break;
			}
			yield return new WaitForSeconds (0.0f);
		}


		// Readiness is checked again because it can change between the last poll and this point.
		if (isAdActive && Advertisement.IsReady("rewardedVideo")) { 
			Advertisement.Show ("rewardedVideo", new ShowOptions() { resultCallback = result => {
							if (result == ShowResult.Finished) {
									onVideoPlayed (true);
							} else if (result == ShowResult.Failed) {
									onVideoPlayed (false);
									PlayerPrefs.SetInt("errorID", 2);
							} else if (result == ShowResult.Skipped) {
									onVideoPlayed (false);
									PlayerPrefs.SetInt("errorID", 3);
							}
					}
			});
		} 
		// Cleared right after Show is called, before the result callback arrives.
		isAdActive = false;
	}

	public void PlayUnityVideoAd(Action<bool> onVideoPlayed)
	{
		StartCoroutine(showVideoPanel(onVideoPlayed)); 
	}

}
