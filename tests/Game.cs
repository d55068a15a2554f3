using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Loads a scene as the host does, on a new user's empty PlayerPrefs or on the ones a test sets first.
static class Game {

	static Game () {
		Scenes.Register ();
	}

	public static void NewUser () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1f;
		Advertisement.unavailable = false;
	}

	public static void Load (string scene) {
		SceneManager.LoadScene (scene);
		SceneManager.RunFrame (Program.step, KeyCode.None);
	}

	public static T Find<T> () where T : Object {
		return Object.FindObjectOfType (typeof (T)) as T;
	}
}
