// Stand-in for UnityEngine.Transform: the hierarchy and local/world placement; FindChild/Find make a missing child, as the scene would hold it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == parentTransform)
			{
				return;
			}
			GameObject go = gameObject;
			bool wasRunning = Lifecycle.InScene(go) && go.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if ((object)parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if ((object)p != null)
			{
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool running = Lifecycle.InScene(go) && go.activeInHierarchy;
			if (running && !wasRunning)
			{
				Lifecycle.WakeTree(go);
			}
			else if (wasRunning && !running)
			{
				Lifecycle.SleepTree(go);
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				return (object)parentTransform == null ? s : Vector3.Scale(parentTransform.lossyScale, s);
			}
		}

		public Vector3 position
		{
			get
			{
				if ((object)parentTransform == null)
				{
					return localPosition;
				}
				return parentTransform.TransformPoint(localPosition);
			}
			set
			{
				if ((object)parentTransform == null)
				{
					localPosition = value;
					return;
				}
				localPosition = parentTransform.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		// Returns the child at the path ('/' separated), making empty active children where there are none.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.name == part && !child.destroyed)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
				{
					// Unity's Transform.Find returns null when a part of the path has no child;
					// this stub instead hangs a new object there, with the layer of the object
					// above it and placed in local space (worldPositionStays false), so any path
					// yields an object.
					GameObject made = new GameObject(part);
					made.layer = t.gameObject.layer;
					made.transform.SetParent(t, false);
					next = made.transform;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
