// Stand-in for UnityEngine.Application (an Android player) and SystemInfo; scene loads go to the Engine's scene table.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string version
		{
			get { return Engine.Version; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return Engine.SystemLanguage; }
		}

		public static string persistentDataPath
		{
			get
			{
				string dir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsPath)), "PersistentData");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string loadedLevelName
		{
			get { return Engine.CurrentScene; }
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadSceneAsync(name);
		}

		public static void OpenURL(string url)
		{
			// Only logs the address; Unity's Application.OpenURL opens it on the device.
			Console.Error.WriteLine("[Application.OpenURL] " + url);
		}

		public static void Quit()
		{
			// Only logs the call; Unity's Application.Quit closes the player.
			Console.Error.WriteLine("[Application.Quit]");
		}
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		English, Japanese, Korean, Portuguese, Spanish
	}

	public static class SystemInfo
	{
		// A stable id kept beside the PlayerPrefs file, so two starts agree.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsPath)), "DeviceId.txt");
				if (File.Exists(file))
				{
					string id = File.ReadAllText(file).Trim();
					if (id.Length > 0)
					{
						return id;
					}
				}
				string made = Guid.NewGuid().ToString("N");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, made);
				return made;
			}
		}

		public static string operatingSystem
		{
			// A fixed string here, where Unity reports the system of the device it runs on.
			get { return "Android OS 8.0.0 / API-26"; }
		}
	}
}
