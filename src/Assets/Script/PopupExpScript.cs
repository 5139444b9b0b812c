/*
 * Shows the post-stage experience popup. It lays out one gauge per deck monster, with normal
 * monsters in slots 0 to 5 and heroes in slots 6 to 8, and pairs each gauge with its record from
 * the stage reward. Start builds the slots and the ExpData lists, then starts the ExpGageUp
 * coroutine. That coroutine fills every gauge frame by frame and rolls over levels until each
 * monster reaches its reward level and experience or its max level. In Update, a touch before End
 * jumps all gauges to their final values through Skip, and two seconds after End the popup
 * destroys itself and opens the success or fail result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupExpScript : MonoBehaviour
{
	/// <summary>
	/// Total gauge slots under ControlDeck: six normal-monster slots (MonsterDeck0 to 5) followed
	/// by three hero slots (MonsterDeck6 to 8); Start hides all of them and re-enables one per deck
	/// monster.
	/// </summary>
	private const int RESULT_MONSTERSLOT = 9;

	/// <summary>
	/// Prefab cloned once per deck monster and parented under that monster's slot; it needs an Exp
	/// child with a UISprite and must accept a SetMonsterInfo message.
	/// </summary>
	public GameObject EXPSLOT;

	private GameManagerScript m_sManager;
	private GameControlPopup m_sGamePopup;

	private DeckInfo m_sDeckInfo;

	private float m_fTime;

	private StageReward m_sStageReward;

	/// <summary>
	/// Reward pairs for heroes and normal monsters, filled in Start only for deck monsters whose id
	/// appears in the stage reward's upgrade list; entry i is drawn on slot i, or on slot 6 + i for
	/// heroes.
	/// </summary>
	List<ExpData> ListHeroUgrade = new List<ExpData>();
	List<ExpData> ListMonsterUgrade = new List<ExpData>();

    /// <summary>
    /// Child anchor names under each MonsterDeck slot, indexed by slot number, so indexes 6 to 8
    /// are the hero anchors.
    /// </summary>
    string[] AllMonsterDeck = {
		"normal_a", "normal_b", "normal_c",
		"normal_d", "normal_e", "normal_f",
		"hero_a", "hero_b", "hero_c",
	};

	/// <summary>
	/// Drives Update: None before the gauges start, ExpGageUp while the coroutine animates, and End
	/// once every gauge is finished or skipped.
	/// </summary>
	private ExpState m_eExpState;


	void Awake()
	{

	}




	/// <summary>
	/// Must be called before Start runs, since Start reads IsWin from this manager and Update later
	/// opens the result popup through it.
	/// </summary>
	public void SetGameManager(GameManagerScript sManager)
	{
		m_sManager = sManager;
		m_sGamePopup = m_sManager.m_sControlPopup;



	}

	void Start()
	{
		m_sStageReward = Singleton<GameManager>.Instance.StageRewardInfo;
		// Records the outcome on the shared stage reward before any gauge work.
		m_sStageReward.bSuccess = m_sManager.IsWin;
		m_eExpState = ExpState.None;

		// Restores normal speed; the gauge rate and both two-second timers are scaled by
		// Time.deltaTime, so a paused or slowed game would stall them.
		Time.timeScale = 1.0f;
		Singleton<DataManager>.Instance.SetChildFont(this.transform);
		
		Singleton<SoundManager>.Instance.Play(SFXINDEX.GameClear,false);


		m_sDeckInfo = Singleton<GameManager>.Instance.CurrentDeck;


		GameObject PopupTitle = transform.FindChild("ControlDeck").gameObject;


		UILabel Message = transform.FindChild("Label").GetComponent<UILabel>();
		Message.text = Language.Get("GetMonsterExp", "Ui");

		// Hide all nine slots first so that only those claimed by deck monsters below become
		// visible.
		for (int i = 0; i < RESULT_MONSTERSLOT; ++i)
		{
			GameObject listmaker = PopupTitle.transform.FindChild("MonsterDeck" + i.ToString()).gameObject;
			listmaker.SetActive(false);
		}

        // Separate cursors for the two slot ranges: heroes fill 6, 7, 8 in deck order and normal
        // monsters fill from 0 upward, so a deck of normal, hero, normal uses slots 0, 6, 1.
        int HerolistCount = 6;

        int MonsterIdx = 0;


        for (int i = 0; i < m_sDeckInfo.MonsterDeckCnt; ++i)
		{
			GameObject GaugeObj = null;

			Deck deck = m_sDeckInfo.GetMonsterDeck(i);

			MonsterInfo info = deck.GetMonsterInfo();
			MonsterData mdata = deck.GetMonsterData();

			// One gauge clone per deck monster, whether or not it has a matching reward record.
			GameObject gg = GameObject.Instantiate(EXPSLOT) as GameObject;
            

            if (info.MonsterType == MONSTERTYPE.HERO)
            {
                GaugeObj = PopupTitle.transform.FindChild("MonsterDeck" + HerolistCount.ToString()).gameObject;
                GaugeObj.SetActive(true);
                gg.transform.parent = ConstData.GetChildTransform(GaugeObj.transform, AllMonsterDeck[HerolistCount]);
                HerolistCount++;
            }
            else
            {
                GaugeObj = PopupTitle.transform.FindChild("MonsterDeck" + MonsterIdx.ToString()).gameObject;
                GaugeObj.SetActive(true);
                gg.transform.parent = ConstData.GetChildTransform(GaugeObj.transform, AllMonsterDeck[MonsterIdx]);
                MonsterIdx++;
            }

            // Reset the clone's transform after reparenting so it sits at the anchor's origin at
            // unit scale.
            gg.transform.localPosition = Vector3.zero;
            gg.transform.localScale = Vector3.one;
            gg.SendMessage("SetMonsterInfo", info);

			// The gauge starts empty; ExpGageUp later writes its real fill.
			UISprite GageObj = gg.transform.FindChild("Exp").GetComponent<UISprite>();
			GageObj.fillAmount = 0.0f;

			// Link the monster to the first reward record with the same id; a monster with no
			// matching record keeps its visible slot but gets no ExpData, so it is not animated.
			for (int k = 0; k < m_sStageReward.ListMonsterUgrade.Count; ++k)
			{
				ExpMonsterData data = m_sStageReward.ListMonsterUgrade[k];

				if (info.MonsterType == MONSTERTYPE.HERO)
				{
					if (info.id == data.iId)
					{
						ExpData addData = new ExpData(mdata, info, data);
						ListHeroUgrade.Add(addData);
						break;

					}
				}
				else
				{
					if (info.id == data.iId)
					{
						ExpData addData = new ExpData(mdata, info, data);
						ListMonsterUgrade.Add(addData);
						break;

					}
				}
			}
		}

		// StartCoroutine runs ExpGageUp up to its first yield right here, so the state is already
		// ExpGageUp, or End if both lists are empty, when Start returns.
		SetEnd();

		m_fTime = 0.0f;
	}

	private void SetEnd()
	{
		// Both Start and Update launch the gauge coroutine through here.
		StartCoroutine(ExpGageUp());
	}

    /// <summary>
    /// 기초 몬스터 획득 경험치 : 외부에서 받은 값
    /// 기초 몬스터 경험치 게이지 상승량 : 계산
    /// 몬스터 경험치 잔량이 Max일시 : 몬스터 레벨 1증가, levelup ani 플레이
    /// </summary>
    private IEnumerator ExpGageUp()
    {
		GameObject ControlDeck = transform.FindChild("ControlDeck").gameObject;

		// Set before the first yield; the while loop below keeps running only while nothing else,
		// such as Skip, changes this.
		m_eExpState = ExpState.ExpGageUp;

		// Per-monster working state lives in parallel arrays indexed like the ExpData lists:
		// current level, experience within that level, experience still to be shown, and a
		// finished flag.
		int[] HeroLv = new int[ListHeroUgrade.Count];
		int[] MonsterLv = new int[ListMonsterUgrade.Count];
                
		float[] GageHeroValue = new float[ListHeroUgrade.Count];
		float[] GageMonsterValue = new float[ListMonsterUgrade.Count];

        float[] DecreaseHeroExp = new float[ListHeroUgrade.Count];
        float[] DecreaseMonsterExp = new float[ListMonsterUgrade.Count];

        bool[] bHeroEnd = new bool[ListHeroUgrade.Count];
		bool[] bMonsterEnd = new bool[ListMonsterUgrade.Count];


		// Hero entries map to slots starting here, matching the layout built in Start.
		int iHeroStartSlot = 6;


        int iHeroIdx = 0;
		int iMonsterIdx = 0;
        

		Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.GageLoop, true);

		// Initial frame for heroes, showing the old level and old experience; the first loop pass
		// overwrites every label and the fill written here.
		for (int i = 0; i < ListHeroUgrade.Count; ++i)
        {
			GameObject GaugeObj = ControlDeck.transform.FindChild("MonsterDeck" + (i + iHeroStartSlot).ToString()).gameObject;

            ExpMonsterData ExpData = ListHeroUgrade[iHeroIdx].eData;
			MonsterData mData = ListHeroUgrade[iHeroIdx].mData;

			HeroLv[iHeroIdx] = ExpData.iOldLv;
			GageHeroValue[iHeroIdx] = ExpData.iOldExp;

            int MaxExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(ListHeroUgrade[iHeroIdx].mData.Grade, true, HeroLv[iHeroIdx]);

			ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}", mData.Lv + 1);
			ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", GageHeroValue[iHeroIdx] / MaxExp);

			ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = ListHeroUgrade[iHeroIdx].eData.iOldExp / MaxExp;

            ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Format("EXP {0:N0}", (int)DecreaseHeroExp[iHeroIdx]);

            // The remaining counter starts at the full award and counts down as the gauge fills;
            // the loop shows it as the EXP label.
            DecreaseHeroExp[iHeroIdx] = m_sStageReward.AddMonsterExp;
			bHeroEnd[iHeroIdx] = false;

			++iHeroIdx;
		}


		// Same setup for normal monsters on slots 0 upward, using the non-hero level table.
		for (int i = 0; i < ListMonsterUgrade.Count; ++i)
		{
			GameObject GaugeObj = ControlDeck.transform.FindChild("MonsterDeck" + i.ToString()).gameObject;

			ExpMonsterData ExpData = ListMonsterUgrade[iMonsterIdx].eData;
			MonsterData mData = ListMonsterUgrade[iMonsterIdx].mData;

			MonsterLv[iMonsterIdx] = ExpData.iOldLv;
			GageMonsterValue[iMonsterIdx] = ExpData.iOldExp;

			int MaxExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(ListMonsterUgrade[iMonsterIdx].mData.Grade, false, MonsterLv[iMonsterIdx]);

			ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}", mData.Lv + 1);
			ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", GageMonsterValue[iMonsterIdx] / MaxExp);

			ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = ListMonsterUgrade[iMonsterIdx].eData.iOldExp / MaxExp;

			ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Format("EXP {0:N0}", (int)DecreaseMonsterExp[iMonsterIdx]);

            DecreaseMonsterExp[iMonsterIdx] = m_sStageReward.AddMonsterExp;
			bMonsterEnd[iMonsterIdx] = false;

			++iMonsterIdx;
		}

		// Counts monsters that have finished; each one sets its flag when counted and is skipped
		// after that, so it is counted once.
		int iEndCount = 0;

		// One pass per frame; the loop exits once End is set, either below when all entries are
		// finished or by Skip.
		while (m_eExpState == ExpState.ExpGageUp)
		{
			for (int i = 0; i < ListHeroUgrade.Count; ++i)
			{
				if (bHeroEnd[i] == true)
					continue;
				
				GameObject GaugeObj = ControlDeck.transform.FindChild("MonsterDeck" + (i + iHeroStartSlot).ToString()).gameObject;

				MonsterInfo mInfo = ListHeroUgrade[i].mInfo;
				MonsterData mData = ListHeroUgrade[i].mData;

                int MaxExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(mData.Grade, true, HeroLv[i]);
				// The ratio is taken before this frame's increment, so the fill shown and the
				// level-up check both use the previous frame's value.
				float GageValue = GageHeroValue[i] / MaxExp;

				// The fill rate is half the award per second, so any award takes about two
				// seconds: with AddMonsterExp 100 and deltaTime 0.02, the gauge gains 1 per frame
				// and 100 over 100 frames.
				float GageSpeed = Time.deltaTime * m_sStageReward.AddMonsterExp * 0.5f;
				GageHeroValue[i] += GageSpeed;
				DecreaseHeroExp[i] -= GageSpeed;

				// A level-up rolls the surplus into the next level: with MaxExp 50 and a stored
				// value of 51, the value becomes 1, the level rises by one, and the level-up
				// animation and sound play.
				if (GageValue >= 1.0f)
				{
					GageHeroValue[i] -= MaxExp;
                    HeroLv[i]++;
                    ConstData.GetChildTransform(GaugeObj.transform, "levelup").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "monster_levelup", false);
					Singleton<SoundManager>.Instance.Play(SFXINDEX.MonsterLvUp, false);

				}
                // Clamp so the remaining EXP label does not show a negative value on the last
                // frame.
                if (DecreaseHeroExp[i] < 0.0f)
                {
                    DecreaseHeroExp[i] = 0.0f;
                }

                // Levels are zero-based here and labels add 1; MaxLv - 1 is the top level, which
                // gets the MAX display instead.
                if (HeroLv[i] < mData.MaxLv - 1)
				{
					ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", (int)(GageValue * 100));
					ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = GageValue;

                    if (DecreaseHeroExp[i] > 0.0f)
					{
                        ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Format("EXP {0:N0}", DecreaseHeroExp[i]);
                    }
                    else
					{
						ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Empty;
					}

					ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}", HeroLv[i] + 1);

					// The hero finishes once both the reward's target level and the target
					// experience within that level are reached.
					if (ListHeroUgrade[i].eData.iLv <= HeroLv[i])
					{
						if (ListHeroUgrade[i].eData.iExp <= GageHeroValue[i])
						{
							iEndCount++;
							bHeroEnd[i] = true;
						}

					}
				}
				else
				{
					ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}(MAX)", HeroLv[i] + 1);
					ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", 100);

					ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = 1.0f;
                    ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Empty;

					// Always true in this branch, so a hero at max level finishes on its first
					// pass into it.
					if (HeroLv[i] >= mData.MaxLv - 1)
					{
						iEndCount++;
						bHeroEnd[i] = true;
					}
				}
			}
			
			// Same per-frame step for normal monsters, with the non-hero level table.
			for (int i = 0; i < ListMonsterUgrade.Count; ++i)
			{
				if (bMonsterEnd[i] == true)
					continue;
				GameObject GaugeObj = ControlDeck.transform.FindChild("MonsterDeck" + i.ToString()).gameObject;

				Deck mDeck = m_sDeckInfo.GetMonsterDeck(i);
				MonsterInfo mInfo = ListMonsterUgrade[i].mInfo;
				MonsterData mData = ListMonsterUgrade[i].mData;

				int MaxExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(mData.Grade, false, MonsterLv[i]);

				float GageSpeed = Time.deltaTime * m_sStageReward.AddMonsterExp * 0.5f;
				float GageValue = GageMonsterValue[i] / MaxExp;

				GageMonsterValue[i] += GageSpeed;
				DecreaseMonsterExp[i] -= GageSpeed;

				if (GageValue >= 1.0f)
				{
					GageMonsterValue[i] -= MaxExp;
                    MonsterLv[i]++;
                    
                    ConstData.GetChildTransform(GaugeObj.transform, "levelup").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "monster_levelup", false);
					Singleton<SoundManager>.Instance.Play(SFXINDEX.MonsterLvUp, false);

				}
                if (DecreaseMonsterExp[i] < 0.0f)
				{
					DecreaseMonsterExp[i] = 0.0f;
				}

				if (MonsterLv[i] < mData.MaxLv - 1)
				{
					ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", (int)(GageValue * 100));
					ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = GageValue;

					if (DecreaseMonsterExp[i] > 0.0f)
					{
                        ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Format("EXP {0:N0}", DecreaseMonsterExp[i]);
                    }
                    else
					{
						ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Empty;
					}
					ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}", MonsterLv[i] + 1);

					if (ListMonsterUgrade[i].eData.iLv <= MonsterLv[i])
					{
						if (ListMonsterUgrade[i].eData.iExp <= GageMonsterValue[i])
						{
							iEndCount++;
							bMonsterEnd[i] = true;
						}

					}
				}
				else
				{
					ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", 100);
					ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = 1.0f;
                    ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Empty;
					ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}(MAX)", MonsterLv[i] + 1);
					if (MonsterLv[i] >= mData.MaxLv - 1)
					{
						iEndCount++;
						bMonsterEnd[i] = true;
					}
				}
			}

			// All entries are done, so leave the loop and stop the looping gauge sound; with both
			// lists empty this happens on the first pass.
			if (iEndCount >= ListHeroUgrade.Count + ListMonsterUgrade.Count)
			{
				m_eExpState = ExpState.End;
				Singleton<SoundManager>.Instance.StopEffect(SFXINDEX.GageLoop);
			}

			yield return null;
		}
	}



	void Update()
	{
		// If the state is still None, after two seconds it moves to ExpSet and starts the gauge
		// coroutine.
		if (m_eExpState == ExpState.None)
		{
			m_fTime += Time.deltaTime;
			if (m_fTime > 2.0f)
			{
				m_fTime = 0.0f;
				m_eExpState = ExpState.ExpSet;
				SetEnd();
			}
		}

		// After End, wait two seconds so the final gauges stay visible, then remove the popup and
		// open the result that matches the game's victory flag.
		if (m_eExpState == ExpState.End)
		{
			m_fTime += Time.deltaTime;
			if (m_fTime > 2.0f)
			{
				// Destroy takes effect at the end of the frame, so the result call below still
				// runs.
				GameObject.Destroy(this.gameObject);

				if (Singleton<GameManager>.Instance.IsInGameVictory == false)
					m_sGamePopup.FailResult();
				else
					m_sGamePopup.SuccessResult();
			}
		}
		// Any touch before End jumps to the final values; Skip sets End, which also ends the
		// coroutine's while loop on its next resume.
		if (m_eExpState != ExpState.End)
		{
			if (Singleton<iPhoneToMouse>.Instance.touchCount > 0)
			{
				StopCoroutine("ExpGageUp");
				Skip();
			}
		}

	}

	/// <summary>
	/// Shows each gauge's final state straight from the reward records instead of the animated
	/// values: max-level monsters show 100% and MAX, and the rest show reward experience over that
	/// level's requirement, so iExp 30 with MaxExp 120 shows 25%.
	/// </summary>
	private void Skip()
	{
		Singleton<SoundManager>.Instance.StopEffect(SFXINDEX.GageLoop);
        GameObject ControlDeck = this.transform.FindChild("ControlDeck").gameObject;
		// Setting End stops the gauge loop and starts the two-second close timer in Update.
		m_eExpState = ExpState.End;
        int iHeroStartSlot = 6;


        for (int i = 0; i < ListHeroUgrade.Count; ++i)
        {
            GameObject GaugeObj = ControlDeck.transform.FindChild("MonsterDeck" + (i+ iHeroStartSlot).ToString()).gameObject;

            MonsterInfo mInfo = ListHeroUgrade[i].mInfo;
			MonsterData mData = ListHeroUgrade[i].mData;

			// The max check uses the monster info's level, while the labels use the reward's
			// target level iLv.
			if (mInfo.Lv >= mData.MaxLv - 1)
			{
				ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", 100);
				ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = 1.0f;
				ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}(MAX)", ListHeroUgrade[i].eData.iLv + 1);

			}
			else
			{
				int MaxExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(mData.Grade, true, ListHeroUgrade[i].eData.iLv);
				float GageValue = (float)ListHeroUgrade[i].eData.iExp / (float)MaxExp;

				ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", (int)(GageValue * 100));
				ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = GageValue;
				ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}", ListHeroUgrade[i].eData.iLv + 1);
			}

			ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Empty;
        }

		// Same final display for normal monsters on slots 0 upward.
		for (int i = 0; i < ListMonsterUgrade.Count; ++i)
		{
			GameObject GaugeObj = ControlDeck.transform.FindChild("MonsterDeck" + i.ToString()).gameObject;

			Deck mDeck = m_sDeckInfo.GetMonsterDeck(i);
			MonsterInfo mInfo = ListMonsterUgrade[i].mInfo;
			MonsterData mData = ListMonsterUgrade[i].mData;

			if (mInfo.Lv >= mData.MaxLv - 1)
			{
				ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", 100);
				ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = 1.0f;
				ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}(MAX)", ListMonsterUgrade[i].eData.iLv + 1);

			}
			else
			{
				int MaxExp = Singleton<DataManager>.Instance.GetMonsterLevelExp(mData.Grade, false, ListMonsterUgrade[i].eData.iLv);
				float GageValue = (float)ListMonsterUgrade[i].eData.iExp / (float)MaxExp;

				ConstData.GetChildTransform(GaugeObj.transform, "Label").GetComponent<UILabel>().text = string.Format("{0:N0}%", (int)(GageValue * 100));
				ConstData.GetChildTransform(GaugeObj.transform, "Exp").GetComponent<UISprite>().fillAmount = GageValue;
				ConstData.GetChildTransform(GaugeObj.transform, "txtLv").GetComponent<UILabel>().text = string.Format("Lv.{0}", ListMonsterUgrade[i].eData.iLv + 1);
			}

			ConstData.GetChildTransform(GaugeObj.transform, "AllExp").GetComponent<UILabel>().text = string.Empty;
		}
	}


    /// [Class] 레벨업 정보 획득 클래스
    public class ExpData
	{
		/// <summary>
		/// Static monster data (grade, level, max level), the monster's info, and the reward record
		/// with its old and new level and experience.
		/// </summary>
		public MonsterData mData;
		public MonsterInfo mInfo;
		public ExpMonsterData eData;

		public ExpData(MonsterData md, MonsterInfo info, ExpMonsterData ed)
		{
			this.mData = md;
			this.mInfo = info;
			this.eData = ed;
		}
	}


	/// <summary>
	/// States stepped through by Start, ExpGageUp, Skip and Update; ExpSet is set only by Update's
	/// None branch.
	/// </summary>
	private enum ExpState
	{
		None = 0,
		ExpSet,
		ExpGageUp,
		End
	}
}
