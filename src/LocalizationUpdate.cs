/*
 * Holds a fixed table of English texts by key and writes the right, wrong and loading texts into
 * the answer and loading labels that the scene builder assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationUpdate : MonoBehaviour {

	public Text answerText;
	public Text loadingText;

	/// <summary>
	/// Keys are case-sensitive: "Ok" does not find "ok".
	/// </summary>
	Dictionary<string, string> texts = new Dictionary<string, string> {
		{ "beCareful", "Be careful! Remember the colours of the pieces." },
		{ "ok", "OK" },
		{ "selectLostColor", "Select the colours of the lost pieces." },
		{ "start", "Start" },
		{ "loadVideoError", "The video could not be loaded." },
		{ "level", "Level" },
		{ "completed", "Completed" },
		{ "rewards", "Rewards" },
		{ "point", "Point" },
		{ "life", "Life" },
		{ "totalPoint", "Total Point" },
		{ "next", "Next" },
		{ "failed", "Failed" },
		{ "retry", "Retry" },
		{ "colors", "Colors" },
		{ "goal", "Goal" },
		{ "total", "Total" },
		{ "features", "Features" },
		{ "characters", "Characters" },
		{ "play", "Play" },
		{ "available", "Available" },
		{ "noAvailable", "Not available" },
		{ "goToStore", "Go to store" },
		{ "highScore", "High Score" },
		{ "totalIstatistics", "Total Statistics" },
		{ "totalGame", "Total Game" },
		{ "totalWin", "Total Win" },
		{ "totalLost", "Total Lost" },
		{ "close", "Close" },
		{ "purchaseIsMade", "Purchase is made" },
		{ "earnPoint", "Earn point" },
		{ "right", "Right!" },
		{ "wrong", "Wrong!" },
		{ "loading", "Loading..." }
	};

	/// <summary>
	/// An unknown key makes the dictionary indexer throw KeyNotFoundException; there is no fallback
	/// text.
	/// </summary>
	public string GetText (string key) {
		return texts [key];
	}

	/// <summary>
	/// Needs answerText set; the host wires it only in the main scene, as it wires loadingText only
	/// in the level scene.
	/// </summary>
	public void SetRightText () {
		answerText.text = GetText ("right");
	}

	public void SetWrongText () {
		answerText.text = GetText ("wrong");
	}

	public void SetLoadingText () {
		loadingText.text = GetText ("loading");
	}
}
