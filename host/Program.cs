// The console host: does the engine's part for the scripts. It registers the scenes, starts menu, runs the
// frames and takes typed commands (click NAME, key escape, wait SECONDS, show, ads off, quit).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public static class Program {
	/// <summary>
	/// Seconds per simulated frame; RunFrame sets Time.deltaTime to this times Time.timeScale, so
	/// at scale 1 a wait of 1 second runs 50 frames.
	/// </summary>
	public const float step = 0.02f;

	static void Main () {
		// Scenes must be registered before LoadScene, which looks the name up; the RunFrame that
		// follows is what actually builds the menu, since loading only waits for the next frame.
		Scenes.Register ();
		SceneManager.sceneLoaded = name => Console.WriteLine ("scene " + name);
		SceneManager.LoadScene ("menu");
		SceneManager.RunFrame (step, KeyCode.None);
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Run (line.Trim ());
		}
	}

	public static void Run (string line) {
		// Splits only at the first space, so the rest, spaces included, becomes the argument:
		// "click Close Help" gives the name "Close Help".
		string[] words = line.Split (' ', 2);
		string arg = words.Length > 1 ? words [1].Trim () : "";
		if (words [0] == "click") {
			Click (arg);
		} else if (line == "key escape") {
			SceneManager.RunFrame (step, KeyCode.Escape);
		} else if (words [0] == "wait") {
			// Rounds seconds to whole frames with no key held: wait 0.5 gives 0.5 / 0.02 = 25
			// frames.
			for (int i = (int)Math.Round (float.Parse (arg, CultureInfo.InvariantCulture) / step); i > 0; i--) {
				SceneManager.RunFrame (step, KeyCode.None);
			}
		} else if (line == "show") {
			foreach (GameObject o in SceneManager.objects) {
				// Starts only from roots, so each object prints once, under its parent.
				if (o.transform.parent == null) {
					Show (o.transform, 0);
				}
			}
		} else if (line == "ads off") {
			Advertisement.unavailable = true;
		} else if (line != "") {
			Console.WriteLine ("unknown command: " + line);
		}
	}

	static void Click (string name) {
		// Inactive and non-interactable matches are skipped and the first remaining one in scene
		// order wins, so among duplicate names, such as the Home buttons of the completed and
		// failed panels, the active one is clicked.
		GameObject o = SceneManager.objects.Find (b => b.name == name && b.activeInHierarchy && b.GetComponent<Button> () != null && b.GetComponent<Button> ().interactable);
		if (o == null) {
			Console.WriteLine (name + " can't be clicked");
			return;
		}
		// Set before onClick runs so the handler can see which button was pressed; the frame after
		// the click lets a requested scene load.
		EventSystem.current.currentSelectedGameObject = o;
		o.GetComponent<Button> ().onClick ();
		SceneManager.RunFrame (step, KeyCode.None);
	}

	static void Show (Transform t, int depth) {
		GameObject o = t.gameObject;
		if (!o.activeInHierarchy) {
			return;
		}
		string line = "";
		Text text = o.GetComponent<Text> ();
		Image image = o.GetComponent<Image> ();
		Button button = o.GetComponent<Button> ();
		Slider slider = o.GetComponent<Slider> ();
		if (text != null) {
			line += " \"" + text.text + "\"";
		}
		if (image != null && image.sprite != null) {
			line += " sprite " + image.sprite.name;
		}
		if (image != null && image.material != null) {
			line += " material " + image.material.name;
		}
		if (button != null) {
			line += button.interactable ? " [button]" : " [button, disabled]";
		}
		if (slider != null) {
			line += " slider " + slider.value.ToString ("0.#", CultureInfo.InvariantCulture);
		}
		// Objects with none of these parts aren't printed, but their children still are, indented
		// by their true depth.
		if (text != null || image != null || button != null || slider != null) {
			Console.WriteLine (new string (' ', 2 * depth) + o.name + line);
		}
		for (int i = 0; i < t.childCount; i++) {
			Show (t.GetChild (i), depth + 1);
		}
	}
}
