using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Loads a scene as the host does, on a new user's empty PlayerPrefs or on the ones a test sets first.
static class Game {

	/// <summary>
	/// Every test needs the scene list registered before its first load, so the static constructor
	/// does it once.
	/// </summary>
	static Game () {
		Scenes.Register ();
	}

	public static void NewUser () {
		// Each test starts from an empty store, running time and ads available, since one test can
		// pause time or switch ads off.
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1f;
		Advertisement.unavailable = false;
	}

	public static void Load (string scene) {
		SceneManager.LoadScene (scene);
		SceneManager.RunFrame (Program.step, KeyCode.None);
	}

	// Level n as a user who has seen the tips plays it: chosen and stored by the level scene, then the round
	// up to the hidden pieces.
	public static GameController Round (int level) {
		PlayerPrefs.SetInt ("commentValue", 1);
		// Level n can be picked only once it is reached, so this raises the reached level but
		// never lowers one a test set.
		PlayerPrefs.SetInt ("level", Mathf.Max (level, PlayerPrefs.GetInt ("level")));
		Load ("level");
		Program.Run ("click Level" + level);
		Program.Run ("click Play");
		// The first wait covers the one-second loading screen into main; the second outlasts the
		// countdown, so pieces are hidden.
		Program.Run ("wait 1.1");
		// Invariant culture keeps the decimal point a dot on any locale.
		Program.Run ("wait " + (PlayerPrefs.GetFloat ("timeLeft") + 1.1f).ToString (CultureInfo.InvariantCulture));
		return Find<GameController> ();
	}

	public static List<GameObject> Pieces () {
		Transform canvas = Find<GameController> ().canvas.transform;
		List<GameObject> pieces = new List<GameObject> ();
		for (int i = 0; i < canvas.childCount; i++) {
			// Unity names instantiated objects with a "(Clone)" suffix, which marks the round's
			// pieces among the canvas children.
			if (canvas.GetChild (i).gameObject.name.EndsWith ("(Clone)")) {
				pieces.Add (canvas.GetChild (i).gameObject);
			}
		}
		return pieces;
	}

	public static List<string> HiddenColors () {
		return Pieces ().FindAll (p => !p.activeInHierarchy).ConvertAll (p => p.GetComponent<Image> ().material.name);
	}

	// a colour button shown in the round that no piece has
	public static string WrongColor () {
		GameController game = Find<GameController> ();
		List<string> used = Pieces ().ConvertAll (p => p.GetComponent<Image> ().material.name);
		for (int i = 0; i < game.buttonPanel.transform.childCount; i++) {
			GameObject button = game.buttonPanel.transform.GetChild (i).gameObject;
			// Skips hidden buttons and ones already clicked; gives null when every shown colour
			// belongs to a piece.
			if (button.activeInHierarchy && button.GetComponent<Button> ().interactable && !used.Contains (button.name)) {
				return button.name;
			}
		}
		return null;
	}

	public static void Win () {
		foreach (string color in HiddenColors ()) {
			Program.Run ("click " + color);
		}
		Program.Run ("wait 1.1");
	}

	public static T Find<T> () where T : Object {
		return Object.FindObjectOfType (typeof (T)) as T;
	}
}
