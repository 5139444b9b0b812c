// Stand-in for UnityEngine.GameObject: active state, components (GetComponent adds a missing concrete one), messages, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool keepOnLoad;
		bool selfActive = true;
		Transform ownTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = (Transform)Create(typeof(Transform));
			Engine.objects.Add(this);
		}

		internal GameObject(string name, bool prefab) : this(name)
		{
			isPrefab = prefab;
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; (object)t != null; t = t.parent)
				{
					if (!t.gameObject.selfActive)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed)
			{
				return;
			}
			bool was = activeInHierarchy;
			selfActive = value;
			if (!Lifecycle.InScene(this))
			{
				return;
			}
			if (!was && activeInHierarchy)
			{
				Lifecycle.WakeTree(this);
			}
			else if (was && !value)
			{
				Lifecycle.SleepTree(this);
			}
		}

		internal void SetActiveSilently(bool value)
		{
			selfActive = value;
		}

		Component Create(Type type)
		{
			Component.pendingOwner = this;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				Component.pendingOwner = null;
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			Component.pendingOwner = null;
			c.SetOwner(this);
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("Can't add component '" + type.Name + "' to " + name);
				return null;
			}
			Component c = Create(type);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				Lifecycle.Wake(mb);
			}
			return c;
		}

		internal static bool CanMake(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericTypeDefinition
				&& type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		internal T GetComponentHere<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T GetComponent<T>()
		{
			T found = GetComponentHere<T>();
			if (found != null || destroyed || !CanMake(typeof(T)))
			{
				return found;
			}
			// Unity returns null when nothing matches; here a concrete component type with a
			// parameterless constructor is added and returned instead.
			return (T)(object)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			if (!destroyed && CanMake(type))
			{
				return AddComponent(type);
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed)
				{
					for (Type t = c.GetType(); t != null; t = t.BaseType)
					{
						if (t.Name == type || t.FullName == type)
						{
							return c;
						}
					}
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, list, true, includeInactive);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, list, true, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool deep, bool includeInactive)
		{
			if (deep && !includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components)
			{
				if (!c.destroyed && c is T)
				{
					list.Add((T)(object)c);
				}
			}
			if (deep)
			{
				foreach (Transform child in go.transform.children)
				{
					Collect(child.gameObject, list, true, includeInactive);
				}
			}
		}

		public void SendMessage(string methodName)
		{
			Send(methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, value, true);
		}

		void Send(string methodName, object value, bool hasArg)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed)
				{
					Messages.Send(mb, methodName, value, hasArg);
				}
			}
		}

		// Finds the scene object at the path (from a root), making empty active objects where there are none.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			GameObject root = null;
			foreach (GameObject go in Engine.RootObjects)
			{
				if (go.name == parts[0] && go.activeSelf)
				{
					root = go;
					break;
				}
			}
			if ((object)root == null)
			{
				// Unity's Find returns null on no match and, for a name without '/', searches
				// every active object, not just roots; here a missing root of that name is
				// created.
				root = new GameObject(parts[0]);
			}
			if (parts.Length == 1)
			{
				return root;
			}
			return root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
		}
	}
}
