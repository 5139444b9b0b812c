/*
 * Shows today's event stages in a scrolling list and sends the player to deck selection for one
 * they may enter. OnInit clears the list and starts a coroutine that walks
 * DataManager.ListViewEvent one entry per frame. It creates a slot only for events whose weekday
 * index matches today's. Each slot is named after its StageId. OnPress parses that name to find
 * the event again, checks the user's level, and stores the stage, game type and energy cost before
 * switching state. Back and the main button return to the quest map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PanelEventScript : PanelBaseScript
{
    /// <summary>
    /// Prefab template for one event slot, loaded once.
    /// </summary>
    GameObject EVENETSTGE;

    void Awake()
    {
        EVENETSTGE = (GameObject)Resources.Load("MainUi/EventStage");
    }

    public override void OnInit()
    {
        gameObject.SetActive(true);

        m_sManager.BtFadeIn();
        m_sManager.SetBtnHome(false);
        m_sManager.SetBtnHomeEvent("Press", this);

        // The game type is set on entry; OnPress sets it again when a stage is chosen.
        m_sGameData.GameType = StageType.eventStage;
        GameObject oControl = transform.FindChild("PanelEventStage").gameObject;
        GameObject oBackTitle = transform.FindChild("TitleBack").gameObject;
        GameObject oBackUnder = transform.FindChild("UnderBack").gameObject;

        UILabel uContent = oBackUnder.transform.FindChild("txtContent").GetComponent<UILabel>();
        uContent.text = Language.Get("QuestEventContent", "Ui");

        // Old slots are removed; Destroy is deferred to the end of the frame, so the loop indexes
        // stay valid.
        for (int iCnt = 0; iCnt < oControl.transform.childCount; iCnt++)
        {
            Destroy(oControl.transform.GetChild(iCnt).gameObject);
        }

        List<EventViewInfo> arrEvent = Singleton<DataManager>.Instance.ListViewEvent;

        // Slots appear over several frames. The scroll callback below is hooked immediately,
        // before any slot exists.
        StartCoroutine(SetEventStageSlot(arrEvent));

        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);
    }

    public void OnScrollChange(GameObject oBtn)
    {
        if (true == m_bTouch)
            Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
    }

    IEnumerator SetEventStageSlot(List<EventViewInfo> arrEvent)
    {
        GameObject oControl = transform.FindChild("PanelEventStage").gameObject;

        // iCnt walks every event, while iGapY counts only the slots actually placed, so the hidden
        // days leave no gaps.
        int iCnt = 0;
        int iGapY = 0;

        while (iCnt < arrEvent.Count)
        {
            EventViewInfo uData = arrEvent[iCnt];
            
            // DayOfWeek counts Sunday as 0, so Monday gives 0 and Saturday gives 5. Sunday gives
            // -1 and is mapped to 5, so Saturday and Sunday share index 5.
            int iTodayWeek = (int)Singleton<GameManager>.Instance.NowTime.DayOfWeek - 1;
            if (0 > iTodayWeek)
            {
                iTodayWeek = 5;
            }

            if(uData.iWeek == iTodayWeek)
            {
                GameObject oMission = Instantiate(EVENETSTGE);
                Singleton<DataManager>.Instance.SetChildFont(oMission.transform);
                GameObject oBack = oMission.transform.FindChild("Back").gameObject;

                // The StageId in the name is parsed back in OnPress; StageId 12 gives "Mission12".
                oMission.name = "Mission" + uData.StageId.ToString();
                oMission.transform.parent = oControl.transform;
                oMission.transform.localScale = Vector3.one;
                // Placed slots step down 120 units from y 200: the first three sit at 200, 80 and
                // -40.
                oMission.transform.localPosition = new Vector3(0, 200 - iGapY * 120, 0);

                UILabel uStageLv = oBack.transform.FindChild("txtStageLv").GetComponent<UILabel>();
                UILabel uTime = oBack.transform.FindChild("txtTimeNum").GetComponent<UILabel>();
                // The shown entry level is iLv + 1, so iLv 9 displays as 10.
                uStageLv.text = string.Format(Language.Get("EventStageEnter", "Ui"), (uData.iLv + 1));
                uTime.text = string.Format("{0} {1}", Language.Get("EventStageTime", "Ui"), uData.ViewTime);

                // Scans the whole event stage table. The dungeon name and difficulty come from the
                // entry whose iStageId equals this event's StageId. The level tint and weekday
                // icon below do not depend on the entry, so every pass applies them the same way.
                for (int i = 0; i < Singleton<DataManager>.Instance.ListEventStage.Count; ++i)
                {
                    StageData sTemp = Singleton<DataManager>.Instance.ListEventStage[i];

                    int iIndex = uData.StageId;

                    if (sTemp.iStageId == iIndex)
                    {
                        oBack.transform.FindChild("txtDungeon").GetComponent<UILabel>().text = Language.Get(sTemp.strName, "Ui");
                        oBack.transform.FindChild("txtGrade").GetComponent<UILabel>().text = Language.Get(sTemp.strDifficult, "Ui");
                    }

                    // All four labels turn red while the user's level is below the event's iLv.
                    if(m_sUserInfo.LEVEL <uData.iLv)
                    {
                        uStageLv.color = Color.red;
                        uTime.color = Color.red;
                        oBack.transform.FindChild("txtDungeon").GetComponent<UILabel>().color = Color.red;
                        oBack.transform.FindChild("txtGrade").GetComponent<UILabel>().color = Color.red;
                    }

                    // Weekday indexes 1 to 4 get an element icon; indexes 0 and 5 get no sprite.
                    if (iTodayWeek == 0)
                        oBack.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = null;
                    else if (iTodayWeek == 1)
                        oBack.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "IconFire";
                    else if (iTodayWeek == 2)
                        oBack.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "IconWater";
                    else if (iTodayWeek == 3)
                        oBack.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "IconTree";
                    else if (iTodayWeek == 4)
                        oBack.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "IconNon";
                    else 
                        oBack.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = null;
                }

                // Clicks on the Back child pass the whole mission object, so OnPress sees its
                // "Mission" name.
                oBack.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oMission);

                if (true == uData.IsClear)
                {
                    oBack.transform.FindChild("txtClear").GetComponent<UILabel>().text = "Clear";
                }
                else
                {
                    oBack.transform.FindChild("txtClear").GetComponent<UILabel>().text = string.Empty;
                }

                iGapY++;
            }

            // Reapplied after every event. The panel position and clip offset cancel out (-114 and
            // +114), which resets any scrolling so the list starts at its top, and the scroll bar
            // is reset to match.
            transform.FindChild("PanelEventStage").transform.localPosition = new Vector3(0, -114, 0);
            transform.FindChild("PanelEventStage").GetComponent<UIPanel>().clipOffset = new Vector2(0, 114);
            transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0;


            iCnt++;

            // One event is processed per frame.
            yield return null;
        }
    }

    public override void OnPress(GameObject oBtn)
    {
        // Every press plays the select sound before dispatch.
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if (oBtn.name.Contains("BtnStart"))
        {
            
        }
        else if (oBtn.name.Contains("BtnMain"))
        {
            m_sManager.SetState(STATE.QuestMap);
        }
        else if (oBtn.name.Contains("Mission"))
        {
            // Recovers the StageId from a name such as "Mission12".
            int iIndex = int.Parse(oBtn.name.Replace("Mission", string.Empty));
            List<EventViewInfo> arrEvent = Singleton<DataManager>.Instance.ListViewEvent;

            for (int iCnt = 0; iCnt < arrEvent.Count; iCnt++)
            {
                EventViewInfo uTemp = arrEvent[iCnt];

                if (iIndex == uTemp.StageId)
                {
                    // Entry needs LEVEL >= iLv. On success the stage, game type and energy cost
                    // are stored for the deck screen.
                    if (m_sUserInfo.LEVEL >= uTemp.iLv)
                    {
                        m_sGameData.SelectStage = iIndex;
                        m_sGameData.GameType = StageType.eventStage;
                        MenuData.EnterInGameThunder = uTemp.iEnergy;

                        m_sManager.SetState(STATE.Deck);
                    }
                    else
                    {
                        // The localized text holds line breaks as a literal backslash-n, which is
                        // turned into real newlines here.
                        string strTemp = Language.Get("NotEnter", "Ui").Replace("\\n", "\n");
                        m_sManager.CreatePopupMessage(gameObject, strTemp);
                    }

                    // Only the first event with this StageId is used.
                    break;
                }
            }
        }
    }

    //----------------------------------------------------------------------------------------------------
    // Update
    //----------------------------------------------------------------------------------------------------
    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        // Back key returns to the quest map, except during the menu tutorial or while touches are
        // blocked.
        if (Input.GetKeyDown(KeyCode.Escape) == true &&
            Singleton<GameManager>.Instance.IsMenuTutorialStage == false &&
            true == m_bTouch)
        {
            m_sManager.SetState(STATE.QuestMap);
        }
    }
}
