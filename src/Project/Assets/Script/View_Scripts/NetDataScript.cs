/*
 * Runs the main menu's server requests through a table keyed by NetState. SetNetInit fills three
 * dictionaries that give each state a send action, a completion handler and a failure handler.
 * SetNetState stores the state and runs its send action, which builds a WWW request object, wires
 * NetComplete, NetLoadingFail and NetLoadingTimeOver onto it and queues it with WWWManager. When
 * the request returns, NetComplete closes the loading indicator and runs the completion handler
 * for whatever state is stored at that moment; the handler switches screens or popups and reports
 * analytics events from values held in MenuData. On failure a retry panel is spawned: retry
 * re-queues the same request, and giving up runs the state's failure handler. SetManager and
 * SetNetInit must both run before the first SetNetState, because every handler reads the cached
 * manager, menu data and user data.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetDataScript : MonoBehaviour
{
    /// <summary>
    /// The state whose completion or failure handler runs. NetComplete and CallBackFail look it up
    /// when the callback fires, not when the request was sent, so changing it while a request is in
    /// flight (as NetResearchHurry does through SetState) changes which handler runs.
    /// </summary>
    private NetState m_eNetState = NetState.AdBonus;
    /// <summary>
    /// Set by SetManager. Most handlers dereference it without a null check, so a request
    /// completing before SetManager has run throws NullReferenceException.
    /// </summary>
    private MainMenuManagerScript m_sManager;
    /// <summary>
    /// This is the same object as m_sManager.MenuData, cached by SetManager. It carries both the
    /// request inputs read by the Set* methods and the results read by the Net* handlers.
    /// </summary>
    private MenuDataScript MenuData;
    public WWWObject.CompleteCallBack CallBack;
    public WWWObject.CompleteReturnCallBack CallReturnBack;
    /// <summary>
    /// Filled with Dictionary.Add by SetNetInit, so calling SetNetInit a second time throws
    /// ArgumentException on the first duplicate key. Looking up a state that has no entry throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<NetState, Action> DicSendState = new Dictionary<NetState, Action>();
    private Dictionary<NetState, Action> DicCompleteState = new Dictionary<NetState, Action>();
    private Dictionary<NetState, Action> DicNetFailState = new Dictionary<NetState, Action>();
    /// <summary>
    /// One-shot hooks that run after the state's own handler. SetNetState sets both to null after
    /// queuing the request, so a caller must assign them after SetNetState returns for them to fire
    /// for that request.
    /// </summary>
    public WWWObject.CompleteCallBack OnCompleteLoad;
    public WWWObject.CompleteCallBack OnFailLoad;
    private ControlUserInfo m_sUserInfo;
    protected GameData m_sGameData;
    private int m_iNetFailCnt;
    /// <summary>
    /// The request that failed most recently. CallBackReload queues this exact object again, so the
    /// callbacks already wired onto it by SetNetWorkCallBack route the retry's result back into
    /// this class.
    /// </summary>
    private WWWObject m_wNetFail;

    /// <summary>
    /// Runs when the player gives up on the retry panel. It first runs the failure handler for the
    /// current state, which returns the menu to a screen tied to that request, and then runs the
    /// caller's optional OnFailLoad hook.
    /// </summary>
    private void CallBackFail()
    {
        DicNetFailState[m_eNetState]();
        if (OnFailLoad != null)
        {
            OnFailLoad();
        }
    }

    private void CallBackNickName()
    {
        Singleton<GameManager>.Instance.NextScene("MainMenu");
    }

    /// <summary>
    /// Runs when the player taps retry on the panel. It turns the loading indicator back on only
    /// when a manager is attached, then queues the stored request again without rebuilding it, so
    /// the retry sends the same inputs the first attempt captured.
    /// </summary>
    private void CallBackReload()
    {
        if (null != m_sManager)
        {
            Singleton<GameManager>.Instance.SetNetLoading(true);
        }
        Singleton<WWWManager>.Instance.AddQueue(m_wNetFail);
    }

    /// <summary>
    /// Parses a gacha response. SetGacha installs this method as the request's CallReturnBack, so
    /// it receives the raw response string. Both result lists are cleared first, so a response
    /// missing "add_dna" or "add_monster" leaves that list empty rather than holding the previous
    /// pull's results.
    /// </summary>
    public void CompleteGacha(string strData)
    {
        MenuData.ListGachaDna.Clear();
        // If the text is not a JSON object, the as-cast gives null and the ContainsKey call below
        // throws NullReferenceException.
        var iDic = Json.Deserialize(strData) as Dictionary<string, object>;
        if (iDic.ContainsKey("add_dna"))
        {
            var iList = iDic["add_dna"] as List<object>;
            for (int i = 0; i < iList.Count; i++)
            {
                // Each array element becomes one DnaInfo. A key the element lacks leaves that
                // field at its DnaInfo default, and the entry is still added to the list.
                var iDnaDic = iList[i] as Dictionary<string, object>;
                DnaInfo iInfo = new DnaInfo();
                if (iDnaDic.ContainsKey("identified"))
                {
                    if (JsonUtil.GetBoolValue(iDnaDic, "identified"))
                    {
                        iInfo.bGacha = true;
                    }
                }
                if (iDnaDic.ContainsKey("grade"))
                {
                    int iGrade = JsonUtil.GetIntValue(iDnaDic, "grade");
                    // The number is cast straight to STAR without a range check, so the server's
                    // grade numbers must match the enum's underlying values. For example, a grade
                    // of 3 becomes (STAR)3.
                    iInfo.eStar = (STAR)iGrade;
                }
                if (iDnaDic.ContainsKey("type"))
                {
                    string strType = JsonUtil.GetStringValue(iDnaDic, "type");
                    // ParseEnum turns the text into a DNA value. What it does with unknown text is
                    // decided inside ConstData.
                    iInfo.eDna = ConstData.ParseEnum<DNA>(strType);
                }
                if (iDnaDic.ContainsKey("element"))
                {
                    string strElement = JsonUtil.GetStringValue(iDnaDic, "element");
                    iInfo.eElement = ConstData.ParseEnum<ELEMENT>(strElement);
                }
                // Each skill object fills a new NormalSkillInfo. iInfo.Skill holds a single value,
                // so each pass replaces it, and with three listed skills only the third remains.
                if (iDnaDic.ContainsKey("skills"))
                {
                    var iSkillList = JsonUtil.GetListValue(iDnaDic, "skills");
                    for (int j = 0; j < iSkillList.Count; j++)
                    {
                        var iSkillDic = iSkillList[j] as Dictionary<string, object>;
                        NormalSkillInfo iSkilInfo = new NormalSkillInfo();
                        if (iSkillDic.ContainsKey("name"))
                        {
                            string strSkilType = JsonUtil.GetStringValue(iSkillDic, "name");
                            iSkilInfo.Skill = ConstData.ParseEnum<MonsterSkill>(strSkilType);
                        }
                        if (iSkillDic.ContainsKey("grade"))
                        {
                            iSkilInfo.Grade = JsonUtil.GetIntValue(iSkillDic, "grade");
                        }
                        if (iSkillDic.ContainsKey("power"))
                        {
                            iSkilInfo.Power = JsonUtil.GetIntValue(iSkillDic, "power");
                        }
                        iInfo.Skill = iSkilInfo;
                    }
                }
                // The id is stored on the DnaInfo and also passed to ManagerNew.AddDna. An element
                // without "id" is still added to ListGachaDna with the default Id.
                if (iDnaDic.ContainsKey("id"))
                {
                    iInfo.Id = JsonUtil.GetIntValue(iDnaDic, "id");

                    MenuData.ManagerNew.AddDna(iInfo.Id);
                }

                MenuData.ListGachaDna.Add(iInfo);
            }
        }
        // Monsters are rebuilt from local template data rather than taken whole from the response.
        // A temporary MonsterData gathers level, type, element and hero flag; these pick a
        // template, and the response values are then written onto that template's CopyData result.
        MenuData.ListGachaMonster.Clear();
        if (iDic.ContainsKey("add_monster"))
        {
            var iList = iDic["add_monster"] as List<object>;
            for (int i = 0; i < iList.Count; i++)
            {
                var iMonsterDic = iList[i] as Dictionary<string, object>;
                MonsterData iTemp = new MonsterData();
                // Starts as NORMAL so that only an explicit true "hero" flag makes the entry a
                // hero. Both a missing key and a false value keep it NORMAL.
                iTemp.ViewType = MONSTERTYPE.NORMAL;
                if (iMonsterDic.ContainsKey("id"))
                {
                    // The monster id goes only to ManagerNew.AddMonster and is not stored on the
                    // MonsterData added to ListGachaMonster.
                    MenuData.ManagerNew.AddMonster(JsonUtil.GetIntValue(iMonsterDic, "id"));
                }
                if (iMonsterDic.ContainsKey("level"))
                {
                    iTemp.Lv = JsonUtil.GetIntValue(iMonsterDic, "level");
                }
                if (iMonsterDic.ContainsKey("type"))
                {
                    iTemp.strDnaType = JsonUtil.GetStringValue(iMonsterDic, "type");
                }
                if (iMonsterDic.ContainsKey("element"))
                {
                    iTemp.TotalElement = JsonUtil.GetStringValue(iMonsterDic, "element");
                }
                if (iMonsterDic.ContainsKey("hero"))
                {
                    if (JsonUtil.GetBoolValue(iMonsterDic, "hero"))
                    {
                        iTemp.ViewType = MONSTERTYPE.HERO;
                    }
                }
                MonsterData m_sData;
                // Heroes and regular monsters are looked up through different DataManager methods,
                // both keyed by type and element. A null result from either lookup makes the
                // CopyData call throw.
                if (iTemp.ViewType == MONSTERTYPE.HERO)
                {
                    MonsterData iHero = Singleton<DataManager>.Instance.GetHeroMonster(iTemp.strDnaType, iTemp.TotalElement);
                    m_sData = iHero.CopyData();
                }
                else
                {
                    MonsterData iMonster = Singleton<DataManager>.Instance.GetMonster(iTemp.strDnaType, iTemp.TotalElement);
                    m_sData = iMonster.CopyData();
                }
                // These four values from the response are written onto the copy. All other fields
                // keep the template's values.
                m_sData.Lv = iTemp.Lv;
                m_sData.strDnaType = iTemp.strDnaType;
                m_sData.TotalElement = iTemp.TotalElement;
                m_sData.ViewType = iTemp.ViewType;
                MenuData.ListGachaMonster.Add(m_sData);
            }
        }
    }

    /// <summary>
    /// Builds a new failure panel from the "Common/PanelNetFail" resource each time it is called.
    /// The panel is placed at local position (90000, 90000, 90000) with unit scale. Nothing here
    /// destroys it, and a missing resource makes Instantiate receive null.
    /// </summary>
    private GameObject CreateNetFail()
    {
        GameObject iPrefab = Resources.Load("Common/PanelNetFail") as GameObject;
        var iScene = Instantiate(iPrefab) as GameObject;
        iScene.transform.localPosition = Vector3.one * 90000f;
        iScene.transform.localScale = Vector3.one;
        return iScene;
    }

    /// <summary>
    /// Failure handlers, looked up through DicNetFailState when the player gives up on a request.
    /// Most move the menu back to a fixed screen or popup related to the request: a failed friend
    /// add goes back to FriendSearch, and a failed sale goes back to its sale screen.
    /// </summary>
    private void FailAddFriend()
    {
        m_sManager.SetState(STATE.FriendSearch);
    }

    private void FailAdBonus()
    {
        // Returns to MenuData.State instead of a fixed screen, so the menu goes back to whichever
        // state MenuData holds when the failure is handled.
        m_sManager.SetState(MenuData.State);
    }

    private void FailFacebookBonus()
    {
        m_sManager.SetPopupState(PopupState.PopupFaceBook);
    }

    private void FailPurcaseHero()
    {
        m_sManager.SetPopupState(PopupState.PurchaseHero);
    }

    private void FailTipDia()
    {
        m_sManager.SetPopupState(PopupState.Tip);
    }

    private void FailFindFriend()
    {
        m_sManager.SetState(STATE.FriendSearch);
    }

    private void FailFriendDel()
    {
        m_sManager.SetState(STATE.FriendList);
    }

    private void FailGacha()
    {
        m_sManager.SetState(STATE.GachaMain);
    }

    private void FailGetAchievement()
    {
        m_sManager.SetState(STATE.Achievement);
    }

    private void FailGetGift()
    {
        m_sManager.SetState(STATE.Message);
    }

    private void FailGetGiftAll()
    {
        m_sManager.SetState(STATE.Message);
    }

    private void FailMonsterSell()
    {
        m_sManager.SetState(STATE.MonsterSell);
    }

    private void FailMonsterUpgrade()
    {
        m_sManager.SetState(STATE.MonsterUpgrade);
    }

    private void FailDnaSell()
    {
        m_sManager.SetState(STATE.DnaSell);
    }

    private void FailPurchase()
    {
        m_sManager.SetState(STATE.Shop);
    }

    private void FailPurchaseCostume()
    {
        m_sManager.SetState(STATE.Costume);
    }

    private void FailPurchaseDnaInventory()
    {
        m_sManager.SetState(STATE.DnaInventory);
    }

    private void FailPurchaseMonsterInventory()
    {
        m_sManager.SetState(STATE.MonsterInventory);
    }

    /// <summary>
    /// This handler is also registered for NetState.GameOut in SetNetFailInit, so a failed GameOut
    /// request also ends on the Main screen.
    /// </summary>
    private void FailPvpList()
    {
        m_sManager.SetState(STATE.Main);
    }

    private void FailPvpStart()
    {
        m_sManager.SetState(STATE.Main);
    }

    private void FailQuestComplete()
    {
        m_sManager.SetPopupState(PopupState.QuestMessage);
    }

    private void FailProductPurchase()
    {
        m_sManager.SetState(STATE.Main);
    }

    private void FailProductUpgrade()
    {
        m_sManager.SetState(STATE.Main);
    }

    private void FailResearchComplete()
    {
    }

    private void FailResearchHurry()
    {
    }

    private void FailResearchJoinComplete()
    {
        m_sManager.SetState(STATE.FriendList);
    }

    private void FailResearchJoinStart()
    {
        m_sManager.SetState(STATE.FriendList);
    }

    private void FailResearchStart()
    {
    }

    /// <summary>
    /// Read-only view of the current state. Only SetNetState and SetState change it.
    /// </summary>
    public NetState State
    {
        get
        {
            return m_eNetState;
        }
    }

    public bool IsState(NetState eNetState)
    {
        return (m_eNetState == eNetState);
    }

    /// <summary>
    /// SetState must run before GetStateObject so that the success message is attached to the
    /// FriendList screen just entered. The literal backslash-n sequences in the localized text are
    /// replaced with real line breaks; every popup text in this class does the same.
    /// </summary>
    private void NetAddFriend()
    {
        m_sManager.SetState(STATE.FriendList);
        m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), Language.Get("AddFriendSuccess", "Ui").Replace(@"\n", "\n"));
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Friend, NewTapjoyEvt.Friend.ToString(), TapjoyEvent.RealFriend.ToString(), 1);
    }

    /// <summary>
    /// Reports each reward in MenuData.TotalReward and then opens the TotalReward popup. Cash and
    /// heart are reported only when above zero. A DNA event is sent only when both type and element
    /// are non-empty.
    /// </summary>
    private void NetAdBonus()
    {
        for (int i = 0; i < MenuData.TotalReward.Count; i++)
        {
            RewardInfo iInfo = MenuData.TotalReward[i];
            if (0 < iInfo.Cash)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashGet.ToString(), TapjoyEvent.Ads.ToString(), iInfo.Cash);
            }
            if (0 < iInfo.Heart)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Heart, NewTapjoyEvt.HeartGet.ToString(), TapjoyEvent.Ads.ToString(), iInfo.Heart);
            }
            if ((!string.IsNullOrEmpty(iInfo.strType)) && (!string.IsNullOrEmpty(iInfo.strElement)))
            {
                DnaInfo dna = new DnaInfo();
                // Enum.Parse throws ArgumentException if the type or element name is not a member
                // of the enum. The DnaInfo built here is used only to pick the event by star
                // grade.
                dna.eDna = (DNA)((int)Enum.Parse(typeof(DNA), iInfo.strType));
                dna.eElement = (ELEMENT)((int)Enum.Parse(typeof(ELEMENT), iInfo.strElement));
                dna.eStar = (STAR)iInfo.Grade;
                // Only grades STAR_1 to STAR_4 produce a DNA event. Any other grade value sends
                // nothing for that reward.
                if (dna.eStar == STAR.STAR_1)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Ads1Star.ToString(), 1);
                }
                else if (dna.eStar == STAR.STAR_2)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Ads2Star.ToString(), 1);
                }
                else if (dna.eStar == STAR.STAR_3)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Ads3Star.ToString(), 1);
                }
                else if (dna.eStar == STAR.STAR_4)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Ads4Star.ToString(), 1);
                }
            }
        }
        m_sManager.SetPopupState(PopupState.TotalReward);
    }

    /// <summary>
    /// Reports the gold earned and one consume event per sold DNA grade, then marks the sale for
    /// quests. The screen switch and message come next, and the list and GetGold are reset last;
    /// the message must be formatted before GetGold is zeroed or it would show 0.
    /// </summary>
    private void NetDnaSell()
    {
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldGet.ToString(), TapjoyEvent.SoldDNA.ToString(), MenuData.GetGold);
        for (int i = 0; i < MenuData.ListDnaSell.Count; i++)
        {
            DnaInfo iDna = MenuData.ListDnaSell[i];
            if (iDna.eStar == STAR.STAR_1)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAConsume.ToString(), TapjoyEvent.Sell1Star.ToString(), 1);
            }
            else if (iDna.eStar == STAR.STAR_2)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAConsume.ToString(), TapjoyEvent.Sell2Star.ToString(), 1);
            }
            else if (iDna.eStar == STAR.STAR_3)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAConsume.ToString(), TapjoyEvent.Sell3Star.ToString(), 1);
            }
            else if (iDna.eStar == STAR.STAR_4)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAConsume.ToString(), TapjoyEvent.Sell4Star.ToString(), 1);
            }
        }
        Singleton<GameManager>.Instance.ControlQuest.bSell = true;
        m_sManager.SetState(STATE.DnaSell);
        // Language.Get returns a format string whose {0} receives the gold amount. For example,
        // GetGold = 1200 puts "1200" into the text.
        string iMsg = string.Format(Language.Get("GetGold", "Ui"), MenuData.GetGold.ToString()).Replace(@"\n", "\n");
        m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        MenuData.ListDnaSell.Clear();
        MenuData.GetGold = 0;
    }

    private void NetFacebookBonus()
    {
        m_sManager.SetPopupState(PopupState.TotalReward);
    }

    /// <summary>
    /// SetFindFriend clears CompleteSearchFriend before sending. When the response has set it to
    /// true, a success popup opens; otherwise the menu returns to FriendSearch with a "not found"
    /// message.
    /// </summary>
    private void NetFindFriend()
    {
        if (MenuData.CompleteSearchFriend)
        {
            m_sManager.AddPopup(null, AddPopup.FriendSearchSuccess);
        }
        else
        {
            m_sManager.SetState(STATE.FriendSearch);
            m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), Language.Get("NotFindFriend", "Ui").Replace(@"\n", "\n"));
        }
    }

    private void NetFriendDel()
    {
        m_sManager.SetState(STATE.FriendList);
    }

    /// <summary>
    /// Sends two gacha counter events and a heart-consumption event. The heart amount always comes
    /// from Config.GachaFriendOneDp and does not depend on MenuData.TenGacha.
    /// </summary>
    private void NetGacha()
    {
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Gacha, TapjoyEvent.GachaPullCount, 1);
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Gacha, TapjoyEvent.HeartGacha, 1);
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Heart, NewTapjoyEvt.HeartConsume.ToString(), TapjoyEvent.UseHeartCount.ToString(), MenuData.Config.GachaFriendOneDp);
        // The quest counter rises only while a quest is in progress and the pull type is
        // GACHA.FRIEND.
        if (Singleton<GameManager>.Instance.IsQuestIng && (MenuData.GachaState == GACHA.FRIEND))
        {
            Singleton<GameManager>.Instance.ControlQuest.QuestFriendGacha++;
        }
        // The GachaEffect popup follows. The lists it can show are the ones CompleteGacha filled
        // from this request's response.
        m_sManager.SetPopupState(PopupState.GachaEffect);
    }

    /// <summary>
    /// Reports the exit, starts loading the Title scene and then calls Application.Quit. Unity
    /// ignores Application.Quit in the editor and on some platforms, so there the scene change is
    /// what the player sees.
    /// </summary>
    private void NetGameOut()
    {
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.GameOut, TapjoyEvent.GameOut, 1);
        Singleton<GameManager>.Instance.NextScene("Title");
        Application.Quit();
    }

    /// <summary>
    /// AchievementKey is split on '_'. The first part decides the reward type and the second is
    /// parsed as the amount. For example, "Gold_500" gives iValue 500, a gold reward message and
    /// two gold events; a key whose first part is anything other than "Gold" is treated as a Dp
    /// reward.
    /// </summary>
    private void NetGetAchievement()
    {
        m_sManager.SetState(STATE.Achievement);
        string[] iTemp = MenuData.AchievementKey.Split('_');
        string iMsg = string.Empty;
        if ("Gold" == iTemp[0])
        {
            // A key with no '_' makes iTemp[1] throw IndexOutOfRangeException, and a non-numeric
            // second part makes Int32.Parse throw FormatException.
            int iValue = Int32.Parse(iTemp[1]);
            iMsg = string.Format(Language.Get("GetRewardGold", "Ui"), iValue).Replace(@"\n", "\n");
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Achievement, NewTapjoyEvt.Achievement.ToString(), TapjoyEvent.GoldEarned.ToString(), iValue);
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldGet.ToString(), TapjoyEvent.Achievement.ToString(), iValue);
        }
        else
        {
            int iValue = Int32.Parse(iTemp[1]);
            iMsg = string.Format(Language.Get("GetRewardDp", "Ui"), iValue).Replace(@"\n", "\n");
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Achievement, NewTapjoyEvt.Achievement.ToString(), TapjoyEvent.DiamondEarned.ToString(), iValue);
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashGet.ToString(), TapjoyEvent.Achievement.ToString(), iValue);
        }
        // The popup is attached to the Achievement screen entered above. It receives UpBarAni as
        // its callback, so the manager's bar animation is linked to this message.
        GameObject iMessage = m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        var iMScript = iMessage.GetComponent<PopupMessageScript>();
        iMScript.CallBack = new WWWObject.CompleteCallBack(m_sManager.UpBarAni);
    }

    /// <summary>
    /// Shows one gift message, then reports each resource the gift raised. A resource is reported
    /// only when its MenuData increase is above zero.
    /// </summary>
    private void NetGetGift()
    {
        m_sManager.SetState(STATE.Message);
        // MenuData.GetGift is used as a localization key, and the translated name is placed before
        // the "GetGift" text. For example, a key translating to "Potion" produces "Potion "
        // followed by the GetGift text.
        string iMonsterName = Language.Get(m_sManager.MenuData.GetGift, "Ui");
        string iMsg = string.Format("{0} {1}", iMonsterName, Language.Get("GetGift", "Ui")).Replace(@"\n", "\n");
        GameObject iMessage = m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        var iMScript = iMessage.GetComponent<PopupMessageScript>();
        iMScript.CallBack = new WWWObject.CompleteCallBack(m_sManager.UpBarAni);

        if (0 < MenuData.iIncreaseGold)
        {
            // The increase values are cast to int for the event call, while GiftUsb is passed as
            // it is.
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldGet.ToString(), TapjoyEvent.Gift.ToString(), (int)MenuData.iIncreaseGold);
        }
        if (0 < MenuData.iIncreaseDp)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashGet.ToString(), TapjoyEvent.Gift.ToString(), (int)MenuData.iIncreaseDp);
        }
        if (0 < MenuData.iIncreaseThunder)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Stamina, NewTapjoyEvt.StaminaGet.ToString(), TapjoyEvent.Gift.ToString(), (int)MenuData.iIncreaseThunder);
        }
        if (0 < MenuData.iIncreaseHeart)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Heart, NewTapjoyEvt.HeartGet.ToString(), TapjoyEvent.Gift.ToString(), (int)MenuData.iIncreaseHeart);
        }
        if (0 < MenuData.GiftUsb)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Usb, NewTapjoyEvt.USBGet.ToString(), TapjoyEvent.Gift.ToString(), MenuData.GiftUsb);
        }
    }

    /// <summary>
    /// Same flow as NetGetGift, but with a single "all gifts received" message and no item name.
    /// The increase values reported are whatever MenuData holds after the claim.
    /// </summary>
    private void NetGetGiftAll()
    {
        m_sManager.SetState(STATE.Message);
        string iMsg = Language.Get("AllGiftReceive", "Ui").Replace(@"\n", "\n");
        GameObject iMessage = m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        var iMScript = iMessage.GetComponent<PopupMessageScript>();
        iMScript.CallBack = new WWWObject.CompleteCallBack(m_sManager.UpBarAni);

        if (0 < MenuData.iIncreaseGold)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldGet.ToString(), TapjoyEvent.Gift.ToString(), (int)MenuData.iIncreaseGold);
        }
        if (0 < MenuData.iIncreaseDp)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashGet.ToString(), TapjoyEvent.Gift.ToString(), (int)MenuData.iIncreaseDp);
        }
        if (0 < MenuData.iIncreaseThunder)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Stamina, NewTapjoyEvt.StaminaGet.ToString(), TapjoyEvent.Gift.ToString(), (int)MenuData.iIncreaseThunder);
        }
        if (0 < MenuData.iIncreaseHeart)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Heart, NewTapjoyEvt.HeartGet.ToString(), TapjoyEvent.Gift.ToString(), (int)MenuData.iIncreaseHeart);
        }
        if (0 < MenuData.GiftUsb)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Usb, NewTapjoyEvt.USBGet.ToString(), TapjoyEvent.Gift.ToString(), MenuData.GiftUsb);
        }
    }

    /// <summary>
    /// Same flow as NetDnaSell, applied to monsters. Grades come from each entry's MonsterData, and
    /// ListMonsterSell and GetGold are reset after the message is built.
    /// </summary>
    private void NetMonsterSell()
    {
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldGet.ToString(), TapjoyEvent.SoldMonster.ToString(), MenuData.GetGold);
        for (int i = 0; i < MenuData.ListMonsterSell.Count; i++)
        {
            MonsterData iMonster = MenuData.ListMonsterSell[i].GetMonsterData();
            if (iMonster.Grade == STAR.STAR_1)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterConsume.ToString(), TapjoyEvent.Sell1Star.ToString(), 1);
            }
            else if (iMonster.Grade == STAR.STAR_2)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterConsume.ToString(), TapjoyEvent.Sell2Star.ToString(), 1);
            }
            else if (iMonster.Grade == STAR.STAR_3)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterConsume.ToString(), TapjoyEvent.Sell3Star.ToString(), 1);
            }
            else if (iMonster.Grade == STAR.STAR_4)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterConsume.ToString(), TapjoyEvent.Sell4Star.ToString(), 1);
            }
        }
        Singleton<GameManager>.Instance.ControlQuest.bSell = true;
        m_sManager.SetState(STATE.MonsterSell);
        string iMsg = string.Format(Language.Get("GetGold", "Ui"), MenuData.GetGold.ToString()).Replace(@"\n", "\n");
        m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        MenuData.ListMonsterSell.Clear();
        MenuData.GetGold = 0;
    }

    /// <summary>
    /// Always sends a growth counter event. Gold spent is reported only when above zero, followed
    /// by one consume event for each material monster by grade.
    /// </summary>
    private void NetMonsterUpgrade()
    {
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Growthup, TapjoyEvent.GrowthupCount, 1);
        if (0 < MenuData.UpgradeGold)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldConsume.ToString(), TapjoyEvent.PowerUp.ToString(), MenuData.UpgradeGold);
        }
        for (int i = 0; i < MenuData.ListMonsterMaterial.Count; i++)
        {
            MonsterData iMonster = MenuData.ListMonsterMaterial[i].GetMonsterData();
            if (iMonster.Grade == STAR.STAR_1)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterConsume.ToString(), TapjoyEvent.PowerUp1Star.ToString(), 1);
            }
            else if (iMonster.Grade == STAR.STAR_2)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterConsume.ToString(), TapjoyEvent.PowerUp2Star.ToString(), 1);
            }
            else if (iMonster.Grade == STAR.STAR_3)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterConsume.ToString(), TapjoyEvent.PowerUp3Star.ToString(), 1);
            }
            else if (iMonster.Grade == STAR.STAR_4)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterConsume.ToString(), TapjoyEvent.PowerUp4Star.ToString(), 1);
            }
        }
        // The upgraded monster's event key joins the grade event name and its DNA type with '_'.
        // For example, a STAR_2 target of type "X" yields "MonsterUpgradeTargetTwoGrade_X". A
        // target outside STAR_1 to STAR_4 sends nothing.
        if (MenuData.DeckUpgradeMonster != null)
        {
            MonsterInfo iMonster = MenuData.DeckUpgradeMonster.GetMonsterInfo();
            if (iMonster.m_eGrade == STAR.STAR_1)
            {
                string strKey = TapjoyEvent.MonsterUpgradeTargetOneGrade.ToString() + "_" + iMonster.strDnaType;
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterPowerUp.ToString(), strKey, 1);
            }
            else if (iMonster.m_eGrade == STAR.STAR_2)
            {
                string strKey = TapjoyEvent.MonsterUpgradeTargetTwoGrade.ToString() + "_" + iMonster.strDnaType;
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterPowerUp.ToString(), strKey, 1);
            }
            else if (iMonster.m_eGrade == STAR.STAR_3)
            {
                string strKey = TapjoyEvent.MonsterUpgradeTargetThreeGrade.ToString() + "_" + iMonster.strDnaType;
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterPowerUp.ToString(), strKey, 1);
            }
            else if (iMonster.m_eGrade == STAR.STAR_4)
            {
                string strKey = TapjoyEvent.MonsterUpgradeTargetFourGrade.ToString() + "_" + iMonster.strDnaType;
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterPowerUp.ToString(), strKey, 1);
            }
        }
        m_sManager.SetState(STATE.MonsterUpgrade);
    }

    /// <summary>
    /// Registered for both Purchase and PurchaseCash. It returns to the menu's saved state and
    /// shows a confirmation. PurchaseDp is reported and reset only when above zero, so a zero value
    /// is left as it is.
    /// </summary>
    private void NetPurchase()
    {
        m_sManager.SetState(m_sManager.MenuData.State);
        string iMsg = Language.Get("PurchaseItemOk", "Ui").Replace(@"\n", "\n");
        m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);

        if (0 < MenuData.PurchaseDp)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashGet.ToString(), TapjoyEvent.Purchase.ToString(), MenuData.PurchaseDp);
            MenuData.PurchaseDp = 0;
        }
    }

    private void NetPurchaseCostume()
    {
        m_sManager.SetState(STATE.Costume);
        string iMsg = Language.Get("PurChaseCostumeOk", "Ui").Replace(@"\n", "\n");
        m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        // AssistType.A sends no costume event, and B through F each map to their own event name.
        // Any other value falls through the switch with no event.
        switch (MenuData.AssistType)
        {
            case AssistType.A: break;
            case AssistType.B: Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Costume, NewTapjoyEvt.Costume.ToString(), TapjoyEvent.Elite.ToString(), 1); break;
            case AssistType.C: Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Costume, NewTapjoyEvt.Costume.ToString(), TapjoyEvent.RingLeader.ToString(), 1); break;
            case AssistType.D: Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Costume, NewTapjoyEvt.Costume.ToString(), TapjoyEvent.Mechanic.ToString(), 1); break;
            case AssistType.E: Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Costume, NewTapjoyEvt.Costume.ToString(), TapjoyEvent.SecretAgent.ToString(), 1); break;
            case AssistType.F: Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Costume, NewTapjoyEvt.Costume.ToString(), TapjoyEvent.Cheerleader.ToString(), 1); break;
        }
        // The costume price is read from DataManager's config by the enum's integer value. For
        // example, an AssistType whose value is 3 reads ListAssistData[3], so the list must hold
        // an entry at every used index or the indexer throws ArgumentOutOfRangeException.
        int iIndex = (int)MenuData.AssistType;
        var iCostumeData = Singleton<DataManager>.Instance.Config.ListAssistData[iIndex];
        int iDpB = iCostumeData.iPrice;
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashConsume.ToString(), TapjoyEvent.Costume.ToString(), iDpB);
    }

    /// <summary>
    /// Marks the inventory purchase for quests, returns to the saved menu state and clears
    /// ReturnGacha. The cost is reported only if above zero, but the inventory event is always
    /// sent. PurchaseInvenDp is reset whatever its value.
    /// </summary>
    private void NetPurchaseDnaInventory()
    {
        Singleton<GameManager>.Instance.ControlQuest.m_bAddDnaInven = true;
        m_sManager.SetState(m_sManager.MenuData.State);
        string iMsg = Language.Get("AddInventory", "Ui").Replace(@"\n", "\n");
        m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        m_sManager.MenuData.ReturnGacha = false;

        if (0 < MenuData.PurchaseInvenDp)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashConsume.ToString(), TapjoyEvent.AddInventory.ToString(), MenuData.PurchaseInvenDp);
        }
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Inventory, TapjoyEvent.PurchaseDNAInven, 1);

        MenuData.PurchaseInvenDp = 0;
    }

    private void NetPurchaseHero()
    {
        m_sManager.SetState(STATE.QuestMap);
    }

    /// <summary>
    /// Mirror of NetPurchaseDnaInventory for the monster inventory. It sets the monster quest flag
    /// and sends the monster inventory event, and shares PurchaseInvenDp for the cost.
    /// </summary>
    private void NetPurchaseMonsterInventory()
    {
        Singleton<GameManager>.Instance.ControlQuest.m_bAddMonsterInven = true;
        m_sManager.SetState(m_sManager.MenuData.State);
        string iMsg = Language.Get("AddInventory", "Ui").Replace(@"\n", "\n");
        m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        m_sManager.MenuData.ReturnGacha = false;

        if (0 < MenuData.PurchaseInvenDp)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashConsume.ToString(), TapjoyEvent.AddInventory.ToString(), MenuData.PurchaseInvenDp);
        }
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Inventory, TapjoyEvent.PurchaseMonsterInven, 1);

        MenuData.PurchaseInvenDp = 0;
    }

    /// <summary>
    /// InitPvpList runs before the switch to PvpSelect, so the selection screen opens on the list
    /// this request loaded. Gold spent is reported as Config.PvpEnterGold rather than a value from
    /// the response.
    /// </summary>
    private void NetPvpList()
    {
        MenuData.InitPvpList();
        m_sManager.SetState(STATE.PvpSelect);
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldConsume.ToString(), TapjoyEvent.RefreshPvP.ToString(), MenuData.Config.PvpEnterGold);
    }

    /// <summary>
    /// Reports one USB used before switching to the Pvp screen.
    /// </summary>
    private void NetPvpStart()
    {
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Usb, NewTapjoyEvt.USBConsume.ToString(), TapjoyEvent.UsbUse.ToString(), 1);
        m_sManager.SetState(STATE.Pvp);
    }

    private void NetProductPurchase()
    {
        m_sManager.SetState(STATE.Main);
    }

    /// <summary>
    /// Raises ProductEffect before opening the MachineUpgrade popup and plays the upgrade sound.
    /// Each cost is reported only when above zero, and both are then reset to zero.
    /// </summary>
    private void NetProductUpgrade()
    {
        MenuData.ProductEffect = true;
        m_sManager.SetPopupState(PopupState.MachineUpgrade);
        Singleton<SoundManager>.Instance.Play(SFXINDEX.machine_up, false);
        if (0 < MenuData.ProductUpgradeDp)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashConsume.ToString(), TapjoyEvent.Costume.ToString(), MenuData.ProductUpgradeDp);
        }
        if (0 < MenuData.ProductUpgradeGold)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldConsume.ToString(), TapjoyEvent.UpgradeMachine.ToString(), MenuData.ProductUpgradeGold);
        }
        MenuData.ProductUpgradeDp = 0;
        MenuData.ProductUpgradeGold = 0;
    }

    /// <summary>
    /// Returns to the saved menu state and reports the rewards of the quest whose id GameManager
    /// holds. Every AllReward entry is cast to PvpReward, so an entry of another type throws
    /// InvalidCastException.
    /// </summary>
    private void NetQuestComplete()
    {
        m_sManager.SetState(MenuData.State);
        QuestData quest = Singleton<DataManager>.Instance.GetQuest(Singleton<GameManager>.Instance.QuestId);
        for (int i = 0; i < quest.AllReward.Count; i++)
        {
            PvpReward reward = (PvpReward)quest.AllReward[i];
            if (0 < reward.RewardGold)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldGet.ToString(), TapjoyEvent.Quest.ToString(), reward.RewardGold);
            }
            if (0 < reward.RewardDp)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashGet.ToString(), TapjoyEvent.Quest.ToString(), reward.RewardDp);
            }
            if (0 < reward.RewardHeart)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Heart, NewTapjoyEvt.HeartGet.ToString(), TapjoyEvent.Quest.ToString(), reward.RewardHeart);
            }
            // A null RewardDna skips the DNA event. Only grades STAR_1 to STAR_4 produce one.
            if (reward.RewardDna != null)
            {
                if (reward.RewardDna.eStar == STAR.STAR_1)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Quest1Star.ToString(), 1);
                }
                else if (reward.RewardDna.eStar == STAR.STAR_2)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Quest2Star.ToString(), 1);
                }
                else if (reward.RewardDna.eStar == STAR.STAR_3)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Quest3Star.ToString(), 1);
                }
                else if (reward.RewardDna.eStar == STAR.STAR_4)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Quest4Star.ToString(), 1);
                }
            }
        }
    }

    /// <summary>
    /// A research result whose GetGradeCount is exactly 4 counts toward the quest. The Dp cost is
    /// reported without a check for zero, then the Bonus popup opens and ResearchCompleteDp is
    /// reset.
    /// </summary>
    private void NetResearchComplete()
    {
        if (MenuData.ResearchMonsterData.GetGradeCount() == 4)
        {
            Singleton<GameManager>.Instance.ControlQuest.QuestResearch4Star++;
        }
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashConsume.ToString(), TapjoyEvent.FinishResearch.ToString(), MenuData.ResearchCompleteDp);

        m_sManager.SetPopupState(PopupState.Bonus);
        MenuData.ResearchCompleteDp = 0;
    }

    /// <summary>
    /// Switches the stored state to ResearchComplete before anything else. From then on, any lookup
    /// of the current state, including a later failure dispatch, uses the ResearchComplete entries.
    /// </summary>
    private void NetResearchHurry()
    {
        SetState(NetState.ResearchComplete);
        if (MenuData.ResearchMonsterData.GetGradeCount() == 4)
        {
            Singleton<GameManager>.Instance.ControlQuest.QuestResearch4Star++;
        }
        // The cost reported comes from config and depends on how many DNA were sent. For example,
        // three entries in ListResearchDna report GetResearchCash(3).
        int iCash = MenuData.Config.GetResearchCash(MenuData.ListResearchDna.Count);
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashConsume.ToString(), TapjoyEvent.QuickResearch.ToString(), iCash);

        m_sManager.SetPopupState(PopupState.Bonus);
    }

    /// <summary>
    /// Returns to the saved menu state and reports one DNA event per reward that has both type and
    /// element. It then opens the TotalReward popup; unlike NetAdBonus, cash and heart are not
    /// reported.
    /// </summary>
    private void NetResearchJoinComplete()
    {
        m_sManager.SetState(MenuData.State);
        for (int i = 0; i < MenuData.TotalReward.Count; i++)
        {
            RewardInfo iInfo = MenuData.TotalReward[i];
            if ((!string.IsNullOrEmpty(iInfo.strType)) && (!string.IsNullOrEmpty(iInfo.strElement)))
            {
                DnaInfo iDna = new DnaInfo();
                // Enum.Parse throws ArgumentException if the name is not a member of the enum.
                iDna.eDna = (DNA)((int)Enum.Parse(typeof(DNA), iInfo.strType));
                iDna.eElement = (ELEMENT)((int)Enum.Parse(typeof(ELEMENT), iInfo.strElement));
                iDna.eStar = (STAR)iInfo.Grade;
                if (iDna.eStar == STAR.STAR_1)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.ResearchJoin1Star.ToString(), 1);
                }
                else if (iDna.eStar == STAR.STAR_2)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.ResearchJoin2Star.ToString(), 1);
                }
                else if (iDna.eStar == STAR.STAR_3)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.ResearchJoin3Star.ToString(), 1);
                }
                else if (iDna.eStar == STAR.STAR_4)
                {
                    Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.ResearchJoin4Star.ToString(), 1);
                }
            }
        }

        m_sManager.SetPopupState(PopupState.TotalReward);
    }

    private void NetResearchJoinStart()
    {
        m_sManager.SetState(STATE.ResearchJoin);
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Research, NewTapjoyEvt.ResearchJoin.ToString(), TapjoyEvent.JoinResearch.ToString(), 1);
    }

    /// <summary>
    /// Reads the research just started from the user data held in GameManager, not from MenuData.
    /// </summary>
    private void NetResearchStart()
    {
        ResearchInfo iResearch = m_sUserInfo.InfoResearch;
        // With exactly one DNA the completion time becomes GameManager.NowTime plus 3 seconds.
        // Research with any other count keeps the completion time it already has.
        if (iResearch.ListDna.Count == 1)
        {
            iResearch.CompleteDateTime = Singleton<GameManager>.Instance.NowTime.AddSeconds(3.0);
        }
        // Gold spent is taken from config by DNA count, so two DNA report GetResearchGold(2). Each
        // DNA's grade then sends one consume event before the DnaMixing popup opens.
        int iGold = MenuData.Config.GetResearchGold(iResearch.ListDna.Count);
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gold, NewTapjoyEvt.GoldConsume.ToString(), TapjoyEvent.StartResearch.ToString(), iGold);
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Research, NewTapjoyEvt.ResearchComplete.ToString(), TapjoyEvent.StartResearch.ToString(), 1);
        for (int i = 0; i < iResearch.ListDna.Count; i++)
        {
            DnaInfo iDna = iResearch.ListDna[i];
            if (iDna.eStar == STAR.STAR_1)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAConsume.ToString(), TapjoyEvent.Research1Star.ToString(), 1);
            }
            else if (iDna.eStar == STAR.STAR_2)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAConsume.ToString(), TapjoyEvent.Research2Star.ToString(), 1);
            }
            else if (iDna.eStar == STAR.STAR_3)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAConsume.ToString(), TapjoyEvent.Research3Star.ToString(), 1);
            }
            else if (iDna.eStar == STAR.STAR_4)
            {
                Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAConsume.ToString(), TapjoyEvent.Research4Star.ToString(), 1);
            }
        }
        m_sManager.SetPopupState(PopupState.DnaMixing);
    }

    /// <summary>
    /// Copies the stage being viewed into the user's TipDiaStage, then returns to the QuestMap.
    /// MenuData.iIncreaseDp fills the reward message and two events, and the message popup receives
    /// UpBarAni as its callback.
    /// </summary>
    private void NetTipDia()
    {
        m_sUserInfo.TipDiaStage = m_sGameData.ViewStage;
        m_sManager.SetState(STATE.QuestMap);
        string iMsg = string.Format(Language.Get("GetRewardDp", "Ui"), MenuData.iIncreaseDp).Replace(@"\n", "\n");
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Achievement, NewTapjoyEvt.Achievement.ToString(), TapjoyEvent.DiamondEarned.ToString(), (int)MenuData.iIncreaseDp);
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dp, NewTapjoyEvt.CashGet.ToString(), TapjoyEvent.Achievement.ToString(), (int)MenuData.iIncreaseDp);
        GameObject iMessage = m_sManager.CreatePopupMessage(m_sManager.GetStateObject(), iMsg);
        var iMScript = iMessage.GetComponent<PopupMessageScript>();
        iMScript.CallBack = new WWWObject.CompleteCallBack(m_sManager.UpBarAni);
    }

    /// <summary>
    /// Must run before SetNetState and before any handler fires. It caches the manager and its
    /// MenuData, and takes the user and game controllers from GameManager.
    /// </summary>
    public void SetManager(MainMenuManagerScript sManager)
    {
        m_sManager = sManager;
        MenuData = sManager.MenuData;
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
        m_sGameData = Singleton<GameManager>.Instance.ControlGame;
    }

    /// <summary>
    /// Wired as every request's failure callback. Each failure builds a new panel and keeps the
    /// request for retry. The panel's retry runs CallBackReload and its give-up runs CallBackFail;
    /// the loading indicator is closed only when a manager is attached.
    /// </summary>
    private void NetLoadingFail(WWWObject wObj)
    {
        GameObject iScene = CreateNetFail();
        var iScript = iScene.GetComponent<NetFailScript>();
        m_wNetFail = wObj;
        iScript.CallBack = CallBackReload;
        iScript.CallBackFail = CallBackFail;
        if (null != m_sManager)
        {
            m_sManager.CloseNetLoading();
        }
    }

    /// <summary>
    /// On a time-out only the loading indicator is closed. No retry panel opens and no failure
    /// handler runs, so the menu stays where SetNetState left it.
    /// </summary>
    private void NetLoadingTimeOver(WWWObject wObj)
    {
        m_sManager.CloseNetLoading();
    }

    /// <summary>
    /// Variant of NetLoadingFail whose give-up calls OnFailLoad directly instead of a state failure
    /// handler, and which leaves the loading indicator open. OnFailLoad is read when this method
    /// runs, so a null hook gives the panel a null give-up callback.
    /// </summary>
    private void NetNickNameFail(WWWObject wObj)
    {
        GameObject iScene = CreateNetFail();
        var iScript = iScene.GetComponent<NetFailScript>();
        m_wNetFail = wObj;
        iScript.CallBack = CallBackReload;
        iScript.CallBackFail = OnFailLoad;
    }

    /// <summary>
    /// Wired as every request's success callback. It closes the loading indicator, runs the handler
    /// for the state stored now, then the optional hook. A state with no DicCompleteState entry
    /// throws KeyNotFoundException before the hook runs.
    /// </summary>
    public void NetComplete()
    {
        m_sManager.CloseNetLoading();
        DicCompleteState[m_eNetState]();
        if (OnCompleteLoad != null)
        {
            OnCompleteLoad();
        }
    }

    /// <summary>
    /// Each Set* method follows the same pattern: build the request object, copy its inputs from
    /// MenuData, wire the shared callbacks and queue it. The inputs are read when the method runs,
    /// so changes to MenuData after SetNetState do not affect the request already queued.
    /// </summary>
    private void SetAddFriend()
    {
        WWWAddFriend iData = new WWWAddFriend();
        iData.FrinendID = MenuData.sHelperInfo.iId.ToString();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetAdBonus()
    {
        WWWGetAdBonus iData = new WWWGetAdBonus();
        iData.m_eBonus = MenuData.NetAdBonus;
        iData.MenuData = MenuData;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    /// <summary>
    /// The list is turned into JSON before Clear, so the payload keeps the DNA chosen for sale
    /// while the shared list is emptied as soon as the request is queued.
    /// </summary>
    private void SetDnaSell()
    {
        WWWDnaSell iData = new WWWDnaSell();
        SetNetWorkCallBack(iData);
        iData.DNASELL = new JsonDna().ToJson(MenuData.ListDnaSell);
        MenuData.ListDnaSell.Clear();
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetResearchStart()
    {
        WWWResearchStart iData = new WWWResearchStart();
        SetNetWorkCallBack(iData);
        // The research list is serialized without clearing it, so MenuData.ListResearchDna still
        // holds the same entries while the request is in flight.
        iData.RESEARCH = new JsonDna().ToJson(MenuData.ListResearchDna);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetFacebookBonus()
    {
        WWWGetFacebookBonus iData = new WWWGetFacebookBonus();
        iData.eType = MenuData.NetFacebookBonus;
        iData.MenuData = MenuData;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetFindFriend()
    {
        WWWSearchFriend iData = new WWWSearchFriend();
        iData.strNickName = MenuData.NickName;
        // Reset before sending so that a true left over from an earlier search cannot make
        // NetFindFriend report success for this one.
        MenuData.CompleteSearchFriend = false;
        iData.MenuData = MenuData;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetFriendDel()
    {
        WWWDelFriend iData = new WWWDelFriend();
        iData.FrinendID = MenuData.DelFriendId.ToString();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetGacha()
    {
        WWWGacha iData = new WWWGacha();
        // The ten-pull flag goes to the server as 0 or 1, and the gacha type as the GACHA enum's
        // integer value.
        iData.IsTenGacha = 0;
        if (MenuData.TenGacha)
        {
            iData.IsTenGacha = 1;
        }
        iData.GachaId = (int)MenuData.GachaState;
        SetNetWorkCallBack(iData);
        // Assigned after SetNetWorkCallBack, which does not touch CallReturnBack, so CompleteGacha
        // receives the response text while NetComplete still handles the completion.
        iData.CallReturnBack = CompleteGacha;
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetGetAchievement()
    {
        WWWAchievementComplete iData = new WWWAchievementComplete();
        iData.AchievementId = MenuData.AchievementIdx;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetGetAllGift()
    {
        WWWGetAllGift iData = new WWWGetAllGift();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetGetGift()
    {
        WWWGetGift iData = new WWWGetGift();
        iData.GiftId = MenuData.GiftId.ToString();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetGameOut()
    {
        WWWGameOut iData = new WWWGameOut();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetMonsterSell()
    {
        WWWMonsterSell iData = new WWWMonsterSell();
        SetNetWorkCallBack(iData);
        // As in SetDnaSell, the selection is serialized first and the shared list is cleared
        // before queuing.
        iData.Sell = new JsonSellMonster().ToJson(MenuData.ListMonsterSell);
        MenuData.ListMonsterSell.Clear();
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetMonsterUpgrade()
    {
        WWWMonsterUpgrade iData = new WWWMonsterUpgrade();
        iData.MenuData = MenuData;
        iData.UpgradeMonsterId = MenuData.UpgradeMonterId;
        // The materials are serialized before ListMonsterMaterial is cleared. The request also
        // receives MenuData and the target monster id.
        iData.MaterialMonster = new JsonMonsterMaterial().ToJson(MenuData.ListMonsterMaterial);
        SetNetWorkCallBack(iData);
        MenuData.ListMonsterMaterial.Clear();
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    /// <summary>
    /// Registers one completion handler per state. Purchase and PurchaseCash both use NetPurchase.
    /// The NetState key set matches the other two tables, so any state that can be sent also has
    /// completion and failure entries.
    /// </summary>
    private void SetNetCompleteInit()
    {
        DicCompleteState.Add(NetState.GetAchievement, new Action(NetGetAchievement));
        DicCompleteState.Add(NetState.ResearchJoinStart, new Action(NetResearchJoinStart));
        DicCompleteState.Add(NetState.ResearchJoinComplete, new Action(NetResearchJoinComplete));
        DicCompleteState.Add(NetState.AddFriend, new Action(NetAddFriend));
        DicCompleteState.Add(NetState.searchNickname, new Action(NetFindFriend));
        DicCompleteState.Add(NetState.GetGiftAll, new Action(NetGetGiftAll));
        DicCompleteState.Add(NetState.GetGift, new Action(NetGetGift));
        DicCompleteState.Add(NetState.FriendDel, new Action(NetFriendDel));
        DicCompleteState.Add(NetState.upgradeMachine, new Action(NetProductUpgrade));
        DicCompleteState.Add(NetState.buyMachine, new Action(NetProductPurchase));
        DicCompleteState.Add(NetState.CostumePurchase, new Action(NetPurchaseCostume));
        DicCompleteState.Add(NetState.MonsterUpgrade, new Action(NetMonsterUpgrade));
        DicCompleteState.Add(NetState.MonsterSell, new Action(NetMonsterSell));
        DicCompleteState.Add(NetState.DnaSell, new Action(NetDnaSell));
        DicCompleteState.Add(NetState.ResearchHurry, new Action(NetResearchHurry));
        DicCompleteState.Add(NetState.ResearchStart, new Action(NetResearchStart));
        DicCompleteState.Add(NetState.ResearchComplete, new Action(NetResearchComplete));
        DicCompleteState.Add(NetState.Gacha, new Action(NetGacha));
        DicCompleteState.Add(NetState.Purchase, new Action(NetPurchase));
        DicCompleteState.Add(NetState.PurchaseCash, new Action(NetPurchase));
        DicCompleteState.Add(NetState.PurchaseDnaInventory, new Action(NetPurchaseDnaInventory));
        DicCompleteState.Add(NetState.PurchaseMonsterInventory, new Action(NetPurchaseMonsterInventory));
        DicCompleteState.Add(NetState.GameOut, new Action(NetGameOut));
        DicCompleteState.Add(NetState.PvpList, new Action(NetPvpList));
        DicCompleteState.Add(NetState.PvpStart, new Action(NetPvpStart));
        DicCompleteState.Add(NetState.QuestComplte, new Action(NetQuestComplete));
        DicCompleteState.Add(NetState.AdBonus, new Action(NetAdBonus));
        DicCompleteState.Add(NetState.FacebookBonus, new Action(NetFacebookBonus));
        DicCompleteState.Add(NetState.purchaseHero, new Action(NetPurchaseHero));
        DicCompleteState.Add(NetState.tipDia, new Action(NetTipDia));
    }

    /// <summary>
    /// All Set* methods call this, so success, failure and time-out of every request return through
    /// NetComplete, NetLoadingFail and NetLoadingTimeOver. It must run before AddQueue, or the
    /// request would finish without reaching this class.
    /// </summary>
    private void SetNetWorkCallBack(WWWObject wObj)
    {
        wObj.CallBack = NetComplete;
        wObj.CallBackFail = NetLoadingFail;
        wObj.CallBackFailTimeOver = NetLoadingTimeOver;
    }

    /// <summary>
    /// Fills all three tables. It must run once before the first SetNetState, and a second call
    /// throws on the duplicate keys.
    /// </summary>
    public void SetNetInit()
    {
        SetNetSendInit();
        SetNetCompleteInit();
        SetNetFailInit();
    }

    /// <summary>
    /// Registers one failure handler per state. GameOut shares FailPvpList, and Purchase and
    /// PurchaseCash share FailPurchase.
    /// </summary>
    private void SetNetFailInit()
    {
        DicNetFailState.Add(NetState.GetAchievement, new Action(FailGetAchievement));
        DicNetFailState.Add(NetState.ResearchJoinStart, new Action(FailResearchJoinStart));
        DicNetFailState.Add(NetState.ResearchJoinComplete, new Action(FailResearchJoinComplete));
        DicNetFailState.Add(NetState.AddFriend, new Action(FailAddFriend));
        DicNetFailState.Add(NetState.searchNickname, new Action(FailFindFriend));
        DicNetFailState.Add(NetState.GetGiftAll, new Action(FailGetGiftAll));
        DicNetFailState.Add(NetState.GetGift, new Action(FailGetGift));
        DicNetFailState.Add(NetState.FriendDel, new Action(FailFriendDel));
        DicNetFailState.Add(NetState.upgradeMachine, new Action(FailProductUpgrade));
        DicNetFailState.Add(NetState.buyMachine, new Action(FailProductPurchase));
        DicNetFailState.Add(NetState.CostumePurchase, new Action(FailPurchaseCostume));
        DicNetFailState.Add(NetState.MonsterUpgrade, new Action(FailMonsterUpgrade));
        DicNetFailState.Add(NetState.MonsterSell, new Action(FailMonsterSell));
        DicNetFailState.Add(NetState.DnaSell, new Action(FailDnaSell));
        DicNetFailState.Add(NetState.ResearchHurry, new Action(FailResearchHurry));
        DicNetFailState.Add(NetState.ResearchStart, new Action(FailResearchStart));
        DicNetFailState.Add(NetState.ResearchComplete, new Action(FailResearchComplete));
        DicNetFailState.Add(NetState.Gacha, new Action(FailGacha));
        DicNetFailState.Add(NetState.Purchase, new Action(FailPurchase));
        DicNetFailState.Add(NetState.PurchaseCash, new Action(FailPurchase));
        DicNetFailState.Add(NetState.PurchaseDnaInventory, new Action(FailPurchaseDnaInventory));
        DicNetFailState.Add(NetState.PurchaseMonsterInventory, new Action(FailPurchaseMonsterInventory));
        DicNetFailState.Add(NetState.GameOut, new Action(FailPvpList));
        DicNetFailState.Add(NetState.PvpList, new Action(FailPvpList));
        DicNetFailState.Add(NetState.PvpStart, new Action(FailPvpStart));
        DicNetFailState.Add(NetState.QuestComplte, new Action(FailQuestComplete));
        DicNetFailState.Add(NetState.AdBonus, new Action(FailAdBonus));
        DicNetFailState.Add(NetState.FacebookBonus, new Action(FailFacebookBonus));
        DicNetFailState.Add(NetState.purchaseHero, new Action(FailPurcaseHero));
        DicNetFailState.Add(NetState.tipDia, new Action(FailTipDia));
    }

    private void SetNetSendInit()
    {
        DicSendState.Add(NetState.GetAchievement, new Action(SetGetAchievement));
        DicSendState.Add(NetState.ResearchJoinStart, new Action(SetResearchJoinStart));
        DicSendState.Add(NetState.ResearchJoinComplete, new Action(SetResearchJoinComplete));
        DicSendState.Add(NetState.AddFriend, new Action(SetAddFriend));
        DicSendState.Add(NetState.searchNickname, new Action(SetFindFriend));
        DicSendState.Add(NetState.GetGiftAll, new Action(SetGetAllGift));
        DicSendState.Add(NetState.GetGift, new Action(SetGetGift));
        DicSendState.Add(NetState.FriendDel, new Action(SetFriendDel));
        DicSendState.Add(NetState.upgradeMachine, new Action(SetProductUpgrade));
        DicSendState.Add(NetState.buyMachine, new Action(SetProductPurchase));
        DicSendState.Add(NetState.CostumePurchase, new Action(SetPurchaseCostume));
        DicSendState.Add(NetState.MonsterUpgrade, new Action(SetMonsterUpgrade));
        DicSendState.Add(NetState.MonsterSell, new Action(SetMonsterSell));
        DicSendState.Add(NetState.DnaSell, new Action(SetDnaSell));
        DicSendState.Add(NetState.ResearchHurry, new Action(SetResearchHurry));
        DicSendState.Add(NetState.ResearchStart, new Action(SetResearchStart));
        DicSendState.Add(NetState.ResearchComplete, new Action(SetResearchComplete));
        DicSendState.Add(NetState.Gacha, new Action(SetGacha));
        DicSendState.Add(NetState.Purchase, new Action(SetPurchase));
        DicSendState.Add(NetState.PurchaseCash, new Action(SetPurchaseCash));
        DicSendState.Add(NetState.PurchaseDnaInventory, new Action(SetPurchaseDnaInventory));
        DicSendState.Add(NetState.PurchaseMonsterInventory, new Action(SetPurchaseMonsterInventory));
        DicSendState.Add(NetState.GameOut, new Action(SetGameOut));
        DicSendState.Add(NetState.PvpList, new Action(SetPvpList));
        DicSendState.Add(NetState.PvpStart, new Action(SetPvpStart));
        DicSendState.Add(NetState.QuestComplte, new Action(SetQuestComplete));
        DicSendState.Add(NetState.AdBonus, new Action(SetAdBonus));
        DicSendState.Add(NetState.FacebookBonus, new Action(SetFacebookBonus));
        DicSendState.Add(NetState.purchaseHero, new Action(SetPurchaseHero));
        DicSendState.Add(NetState.tipDia, new Action(SetTipDia));
    }

    /// <summary>
    /// Entry point for a request. The state is stored before the send action so the callbacks wired
    /// onto the request resolve to this state. After queuing, the menu panels and buttons are
    /// reset, the screen is faded, loading is shown, and both hooks are cleared for the caller to
    /// set.
    /// </summary>
    public void SetNetState(NetState eState)
    {
        m_iNetFailCnt = 0;
        m_eNetState = eState;
        DicSendState[m_eNetState]();
        m_sManager.InitPanel();
        m_sManager.TotalFade(true);
        m_sManager.InitBtn();
        Singleton<GameManager>.Instance.SetNetLoading(true);
        OnCompleteLoad = null;
        OnFailLoad = null;
    }

    private void SetProductPurchase()
    {
        WWWPurchaseProduct iData = new WWWPurchaseProduct();
        // Both the machine number and its type come from MenuData. SetProductUpgrade sends the
        // same PurchaseProductType field.
        iData.MachineNum = MenuData.PurchaseProduct;
        iData.strType = MenuData.PurchaseProductType;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetProductUpgrade()
    {
        WWWProductUpgrade iData = new WWWProductUpgrade();
        SetNetWorkCallBack(iData);
        iData.MACHINE_NAME = MenuData.MachineName;
        iData.Index = MenuData.MachineIdx;
        iData.strType = MenuData.PurchaseProductType;
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetPurchase()
    {
        WWWPurchase iData = new WWWPurchase();
        // Only the purchase id is sent. SetPurchaseCash sends no inputs from MenuData at all.
        iData.strId = MenuData.PurchaseIdx;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetPurchaseCash()
    {
        WWWPurchaseCash iData = new WWWPurchaseCash();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetPurchaseCostume()
    {
        WWWPurchaseCostume iData = new WWWPurchaseCostume();
        iData.PurchaseAssist = MenuData.AssistType;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetPurchaseDnaInventory()
    {
        D.log("SetPurchaseDnaInventory");
        WWWPurchaseInventory iData = new WWWPurchaseInventory();
        // The same request class serves both inventories; OnDnaInventory picks which one, and
        // SetPurchaseMonsterInventory sets it to false.
        iData.OnDnaInventory = true;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetPurchaseHero()
    {
        WWWPurchaseHero iData = new WWWPurchaseHero();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetPurchaseMonsterInventory()
    {
        D.log("SetPurchaseMonsterInventory");
        WWWPurchaseInventory iData = new WWWPurchaseInventory();
        iData.OnDnaInventory = false;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetPvpList()
    {
        WWWPvpList iData = new WWWPvpList();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetPvpStart()
    {
        WWWPvpStart iData = new WWWPvpStart();
        iData.EnemyId = MenuData.PvpUserId;
        iData.MenuData = MenuData;
        // The request gets the chosen opponent id, the selected difficulty and MenuData itself.
        iData.SelectDif = MenuData.PvpDif;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetQuestComplete()
    {
        WWWQuestComplete iData = new WWWQuestComplete();
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetResearchComplete()
    {
        WWWResearchComplete iData = new WWWResearchComplete();
        SetNetWorkCallBack(iData);
        iData.MenuData = MenuData;
        // The research id comes from the user's stored research info, unlike
        // SetResearchJoinComplete, which reads it from MenuData.ResearchJoinInfo.
        iData.ResearchId = m_sUserInfo.InfoResearch.ResearchId;
        // OnHero is set to 1 only when a hero is selected; otherwise it keeps the request object's
        // default.
        if (MenuData.IsSelectResearchHero)
        {
            iData.OnHero = 1;
        }
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetResearchHurry()
    {
        WWWResearchHurry iData = new WWWResearchHurry();
        SetNetWorkCallBack(iData);
        iData.MenuData = MenuData;
        // Sends the research DNA list as JSON together with the same hero flag rule as
        // SetResearchComplete.
        iData.Dna = new JsonDna().ToJson(MenuData.ListResearchDna);
        if (MenuData.IsSelectResearchHero)
        {
            iData.OnHero = 1;
        }
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetResearchJoinComplete()
    {
        WWWResearchJoinComplete iData = new WWWResearchJoinComplete();
        iData.MenuData = MenuData;
        iData.ResearchId = MenuData.ResearchJoinInfo.ResearchId;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    private void SetResearchJoinStart()
    {
        WWWResearchJoinStart iData = new WWWResearchJoinStart();
        // The friend id and research id both come from MenuData.ResearchJoinInfo, so it must be
        // filled before SetNetState(ResearchJoinStart).
        iData.FriendId = MenuData.ResearchJoinInfo.UserId;
        iData.ResearchId = MenuData.ResearchJoinInfo.ResearchId;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }

    /// <summary>
    /// Changes only the stored state and sends nothing. The next completion or failure callback is
    /// dispatched under the new state.
    /// </summary>
    public void SetState(NetState eNetState)
    {
        m_eNetState = eNetState;
    }

    private void SetTipDia()
    {
        WWWGetTipDia iData = new WWWGetTipDia();
        // The request gets MenuData and no other input. NetTipDia later reads MenuData.iIncreaseDp
        // for the reward amount.
        iData.MenuData = MenuData;
        SetNetWorkCallBack(iData);
        Singleton<WWWManager>.Instance.AddQueue(iData);
    }
}
