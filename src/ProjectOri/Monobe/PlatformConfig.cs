/*
 * Holds static network and platform settings that the rest of the client reads as properties. A
 * non-empty GAME_SERVER_URL environment variable overrides both the game server and the launcher
 * addresses. Otherwise the static Connection value chooses between the local, dev, featured and
 * production targets, and any other value falls back to production.
 */
using UnityEngine;

//  플랫폼 관련 Config class.
public class PlatformConfig
{
	const bool ValanceNetLoad = false;

    public const string LaunchData = "https://storage.example/base.txt";
	public const string TestLaunchBase = "https://storage.example/testbase.txt";
	public const string DevData = "https://storage.example/devdata/";

	public static NetConnect Connection;
	public static bool IsEncrypt;

	private static string FeaturedServer = "http://featured.example/";	
	private static string LocalServer = "http://192.168.0.230:5858/";			// 로컬서버
	private static string EnvServer { get { return System.Environment.GetEnvironmentVariable("GAME_SERVER_URL"); } }	// 서버 주소 설정 (GAME_SERVER_URL)
	// 앱버전
	public static float Version {
		get {
			// float.Parse throws on a version string with more than one dot, and it reads the
			// decimal separator of the current culture.
			return float.Parse(Application.version); // 3.0 버전부터 받아오기
		}
	}

    public static string ServerUrl
    {
        get
        {
			if (!string.IsNullOrEmpty(EnvServer)) return EnvServer;
			if (Connection == NetConnect.Local) {
				return LocalServer;
			}else if (Connection == NetConnect.Dev) {
				return DevServer;
			}else if (Connection == NetConnect.FeaturedVer) {
				return FeaturedServer;
			}
			return ProdServer; // prod
        }
    }

    public static string ProdServer
    { get { return "http://prod.example/"; } } // 최신 서버
    
    public static string DevServer
    { get { return "http://dev.example:5858/"; } }

    public static string LauncherUrl {
		get {
			// The variable's value is joined directly to the path, so it must end with a slash for
			// the launcher path to come out whole.
			if (!string.IsNullOrEmpty(EnvServer)) return EnvServer + "launcher/base.txt";
			// 개발, 로컬서버 경우, 테스트용 런처.
			if (Connection == NetConnect.Dev ||
				Connection == NetConnect.Local ||
				Connection == NetConnect.FeaturedVer) {
				return TestLaunchBase;
			}
			return LaunchData; // prod일 경우, 정식 배포 런처.
		}
	}
	
	public static bool ValanceTestNetLoad {
		get {
			return ValanceNetLoad;
		}
	}
	
	public static string MoveName {
		get {
			// English is the default, so any language other than Korean gets the English file.
			string name = "En.mp4";
			if (Language.CurrentLanguage() == LanguageCode.KO) {
				name = "Ko.mp4";
			}else if (Language.CurrentLanguage() == LanguageCode.EN) {
				name = "En.mp4";
			}	
			return name;
		}
	}
	
	public static string MovieUrl {
		get {
			return "https://storage.example/movie/" + MoveName;	
		}
	}
	public static string videoFile {
		get {			 
			// Uses the same file name as MovieUrl, placed under the app's persistent data folder.
			return Application.persistentDataPath + "/" + MoveName;
		}
	}
	
	public static bool IsProduction {
		get {
			// Unlike ServerUrl, this ignores GAME_SERVER_URL, so it depends only on Connection and
			// can report production while the server address comes from the environment variable.
			if (Connection == NetConnect.Local) {
				return false;
			}else if (Connection == NetConnect.Dev) {
				return false;
			}else if (Connection == NetConnect.FeaturedVer) {
				return false;
			}
			return true;
		}
	}
}
