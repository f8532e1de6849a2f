// Stand-in for the engine's object model (the engine does not run here): objects, components,
// transforms, scripts and the scene, a static list of the live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static Object Instantiate(Object original){
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			GameObject copy = Clone(source, null, source.name + "(Clone)");
			if(component == null){
				return copy;
			}
			return copy.components[source.components.IndexOf(component)];
		}

		static GameObject Clone(GameObject source, Transform parent, string name){
			GameObject copy = new GameObject(name);
			copy.transform.parent = parent;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach(Component part in source.components){
				if(part is Transform){
					continue;
				}
				Component partCopy = (Component)part.MemberwiseClone();
				partCopy.name = name;
				partCopy.gameObject = copy;
				Renderer renderer = partCopy as Renderer;
				if(renderer != null){
					renderer.materials = Array.ConvertAll(renderer.materials, m => (Material)m.MemberwiseClone());
				}
				copy.components.Add(partCopy);
			}
			foreach(Transform child in source.transform.children){
				Clone(child.gameObject, copy.transform, child.name);
			}
			return copy;
		}

		/// <summary>
		/// Takes effect at once here, marking the object, its components and all descendants
		/// destroyed and dropping them from the scene; Unity defers destruction until after the
		/// current Update loop.
		/// </summary>
		public static void Destroy(Object obj){
			obj.destroyed = true;
			Component component = obj as Component;
			// Given a component, this stub destroys its whole GameObject with its children, unlike
			// Unity, which removes only that component.
			GameObject gameObject = component != null ? component.gameObject : obj as GameObject;
			if(gameObject == null){
				return;
			}
			foreach(Transform part in gameObject.transform.GetComponentsInChildren<Transform>()){
				part.gameObject.destroyed = true;
				part.gameObject.components.ForEach(c => c.destroyed = true);
				GameObject.scene.Remove(part.gameObject);
			}
		}

		public static implicit operator bool(Object obj){
			return obj != null && !obj.destroyed;
		}

		public override string ToString(){
			return name + " (UnityEngine." + GetType().Name + ")";
		}
	}

	public class GameObject : Object {
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) : this(name, true){
		}

		internal GameObject(string name, bool inScene){
			this.name = name;
			transform = AddComponent<Transform>();
			if(inScene){
				scene.Add(this);
			}
		}

		public Component AddComponent(string className){
			// The stand-in has one kind of collider, a box.
			return AddComponent(className == "BoxCollider" ? typeof(Collider) : Type.GetType("UnityEngine." + className, true));
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type){
			Component component = (Component)Activator.CreateInstance(type);
			component.name = name;
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.Find(c => c is T);
		}

		/// <summary>
		/// Calls the named method, public or private, on each script of this object, passing the value
		/// when the method takes one parameter.
		/// </summary>
		public void SendMessage(string methodName, object value){
			foreach(MonoBehaviour script in components.FindAll(c => c is MonoBehaviour)){
				MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A method name no script has is skipped silently here, whereas Unity's default
				// SendMessage logs an error when nothing receives it.
				if(method != null){
					object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
					method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
				}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }

		/// <summary>The object's own components of type T first, then its descendants'.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			foreach(Component c in gameObject.components){
				if(c is T){
					found.Add((T)c);
				}
			}
			foreach(Transform child in transform.children){
				found.AddRange(child.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}
	}

	/// <summary>
	/// A child part keeps no offset: its position and rotation are its parent's, and its size is the
	/// product of the localScales up its chain.
	/// </summary>
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 ownPosition;
		Quaternion ownRotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return parentTransform != null ? parentTransform.position : ownPosition; }
			set { ownPosition = value; }
		}

		public Quaternion rotation {
			get { return parentTransform != null ? parentTransform.rotation : ownRotation; }
			set { ownRotation = value; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		internal Vector3 size {
			get {
				Vector3 s = parentTransform != null ? parentTransform.size : new Vector3(1, 1, 1);
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}
	}

	public class MonoBehaviour : Component {
		public static void print(object message){
			Console.WriteLine(message);
		}

		/// <summary>Runs the routine to its end at once: every load it waits for is already done.</summary>
		public void StartCoroutine(IEnumerator routine){
			while(routine.MoveNext()){
			}
		}
	}

	public class Renderer : Component {
		public Material[] materials = { new Material() };
		/// <summary>
		/// Returns the shared first material itself, unlike Unity, where reading material gives
		/// this renderer its own copy.
		/// </summary>
		public Material material { get { return materials[0]; } }
	}

	public class Collider : Component {
	}

	public class Material : Object {
		public Texture mainTexture;
		public Color color = Color.white;
	}
}
