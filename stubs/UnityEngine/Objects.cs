// Stands in for the Unity engine, which cannot run here: its objects, components and frame loop,
// with only the members that the game and its start (player/) call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int lastId;
		readonly int id = ++lastId;
		public string name;

		public int GetInstanceID() { return id; }

		public static Object Instantiate(Object original) {
			var source = (GameObject)original;
			return Instantiate(source, source.transform.position, Quaternion.identity);
		}

		// A copy of the object with every component and its public fields, active, whatever the original was.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// A field holding a reference leaves both copies pointing at the same object, and a
			// field pointing at one of the original's components still points there. Unity copies
			// serialized plain objects, remaps such references to the clone and keeps the
			// original's active state.
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { layer = source.layer };
			copy.SetActive(false);
			copy.transform.position = position;
			foreach (var component in source.components.Skip(1)) {
				var clone = (Component)Activator.CreateInstance(component.GetType(), true);
				for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (!field.IsDefined(typeof(NonSerializedAttribute)))
							field.SetValue(clone, field.GetValue(component));
				copy.Add(clone);
			}
			copy.SetActive(true);
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			// Only a whole GameObject is accepted here, while Unity's Destroy also takes a single
			// component.
			Engine.destroying.Add((GameObject)obj);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public int layer;
		public bool activeSelf { get; private set; }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.activeSelf && o.name == name);
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType))
					AddComponent(required.type);
			var component = (Component)Activator.CreateInstance(type, true);
			Add(component);
			return component;
		}

		internal void Add(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (activeSelf)
				Engine.Wake(component);
		}

		// A behaviour gets Awake and OnEnable when its object is first active.
		public void SetActive(bool value) {
			// Deactivating sends no OnDisable and reactivating no second OnEnable, unlike Unity.
			activeSelf = value;
			if (value)
				foreach (var component in components.ToList())
					Engine.Wake(component);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		public Vector3 position;
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain flag in this stub: setting it calls neither OnEnable nor OnDisable, as Unity
		/// would.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	// The frame loop that Unity runs, for the host: Load builds the scene, Frame runs one frame.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static Action scene;
		internal static bool reload;
		public static bool quit;

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.activeSelf); } }

		public static void Load(Action buildScene) {
			scene = buildScene;
			quit = false;
			Reload();
		}

		public static void Frame() {
			Time.frameCount++;
			Time.time += Time.deltaTime;
			while (starting.Count > 0) {
				var behaviour = starting[0];
				starting.RemoveAt(0);
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (var behaviour in Live())
				Send(behaviour, "Update");
			GUI.Begin();
			// OnGUI runs once a frame here, whereas Unity calls it once for each GUI event.
			foreach (var behaviour in Live())
				Send(behaviour, "OnGUI");
			foreach (var gameObject in destroying.Distinct().ToList())
				Remove(gameObject);
			destroying.Clear();
			Input.Next();
			if (reload)
				Reload();
		}

		static void Reload() {
			reload = false;
			foreach (var gameObject in objects.ToList())
				Remove(gameObject);
			destroying.Clear();
			scene();
		}

		static List<MonoBehaviour> Live() {
			return behaviours.Where(b => b.started && b.enabled && b.gameObject.activeSelf).ToList();
		}

		internal static void Wake(Component component) {
			var behaviour = component as MonoBehaviour;
			if (behaviour == null || behaviour.awake)
				return;
			behaviour.awake = true;
			behaviours.Add(behaviour);
			starting.Add(behaviour);
			Send(behaviour, "Awake");
			Send(behaviour, "OnEnable");
		}

		static void Remove(GameObject gameObject) {
			foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awake)) {
				Send(behaviour, "OnDisable");
				Send(behaviour, "OnDestroy");
				behaviours.Remove(behaviour);
				starting.Remove(behaviour);
			}
			objects.Remove(gameObject);
		}

		// Calls a message by name, private ones too; an exception is logged and the frame goes on, as in Unity.
		static void Send(MonoBehaviour behaviour, string message) {
			var key = (behaviour.GetType(), message);
			if (!messages.TryGetValue(key, out var method)) {
				for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
					method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = method;
			}
			try {
				method?.Invoke(behaviour, null);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}
}
