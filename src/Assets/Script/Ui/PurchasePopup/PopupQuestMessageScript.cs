/*
 * Shows the popup for the current quest, chosen by GameManager.QuestId. OnInit fills the title,
 * guide and state labels, and sets the icon animation, button label and colours from
 * QuestProgress. It then lays out one reward icon per quest reward and starts a random assistant
 * animation with a matching voice line. When IsQuestOpen returns false, a random standby message
 * replaces the quest text and the button and rewards are hidden. BtnBack either accepts the quest
 * (None becomes Ing) or reports completion, then exits. OnExit destroys the popup and restores the
 * menu state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupQuestMessageScript : PopupBaseScript {
	/// <summary>
	/// Used as the exclusive upper bound of Random.Range, so standby text keys use suffixes 0 to 8.
	/// </summary>
	const int MAXSTANDBYCNT = 9;
	const int MAXREPEATCNT = 5;
	/// <summary>
	/// Quest ids above this value can open only once per day; see IsQuestOpen.
	/// </summary>
	const int MAXQUESTCNT = 49;

	const string m_strQuestReadyAni = "A";
	const string m_strQuestIngAni = "B";
	const string m_strQuestCompleteAni = "C";
	const string m_strQuestNoneAni = "00";

	SkeletonAnimation m_sQuestIcon;

	GameObject REWARD;

	GameObject m_oGirl;
	/// <summary>
	/// Refilled on each SetAssistAni call. The Idx constants below index both this array and the
	/// matching sound list.
	/// </summary>
	string[] m_arrAni = new string[4];

	const int IdxBase = 0;
	const int IdxFun = 1;
	const int IdxSad = 2;
	const int IdxSmile = 3;

	/// <summary>
	/// One pool per expression. PlayAssistSound picks one entry at random from the pool that
	/// matches the animation index.
	/// </summary>
	List<SFXINDEX> ListFunSound = new List<SFXINDEX> { SFXINDEX.Zaira_haha_01 , SFXINDEX.Zaira_haha_03, SFXINDEX.Zaira_HAHAA_03 };
	List<SFXINDEX> ListSmileSound = new List<SFXINDEX> { SFXINDEX.Zaira_Uhhuh_01 , SFXINDEX.Zaira_Hey_01, SFXINDEX.Zaira_Hey_04 };
	List<SFXINDEX> ListBaseSound = new List<SFXINDEX> { SFXINDEX.Zaira_huh_01 , SFXINDEX.Zaira_huh_02 };
	List<SFXINDEX> ListSadSound = new List<SFXINDEX> { SFXINDEX.Zaira_Oh_02 , SFXINDEX.Zaira_Oh_03 };

	public override void OnAwake() {
		// Loaded once here and instantiated once per reward in SetReward, so OnAwake must run
		// before OnInit.
		REWARD = Resources.Load("Game/PvpReward") as GameObject;
	}

	public override void OnInit() {
		QuestData quest = Singleton<DataManager>.Instance.GetQuest(Singleton<GameManager>.Instance.QuestId);
		m_sManager.TotalFade(true);
		m_sManager.BtFade(true);

		m_sManager.SetBtnHome(false);
		m_sManager.SetBtnEvent("Press", this);

		ConstData.SetBtn(gameObject, "BtnAssist", "Press", this);
		GameObject oControl = transform.FindChild("GirlControl").gameObject;
		m_oGirl = oControl.transform.FindChild("Girl").gameObject;
		GameObject oBtn = m_oGirl.transform.FindChild("BtnBack").gameObject;
		GameObject oRewardControl = m_oGirl.transform.FindChild("RewardControl").gameObject;

		ConstData.SetBtn(oBtn, "BtnBack", "Press", this);

		UILabel oTitle = m_oGirl.transform.FindChild("txtTitle").GetComponent<UILabel>();
		UILabel oShortGuide = m_oGirl.transform.FindChild("txtShortGuide").GetComponent<UILabel>();
		UILabel oGuide = m_oGirl.transform.FindChild("txtGuide").GetComponent<UILabel>();
		UILabel oState = m_oGirl.transform.FindChild("txtState").GetComponent<UILabel>();

		// Only ids up to 54 have their own text. Larger ids skip this block, and IsQuestOpen
		// always returns false for them, so they get standby text.
		if (Singleton<GameManager>.Instance.QuestId <= 54) {
			oTitle.text = Language.Get(quest.QuestTitle, "Quest");
			oShortGuide.text = Language.Get(quest.QuestShortGuide, "Quest").Replace("\\n", "\n");
			oGuide.text = Language.Get(quest.QuestGuide, "Quest").Replace("\\n", "\n");
			oState.text = string.Empty;

			if (Singleton<GameManager>.Instance.QuestProgress == QuestState.Complete) {
				oGuide.text = Language.Get(quest.QuestCompleteGuide, "Quest").Replace("\\n", "\n");
			}

			UILabel oGetBonus = m_oGirl.transform.FindChild("txtGetBonus").GetComponent<UILabel>();
			oGetBonus.text = Language.Get("GetBonus", "Ui");

			m_sQuestIcon = ConstData.GetChildTransform(transform, "QuestIcon").GetComponent<SkeletonAnimation>();

			// None means the quest is not yet accepted: ready animation, Accept label on the
			// button, red title and state.
			if ((int)(Singleton<GameManager>.Instance.QuestProgress) == (int)QuestState.None) {
				m_sQuestIcon.state.SetAnimation(0, m_strQuestReadyAni, true);
				UILabel oLabel = oBtn.transform.FindChild("Label").GetComponent<UILabel>();
				oLabel.text = Language.Get("BtnAcceptLabel", "Ui_Btn");

				oTitle.color = Color.red;
				oState.color = Color.red;
			}
			else if (Singleton<GameManager>.Instance.QuestProgress == QuestState.Ing) {
				m_sQuestIcon.state.SetAnimation(0, m_strQuestIngAni, true);
				oBtn.SetActive(false);
				oState.text = Language.Get("OnGoing", "Ui");

				oTitle.color = Color.grey;
				oState.color = Color.grey;
			}
			else if (Singleton<GameManager>.Instance.QuestProgress == QuestState.Complete) {
				m_sQuestIcon.state.SetAnimation(0, m_strQuestCompleteAni, true);
				UILabel oLabel = oBtn.transform.FindChild("Label").GetComponent<UILabel>();
				oLabel.text = Language.Get("BtnReceiveLabel", "Ui_Btn");
				oState.text = Language.Get("Complete", "Ui");
				oTitle.color = Color.green;
				oState.color = Color.green;
			}
			else if (Singleton<GameManager>.Instance.QuestProgress == QuestState.None) {
				m_sQuestIcon.state.SetAnimation(0, m_strQuestNoneAni, true);
				oBtn.SetActive(false);
			}

			SetReward(oRewardControl, quest);
			SetAssistAni();
		}

		// Runs after the block above, so it also overrides quest text for ids up to 54. For
		// example, quest 14 shows standby text while ViewStage is 15 or lower.
		if (!IsQuestOpen()) {
			int iStandby = Random.Range(0, MAXSTANDBYCNT);
			oBtn.SetActive(false);
			oRewardControl.SetActive(false);
			m_oGirl.transform.FindChild("txtGetBonus").GetComponent<UILabel>().text = string.Empty;
			oState.text = string.Empty;
			oTitle.text = Language.Get("QuestStandbyTitle" + iStandby, "Quest");
			oShortGuide.text = string.Empty;
			oGuide.text = Language.Get("QuestStandbyGuide" + iStandby, "Quest").Replace("\\n", "\n");
		}
	}

	void SetAssistAni() {
		SkeletonAnimation pAni = m_oGirl.GetComponent<SkeletonAnimation>();
		m_arrAni[IdxBase] = "Base";
		m_arrAni[IdxFun] = "Fun";
		m_arrAni[IdxSad] = "Sad";
		m_arrAni[IdxSmile] = "Smile";
		// The integer Random.Range excludes its maximum, so each of the four indices 0 to 3 is
		// equally likely.
		int iRandtom = Random.Range(0, m_arrAni.Length);
		pAni.state.SetAnimation(0, m_arrAni[iRandtom], true);
		PlayAssistSound(iRandtom);
	}

	/// <summary>
	/// Play assist sound.
	/// </summary>
	/// <param name="idx">Animation Index.</param>
	void PlayAssistSound(int idx) {
		// Base is the default, so IdxBase and any unmatched index use the base pool.
		List<SFXINDEX> Sounds = ListBaseSound;
		if (idx == IdxFun) {
			Sounds = ListFunSound;
		}
		else if (idx == IdxSad) {
			Sounds = ListSadSound;
		}
		else if (idx == IdxSmile) {
			Sounds = ListSmileSound;
		}
		
		int iRandom = Random.Range(0, Sounds.Count);
		Singleton<SoundManager>.Instance.PlayAssist(Sounds[iRandom], false);
	}

	void SetReward(GameObject oControl, QuestData quest) {
		System.Collections.ArrayList arrReward = quest.AllReward;

		// The rewards are centred on the control. With three rewards, fStart = 2 * -37.5 = -75,
		// giving x positions -75, 0 and 75. A single reward stays at 0.
		float fStart = 0f;
		float fInterval = 75f;
		if (1 < arrReward.Count) {
			fStart = (arrReward.Count - 1) * -(fInterval / 2);
		}

		for (int k = 0; k < arrReward.Count; k++) {
			PvpReward pReward = (PvpReward)arrReward[k];
			GameObject oReward = Instantiate(REWARD) as GameObject;
			oReward.transform.parent = oControl.transform;
			oReward.transform.localPosition = new Vector3(fStart + k * fInterval, 0f, 0f);
			oReward.transform.localScale = Vector3.one * 0.5f;
			GameObject oDna = oReward.transform.FindChild("Dna").gameObject;
			GameObject oIcon = oReward.transform.FindChild("Icon").gameObject;
			oReward.GetComponent<UIPanel>().sortingOrder = 30;
			// A DNA reward shows its Dna child with the collider turned off, so it cannot be
			// pressed here. Gold, cash and heart rewards hide Dna and show the Icon with a sprite
			// and count. Any other state leaves the Icon unchanged.
			if (PvpRewardState.DNA == pReward.RewardState) {
				oIcon.SetActive(false);
				oDna.SendMessage("SetDnaInfo", pReward.RewardDna);
				oDna.GetComponent<BoxCollider>().enabled = false;
			}
			else {
				oDna.SetActive(false);
				if (PvpRewardState.GOLD == pReward.RewardState) {
					oIcon.GetComponent<UISprite>().spriteName = "Gold";
					oIcon.transform.FindChild("txtCount").GetComponent<UILabel>().text = pReward.RewardGold.ToString();
				}
				else if (PvpRewardState.CASH == pReward.RewardState) {
					oIcon.GetComponent<UISprite>().spriteName = "Diamond";
					oIcon.transform.FindChild("txtCount").GetComponent<UILabel>().text = pReward.RewardDp.ToString();
				}
				else if (PvpRewardState.HEART == pReward.RewardState) {
					oIcon.GetComponent<UISprite>().spriteName = "Heart";
					oIcon.transform.FindChild("txtCount").GetComponent<UILabel>().text = pReward.RewardHeart.ToString();
				}
			}
		}
	}

	public override void OnPress(GameObject oBtn) {
		if ("BtnMain" == oBtn.name) {
			Exit();
		}
		else if ("BtnAssist" == oBtn.name) {
			SetAssistAni();
		}
		else if ("BtnBack" == oBtn.name) {
			// In the None state, pressing accepts the quest only if it is open, and resets the
			// quest control data before marking it Ing. In the Ing state, pressing just exits.
			if ((int)Singleton<GameManager>.Instance.QuestProgress == (int)QuestState.None) {
				if (IsQuestOpen()) {
					Singleton<GameManager>.Instance.ControlQuest.InitData();
					Singleton<GameManager>.Instance.QuestProgress = QuestState.Ing;
				}
			}
			else if (Singleton<GameManager>.Instance.QuestProgress == QuestState.Complete) {
				// Completion is not applied here. It is passed on by setting the network state,
				// and a completion sound plays.
				NetData.SetNetState(NetState.QuestComplte);
				Singleton<SoundManager>.Instance.Play(SFXINDEX.QuestComplete, false);
			}
			Exit();
		}
	}

	 public override void OnExit() {
		// Unity defers Destroy until the end of the frame, so the SetState call below still runs.
		Destroy(gameObject);
		 m_sManager.SetState(MenuData.State);
	}

	void Start() {
	}

	void Update() {
		InputBack();
	}

	void InputBack() {
		// Escape closes the popup only outside the menu tutorial and only while m_bTouch is true.
		if (Input.GetKeyDown(KeyCode.Escape) && Singleton<GameManager>.Instance.IsMenuTutorialStage == false && m_bTouch) {
			Exit();
		}
	}

	bool IsQuestOpen() {
		// Quest 14 stays closed until ViewStage reaches 16, because ViewStage - 1 must be at least
		// 15.
		if (Singleton<GameManager>.Instance.QuestId == 14 && (m_sGameData.ViewStage - 1) < 15) {
			return false;
		}

		if (54 < Singleton<GameManager>.Instance.QuestId) {
			return false;
		}

		System.DateTime cTime = System.DateTime.Now;
		// For ids above 49, the saved completion day is compared with today's day of the year. A
		// match keeps the quest closed until the date changes.
		if (MAXQUESTCNT < (Singleton<GameManager>.Instance.QuestId) && Singleton<GameManager>.Instance.SaveQuestCompleteDay == cTime.DayOfYear) {
			return false;
		}

		return true;
	}
}
