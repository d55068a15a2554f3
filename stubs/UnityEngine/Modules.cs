// Stand-in of Unity's UI, audio, event system and scene modules and of the Unity Ads package (not Unity), plainly.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Material material;
		public Color color = new Color (1f, 1f, 1f, 1f);
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public Action onClick;
	}

	public class Slider : Behaviour {
		public float value;
	}
}

namespace UnityEngine.Audio {

	public class AudioMixer : Object {
		Dictionary<string, float> values = new Dictionary<string, float> ();

		/// <summary>
		/// Always true here; Unity returns false for a name the mixer doesn't expose.
		/// </summary>
		public bool SetFloat (string name, float value) {
			values [name] = value;
			return true;
		}
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem : Behaviour {
		// set by the host to the button it clicks
		public GameObject currentSelectedGameObject;

		public static EventSystem current {
			get { return Object.FindObjectOfType (typeof (EventSystem)) as EventSystem; }
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// the loaded scene's objects, roots in their sibling order
		public static List<GameObject> objects = new List<GameObject> ();
		public static Action<string> sceneLoaded;
		internal static int loadedIndex = -1;
		static List<string> names = new List<string> ();
		static List<Action> builds = new List<Action> ();
		static int pending = -1;

		public static void LoadScene (string sceneName) {
			// An unregistered name gives -1, so nothing loads or logs; Unity logs an error.
			LoadScene (names.IndexOf (sceneName));
		}

		public static void LoadScene (int sceneBuildIndex) {
			pending = sceneBuildIndex;
		}

		// The stand-in's own: the host registers each scene's build in build order, and runs the frames.
		public static void AddScene (string sceneName, Action build) {
			names.Add (sceneName);
			builds.Add (build);
		}

		public static void RunFrame (float step, KeyCode key) {
			if (pending >= 0) {
				objects.Clear ();
				MonoBehaviour.routines.Clear ();
				loadedIndex = pending;
				pending = -1;
				builds [loadedIndex] ();
				if (sceneLoaded != null) {
					sceneLoaded (names [loadedIndex]);
				}
			}
			Time.deltaTime = step * Time.timeScale;
			Input.down = key;
			List<Routine> waiting = new List<Routine> (MonoBehaviour.routines);
			List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
			foreach (GameObject o in objects) {
				if (o.activeInHierarchy) {
					behaviours.AddRange (o.components.FindAll (c => c is MonoBehaviour).ConvertAll (c => c as MonoBehaviour));
				}
			}
			// Only Start and Update are called here; Unity also sends Awake, OnEnable and its
			// other messages.
			foreach (MonoBehaviour b in behaviours) {
				if (!b.started && !b.gameObject.destroyed && b.gameObject.activeInHierarchy) {
					b.started = true;
					b.Call ("Start");
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (!b.gameObject.destroyed && b.gameObject.activeInHierarchy) {
					b.Call ("Update");
				}
			}
			foreach (Routine r in waiting) {
				if (r.owner.gameObject.destroyed) {
					MonoBehaviour.routines.Remove (r);
				} else if ((r.wait -= Time.deltaTime) <= 0f && !r.Next ()) {
					MonoBehaviour.routines.Remove (r);
				}
			}
			Input.down = KeyCode.None;
		}
	}
}

namespace UnityEngine.Advertisements {

	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// The stand-in's own switch: every ad unavailable, as with no network.
		public static bool unavailable;

		public static bool isSupported {
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		public static void Initialize (string gameId, bool testMode) {
			isInitialized = true;
		}

		public static bool IsReady () {
			return IsReady (null);
		}

		public static bool IsReady (string placementId) {
			return isInitialized && !unavailable;
		}

		public static void Show () {
			Show (null, null);
		}

		public static void Show (string placementId, ShowOptions options) {
			Debug.Log ("Ad shown: " + placementId);
			if (options != null && options.resultCallback != null) {
				// Answers at once and never with Skipped; Unity reports after the ad has played.
				options.resultCallback (IsReady (placementId) ? ShowResult.Finished : ShowResult.Failed);
			}
		}
	}
}
