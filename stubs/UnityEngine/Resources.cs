// Stand-in for UnityEngine.Resources: text assets read from Engine.ResourcesPath; any other path gives a blank placeholder (a prefab is an empty GameObject off the scene).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				TextAsset text = LoadText(path);
				if ((object)text != null || type == typeof(TextAsset))
				{
					return text;
				}
			}
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				// Any path gives a GameObject here, even one with nothing behind it, unlike Unity,
				// which returns null when no asset is found at the path.
				return LoadPrefab(path);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				return LoadPrefab(path).GetComponent(type);
			}
			// Other Object types get a new blank instance rather than Unity's null for a missing
			// asset.
			return Blank(path, type);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			string folder = Path.Combine(Engine.ResourcesPath, path);
			// Only text assets are gathered, so for any other type the array is empty, whereas
			// Unity returns the assets of that type in the folder.
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
				{
					if (textExtensions.Contains(Path.GetExtension(file)))
					{
						found.Add(LoadText(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file)));
					}
				}
			}
			return found.Where(o => (object)o != null).ToArray();
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.asset = Load(path, type);
			request.isDone = true;
			request.progress = 1f;
			return request;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing and cached assets stay, whereas Unity frees assets that are no
			// longer referenced.
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			op.progress = 1f;
			return op;
		}

		static TextAsset LoadText(string path)
		{
			Object cached;
			string key = "text:" + path;
			if (cache.TryGetValue(key, out cached) && Object.Alive(cached))
			{
				return (TextAsset)cached;
			}
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(Engine.ResourcesPath, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = Path.GetFileName(path);
					cache[key] = asset;
					return asset;
				}
			}
			return null;
		}

		static GameObject LoadPrefab(string path)
		{
			Object cached;
			string key = "prefab:" + path;
			if (cache.TryGetValue(key, out cached) && Object.Alive(cached))
			{
				return (GameObject)cached;
			}
			GameObject prefab = new GameObject(Path.GetFileName(path), true);
			cache[key] = prefab;
			if (Engine.PrefabBuilder != null)
			{
				try
				{
					Engine.PrefabBuilder(path, prefab);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return prefab;
		}

		static Object Blank(string path, Type type)
		{
			Object cached;
			string key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out cached) && Object.Alive(cached))
			{
				return cached;
			}
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
			{
				return null;
			}
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = Path.GetFileName(path);
			cache[key] = blank;
			return blank;
		}

		internal static void ClearCache()
		{
			cache.Clear();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
