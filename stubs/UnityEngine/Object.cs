// Stand-in of the Unity engine (not Unity): objects, hierarchy, components and coroutines, plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public class Object {
		public string name { get; set; }

		public static Object FindObjectOfType (Type type) {
			foreach (GameObject o in SceneManager.objects) {
				if (o.activeInHierarchy) {
					foreach (Component c in o.components) {
						if (type.IsInstanceOfType (c)) {
							return c;
						}
					}
				}
			}
			return null;
		}

		public static T Instantiate<T> (T original) where T : Object {
			// Only a GameObject can be cloned here; Unity also clones a component together with
			// its object.
			GameObject copy = (original as GameObject).Copy (null);
			copy.name = original.name + "(Clone)";
			return copy as T;
		}

		public static void Destroy (Object obj) {
			GameObject o = obj as GameObject;
			// Removes at once here; Unity destroys after the current Update loop and can destroy
			// components too.
			o.transform.parent = null;
			o.Remove ();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool destroyed;
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = new RectTransform ();
			transform.gameObject = this;
			SceneManager.objects.Add (this);
		}

		public Transform transform { get; private set; }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active = value;
		}

		public T GetComponent<T> () {
			if (destroyed) {
				// Unity throws MissingReferenceException here instead.
				throw new InvalidOperationException ("The object " + name + " has been destroyed but is still accessed.");
			}
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default (T);
		}

		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		internal GameObject Copy (Transform parent) {
			GameObject copy = new GameObject (name);
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components) {
				copy.components.Add (c.CopyTo (copy));
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy (copy.transform);
			}
			return copy;
		}

		internal void Remove () {
			destroyed = true;
			SceneManager.objects.Remove (this);
			foreach (Transform child in transform.children) {
				child.gameObject.Remove ();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component CopyTo (GameObject o) {
			// A shallow copy: fields pointing into the original hierarchy keep pointing there,
			// whereas Unity remaps them to the clone.
			Component c = (Component)MemberwiseClone ();
			c.gameObject = o;
			return c;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal static List<Routine> routines = new List<Routine> ();
		internal bool started;

		/// <summary>
		/// Coroutines here stop only when the owner's object is destroyed; Unity also stops them
		/// when it is deactivated.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Routine r = new Routine { owner = this, body = routine };
			if (r.Next ()) {
				routines.Add (r);
			}
		}

		internal override Component CopyTo (GameObject o) {
			MonoBehaviour c = (MonoBehaviour)base.CopyTo (o);
			c.started = false;
			return c;
		}

		internal void Call (string method) {
			var m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				try {
					m.Invoke (this, null);
				} catch (TargetInvocationException e) {
					Debug.LogError (e.InnerException);
				}
			}
		}
	}

	class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public float wait;

		public bool Next () {
			try {
				if (!body.MoveNext ()) {
					return false;
				}
			} catch (Exception e) {
				Debug.LogError (e);
				return false;
			}
			WaitForSeconds w = body.Current as WaitForSeconds;
			wait = w != null ? w.seconds : 0f;
			return true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		public void SetAsLastSibling () {
			if (parentTransform != null) {
				parentTransform.children.Remove (this);
				parentTransform.children.Add (this);
			} else {
				SceneManager.objects.Remove (gameObject);
				SceneManager.objects.Add (gameObject);
			}
		}
	}

	public class RectTransform : Transform {
	}
}
