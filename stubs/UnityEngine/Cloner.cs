// Stand-in for Unity's Instantiate copy: the object, its children and components; fields copied as Unity's serializer does, references into the copied hierarchy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent)
		{
			if (!Object.Alive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceRoot = original as GameObject;
			Component sourceComponent = original as Component;
			if ((object)sourceComponent != null)
			{
				sourceRoot = sourceComponent.gameObject;
			}
			if ((object)sourceRoot == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceComparer.Instance), new Dictionary<object, object>(ReferenceComparer.Instance), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
			bool wasDeferring = Engine.deferWake;
			Engine.deferWake = false;
			GameObject rootCopy = CopyTree(sourceRoot, parent, map);
			rootCopy.name = sourceRoot.name + "(Clone)";
			Dictionary<object, object> deep = new Dictionary<object, object>(ReferenceComparer.Instance);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				Component from = pair.Key as Component;
				if ((object)from != null && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, map, deep, from.GetType().Assembly == typeof(Object).Assembly);
				}
			}
			Engine.deferWake = wasDeferring;
			if (Lifecycle.InScene(rootCopy))
			{
				if (wasDeferring)
				{
					CollectWake(rootCopy);
				}
				else
				{
					Lifecycle.WakeTree(rootCopy);
				}
			}
			return (object)sourceComponent != null ? (Object)map[sourceComponent] : rootCopy;
		}

		static void CollectWake(GameObject go)
		{
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour)
				{
					Engine.pendingWake.Add((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				CollectWake(child.gameObject);
			}
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.SetActiveSilently(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if ((object)parent != null)
			{
				t.SetParent(parent, false);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component.pendingOwner = copy;
				Component made;
				try
				{
					made = (Component)Activator.CreateInstance(c.GetType(), true);
				}
				catch (TargetInvocationException e)
				{
					Component.pendingOwner = null;
					Debug.LogException(e.InnerException ?? e);
					continue;
				}
				Component.pendingOwner = null;
				made.SetOwner(copy);
				copy.components.Add(made);
				Behaviour b = made as Behaviour;
				if ((object)b != null)
				{
					b.SetEnabledSilently(((Behaviour)c).enabled);
				}
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
			{
				if (!child.destroyed)
				{
					CopyTree(child.gameObject, t, map);
				}
			}
			return copy;
		}

		// Copies the fields Unity would serialize (every field for the stand-ins' own types).
		static void CopyFields(object from, object to, Dictionary<object, object> map, Dictionary<object, object> deep, bool allFields)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					if (!(allFields || stub) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
					{
						continue;
					}
					object copied;
					if (TryCopy(f.GetValue(from), f.FieldType, map, deep, allFields || stub, out copied))
					{
						f.SetValue(to, copied);
					}
				}
			}
		}

		static bool TryCopy(object value, Type declared, Dictionary<object, object> map, Dictionary<object, object> deep, bool stub, out object copied)
		{
			copied = value;
			if (value == null)
			{
				// A null field stays null here, where Unity's serializer gives a null array, List
				// or serializable-class field a new empty value.
				return !declared.IsValueType;
			}
			Object uo = value as Object;
			if ((object)uo != null)
			{
				object mapped;
				if (map.TryGetValue(uo, out mapped))
				{
					copied = mapped;
				}
				return true;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string)
			{
				return true;
			}
			// An object met again in the same clone is reused, so shared references stay shared
			// and cycles end here; Unity's serializer copies plain classes by value, so there each
			// field gets its own copy.
			if (deep.TryGetValue(value, out copied))
			{
				return true;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array made = Array.CreateInstance(type.GetElementType(), array.Length);
				deep[value] = made;
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					if (TryCopy(array.GetValue(i), type.GetElementType(), map, deep, stub, out item))
					{
						made.SetValue(item, i);
					}
				}
				copied = made;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList made = (IList)Activator.CreateInstance(type);
				deep[value] = made;
				Type item = type.GetGenericArguments()[0];
				foreach (object o in list)
				{
					object c;
					made.Add(TryCopy(o, item, map, deep, stub, out c) ? c : null);
				}
				copied = made;
				return true;
			}
			bool systemType = type.Namespace != null && type.Namespace.StartsWith("System");
			if (!systemType && !typeof(Delegate).IsAssignableFrom(type) && (type.IsSerializable || type.Assembly == typeof(Object).Assembly))
			{
				object made;
				try
				{
					made = Activator.CreateInstance(type, true);
				}
				catch (Exception)
				{
					made = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				}
				deep[value] = made;
				CopyFields(value, made, map, deep, stub);
				copied = made;
				return true;
			}
			copied = null;
			return false;
		}

		sealed class ReferenceComparer : IEqualityComparer<object>
		{
			internal static readonly ReferenceComparer Instance = new ReferenceComparer();

			public new bool Equals(object a, object b)
			{
				return ReferenceEquals(a, b);
			}

			public int GetHashCode(object o)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
