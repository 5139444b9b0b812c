// Stand-in for Unity's built-in components (Camera, AudioSource, renderers, colliders, ParticleSystem): they keep the values set; nothing is drawn, played or simulated.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class SpriteMask : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class ParticleSystem : Component
	{
		public bool loop { get; set; } = true;
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		// Unity's built-in layers keep their numbers; any other name gets a stable number from 8 up.
		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(builtIn, layerName);
			if (i >= 0 && layerName.Length > 0)
			{
				return i;
			}
			int n = Array.IndexOf(Engine.Layers, layerName);
			if (n < 0 && !string.IsNullOrEmpty(layerName))
			{
				// Unity gives -1 for a name the project doesn't define; here an unknown name
				// claims the first empty slot from 8 on and keeps it, so -1 comes only when no
				// empty slot is left.
				n = Array.IndexOf(Engine.Layers, null, 8);
				if (n >= 0)
				{
					Engine.Layers[n] = layerName;
				}
			}
			return n;
		}
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Console.Error.WriteLine("[Handheld.PlayFullScreenMovie] " + path);
			return true;
		}
	}

	public enum FullScreenMovieControlMode
	{
		Hidden
	}

	public enum FullScreenMovieScalingMode
	{
		Fill
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			// Unity reads the Java static field; here a request for an AndroidJavaObject gets a
			// blank object, and any other type gets its default.
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(fieldName);
			}
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
