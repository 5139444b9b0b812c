// Stand-in for UnityEngine.Component and Behaviour: the object's parts; GetComponent adds a missing concrete component, as a scene would hold it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject pendingOwner;
		GameObject owner;

		public Component()
		{
			owner = pendingOwner;
			pendingOwner = null;
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		internal void SetOwner(GameObject go)
		{
			owner = go;
		}

		public Transform transform
		{
			get { return (object)owner == null ? null : owner.transform; }
		}

		public override string name
		{
			get { return (object)owner == null ? base.name : owner.name; }
			set
			{
				if ((object)owner == null)
				{
					base.name = value;
				}
				else
				{
					owner.name = value;
				}
			}
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				Lifecycle.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && Alive(gameObject) && gameObject.activeInHierarchy; }
		}

		internal void SetEnabledSilently(bool value)
		{
			isEnabled = value;
		}
	}
}
