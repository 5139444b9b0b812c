/*
 * Shows the PvP rank screen: the player's rating and record, a table of weekly rank rewards, a
 * countdown to the rank reset, and the regen timer and count for the PvP resource. OnInit sets up
 * the shared menu chrome, wires the buttons, fills the title block, then builds the reward slots
 * from the prefab loaded in Awake. Two coroutines then refresh the labels once per second: the
 * regen display runs while GameManager.IsPvp is true, and the reset countdown runs while the menu
 * state is PvpRank. OnPress sends button presses to other screens or to the shop popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
// クラス
//-----------------------------------------------------------------------------
/**
 * @class   PanelPvpRankScript
 */
public class PanelPvpRankScript : PanelBaseScript
{
  //-----------------------------------------------------------------------------
  // メンバー変数

  /// <summary>
  /// ラベル
  /// </summary>
  UILabel m_tPvpTime;
  UILabel m_tPvpRemainTime;
  UILabel m_tUsbCnt;

  /// <summary>
  /// Rank slot prefab that SetSlot clones once per weekly reward entry, so it has to be loaded
  /// before OnInit runs.
  /// </summary>
  GameObject SLOT;

  void Awake()
  {
    SLOT = Resources.Load("MainUi/RankSlot") as GameObject;
  }

  /**
   * @fn      OnInit
   * @return  void
   */
  public override void OnInit()
  {
    gameObject.SetActive(true);
    m_sManager.SideFadeOut();
    m_sManager.TotalFade(true);
    m_sManager.SetBtnHome(false);
    m_sManager.BtFade(true);
    // Registers this panel so the home button's "Press" event reaches OnPress.
    m_sManager.SetBtnHomeEvent("Press", this);

    /// 所属ランキングボタンを押下可キャラ表示、週間報酬ボタンを押下不可えキャラ表示に切り替える
    SetRtBtn();

    /// 対人特別画面のテキスト設定
    SetTitle();

    /// 下部のアンカーを持ってくる
    GameObject oUpAnchor = transform.FindChild("UpAnchor").gameObject;
    GameObject oBottomAnchor = transform.FindChild("BottomAnchor").gameObject;
    GameObject oBtnUsb = oUpAnchor.transform.FindChild("BtnUsb").gameObject;

    // Routes the top USB button to OnPress, which opens the shop on the USB category.
    ConstData.SetBtn(oUpAnchor, "BtnUsb", "Press", this);

    /// アリーナランクの生成とテキストセット
    SetSlot();

    UILabel tPvpTitle = oUpAnchor.transform.FindChild("UpBack").transform.FindChild("txtUpPvpTitle").GetComponent<UILabel>();
    tPvpTitle.text = Language.Get("PVP", "Ui");

    // Cached here because ViewPvpTime writes these labels on every tick, so they must be assigned
    // before the coroutines start.
    m_tPvpTime = oBtnUsb.transform.FindChild("txtUsbTime").GetComponent<UILabel>();
    m_tUsbCnt = oBtnUsb.transform.FindChild("txtUsbCount").GetComponent<UILabel>();

    // Clears the timer text until the first coroutine tick fills it.
    m_tPvpTime.text = string.Empty;

    StartCoroutine(ViewPvpTime());
    StartCoroutine(PvpResetTime());
  }

  private void SetSlot()
  {
    // Destroy is deferred to the end of the frame, so the old slots are still children during this
    // call while the new ones are added.
    GameObject slotpos = transform.FindChild("Control").gameObject;

    /// 一応初期化
    for (int i = 0; i < slotpos.transform.childCount; i++) {
      Destroy(slotpos.transform.GetChild(i).gameObject);
    }

    float sectorsizex = 200f;//スロット幅
    float sectorsizey = 90f;//スロット高さ    ///< 行の高さ
    int   pvpscore = 2000;
    int   getpvp = 100;

    List<WeeklyRankRewardData> rewlist = MenuData.Config.ListWeeklyRankReward;
    for (int i = 0; i < rewlist.Count; i++) {
      WeeklyRankRewardData wdata_ = rewlist[i];
      GameObject slot = (GameObject)Instantiate(SLOT);
      slot.name = "Slot" + i;
      slot.transform.parent = slotpos.transform;
      // Rows go downward from y = 200 in 90-unit steps, for example i = 0 at 200 and i = 3 at -70.
      slot.transform.localPosition = new Vector3(0, sectorsizex - sectorsizey * i, 0);
      slot.transform.localScale = Vector3.one;

      GameObject reward = slot.transform.FindChild("Reward").gameObject;
      GameObject medal = slot.transform.FindChild("MedalIcon").gameObject;
      // Row i shows medal 10 - i, so the top row shows PvpMedal10 and row 9 shows PvpMedal1.
      medal.GetComponent<UISprite>().spriteName = string.Format("PvpMedal{0}", (10 - i).ToString());

      string medalstr = string.Format("PvpMedal{0}", (10 - i).ToString());
      medal.transform.FindChild("txtMedal").GetComponent<UILabel>().text = Language.Get(medalstr, "Ui");
      // Threshold label is 2000 - 100 * i: row 0 shows 2000 and row 9 shows 1100.
      slot.transform.FindChild("txtPvpScore").GetComponent<UILabel>().text = (pvpscore - i * getpvp).ToString();
      
      /// ランク背景の表示有無
      /// ランクが2000以上だった場合
      if (2000 <= m_sUserInfo.PvpRating) {
        /// 1番目を表示
        if (i == 0) {
          slot.transform.FindChild("CurBack").gameObject.SetActive(true);
        }
      }
      /// ランクが1100未満だった場合
      else if (1100 > m_sUserInfo.PvpRating) {
        /// 最終番目を表示
        if (i == 10) {
          // Index 10 exists only if the reward list has at least 11 entries; otherwise no row is
          // highlighted for these ratings.
          slot.transform.FindChild("CurBack").gameObject.SetActive(true);
        }
      }
      /// それ以外のランク
      else {
        // Row i covers ratings in [tier, tier + 100). A rating of 1450 matches row 6, whose tier
        // is 1400.
        int tier = pvpscore - i * getpvp;
        if (m_sUserInfo.PvpRating >= tier
        && m_sUserInfo.PvpRating < tier + getpvp) {
          slot.transform.FindChild("CurBack").gameObject.SetActive(true);
        }
      }

      const int MAX_ITEM = 3;
      // Each slot has exactly three reward cells, Reward0 to Reward2, and entries beyond the third
      // are not shown.
      for (int j = 0; j < MAX_ITEM; j++) {
        GameObject oReward = reward.transform.FindChild("Reward" + j).gameObject;

        /// ランキング報酬の設定
        if (wdata_.RewardList.Count > j) {
          RankRewarData rew = wdata_.RewardList[j];
          if (rew.eType == WeeklyRankRewardType.Gold) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "Gold";
          }
          else if (rew.eType == WeeklyRankRewardType.Thunder) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "Thunder";
          }
          else if (rew.eType == WeeklyRankRewardType.Heart) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "Heart";
          }
          else if (rew.eType == WeeklyRankRewardType.Rage) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "USB";
          }
          else if (rew.eType == WeeklyRankRewardType.FreeDNA23) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "PullDna2_3";
          }
          else if (rew.eType == WeeklyRankRewardType.FreeDNA34) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "PullDna3_4";
          }
          else if (rew.eType == WeeklyRankRewardType.FreeMonster23) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "PullMonster";
          }
          else if (rew.eType == WeeklyRankRewardType.FreeMonster34) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "PullMonster_Premium";
          }
          else if (rew.eType == WeeklyRankRewardType.Cash) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "Diamond";
          }
          else if (rew.eType == WeeklyRankRewardType.Monster) {
            oReward.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "NormalMonster";
          }
          // The count is written for any type; a type not matched above keeps the prefab's default
          // icon.
          oReward.transform.FindChild("txtCount").GetComponent<UILabel>().text = rew.iCnt.ToString();
        }
        /// 無い場合は非表示
        else {
          // Hides cells that have no matching entry, so a row with one reward shows one icon.
          oReward.transform.FindChild("Icon").gameObject.SetActive(false);
          oReward.transform.FindChild("txtCount").GetComponent<UILabel>().text = string.Empty;
        }
      }
    }
  }

  /**
   * @fn      PvpResetTime
   * @return  IEnumerator
   */
  private IEnumerator PvpResetTime()
  {
    GameObject oUpAnchor = transform.FindChild("UpAnchor").gameObject;
    UILabel uUpPvpRemainTime = oUpAnchor.transform.FindChild("txtRemainTime").GetComponent<UILabel>();

    // The loop stops as soon as the menu leaves the PvpRank state, which ends the coroutine.
    while (true == MenuData.IsState(STATE.PvpRank)) {
      System.TimeSpan span = Singleton<DataManager>.Instance.PvpResetDate - Singleton<GameManager>.Instance.NowTime;
      // Casts truncate toward zero. For 90000 seconds left: 90000 / 86400 gives 1 day, and 25
      // hours % 24 gives 1 hour.
      int iDay = (int)(span.TotalSeconds / 60 / 60 / 24);
      int iHour = (int)(span.TotalSeconds / 60 / 60 % 24);
      int iMinute = (int)(span.TotalSeconds / 60 % 60);
      int iSecond = (int)(span.TotalSeconds % 60);

      // Whole days switch the label to days-and-hours; under one day it shows HH:MM:SS. A passed
      // reset time gives zero or negative values and falls to the clock format.
      if (0 < iDay) {
        uUpPvpRemainTime.text = string.Format("{0}{1} {2}{3} {4}", iDay, Language.Get("Day", "Ui"), iHour, Language.Get("Hour", "Ui"), Language.Get("Remain", "Ui"));
      }
      else {
        uUpPvpRemainTime.text = string.Format("{0:00}:{1:00}:{2:00} {3}", iHour, iMinute, iSecond, Language.Get("Remain", "Ui"));
      }

      yield return new WaitForSeconds(1f);
    }

    yield break;
  }

  /**
   * @fn      SetTitle
   * @return  void
   */
  private void SetTitle()
  {
    GameObject oBack = transform.FindChild("PvpTitleBack").gameObject;
    UILabel tNickName = oBack.transform.FindChild("txtNickName").GetComponent<UILabel>();
    UILabel tPvpStraight = oBack.transform.FindChild("txtStreatWin").GetComponent<UILabel>();
    UILabel tPvpWinLose = oBack.transform.FindChild("txtPvpBattleScore").GetComponent<UILabel>();
    UILabel tPvpRating = oBack.transform.FindChild("txtPvpScore").GetComponent<UILabel>();
    // The medal icon is a child of the win/loss label, not of the title background.
    UISprite sPvpMedal = oBack.transform.FindChild("txtPvpBattleScore").transform.FindChild("MedalIcon").GetComponent<UISprite>();

    tNickName.text = m_sUserInfo.NAME;
    tPvpRating.text = m_sUserInfo.PvpRating.ToString();
    if (0 < m_sUserInfo.PvpStraight) {
      // The localized "PvpWinCount" string is used as a format with the streak count as {0}.
      tPvpStraight.text = string.Format(Language.Get("PvpWinCount", "Ui"), m_sUserInfo.PvpStraight);
    }
    else {
      tPvpStraight.text = string.Empty;
    }
    tPvpWinLose.text = string.Format("{0}W {1}L", m_sUserInfo.PvpWin, m_sUserInfo.PvpLose);

    int iMedal = 0;
    /// メダル番号はランクの百の位、2000を超えた場合は10
    iMedal = (m_sUserInfo.PvpRating / 100) % 10;
    if (2000 < m_sUserInfo.PvpRating) {
      iMedal = 10;
    }
    sPvpMedal.spriteName = ("PvpMedal" + iMedal);
  }

  /**
     * @fn      SetRtBtn
     * @return  void
     */
  private void SetRtBtn()
  {
    // Despite its name, this variable holds BottomAnchor, where both tab buttons live.
    GameObject oUpAnchor = transform.FindChild("BottomAnchor").gameObject;
    GameObject oBtnList = oUpAnchor.transform.FindChild("BtnPvpList").gameObject;
    GameObject oBtnReward = oUpAnchor.transform.FindChild("BtnWeeklyReward").gameObject;

    ConstData.SetBtn(oUpAnchor, "BtnPvpList", "Press", this);
    ConstData.SetBtn(oUpAnchor, "BtnWeeklyReward", "Press", this);

    // The list button gets its Off sprite and the weekly reward button its On sprite.
    oBtnList.GetComponent<UISprite>().spriteName = "BtnPvpListOff";
    oBtnReward.GetComponent<UISprite>().spriteName = "BtnWeeklyRewardOn";

    oBtnList.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnArenaLabel", "Ui_Btn");
    oBtnReward.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnWeeklyLabel", "Ui_Btn");
  }

  /// <summary>
  /// 回復時間表示
  /// </summary>
  IEnumerator ViewPvpTime()
  {
    // Waits one frame before the first update.
    yield return null;
    while (Singleton<GameManager>.Instance.IsPvp == true) {
      // ViewStringPvpTime also advances regen state, so calling it once per second is what grants
      // regenerated points while this screen is open.
      m_tPvpTime.text = ViewStringPvpTime();

      /// USBが最大の場合はMAX表記
      if (10 <= m_sUserInfo.Usb) {
        m_tPvpTime.text = "MAX";
      }

      // Counts above 99 display as "+99/max" so the label width stays bounded.
      if (99 < m_sUserInfo.Usb) {
        m_tUsbCnt.text = string.Format("+{0}/{1}", 99, MenuData.Config.PvpMaxRage);
      }
      else {
        m_tUsbCnt.text = string.Format("{0}/{1}", m_sUserInfo.Usb, MenuData.Config.PvpMaxRage);
      }

      yield return new WaitForSeconds(1f);
    }
    yield break;
  }

  /// <summary>
  /// 表示用文字作成
  /// </summary>
  /// <returns></returns>
  public string ViewStringPvpTime()
  {
    /// PVP回復時間が0以下の場合は非表示
    if (0 >= Singleton<GameManager>.Instance.PvpRegenStart) {
      // PvpRegenStart is a Unix-seconds timestamp for the next regen completion. A value of zero
      // or less means no regen is pending.
      return string.Empty;
    }

    DateTime dRegenStart = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(
        Singleton<GameManager>.Instance.PvpRegenStart);
    // NowTime is converted to UTC so it compares on the same basis as the epoch-based time.
    DateTime dNow = Singleton<GameManager>.Instance.NowTime.ToUniversalTime();
    /// 回復完了時刻を過ぎているかチェック
    if (dNow >= dRegenStart) {
      /// 回復終わっているが既に最大の場合は終了
      if (10 <= m_sUserInfo.Usb) {
        // Already at 10 or more, so regen stops and later calls return empty.
        Singleton<GameManager>.Instance.PvpRegenStart = 0;
      }
      else {
        /// PVPのゲージを最大値以下なら加算
        m_sUserInfo.Usb++;
        // Grants one point and schedules the next one an hour later. dRegenStart still holds the
        // old time, so the span on this tick is negative and the text is cleared below.
        Singleton<GameManager>.Instance.PvpRegenStart += 3600L;
      }
    }

    TimeSpan span = dRegenStart - dNow;
    // Only the Minutes and Seconds parts of the span are shown: 125 seconds left shows "02:05".
    string sViewStr = string.Format("{0:00}:{1:00}",
        span.Minutes, span.Seconds);

    /// PVP回復中でも、実際に使える行動力が最大数に行っている場合はMAX表記
    if (10 <= m_sUserInfo.Usb) {
      sViewStr = "MAX";
    }

    /// 過ぎている場合は非表示
    if (0 > span.TotalSeconds) {
      sViewStr = string.Empty;
    }

    return sViewStr;
  }

  /**
   * @fn    OnPress
   * @brief ボタン押下
   */
  public override void OnPress(GameObject oBtn)
  {
    // Every press plays the click sound first, including names that match no branch below, such as
    // BtnWeeklyReward.
    Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

    if ("BtnMain" == oBtn.name) {
      /// ゲート前選択画面
      if (true == Singleton<GameManager>.Instance.IsPvp) {
        m_sManager.SetState(STATE.MonsterTeam);
      }
      /// 通常時
      else {
        m_sManager.SetState(STATE.Main);
      }
    }
    /// USBを回復
    else if ("BtnUsb" == oBtn.name) {
      // The shop category must be set before the popup opens, so the shop shows the USB category.
      MenuData.ShopCategory = ShopCategory.USB;
      m_sManager.SetPopupState(PopupState.Shop);
    }
    /// 選択画面へ
    else if ("BtnPvpList" == oBtn.name) {
      m_sManager.SetState(STATE.PvpSelect);
    }
  }
}
