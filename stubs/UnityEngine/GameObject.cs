// Stand-in for UnityEngine.GameObject: an object with a Transform and components, active or not, found by name or path among the loaded objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every public constructor registers the object in a shared list that Find scans oldest first.
	/// The Transform is always the first component, and AddComponent wakes scripts through the
	/// PlayerLoop when the object is active in the hierarchy, which needs every ancestor to be
	/// active as well. Component lookups follow the order in which components were added and visit
	/// children depth first.
	/// </summary>
	public sealed class GameObject : Object
	{
		/// <summary>Every live GameObject, oldest first.</summary>
		internal static readonly List<GameObject> _all = new List<GameObject>();

		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			Transform t = new Transform();
			t._gameObject = this;
			_components.Add(t);
			if (register)
			{
				_all.Add(this);
			}
		}

		public Transform transform
		{
			get { return (Transform)_components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform._parent;
				return _activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy)
			{
				if (value)
				{
					PlayerLoop.Activate(this);
				}
				else
				{
					PlayerLoop.Deactivate(this);
				}
			}
		}

		#region Components
		/// <summary>Adds the component, first the ones its [RequireComponent] asks for that are missing; an active GameObject wakes it.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r._type) == null)
				{
					AddComponent(r._type);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c._gameObject = this;
			_components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
			{
				PlayerLoop.Awaken(mb);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		/// <summary>The first component whose class has this name.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in _components)
			{
				if (c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// This is private here, while Unity's GameObject exposes GetComponents(Type) publicly.
		/// Only the generic GetComponents&lt;T&gt; can be called from outside.
		/// </summary>
		Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
		}

		/// <summary>
		/// This is private here, unlike Unity's public GetComponentInChildren(Type, bool). The
		/// object's own components are checked first, then each child's subtree in order, and
		/// inactive ones are skipped unless includeInactive is set.
		/// </summary>
		Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				Component c = GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			foreach (Transform child in transform._children)
			{
				Component c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			CollectInChildren(typeof(T), includeInactive, found);
			return found.ToArray();
		}

		void CollectInChildren<T>(Type type, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
				{
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in transform._children)
			{
				child.gameObject.CollectInChildren(type, includeInactive, found);
			}
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t._parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					Component c = t.gameObject.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T[] GetComponentsInParent<T>()
		{
			List<T> found = new List<T>();
			for (Transform t = transform; t != null; t = t._parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					found.AddRange(t.gameObject.GetComponents<T>());
				}
			}
			return found.ToArray();
		}
		#endregion

		#region Find
		/// <summary>
		/// The active GameObject with this name, or with this path ("a/b/c": c whose parent is b whose
		/// parent is a; a leading '/' asks a to be a root). Null if none.
		/// </summary>
		public static GameObject Find(string name)
		{
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in _all)
			{
				if (go.activeInHierarchy && go.IsAtPath(parts, fromRoot))
				{
					return go;
				}
			}
			return null;
		}

		bool IsAtPath(string[] parts, bool fromRoot)
		{
			Transform t = transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.gameObject.name != parts[i])
				{
					return false;
				}
				t = t._parent;
			}
			return !fromRoot || t == null;
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(new[] { this }, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> targets = new List<GameObject>();
			foreach (Transform t in GetComponentsInChildren<Transform>())
			{
				targets.Add(t.gameObject);
			}
			Deliver(targets, methodName, parameter, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		/// <summary>Calls the method of this name on every MonoBehaviour of the active targets.</summary>
		static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go._components.ToArray())
				{
					if (c is MonoBehaviour mb && PlayerLoop.CallMessage(mb, methodName, value))
					{
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
		#endregion
	}
}
