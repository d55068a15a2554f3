// Stand-in of the Unity engine (not Unity): values, assets, settings and the engine's static helpers, plainly.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public static Quaternion identity {
			get { return new Quaternion { w = 1 }; }
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Material : Object {
	}

	public class Sprite : Object {
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;

		/// <summary>
		/// Does nothing here; Unity starts the clip.
		/// </summary>
		public void Play () {
		}
	}

	public class Animator : Behaviour {
		public float speed = 1f;
	}

	/// <summary>
	/// Values live only in memory for this process here; Unity keeps them on disk across runs.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		static Dictionary<string, float> floats = new Dictionary<string, float> ();

		public static int GetInt (string key) {
			int value;
			ints.TryGetValue (key, out value);
			return value;
		}

		public static void SetInt (string key, int value) {
			ints [key] = value;
		}

		public static float GetFloat (string key) {
			float value;
			floats.TryGetValue (key, out value);
			return value;
		}

		public static void SetFloat (string key, float value) {
			floats [key] = value;
		}

		public static void DeleteAll () {
			ints.Clear ();
			floats.Clear ();
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 800 by 480 here, unlike Unity, which reports the real screen size.
		/// </summary>
		public static int width {
			get { return 800; }
		}

		public static int height {
			get { return 480; }
		}
	}

	public static class Application {
		public static bool runInBackground;

		public static int loadedLevel {
			get { return SceneManager.loadedIndex; }
		}

		public static void LoadLevel (string name) {
			SceneManager.LoadScene (name);
		}

		public static void LoadLevel (int index) {
			SceneManager.LoadScene (index);
		}
	}

	public enum KeyCode {
		None,
		Escape
	}

	public static class Input {
		internal static KeyCode down;

		public static bool GetKeyDown (KeyCode key) {
			return key == down;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.Error.WriteLine ("Error: " + message);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public static class Mathf {
		public static int Max (int a, int b) {
			return Math.Max (a, b);
		}
	}
}
