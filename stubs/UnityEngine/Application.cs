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

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isMobilePlatform
		{
			get { return true; }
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

		public static string temporaryCachePath
		{
			get { return persistentDataPath; }
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory; }
		}

		public static string loadedLevelName
		{
			get { return Engine.CurrentScene; }
		}

		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }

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
			Console.Error.WriteLine("[Application.OpenURL] " + url);
		}

		public static void Quit()
		{
			Console.Error.WriteLine("[Application.Quit]");
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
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
			get { return "Android OS 8.0.0 / API-26"; }
		}

		public static string deviceModel
		{
			get { return "Stand-in Device"; }
		}

		public static int systemMemorySize
		{
			get { return 2048; }
		}
	}
}
