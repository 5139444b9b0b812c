/*
 * Runs the title scene, which plays the localized intro animation and then loads all game data
 * before moving on to the next scene. When the intro ends, StartLoad parses the local tables and
 * fetches the launcher version JSON. That JSON either raises an update or maintenance popup, or
 * lists file bundles and leads to a chain of server table downloads, bundle downloads, bundle
 * parsing and login requests. Each request is queued on WWWManager, and its success callback
 * starts the next step. m_iNetComplete is the shared progress index, reset at the start of each
 * phase. Update polls two completion flags to start the login chain, and any failure shows a retry
 * panel that repeats the failed step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine;
using UnityEngine.Advertisements;


public class TitleManagerScript : Scene
{
	/// <summary>
	/// Set when the title intro finishes; loading starts only from that point.
	/// </summary>
	bool m_bCompleteIntro = false;
	/// <summary>
	/// Makes StartLoad run once, whether it is called from the intro-end handler or from the Wi-Fi
	/// popup.
	/// </summary>
	bool m_bStartLoad = false;
	public GameObject TitleEffect;
	public bool IsForceLoad = false;
	Text m_tLoadingState;
	Text m_tPercent;
	Image m_sGage;
	Slot m_sBackB;
	/// <summary>
	/// Transform named "active" under the background skeleton; Update copies its position onto
	/// m_tTitleEffect every frame.
	/// </summary>
	Transform m_tActive;
	Transform m_tTitleEffect;
	public int UserId = -1;
	public string strAccess = string.Empty;
	/// <summary>
	/// Request that failed most recently; CallBackReload repeats it.
	/// </summary>
	WWWObject m_wNetFail;
	WWWObject m_wAssetBundle;
	/// <summary>
	/// Progress index shared by two phases: it counts m_arrNetData entries during the table
	/// downloads, then bundles in DataManager.ListAssetBundle. LoadDaily and LoadAssetBundle each
	/// reset it to zero.
	/// </summary>
	int m_iNetComplete = 0;
	/// <summary>
	/// Holds NetCallData items, so each server table URL is paired with the callback that parses
	/// it.
	/// </summary>
	ArrayList m_arrNetData = new ArrayList();
	string m_strUpdateURL = string.Empty;
	AudioClip m_aBgm = null;
	
	bool m_bOnceNotiWifi = false;
	
	bool IsAllAssetLoadStart = false;
	bool IsAllAssetLoadComplete = false;
	/// <summary>
	/// Set once the file bundles are parsed, or early when test data is loaded from the network;
	/// Update needs this and IsAllAssetLoadComplete before calling CompleteLoading.
	/// </summary>
	bool IsFileLoadComplete = false;
	bool IsFileLoadStart = false;
	bool IsIconLoadComplete = false;
	bool IsIconLoadStart = false;
	bool IsHeroLoadComplete = false;
	bool IsHeroLoadStart = false;
	WWWMovie wMovie;
	public override void OnAwake ()
	{
		m_aBgm = (AudioClip)Resources.Load("Sound/BGM/Title", typeof(AudioClip));
	}
	
	// Use this for initialization
	void Start ()
	{
		// Registers alert, sound and badge notification types and clears pending local
		// notifications before anything else runs.
		SetAlram();
		SkeletonAnimation sTitle = transform.FindChild("TitleAni").GetComponent<SkeletonAnimation>();

		SkeletonAnimation sTitleBg = transform.FindChild("TitleBackAni").GetComponent<SkeletonAnimation>();
		
		// Cached here because Update dereferences m_tActive and m_tTitleEffect every frame.
		m_tActive = ConstData.GetChildTransform(sTitleBg.transform, "active");
		m_tTitleEffect = transform.FindChild("title_step_01");
		Singleton<SoundManager>.Instance.PlayBgm(m_aBgm);
		
		// Loading is not started here; AniStart's intro-end handler starts it.
		StartCoroutine(AniStart());
		Singleton<SoundManager>.Instance.PlaySfxAudioSource(GetComponent<AudioSource>(), false);
	}
	
	void SetDevState()
	{
		GameObject oBottomAnchor = transform.FindChild("BottomAnchor").gameObject;
		Text sDevState = oBottomAnchor.transform.FindChild("txtUrl").GetComponent<Text>();
		// Shows the server URL outside production builds and leaves the text blank in production.
		if(!PlatformConfig.IsProduction)
			sDevState.text = PlatformConfig.ServerUrl;
		else
			sDevState.text = string.Empty;
	}
	
	PopupTitleUpdateScript CreatePopupTitleUpdate()
	{
		GameObject oTemp = (GameObject)Instantiate(Resources.Load("Title/PopupTitleUpdate"));
		PopupTitleUpdateScript script = oTemp.GetComponent<PopupTitleUpdateScript>();
		return script;
	}
	
	void UpdateOk()
	{
		// Opens the store URL taken from the version JSON, then reloads the Title scene so the
		// version check runs again.
		Application.OpenURL(m_strUpdateURL);

		Application.LoadLevel("Title");
	}
	void InspectOk()
	{
		
	}
	/// <summary>
	/// Pairs one download URL with the callback that parses its text content.
	/// </summary>
	public class NetCallData
	{
		public WWWObject.CompleteReturnCallBack CallBack;
		public string NetAddress = string.Empty;
	}
	/// <summary>
	/// Builds the server table list that LoadData downloads one entry at a time. The price entry's
	/// callback also sets up billing, and the test entries are added only when ValanceTestNetLoad
	/// is on. Dictionary keys must be unique, because Add throws on a duplicate URL.
	/// </summary>
	void SetNetWorkFunc()
	{
		ConfigData data = Singleton<DataManager>.Instance.Config;
		Dictionary<string, WWWObject.CompleteReturnCallBack> dicData = new Dictionary<string, WWWObject.CompleteReturnCallBack>
		{
			//Inventory
			{PlatformConfig.ServerUrl + "data/inventory_costs.json", data.LoadInventoryCost},

			//Level
			{PlatformConfig.ServerUrl + "data/levels.json", LoadLevel},

			//Price
			{PlatformConfig.ServerUrl + "data/shop_items.json", LoadPayment},

			//Reward
			{PlatformConfig.ServerUrl + "data/achievements.json", LoadAchievement},

			{PlatformConfig.ServerUrl + "data/generators.json", LoadGenerator},

			{PlatformConfig.ServerUrl + "data/mana_generators.json", LoadMpGenerator},

			{PlatformConfig.ServerUrl + "data/machine_costs.json", LoadProduct},

			{PlatformConfig.ServerUrl + "data/machines.json", LoadProductPurchase},

			{PlatformConfig.ServerUrl + "data/monsters.json", LoadMonsterSell},

			{PlatformConfig.ServerUrl + "data/constants.json", data.LoadConstants},

			{PlatformConfig.ServerUrl + "data/assist.json", data.LoadAssist},
		};
		
		if(PlatformConfig.ValanceTestNetLoad)
		{
			dicData.Add("https://devdata.example/testdata/CommonData.txt", LoadCommon);
			dicData.Add("https://devdata.example/testdata/EventStage.txt", LoadEventStage);
			dicData.Add("https://devdata.example/testdata/NewMonster.txt", LoadMonster);
			dicData.Add("https://devdata.example/testdata/NewHeroMonster.txt", LoadMonsterHero);
			dicData.Add("https://devdata.example/testdata/EnemyMonster.txt", LoadMonsterEnemy);
			dicData.Add("https://devdata.example/testdata/BonusMonster.txt", LoadMonsterBonus);
			dicData.Add("https://devdata.example/testdata/Stage/Stage1.txt", LoadStage);
			dicData.Add("https://devdata.example/testdata/Stage/Stage2.txt", LoadStage);
			dicData.Add("https://devdata.example/testdata/Stage/Stage3.txt", LoadStage);
			dicData.Add("https://devdata.example/testdata/Stage/Stage4.txt", LoadStage);
			dicData.Add("https://devdata.example/testdata/Stage/Stage5.txt", LoadStage);
		}


		
		// Cleared first so that a second call does not queue every table twice; items follow the
		// dictionary's enumeration order.
		m_arrNetData.Clear();
		foreach(KeyValuePair<string, WWWObject.CompleteReturnCallBack> pair in dicData)
		{
			NetCallData cData = new NetCallData();
			cData.NetAddress = pair.Key;
			cData.CallBack = pair.Value;
			m_arrNetData.Add(cData);
		}
	}
	
	/// <summary>
	/// Parses the tables bundled under Resources synchronously, before any network request is made.
	/// </summary>
	void LocalLoad()
	{

		Dictionary<string, ParsingBase> dicParsing = new Dictionary<string, ParsingBase>
		{
			{"Tables/HeroSkill", new ParsingHeroSkill()},

			{"Tables/HeroPassive", new ParsingHeroPassive()},

			{"Tables/NormalSkill", new ParsingMonsterSkill()},

			{"Tables/EtcHelpList", new ParsingEtcHelp()},

			{"Tables/Quest", new ParsingQuest()},

			{"Tables/PvpAi", new ParsingPvpPattern()},

			{"Tables/LevelUpMessage", new ParsingLevelUpMessage()},

			{"Tables/FailTip", new ParsingFailTip()},

			{"Tables/ViewPurchasePopup", new ParsingViewPurchase()}
		};


		
		foreach(KeyValuePair<string, ParsingBase> pair in dicParsing)
		{
			TextAsset tTemp = (TextAsset)Resources.Load(pair.Key);
			pair.Value.Parse( tTemp.text );
		}
		
		Dictionary<TutorialState, string> dicTutorial = new Dictionary<TutorialState, string>()
		{
			{TutorialState.GameSample, "TutorialGameSample"},
			{TutorialState.GamePvp, "TutorialGamePvp"},
			{TutorialState.MenuSample, "TutorialMenuSample"},
			{TutorialState.Menu1, "TutorialStage1"},
			{TutorialState.Menu2, "TutorialStage2"},
			{TutorialState.Menu5, "TutorialStage5"},
			{TutorialState.Menu7, "TutorialStage7"},
			{TutorialState.Menu8, "TutorialStage13"},
			{TutorialState.Menu24, "TutorialStage24"},
			{TutorialState.Game9, "TutorialGame9"},
			{TutorialState.Game16, "TutorialGame16"},
			{TutorialState.Pvp, "TutorialPvp"},
			{TutorialState.PvpList, "TutorialPvpList"},
		};
		// Walks every TutorialState from GameSample up to End. Each of those values needs a key in
		// dicTutorial, or the indexer throws KeyNotFoundException.
		for (TutorialState eState = TutorialState.GameSample; eState < TutorialState.End; eState++)
		{
			string strTemp = "Tables/Tutorial/" + dicTutorial[eState];
			TextAsset tTemp = (TextAsset)Resources.Load(strTemp);
			
			new ParsingTutorial(eState, tTemp.text);
		}
	}

	void LoadCommon(string strContent)
	{
		new ParsingCommon(strContent);
	}
	
	void LoadEventStage(string strContent)
	{
		new ParsingEventStage(strContent);
	}
	
	void LoadMonster(string strContent)
	{
		new ParsingMonster(strContent);
	}

	void LoadMonsterHero(string strContent)
	{
		new ParsingMonsterHero(strContent);
	}
	
	void LoadMonsterEnemy(string strContent)
	{
		new ParsingMonsterEnemy(strContent);
	}

	void LoadMonsterBonus(string strContent)
	{
		new ParsingMonsterBonus(strContent);
	}

	void LoadLevel(string strContent)
	{
		new ParsingLevel(strContent);
	}

	void LoadAchievement(string strContent)
	{
		new ParsingAchievement(strContent);
	}

	void LoadGenerator(string strContent)
	{
		new ParsingGenerator(strContent);
	}
	
	void LoadMpGenerator(string strContent)
	{
		new ParsingMpGenerator(strContent);
	}
	
	void LoadProduct(string strContent)
	{
		new ParsingProduct(strContent);
	}	
	
	void LoadProductPurchase(string strContent)
	{
		new ParsingProductPurchase(strContent);
	}	

	void LoadMonsterSell(string strContent)
	{
		new ParsingMonsterSell(strContent);
	}
	
	void LoadStage(string strContent)
	{
		new ParsingStage(strContent);
	}

	void LoadPayment(string strContent)
	{
		new ParsingPayment(strContent);

		// Billing is set up only after the price table has been parsed.
		Singleton<GameManager>.Instance.InitBilling();
	}
	/// <summary>
	/// Runs the local parse, builds the download list and requests the version file. m_bStartLoad
	/// makes any second call do nothing.
	/// </summary>
	void StartLoad()
	{
		if(m_bStartLoad)
			return;
		
		m_bStartLoad = true;
		LocalLoad ();
		SetNetWorkFunc();
		LoadVersion();
		
	}
	
	/// <summary>
	/// Picks the title skin from the current language (KO, JA, otherwise English), caches the
	/// loading UI and plays both intros. It then loops forever as a coroutine, copying the colour
	/// of the back_A slot onto the bg sprite each frame.
	/// </summary>
	IEnumerator AniStart()
	{
		SkeletonAnimation sTitle = transform.FindChild("TitleAni").GetComponent<SkeletonAnimation>();

		if(Language.CurrentLanguage() == LanguageCode.KO)
		{
			sTitle.initialSkinName = "KOREA";
			sTitle.skeleton.SetSkin("KOREA");
		}
		else if(Language.CurrentLanguage() == LanguageCode.JA)
		{
			sTitle.initialSkinName = "JAPAN";
			sTitle.skeleton.SetSkin("JAPAN");
		}
		else
		{
			sTitle.initialSkinName = "ENGLISH";
			sTitle.skeleton.SetSkin("ENGLISH");
		}

		GameObject oBottomAnchor = transform.FindChild("BottomAnchor").gameObject;
		GameObject oUpAnchor = transform.FindChild("UpAnchor").gameObject;
		
		m_tLoadingState = oBottomAnchor.transform.FindChild("txtState").GetComponent<Text>();
		m_tPercent = oBottomAnchor.transform.FindChild("Percent").GetComponent<Text>();
		m_sGage = oBottomAnchor.transform.FindChild("Gage").GetComponent<Image>();
		m_sGage.fillAmount = 0f;
		
		sTitle.state.SetAnimation(0, "intro", false);
		// Acts only when the state's string form equals "intro". It shows the UI anchors that were
		// hidden below, places the percent text at the gauge's height and starts loading.
		sTitle.state.End += (Spine.AnimationState state, int trackIndex) =>
		{
			string strTemp = state.ToString();

			if("intro" == strTemp)
			{
				oBottomAnchor.SetActive(true);
				oUpAnchor.SetActive(true);
				m_bCompleteIntro = true;
				
				m_tPercent.transform.localPosition = new Vector3(0f, m_sGage.transform.localPosition.y, 0f);
				sTitle.timeScale = 1f;
				
				StartLoad();
				
				SetDevState();
			}
		};

		// Spine events: "sound" plays the title sound effect, and "title_step_02" spawns
		// TitleEffect at the position of the skeleton's "active" child.
		sTitle.state.Event += delegate(Spine.AnimationState STATE, int trackIndex, Spine.Event e) 
		{
			string strTemp = e.ToString();
			
			if("sound" == strTemp)
			{
				Singleton<SoundManager>.Instance.Play(SFXINDEX.Title, false);
			}
			
			if("title_step_02" == strTemp)
			{
				Vector3 vPosition = ConstData.GetChildTransform(sTitle.transform, "active").position;
				
				GameObject oTemp = Instantiate(TitleEffect) as GameObject;
				oTemp.transform.position = vPosition;
			}
		};
		
		SkeletonAnimation sTitleBack = transform.FindChild("TitleBackAni").GetComponent<SkeletonAnimation>();
		
		sTitleBack.state.SetAnimation(0, "intro", false);
		sTitleBack.state.End += (Spine.AnimationState state, int trackIndex) =>
		{
			string strTemp = state.ToString();

			if("intro" == strTemp)
			{
				sTitleBack.timeScale = 1f;
			}
		};
		
		
		Slot BackA = sTitleBack.skeleton.FindSlot("back_A");
		GameObject oBgA = ConstData.GetChildTransform(sTitleBack.transform.transform, "back_A").transform.FindChild("bg").gameObject;

		// The anchors stay hidden until the intro-end handler above shows them again.
		oBottomAnchor.SetActive(false);
		oUpAnchor.SetActive(false);

		while(true)
		{
			Color cTemp = new Color();
			cTemp.a = BackA.a;
			cTemp.r = BackA.r;
			cTemp.g = BackA.g;
			cTemp.b = BackA.b;
			
			oBgA.GetComponent<SpriteRenderer>().color = cTemp;

			yield return null;
		}
	}
	
	/// <summary>
	/// Queues the request for the launcher JSON. ParsingDataVersion handles a success, and both a
	/// failure and a timeout go to LoadFail.
	/// </summary>
	void LoadVersion()
	{
		D.log("LoadVersion");
		WWWDocumentData wwwData = new WWWDocumentData();
		wwwData.strPath = PlatformConfig.LauncherUrl;
		wwwData.CallReturnBack = ParsingDataVersion;
		wwwData.CallBackFail = LoadFail;
		wwwData.CallBackFailTimeOver = LoadFail;
		Singleton<WWWManager>.Instance.AddQueue(wwwData);
		
		m_tLoadingState.text = Language.Get("OnTheAnvil","Ui");
	}
	
	/// <summary>
	/// Reads the "Address" block for the base URL, version, maintenance flag and times, and the
	/// store URL for the platform. Missing keys keep their defaults, so a JSON without "Address"
	/// gives version 0, no maintenance and normal loading.
	/// </summary>
	void ParsingDataVersion(string strContent)
	{
		Dictionary<string, object> dicResult = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;

		string strUrl = string.Empty;
		float fVer = 0f;
		bool bInspect = false;
		
		string strInspectStart = string.Empty;
		string strInspectFinish = string.Empty;
		
		// The bundle list and the load-complete flag are reset so that CompleteLoading can run
		// again after a reload.
		Singleton<DataManager>.Instance.ListAssetBundle.Clear ();
		Singleton<DataManager>.Instance.IsLoadComplete = false;
		
		if(dicResult.ContainsKey("Address"))
		{
			Dictionary<string, object> dicAddress = dicResult["Address"] as Dictionary<string, object>;

			if(dicAddress.ContainsKey("BaseUrl"))
			{
				strUrl = JsonUtil.GetStringValue(dicAddress, "BaseUrl");
			}

			if(dicAddress.ContainsKey("ver"))
			{
				fVer = JsonUtil.GetFloatValue(dicAddress, "ver");
			}

			if(dicAddress.ContainsKey("inspect"))
			{
				bInspect = JsonUtil.GetBoolValue(dicAddress, "inspect");
			}

			if(dicAddress.ContainsKey("inspectStart"))
			{
				strInspectStart = JsonUtil.GetStringValue(dicAddress, "inspectStart");
			}

			if(dicAddress.ContainsKey("inspectFinish"))
			{
				strInspectFinish = JsonUtil.GetStringValue(dicAddress, "inspectFinish");
			}
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(dicAddress.ContainsKey("AppleUrl"))
				{
					m_strUpdateURL = JsonUtil.GetStringValue(dicAddress, "AppleUrl");
				}
			}
			else
			{
				if(dicAddress.ContainsKey("AndroidUrl"))
				{
					m_strUpdateURL = JsonUtil.GetStringValue(dicAddress, "AndroidUrl");
				}
			}
		}

		// An update takes priority over maintenance. For example, if PlatformConfig.Version is 1.2
		// and the JSON's ver is 1.3, the update popup is shown and loading stops there.
		if(PlatformConfig.Version < fVer)
		{
			PopupTitleUpdateScript script = CreatePopupTitleUpdate();
			script.m_eState = PopupTitleUpdateScript.PatchState.Upgrade;
			string strState = Language.Get("UpdateMessage","Ui").Replace("\\n","\n");
			script.SetText(strState);
			script.InitPatch();
			script.CallBack = UpdateOk;
		}
		else if(bInspect)
		{
			PopupTitleUpdateScript script = CreatePopupTitleUpdate();
			
			script.m_eState = PopupTitleUpdateScript.PatchState.Inspect;
			string strState = Language.Get("InspectionMessage","Ui").Replace("\\n","\n");
			
			// Places the start and finish text into the format placeholders of the localized
			// message.
			strState = string.Format(strState, strInspectStart, strInspectFinish);
			
			script.SetText(strState);
			
			script.InitPatch();
			script.CallBack = InspectOk;
		}
		else
		{
			// In network test mode, the text tables come from the URLs added in SetNetWorkFunc, so
			// no file bundles are listed and file parsing is marked done.
			if(!PlatformConfig.ValanceTestNetLoad)
			{
				
				LoadAssetPart(dicResult, strUrl, "File", AssetType.File);
			}
			else
			{
				IsFileLoadComplete = true;
			}
			
			LoadDaily();
		}
	}
	
	/// <summary>
	/// Adds one AssetBundleData per entry of DicVersion[strKey]["List"] to
	/// DataManager.ListAssetBundle. It does nothing when the key is absent.
	/// </summary>
	void LoadAssetPart(Dictionary<string, object> DicVersion, string strUrl, string strKey, AssetType eType)
	{
		if(!DicVersion.ContainsKey(strKey))
		{
			return;
		}

		Dictionary<string, object> dicFile = DicVersion[strKey] as Dictionary<string, object>;
		
		string strFolder = string.Empty;
		
		if(dicFile.ContainsKey("Folder"))
		{
			strFolder = JsonUtil.GetStringValue(dicFile, "Folder");
		}
		
		int iVer = 0;
		if(dicFile.ContainsKey("ver"))
		{
			iVer = JsonUtil.GetIntValue(dicFile, "ver");
		}
		
		// Selects which CRC to use from each entry's "crc" list: 0 on Android, 2 on iPhone, 1 on
		// any other platform. Android and iPhone also append a platform subfolder.
		int iOs = 1;

		if(Application.platform == RuntimePlatform.Android)
		{
			iOs = 0;
			strFolder += "android/";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOs = 2;
			strFolder += "ios/";
		}


		if(dicFile.ContainsKey("List"))
		{
			List<object> listFile = JsonUtil.GetListValue(dicFile, "List");
			
			for(int i = 0; i < listFile.Count; i++)
			{
				AssetBundleData cTemp = new AssetBundleData();
				Dictionary<string, object> dicTemp = listFile[i] as Dictionary<string, object>;
				
				if(dicTemp.ContainsKey("id"))
				{
					cTemp.strIndex = JsonUtil.GetStringValue(dicTemp, "id");
					// For example, BaseUrl "u/", Folder "f/" and id "Stage1" on Android give
					// "u/f/android/Stage1.unity3d".
					cTemp.strAddress = strUrl + strFolder + cTemp.strIndex + ".unity3d";
				}
				
				cTemp.iVer = iVer;
				
				if(dicTemp.ContainsKey("crc"))
				{
					List<object> listCrc = JsonUtil.GetListValue(dicTemp, "crc");
					cTemp.Crc = double.Parse(listCrc[iOs].ToString());
				}

				cTemp.eType = eType;
				
				Singleton<DataManager>.Instance.ListAssetBundle.Add (cTemp);
			}
		}
	}
	
	/// <summary>
	/// Used as the failure callback for every request. It stores the failed object and opens the
	/// retry panel, whose button calls CallBackReload.
	/// </summary>
	void LoadFail(WWWObject wObj)
	{
		D.log("LoadFail");
		D.log(wObj.strPath);
		m_wNetFail = wObj;
		GameObject oNetFail = CreateNetFail();
		NetFailScript script = oNetFail.GetComponent<NetFailScript>();
		
		script.m_bTitle = true;
		script.CallBack = CallBackReload;
	}

	/// <summary>
	/// A failed bundle download restarts LoadingAssetBundle at the current m_iNetComplete index.
	/// Any other failure queues the same request object again.
	/// </summary>
	void CallBackReload()
	{
		if(m_wNetFail.OnAsset)
		{
			StartCoroutine(LoadingAssetBundle());
		}
		else
		{
			Singleton<WWWManager>.Instance.AddQueue(m_wNetFail);
		}
	}
	/// <summary>
	/// Queues the config request. Its success starts LoadData, which runs through the server table
	/// list from index 0.
	/// </summary>
	void LoadDaily()
	{
		m_tLoadingState.text = Language.Get("DownloadDailyEvent","Ui");
		
		WWWConfig wCon = new WWWConfig();
		wCon.CallBackFail = LoadFail;
		wCon.CallBack = LoadData;
		Singleton<WWWManager>.Instance.AddQueue(wCon);
		
		m_iNetComplete = 0;
	}
	
	/// <summary>
	/// Requests m_arrNetData[m_iNetComplete]. LoadCompleteNet then moves the index forward and
	/// calls this method again, so the downloads run one after another. After the last entry it
	/// hands over to the bundle phase. For example, with 11 entries and 3 done, it shows "3/11" and
	/// a gauge of about 0.27.
	/// </summary>
	void LoadData()
	{
		if(m_arrNetData.Count <=  m_iNetComplete)
		{
			LoadAssetBundle();
		}
		else
		{
			NetCallData cCallData = (NetCallData)m_arrNetData[m_iNetComplete];
			
			WWWDocumentData cData = new WWWDocumentData();
			
			string strTemp = cCallData.NetAddress;

			strTemp = strTemp.Replace("https://devdata.example/testdata/", string.Empty);
			strTemp = strTemp.Replace(PlatformConfig.ServerUrl, string.Empty);

			m_tLoadingState.text = Language.Get("DownloadData","Ui");

			m_tPercent.text = m_iNetComplete.ToString() + "/" + m_arrNetData.Count.ToString();
			
			float fVal = ((float)m_iNetComplete / (float)m_arrNetData.Count);
			SetGage(fVal);
			
			cData.strPath = cCallData.NetAddress;
			cData.CallBackFail = LoadFail;
			cData.CallReturnBack = cCallData.CallBack;
			cData.CallBack = LoadCompleteNet;
			Singleton<WWWManager>.Instance.AddQueue(cData);
		}
	}
	
	void LoadCompleteNet()
	{
		m_iNetComplete++;
		
		LoadData();
	}
	
	GameObject CreateNetFail()
	{
		GameObject oTemp = (GameObject)Instantiate(Resources.Load("Common/PanelNetFail"));
		// Created far off-screen at 90000 on each axis.
		oTemp.transform.localPosition = Vector3.one * 90000f;
		oTemp.transform.localScale = Vector3.one;
		
		return oTemp;
	}
	
	/// <summary>
	/// Update calls this every frame once both flags are set. DataManager.IsLoadComplete makes the
	/// body run once per load, fixes the gauge at 98% and starts the login chain.
	/// </summary>
	void CompleteLoading()
	{
		if (Singleton<DataManager>.Instance.IsLoadComplete == true)
			return;
		Singleton<DataManager>.Instance.IsLoadComplete = true;
		m_tLoadingState.text = Language.Get("DataAssurance","Ui");
		SetGage(0.98f);
		m_tPercent.text = "98%";
		Login();
	}
	
	void CreatePopupWifiState()
	{
		GameObject oPopup = (GameObject)Instantiate(Resources.Load("Title/PopupWifiState"));
		PopupWifiStateScript script = oPopup.GetComponent<PopupWifiStateScript>();
		script.CallOk = StartLoad;
	}
	
	/// <summary>
	/// First link of the login chain: login, then user list, events, notice, event stage list and
	/// research list, ending with ProcessLogin. Each step queues the next from its success
	/// callback, and every failure goes to LoadFail.
	/// </summary>
	void Login()
	{
		WWWLogin wLogin = new WWWLogin();
		wLogin.CallBack = CallBackLogin;
		wLogin.CallBackFail = LoadFail; 
		wLogin.CallBackFailTimeOver = LoadFail;

		Singleton<WWWManager>.Instance.AddQueue(wLogin);
	}
	
	void SetGage(float fValue)
	{
		m_sGage.fillAmount = fValue;
	}
	/// <summary>
	/// Keeps the title effect on the background's "active" transform and polls for the end of
	/// loading.
	/// </summary>
	void Update()
	{
		m_tTitleEffect.transform.position = m_tActive.transform.position;

		UpdateLoadAsset();
	}
	
	void CallBackLogin()
	{
		WWWUserList wUserList = new WWWUserList();
		wUserList.CallBack = ProcessEvents;
		wUserList.CallBackFail = LoadFail;
		Singleton<WWWManager>.Instance.AddQueue(wUserList);
	}
	
	void ProcessEvents()
	{
		WWWEvent wEvent = new WWWEvent();
		wEvent.CallBack = ProcessNotice;
		wEvent.CallBackFail = LoadFail;
		Singleton<WWWManager>.Instance.AddQueue(wEvent);
	}
	
	void ProcessNotice()
	{
		WWWNotice wNotice = new WWWNotice();
		wNotice.CallBack = CallBackEventList;
		wNotice.CallBackFail = LoadFail;
		Singleton<WWWManager>.Instance.AddQueue(wNotice);
	}
	
	
	void CallBackEventList()
	{
		WWWEventStageList wEvent = new WWWEventStageList();
		wEvent.CallBack = ProcessFriendResearch;
		wEvent.CallBackFail = LoadFail;
		Singleton<WWWManager>.Instance.AddQueue(wEvent);
	}
	/// <summary>
	/// When a nickname is still needed, the research list request is skipped and the chain goes
	/// straight to ProcessLogin.
	/// </summary>
	void ProcessFriendResearch()
	{
		if(Singleton<GameManager>.Instance.IsNeedNickName)
		{
			ProcessLogin();
			return;
		}
		WWWResearchJoinList wCon = new WWWResearchJoinList();
		wCon.CallBack = ProcessLogin;
		wCon.CallBackFail = LoadFail;
		Singleton<WWWManager>.Instance.AddQueue(wCon);
	}
	void ProcessLogin()
	{
		m_tLoadingState.text = Language.Get("Complete","Ui");
		
		SetGage(1f);
		m_tPercent.text = "100%";

		Singleton<SoundManager>.Instance.Play(SFXINDEX.Title, false);
		NextScene();
	}
	
	/// <summary>
	/// Sends the player to the NickName scene when a nickname is needed. Otherwise it restarts the
	/// BGM and opens MainMenu.
	/// </summary>
	void NextScene()
	{
		if (Singleton<GameManager>.Instance.IsNeedNickName)
		{
			Singleton<GameManager>.Instance.NextScene("NickName");
		}
		else
		{
			Singleton<SoundManager>.Instance.RestartBgm();
			Singleton<GameManager>.Instance.NextScene("MainMenu");
		}
	}

	void SetAlram()
	{
		NPBinding.NotificationService.RegisterNotificationTypes(VoxelBusters.NativePlugins.NotificationType.Alert);
		NPBinding.NotificationService.RegisterNotificationTypes(VoxelBusters.NativePlugins.NotificationType.Sound);
		NPBinding.NotificationService.RegisterNotificationTypes(VoxelBusters.NativePlugins.NotificationType.Badge);
		NPBinding.NotificationService.CancelAllLocalNotification();

	}
	/// <summary>
	/// Resets the shared counter and the start guard used by LoadCompleteStep before the sequential
	/// bundle downloads begin.
	/// </summary>
	void LoadAssetBundle()
	{
		m_iNetComplete = 0;
		IsAllAssetLoadStart = false;
		StartCoroutine(LoadingAssetBundle());
	}
	
	/// <summary>
	/// Downloads the bundle at index m_iNetComplete and updates the gauge and counter. With an
	/// empty list, it calls CompleteAssetLoad directly. That raises the counter to 1, which is past
	/// the end, so the parsing steps still run.
	/// </summary>
	IEnumerator LoadingAssetBundle()
	{
		List<AssetBundleData> ListAsset = Singleton<DataManager>.Instance.ListAssetBundle;

		if(m_iNetComplete >= ListAsset.Count)
		{
			CompleteAssetLoad();
			yield break;
		}

		AssetBundleData aData = ListAsset[m_iNetComplete];

		string strLoad = "LoadAsset: ";

		if(aData.eType == AssetType.File)
		{
			strLoad = Language.Get("DownloadData","Ui");
		}
		
		m_tLoadingState.text = strLoad;

		float fVal = ((float)m_iNetComplete / (float)ListAsset.Count);
		SetGage(fVal);
		
		m_tPercent.text = m_iNetComplete.ToString() + "/" + ListAsset.Count.ToString();
		
		m_wAssetBundle = new WWWObject();
		m_wAssetBundle.strPath = aData.strAddress;
		m_wAssetBundle.iVer = aData.iVer;
		// The CRC is kept as a double in the data and cast to uint here.
		m_wAssetBundle.uCrc = (uint)aData.Crc;
		m_wAssetBundle.CallBack = CompleteAssetLoad;
		m_wAssetBundle.CallBackFail = LoadFail;
		
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(m_wAssetBundle));
	}
	
	/// <summary>
	/// Raises the shared counter and either downloads the next bundle or, after the last one,
	/// starts file parsing and background unloading side by side.
	/// </summary>
	void CompleteAssetLoad()
	{
		List<AssetBundleData> ListAsset = Singleton<DataManager>.Instance.ListAssetBundle;

		m_iNetComplete++;

		if(ListAsset.Count > m_iNetComplete)
		{
			StartCoroutine(LoadingAssetBundle());

			if(!IsFileLoadStart)
			{
				int eType = Singleton<DataManager>.Instance.GetAssetBundleCount(AssetType.File);
			}
		}
		else
		{
			StartCoroutine(LoadComplteFile());
			StartCoroutine(LoadCompleteStep());
		}
	}
	
	/// <summary>
	/// Parses every File-type bundle in list order by loading its lowercased "&lt;id&gt;.txt"
	/// asset. It then unloads the bundle before setting IsFileLoadComplete.
	/// </summary>
	IEnumerator LoadComplteFile()
	{
		List<AssetBundleData> ListAsset = Singleton<DataManager>.Instance.ListAssetBundle;
		
		for(int i = 0; i < ListAsset.Count; i++)
		{
			AssetBundleData aData = ListAsset[i];
			
			if(aData.eType == AssetType.File)
			{
				AssetBundle aTemp = AssetBundleManager.getAssetBundle(aData.strAddress, aData.iVer);
				string strName = aData.strIndex + ".txt";

				AssetBundleRequest request = aTemp.LoadAssetAsync<TextAsset>(strName.ToLower());
				yield return request;
				TextAsset tTemp = request.asset as TextAsset;

				if(string.IsNullOrEmpty(tTemp.text))
				{
					D.log(strName);
				}

				if(aData.strIndex.Contains("CommonData"))
				{
					LoadCommon(tTemp.text);
				}
				else if(aData.strIndex.Contains("EventStage"))
				{
					LoadEventStage(tTemp.text);
				}
				else if(aData.strIndex.Contains("NewMonster"))
				{
					LoadMonster(tTemp.text);
				}
				else if(aData.strIndex.Contains("NewHeroMonster"))
				{
					LoadMonsterHero(tTemp.text);
				}
				else if(aData.strIndex.Contains("EnemyMonster"))
				{
					LoadMonsterEnemy(tTemp.text);
				}
				else if(aData.strIndex.Contains("BonusMonster"))
				{
					LoadMonsterBonus(tTemp.text);
				}
				else if(aData.strIndex.Contains("Stage"))
				{
					LoadStage(tTemp.text);
				}

				// Unused assets are released and one frame passes before the bundle itself is
				// unloaded.
				Resources.UnloadUnusedAssets();
				yield return 0;
				AssetBundleManager.Unload(aData.strAddress, aData.iVer, true);
			}
		}
		
		IsFileLoadComplete = true;
	}

	/// <summary>
	/// IsAllAssetLoadStart keeps a second run from starting. The method unloads each
	/// BackGround-type bundle and then sets IsAllAssetLoadComplete.
	/// </summary>
	IEnumerator LoadCompleteStep()
	{
		if(IsAllAssetLoadStart)
			yield break;

		IsAllAssetLoadStart = true;

		m_tLoadingState.text = Language.Get("DataAssay", "Ui");

		List<AssetBundleData> ListAsset = Singleton<DataManager>.Instance.ListAssetBundle;
		
		for(int i = 0; i < ListAsset.Count; i++)
		{
			AssetBundleData aData = ListAsset[i];
			
			if(aData.eType == AssetType.BackGround)
			{
				Resources.UnloadUnusedAssets();
				yield return 0;
				AssetBundleManager.Unload(aData.strAddress, aData.iVer, true);
			}
		}
		
		IsAllAssetLoadComplete = true;
	}
	
	/// <summary>
	/// Polled every frame; neither flag is cleared here, so CompleteLoading's own guard stops any
	/// repeat.
	/// </summary>
	void UpdateLoadAsset()
	{
		if(IsFileLoadComplete && IsAllAssetLoadComplete)
		{
			CompleteLoading();
		}
	}
}
