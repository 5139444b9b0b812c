// Stand-in for UnityEngine.Object: names, Unity's null semantics (a destroyed object == null), Destroy, Instantiate, DontDestroyOnLoad.
using System;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool destroyQueued;
		string objectName = "";
		static int nextId;
		readonly int instanceId = ++nextId;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool Alive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = Alive(a);
			bool aliveB = Alive(b);
			if (!aliveA || !aliveB)
			{
				return aliveA == aliveB;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return !Alive(this);
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj))
			{
				return;
			}
			Engine.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (Alive(go))
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.activeInHierarchy)
				{
					T c = go.GetComponentHere<T>();
					if ((object)c != null)
					{
						return c;
					}
				}
			}
			return null;
		}
	}
}
