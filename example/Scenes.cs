// The start's scene and prefab tables: what the Unity scenes and prefabs (not in the project) held, for the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// The table stands for the Unity scenes, which are not in the project: for each scene the code loads,
	// the named objects and the scripts they carry. Only what the code cannot make by itself is listed:
	// objects that carry a script (a scene manager, a SendMessage target, a script asked for by its base
	// class), objects that start inactive, objects found by name from further up (ConstData.GetChildTransform),
	// and the fields the Unity inspector filled. Plain children are made by the engine when the code looks for them.
	// A line is "path: items". The path goes from a root object, '/' between names; a name starting with '-'
	// starts inactive; "{0-3}" or "{a,b}" repeats the line (the same group written twice takes the same value).
	// Items: "Type" puts the script on the object; "Type.field = path" fills an inspector field with the object
	// at path (or its component of the field's type), "= @Res/Path" with what Resources.Load gives, "= 'text'" with that value;
	// "onClick = Type.Method" wires the button's UIEventTrigger to that script above it (the button as argument);
	// "Type.Method()" is called once the scene is built and awake.
	static readonly Dictionary<string, string[]> SceneTable = new Dictionary<string, string[]>
	{
		["Splash"] = new[]
		{
			"Splash: SplashScript, SplashScript.PlayOut()",
			"Splash/Texture: UITexture, TweenColor",
		},
		["Title"] = new[]
		{
			"Title: TitleManagerScript, TitleManagerScript.TitleEffect = @Title/TitleEffect",
			"Title/TitleAni: SkeletonAnimation",
			"Title/TitleAni/active",
			"Title/TitleBackAni: SkeletonAnimation",
			"Title/TitleBackAni/active",
			"Title/TitleBackAni/back_A/bg: SpriteRenderer",
			"Title/UpAnchor",
			"Title/BottomAnchor",
		},
		["NickName"] = new[]
		{
			"NickName: NickNameManagerScript",
			"PopupNickName: PopupNickNameScript",
			"PopupNickName/Input: UIInput",
			"PopupNickName/BtnOk/Label: UILabel",
		},
		["Loading"] = new[]
		{
			"Loading: LoadingManagerScript",
			"Loading/ControlTip/MessageBack/txtTip: UILabel",
			"Loading/ControlTip/GirlControl/Girl: SkeletonAnimation",
			"LoadingGage: LoadingGae, LoadingGae.m_sGage = LoadingGage/Gage, LoadingGae.m_tGage = LoadingGage/txtGage",
		},
		["MainMenu"] = new[]
		{
			"UI Root: MainMenuManagerScript, NetDataScript, MainMenuManagerScript.m_sWebView = UI Root/WebView",
			"UI Root/Camera: Camera, UICamera",
			"UI Root/Camera/PanelBack/CommonBg/BackEffect: SkeletonAnimation",
			"UI Root/Camera/PanelBack/ResearchBg",
			"UI Root/Camera/PanelFrontUi/PanelUpBar: UpBarScript",
			"UI Root/Camera/PanelFrontUi/PanelUpBar/{Name,LvNum,NumThunder,NumThunderTime,NumDiamond,NumGold,NumHeart}: UILabel",
			"UI Root/Camera/PanelFrontUi/PanelUpBar/{AddThunder,AddGold,AddDiamond,UserInfo,MonsterIcon,txtThunderAni}",
			"UI Root/Camera/PanelFrontUi/PanelUpBar/{Gold,Heart,Info}: SkeletonAnimation",
			"UI Root/Camera/PanelFrontUi/{txtGoldAni,txtDpAni,txtHeartAni}",
			"UI Root/Camera/PanelFrontUi/PanelDnBar/RtBar: RtBarScript, SkeletonAnimation",
			"UI Root/Camera/PanelFrontUi/PanelDnBar/RtBar/BtnRt{0-3}/BtnRt{0-3}Name: UILabel",
			"UI Root/Camera/PanelFrontUi/PanelDnBar/BattleBar: BtBarScript, SkeletonAnimation",
			"UI Root/Camera/PanelFrontUi/PanelDnBar/BattleBar/BtnMain/Spr/BtnRt0Name: UILabel",
			// The menu states (MainMenuManagerScript.SetStateScript): each panel with its script, inactive until SetState.
			"UI Root/Camera/-PanelMain: PanelMainScript",
			"UI Root/Camera/-PanelMap: PanelMapScript",
			"UI Root/Camera/-PanelQuestEvent: PanelEventScript",
			"UI Root/Camera/-PanelDeck: PanelDeckScript",
			"UI Root/Camera/-PanelItem: PanelItemScript",
			"UI Root/Camera/-PanelMonsterTeam: PanelMonsterTeamScript",
			"UI Root/Camera/-PanelHelper: PanelHelperScript",
			"UI Root/Camera/-PanelInventory: PanelInventoryScript",
			"UI Root/Camera/-PanelMonsterUpgrade: PanelMonsterUpgradeScript",
			"UI Root/Camera/-PanelMonsterSell: PanelMonsterSellScript",
			"UI Root/Camera/-PanelFriendList: PanelFriendListScript",
			"UI Root/Camera/-PanelGachaMain: PanelGachaMainScript",
			"UI Root/Camera/-PanelShop: PanelShopScript",
			"UI Root/Camera/-PanelCostume: PanelCostumeScript",
			"UI Root/Camera/-PanelNotice: PanelNoticeScript",
			"UI Root/Camera/-PanelAchievement: PanelAchievementScript",
			"UI Root/Camera/-PanelPictureBook: PanelPictureBookScript",
			"UI Root/Camera/-PanelEtcConfig: PanelConfigScript",
			"UI Root/Camera/-PanelEtcHelp: PanelEtcHelpScript",
			"UI Root/Camera/-PanelMessage: PanelMessageScript",
			"UI Root/Camera/-PanelDnaSell: PanelDnaSellScript",
			"UI Root/Camera/-PanelFriendSearch: PanelFriendSearchScript",
			"UI Root/Camera/-PanelDnaMix: PanelDnaMixScript",
			"UI Root/Camera/-PanelResearchJoin: PanelResearchJoinScript",
			"UI Root/Camera/-PanelStageSelect: PanelStageSelectScript",
			"UI Root/Camera/-PanelPvpSelect: PanelPvpSelectScript",
			"UI Root/Camera/-PanelPvpRank: PanelPvpRankScript",
			"UI Root/Camera/-PanelPvp: PanelPvpScript",
			"UI Root/Camera/-PanelFreeCharge: PanelFreeChargeScript",
			// Inside the panels: what the panels send messages to, and the buttons they look up by name.
			"UI Root/Camera/PanelGachaMain/{GachaDna2_3,GachaDna3_4,GachaMonster,GachaMonster_Premium}: SkeletonAnimation, SkeletonAnimation._animationName = 'idle', SkeletonAnimation.loop = 'true'",
			"UI Root/Camera/PanelMain/PanelProductObject/Machine{0-5}: UiProductMachineScript",
			"UI Root/Camera/PanelMain/PanelProductObject/Generator: UiGeneratorScript",
			"UI Root/Camera/PanelMain/PanelProductObject/MpGenerator: UiMpGeneratorScript",
			"UI Root/Camera/PanelMain/MainSub: SkeletonAnimation",
			"UI Root/Camera/PanelMain/MainSub/{BtnNotice,BtnAchievement,BtnCommunity,BtnMessage,BtnDic,BtnEtc,BtnArrow}",
			"UI Root/Camera/PanelMain/{BtnPvp,BtnPictureBook}/{BtnPvp,BtnPictureBook}Name: UILabel",
			"UI Root/Camera/PanelMain/ControlAssist/QuestIcon: SkeletonAnimation",
			"UI Root/Camera/PanelMain/LeftAnchor/BtnGoogleAchieve",
			"UI Root/Camera/PanelMain/Doctor: UiDoctorScript",
			"UI Root/Camera/PanelMain/{ControlAssist,NotiResearch,Doctor,FirstPurchase}: onClick = PanelMainScript.Press",
			"UI Root/Camera/PanelMap/Ui/BtnReGame/Label: UILabel",
			"UI Root/Camera/PanelMap/Ui/{AssistFace,QuestIcon}",
			"UI Root/Camera/PanelMap/{Ui/BtnReGame,FirstPurchase}: onClick = PanelMapScript.Press",
			"UI Root/Camera/PanelEtcConfig/{bgm/onbgm,bgm/offbgm,effect/oneffect,effect/offeffect,push/onpush,push/offpush}: onClick = PanelConfigScript.Press",
			"UI Root/Camera/PanelEtcConfig/language/{LtDir,RtDir}: onClick = PanelConfigScript.Press",
			"UI Root/Camera/PanelFreeCharge/BtnOfferWall: onClick = PanelFreeChargeScript.Press",
			"UI Root/Camera/PanelMonsterUpgrade/{InfoBack,BtnUpgrade}: onClick = PanelMonsterUpgradeScript.Press",
			"UI Root/Camera/PanelDnaMix/DnaMiX/slot{0-3}: DnaScript",
			"UI Root/Camera/PanelMonsterTeam/ControlTeam/Team{0-4}/Slot{0-5}/OnSlot/Icon: MonsterInfoSlotScript",
			"UI Root/Camera/PanelMonsterTeam/ControlTeam/Team{0-4}/HeroSlot{6-8}/OnHeroSlot/Icon: MonsterInfoSlotScript",
			"UI Root/Camera/PanelPvp/{Team,EnemyTeam}/Slot{0-5}/OnSlot/Icon: MonsterInfoSlotScript",
			"UI Root/Camera/PanelPvp/{Team,EnemyTeam}/HeroSlot{0-2}/OnSlot/Icon: MonsterInfoSlotScript",
			"UI Root/WebView: VoxelBusters.NativePlugins.WebView",
		},
		["Game"] = new[]
		{
			"Game: GameManagerScript, GameManagerScript.m_aLastWave = @Sound/BGM/LastWave",
			"Game/-PanelBattle: ControlBattleScript, ControlSkillScript, ControlPvpScript",
			"Game/PanelBattle: ControlBattleScript.m_oControlMove = Game/PanelBattle/ControlMove",
			"Game/PanelBattle: ControlBattleScript.GAGE = @Game/Gage, ControlBattleScript.HelperLabel = @Game/HelperLabel",
			"Game/PanelBattle/BattleCamera: Camera",
			"Game/PanelBattle/ControlMove/{EnemyBattle,PlayerBattle}/Control",
			"Game/PanelUi: GameControlPopup, GameControlUi, GameControlUi.GoldEffect = @Game/Effect/GoldEffect",
			"Game/PanelUi/UpInfo/BtnPause",
			"Game/PanelUi/ControlSlot/HeroSlot_{3,6,7,8}: HeroSlotScript",
			"Game/PanelUi/ProductObject/FrontObject/Combine{0-2}: ProductMachineScript",
			"Game/PanelUi/ProductObject/BackObject/Combine{3-5}: ProductMachineScript",
			"Game/PanelUi/ProductObject/BackObject/Fusebox: GeneratorScript",
			"Game/PanelUi/ProductObject/BackObject/RunningMachine: MpGeneratorScript",
			"Game/PanelUi/Assistant: AssistantScript",
			"Game/PanelUi/Doctor: DoctorScript",
		},
		["EmptyLoad"] = new[]
		{
			"EmptyLoad: EmptyLoadManagerScript",
		},
	};

	// What the prefabs that the code loads by path carried, where the code asks the instance for a base class,
	// sends it a message, or reads an inspector field. Paths as Resources.Load is given them (case does not matter,
	// "{0-10}" repeats a path as in the scene table);
	// line paths start at the prefab itself ("" is the prefab). A concrete script the code asks for by type is
	// added by the engine and needs no line.
	static readonly Dictionary<string, string[]> PrefabTable = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
	{
		// MainMenuManagerScript.SetPopupState: "MainUi/PopUp/<PopupState>" gets SendMessage("SetManager"/"Init").
		["MainUi/PopUp/Bonus"] = new[] { ": PopupBonusScript" },
		["MainUi/PopUp/Charge"] = new[] { ": PopupChargeScript" },
		["MainUi/PopUp/DnaInfo"] = new[] { ": PopupDnaInfoScript", "Dna: DnaScript" },
		["MainUi/PopUp/DnaMixPopup"] = new[] { ": PopupDnaMixPopupScript" },
		["MainUi/PopUp/DnaMixSelect"] = new[] { ": PopupDnaMixSelectScript" },
		["MainUi/PopUp/DnaMixing"] = new[] { ": PopupDnaMixingScript" },
		["MainUi/PopUp/Gacha"] = new[] { ": PopupGachaScript" },
		["MainUi/PopUp/GachaEffect"] = new[] { ": PopupGachaEffectScript" },
		["MainUi/PopUp/InventoryPurchase"] = new[] { ": PopupInventoryPurchaseScript" },
		["MainUi/PopUp/MachineUpgrade"] = new[] { ": PopupProductUpgradeScript" },
		["MainUi/PopUp/MonsterSelect"] = new[] { ": PopupMonsterSelectScript" },
		["MainUi/PopUp/Notice"] = new[] { ": PopupNoticeScript" },
		["MainUi/PopUp/PackageList"] = new[] { ": PopupPackageListScript" },
		["MainUi/PopUp/PictureBookHero"] = new[] { ": PopupPictureHeroScript" },
		["MainUi/PopUp/PictureBookMonster"] = new[] { ": PopupPictureMonsterScript, PopupPictureMonsterScript.AllBezelSkill = @Game/Icon/NormalSkill" },
		["MainUi/PopUp/PictureSkill"] = new[] { ": PopupPictureSkillScript" },
		["MainUi/PopUp/PopupFaceBook"] = new[] { ": PopupFaceBookScript" },
		["MainUi/PopUp/ProductPurchase"] = new[] { ": PopupProductPurchaseScript" },
		["MainUi/PopUp/PurchaseCostume"] = new[] { ": PopupPurchaseCostumeScript" },
		["MainUi/PopUp/PurchaseHero"] = new[] { ": PopupPurchaseHeroScript" },
		["MainUi/PopUp/QuestMessage"] = new[] { ": PopupQuestMessageScript" },
		["MainUi/PopUp/ResearchJoinAgree"] = new[] { ": PopupResearchJoinAgreeScript" },
		["MainUi/PopUp/Shop"] = new[] { ": PopupShopScript" },
		["MainUi/PopUp/Tip"] = new[] { ": PopupTipScript" },
		["MainUi/PopUp/TotalReward"] = new[] { ": PopupResearchJoinRewardScript" },
		["MainUi/PopUp/UseUsb"] = new[] { ": PopupUseUsbScript" },
		["MainUi/PopUp/UserInfo"] = new[] { ": PopupUserInfoScript" },
		// MainMenuManagerScript.AddPopup: "MainUi/AddPopUp/<AddPopup>" is asked for its AddPopupBaseScript.
		["MainUi/AddPopUp/ChargeMessage"] = new[] { ": PopupChargeMessageScript" },
		["MainUi/AddPopUp/CommunityList"] = new[] { ": PopupCommunityListScript" },
		["MainUi/AddPopUp/DailyEvent"] = new[] { ": PopupDailyEventScript" },
		["MainUi/AddPopUp/FriendSearchSuccess"] = new[] { ": PopupFriendSearchSuccessScript", "oControl/FriendListSlot: FriendListSlotScript", "oControl/{BtnOk,BtnNo}: onClick = PopupFriendSearchSuccessScript.Press" },
		["MainUi/AddPopUp/MessageTwoBtn"] = new[] { ": PopupMessageTwoBtn" },
		["MainUi/AddPopUp/Sort"] = new[] { ": PopupSortListScript" },
		["MainUi/AddPopUp/StageModeGuide"] = new[] { ": PopupStageModeGuideScript" },
		["MainUi/AddPopUp/Warning"] = new[] { ": PopupWarningScript" },
		["MainUi/AddPopUp/Message"] = new[] { ": PopupMessageScript", "oControl/BtnOk: onClick = PopupMessageScript.PressPopupMessage" },
		["MainUi/AddPopUp/PurchaseEventPackage"] = new[] { ": PopupPurchasePackageScript" },
		["Title/PopupNickNameFailMessage"] = new[] { ": PopupNickNameFailMessageScript", "oControl/BtnOk: onClick = PopupNickNameFailMessageScript.PressPopupMessage" },
		// Slots and pieces that are sent messages after Instantiate.
		["Common/PanelNetFail"] = new[] { ": NetFailScript", "oControl/{BtnTryAgain,BtnExit}: onClick = NetFailScript.PressNetFail" },
		["Common/ProductMachine/Machine{0-10}"] = new[] { ": SkeletonAnimation, SkeletonAnimation._animationName = 'idle', SkeletonAnimation.loop = 'true'" },
		["Common/LoadingGage"] = new[] { ": LoadingGae, LoadingGae.m_sGage = Gage, LoadingGae.m_tGage = txtGage" },
		["MainUi/PopUp/HeroMonsterSelect"] = new[] { ": PopupHeroMonsterSelect", "{BtnLtInfo,BtnRtInfo}: onClick = PopupHeroMonsterSelect.Press", "Effect: SkeletonAnimation, SkeletonAnimation._animationName = 'A'", "ControlSelect/{LtSlot,RtSlot}/Control/Element/Star{0-3}" },
		["Game/Dna"] = new[] { ": DnaScript" },
		["MainUi/MonsterInfoSlot"] = new[] { ": MonsterInfoSlotScript" },
		["MainUi/ShopCardSlot"] = new[] { ": ShopCardSlotScripts" },
		["MainUi/Achievement"] = new[] { ": AchievementSlotScript" },
		["MainUi/EtcHelpSlot"] = new[] { ": EtcHelpScripts" },
		["MainUi/FreeChargeSlot"] = new[] { ": FreeChargeSlotScript" },
		["MainUi/FriendListSlot"] = new[] { ": FriendListSlotScript" },
		["MainUi/HelperSlot"] = new[] { ": HelperSlotScript" },
		["MainUi/Message"] = new[] { ": MessageSlotScript" },
		["MainUi/Notice"] = new[] { ": NoticeSlotScript" },
		["MainUi/PictureBookIcon"] = new[] { ": PictureBookIconScript" },
		["MainUi/FriendResearchSlot"] = new[] { ": ResearchJoinSlotScript" },
		["MainUi/StageSlot"] = new[] { ": ReGameSlotScript" },
		["MainUi/EventSlot"] = new[] { ": EventSlotScript" },
		["MainUi/EventStage"] = new[] { ": EventMissionSlotScript" },
		["MainUi/NewBack"] = new[] { ": NewBackScript" },
		["MainUi/SelectMap"] = new[] { ": MapSlotScript", "Animation", "Label: UILabel", "ModeIcon: UISprite" },
		["Game/PvpReward"] = new[] { "Dna: DnaScript" },
		// Game scene popups.
		["Game/Popup/PanelHelper"] = new[] { ": PopupHelperScript", "FriendListSlot: FriendListSlotScript", "{BtnTabYes,BtnTabNo}: onClick = PopupHelperScript.PressHelper" },
		["Game/Popup/PopupLevelUp"] = new[] { ": PopupLevelUpScript", "BtnTabOk: onClick = PopupLevelUpScript.PressLevelUp" },
		["Game/PopUp/PopupLevelUpMessage"] = new[] { ": PopupLevelUpMessageScript" },
		["Game/Popup/PopupInGameShop"] = new[] { ": PopupInGameShop" },
		["Game/Popup/PopupContinue"] = new[] { ": PopupContinueScript" },
		["Game/Popup/PopupResultFail"] = new[] { ": PopupResultFail, PopupResultFail.oDna = @Game/PvpReward" },
		["Game/Popup/PopupResultSuccess"] = new[] { ": PopupSuccessScript", "txtUserBonus: UILabel" },
		["Game/Popup/PopupExp"] = new[] { ": PopupExpScript, PopupExpScript.EXPSLOT = @Game/ExpSlot" },
		["Game/ExpSlot"] = new[] { ": ExpSlotScript", "Exp: UISprite" },
		["Game/Effect/Damage/EffCri"] = new[] { ": LaberCriDamageScript", "Label: UnityEngine.UI.Text" },
		["Game/Effect/ResultLevelUpEffect"] = new[] { ": LevelUpEffectDepth" },
	};

	public static void Install()
	{
		Assembly.Load("Game");
		Engine.Scenes = new Dictionary<string, Action>();
		foreach (KeyValuePair<string, string[]> scene in SceneTable)
		{
			string[] lines = scene.Value;
			string name = scene.Key;
			Engine.Scenes[name] = () => BuildScene(name, lines);
		}
		foreach (string key in PrefabTable.Keys.Where(k => k.Contains("{")).ToList())
		{
			Expand(new[] { key }).ForEach(one => PrefabTable[one] = PrefabTable[key]);
		}
		Engine.PrefabBuilder = (path, prefab) =>
		{
			string[] lines;
			if (PrefabTable.TryGetValue(path, out lines))
			{
				Build(prefab, Expand(lines), false);
			}
		};
	}

	static void BuildScene(string name, string[] lines)
	{
		Build(null, Expand(lines), true);
		if (name == "Loading")
		{
			GiveLoadingGage();
		}
	}

	// Unity kept the loading gauge with the GameManager (m_sLoadingGage); where it has none, it gets the Loading scene's.
	static void GiveLoadingGage()
	{
		Type manager = FindType("GameManager");
		object instance = manager.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
		FieldInfo field = manager.GetField("m_sLoadingGage");
		if ((UnityEngine.Object)field.GetValue(instance) == null)
		{
			field.SetValue(instance, GameObject.Find("LoadingGage").GetComponent(FindType("LoadingGae")));
		}
	}

	static List<string> Expand(string[] lines)
	{
		List<string> all = new List<string>();
		foreach (string line in lines)
		{
			ExpandLine(line, all);
		}
		return all;
	}

	static void ExpandLine(string line, List<string> into)
	{
		int open = line.IndexOf('{');
		if (open < 0)
		{
			into.Add(line);
			return;
		}
		string group = line.Substring(open, line.IndexOf('}', open) - open + 1);
		string inner = group.Substring(1, group.Length - 2);
		List<string> values = new List<string>();
		int dash = inner.IndexOf('-');
		if (dash > 0 && inner.IndexOf(',') < 0)
		{
			for (int i = int.Parse(inner.Substring(0, dash)); i <= int.Parse(inner.Substring(dash + 1)); i++)
			{
				values.Add(i.ToString());
			}
		}
		else
		{
			values.AddRange(inner.Split(','));
		}
		foreach (string value in values)
		{
			ExpandLine(line.Replace(group, value.Trim()), into);
		}
	}

	// Makes the objects and scripts of the lines under root (a prefab), or as scene roots when root is null.
	static void Build(GameObject root, List<string> lines, bool scene)
	{
		List<Action> fields = new List<Action>();
		List<Action> calls = new List<Action>();
		foreach (string line in lines)
		{
			int colon = line.IndexOf(':');
			string path = colon < 0 ? line : line.Substring(0, colon);
			GameObject go = Make(root, path.Trim());
			if (colon < 0)
			{
				continue;
			}
			foreach (string raw in line.Substring(colon + 1).Split(','))
			{
				string item = raw.Trim();
				int eq = item.IndexOf('=');
				if (item.StartsWith("onClick"))
				{
					string[] member = item.Substring(eq + 1).Trim().Split('.');
					fields.Add(() => WireClick(go, FindType(member[0]), member[1]));
				}
				else if (eq > 0)
				{
					string[] member = item.Substring(0, eq).Trim().Split('.');
					string target = item.Substring(eq + 1).Trim();
					fields.Add(() => SetField(go.GetComponent(FindType(member[0])), member[1], target, root));
				}
				else if (item.EndsWith("()"))
				{
					string[] member = item.Substring(0, item.Length - 2).Split('.');
					calls.Add(() =>
					{
						Component c = go.GetComponent(FindType(member[0]));
						c.GetType().GetMethod(member[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(c, null);
					});
				}
				else if (item.Length > 0)
				{
					Type type = FindType(item);
					if (go.GetComponents<Component>().All(c => !type.IsInstanceOfType(c)))
					{
						go.AddComponent(type);
					}
				}
			}
		}
		foreach (Action set in fields)
		{
			set();
		}
		foreach (Action call in calls)
		{
			Engine.Post(call);
		}
	}

	static void SetField(Component owner, string name, string target, GameObject root)
	{
		FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		object value;
		if (target.StartsWith("'"))
		{
			value = Convert.ChangeType(target.Trim('\''), field.FieldType, System.Globalization.CultureInfo.InvariantCulture);
		}
		else if (target.StartsWith("@"))
		{
			value = field.FieldType == typeof(GameObject) ? Resources.Load(target.Substring(1)) : Resources.Load(target.Substring(1), field.FieldType);
		}
		else
		{
			GameObject go = Make(root, target);
			value = field.FieldType == typeof(GameObject) ? (object)go : go.GetComponent(field.FieldType);
		}
		if (field.FieldType.IsArray && target.StartsWith("@"))
		{
			// An array (of sprites...): what Resources.LoadAll gives for the folder.
			UnityEngine.Object[] all = Resources.LoadAll(target.Substring(1), field.FieldType.GetElementType());
			Array array = Array.CreateInstance(field.FieldType.GetElementType(), all.Length);
			Array.Copy(all, array, all.Length);
			value = array;
		}
		field.SetValue(owner, value);
	}

	// A button the scene wired by hand: a tap calls method of the nearest script of that type above it, with the button.
	static void WireClick(GameObject button, Type type, string method)
	{
		Component target = null;
		for (Transform t = button.transform; (object)t != null && (object)target == null; t = t.parent)
		{
			target = t.gameObject.GetComponents<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
		}
		EventDelegate call = new EventDelegate((MonoBehaviour)target, method);
		foreach (EventDelegate.Parameter p in call.parameters)
		{
			p.obj = button;
		}
		button.GetComponent<UIEventTrigger>().onClick = new List<EventDelegate> { call };
	}

	// Finds or makes the object at path (names split by '/', a leading '-' on a new name makes it inactive).
	static GameObject Make(GameObject root, string path)
	{
		GameObject current = root;
		if (path.Length == 0)
		{
			return root;
		}
		foreach (string part in path.Split('/'))
		{
			bool off = part.StartsWith("-");
			string name = off ? part.Substring(1) : part;
			GameObject next = null;
			if ((object)current == null)
			{
				next = Engine.RootObjects.FirstOrDefault(o => o.name == name);
			}
			else
			{
				for (int i = 0; i < current.transform.childCount && (object)next == null; i++)
				{
					if (current.transform.GetChild(i).name == name)
					{
						next = current.transform.GetChild(i).gameObject;
					}
				}
			}
			if ((object)next == null)
			{
				next = new GameObject(name);
				if ((object)current != null)
				{
					next.transform.SetParent(current.transform, false);
				}
				if (off)
				{
					next.SetActive(false);
				}
			}
			current = next;
		}
		return current;
	}

	static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

	// A script by name (or full name): the game's, the engine's or a plug-in's.
	public static Type FindType(string name)
	{
		Type found;
		if (types.TryGetValue(name, out found))
		{
			return found;
		}
		List<Type> matches = new List<Type>();
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type[] all;
			try
			{
				all = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				all = e.Types.Where(t => t != null).ToArray();
			}
			matches.AddRange(all.Where(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)));
		}
		if (matches.Count != 1)
		{
			throw new InvalidOperationException("Scene table: " + (matches.Count == 0 ? "no script named " : "several scripts named ") + name);
		}
		types[name] = matches[0];
		return matches[0];
	}
}
