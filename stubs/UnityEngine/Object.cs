// Stand-in for the Unity engine: scene objects, their components and the behaviours scripts derive from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		
		/// <summary>
		/// Clones a GameObject with its components and children.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject clone = ((GameObject)original).Clone(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
		
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			foreach(Transform child in go.transform.children.ToArray()) {
				Destroy(child.gameObject);
			}
			go.transform.parent = null;
			go.destroyed = true;
			Engine.objects.Remove(go);
			foreach(Component c in go.components) {
				c.destroyed = true;
				if(c is MonoBehaviour) {
					Engine.Call((MonoBehaviour)c, "OnDestroy");
				}
			}
		}
		
		public static Object FindObjectOfType(Type type) {
			foreach(GameObject go in Engine.objects) {
				if(!go.active) { continue; }
				foreach(Component c in go.components) {
					if(type.IsInstanceOfType(c)) { return c; }
				}
			}
			return null;
		}
		
		internal Object Copy() {
			return (Object)MemberwiseClone();
		}
	}
	
	public class Component : Object {
		public GameObject gameObject;
		
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}
	
	public class Behaviour : Component {
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour {
		public bool useGUILayout = true;
		internal bool awoken, started;
		
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.Run(this, routine, null);
		}
		
		/// <summary>
		/// Starts the named method of this behaviour; StopCoroutine can stop it by that name.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value = null) {
			MethodInfo method = Engine.FindMethod(GetType(), methodName);
			object[] args = value == null ? null : new object[] { value };
			return Engine.Run(this, (IEnumerator)method.Invoke(this, args), methodName);
		}
		
		public void StopCoroutine(string methodName) {
			Engine.Stop(this, methodName);
		}
		
		public static void print(object message) {
			Debug.Log(message);
		}
	}
	
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool active = true;
		public string tag = "Untagged";
		
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) {
				if(c is T) { return (T)c; }
			}
			return null;
		}
		
		/// <summary>
		/// Finds an object by its path from the top of the scene, as in "/HUD/HUDCamera".
		/// </summary>
		public static GameObject Find(string path) {
			string[] names = path.TrimStart('/').Split('/');
			foreach(GameObject go in Engine.objects) {
				Transform t = go.transform;
				if(t.parent != null || go.name != names[0]) { continue; }
				for(int i = 1; i < names.Length && t != null; i++) {
					t = t.children.Find(child => child.gameObject.name == names[i]);
				}
				if(t != null) { return t.gameObject; }
			}
			return null;
		}
		
		internal GameObject Clone(Transform parent) {
			GameObject clone = new GameObject(name + "(Clone)");
			clone.active = active;
			clone.tag = tag;
			clone.transform.parent = parent;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.rotation = transform.rotation;
			clone.transform.localScale = transform.localScale;
			foreach(Component c in components) {
				if(c is Transform) { continue; }
				Component copy = (Component)c.Copy();
				copy.gameObject = clone;
				if(copy is MonoBehaviour) {
					((MonoBehaviour)copy).awoken = ((MonoBehaviour)copy).started = false;
				}
				clone.components.Add(copy);
			}
			foreach(Transform child in transform.children) {
				child.gameObject.Clone(clone.transform);
			}
			return clone;
		}
	}
	
	/// <summary>
	/// A child's position is its parent's position plus its own local offset; rotation and scale
	/// are the object's own.
	/// </summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		
		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if(value != null) { value.children.Add(this); }
			}
		}
		
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		
		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}
	
	public sealed class Coroutine {
		internal bool done;
	}
	
	public sealed class WaitForSeconds {
		internal float seconds;
		
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	
	public class HideInInspector : Attribute {
	}
}
