// Stand-in for Unity's UnityEngine.GameObject (the engine is not rebuilt here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool hidden;
		internal bool asset;
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		// An asset (a Resources prefab) is not part of the scene: nothing finds it and its scripts do not wake.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			activeSelf = true;
			ownTransform = new Transform();
			Attach(ownTransform);
			if (!asset)
			{
				EngineLoop.objects.Add(this);
			}
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only stores the flag: unlike in Unity, no OnEnable or OnDisable runs on this
			// object's scripts or its children's.
			activeSelf = value;
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the component; a script's Awake runs here.</summary>
		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (component is MonoBehaviour mb && !asset)
			{
				// Awake runs at once even when the object is inactive, whereas Unity defers it
				// until the object is first activated.
				EngineLoop.CallMessage(mb, "Awake", null);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		/// <summary>This object's and its descendants' components, depth first; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			EngineLoop.Deliver(new[] { this }, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>Sends the message to this object and every active descendant.</summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var targets = new List<GameObject>();
			AddActiveTree(this, targets);
			EngineLoop.Deliver(targets, methodName, parameter, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		static void AddActiveTree(GameObject go, List<GameObject> targets)
		{
			targets.Add(go);
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
				{
					AddActiveTree(child.gameObject, targets);
				}
			}
		}

		/// <summary>The first active scene object with this name.</summary>
		public static GameObject Find(string name)
		{
			return EngineLoop.objects.FirstOrDefault(go => go.name == name && !go.hidden && go.activeInHierarchy);
		}
	}
}
