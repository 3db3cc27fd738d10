// Stand-in for the Unity engine's objects: GameObject, its components and their transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destroy takes effect at once here; Unity destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			obj.destroyed = true;
			if (obj is GameObject go) {
				Engine.objects.Remove(go);
				go.components.ForEach(c => c.destroyed = true);
				go.transform.parent = null;
				foreach (Transform child in go.transform.children.ToArray()) {
					Destroy(child.gameObject);
				}
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
			}
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.SetActive(source.activeSelf);
			copy.transform.localPosition = position;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				Component clone = c.Clone();
				clone.gameObject = copy;
				clone.phase = 0;
				copy.components.Add(clone);
			}
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) {
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// No OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Inactive children are searched too, unlike Unity's default, which skips them.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class {
			return GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) {
				Engine.Call(c, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal int phase;

		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		internal Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component {
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			// The setter keeps localPosition, so the world position changes, unlike Unity, where
			// assigning parent keeps the world position.
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// Parent offsets are only added and rotation and scale are ignored, unlike Unity.
		/// </summary>
		public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }

		public void Translate(Vector3 translation) { localPosition += translation; }
	}
}
