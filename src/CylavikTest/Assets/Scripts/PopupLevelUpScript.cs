/*
 * Runs the level-up result popup. It collects the rewards for reaching level m_iLv, fills the stat
 * labels with the new values and their gains over the previous level, and reveals reward slots one
 * by one in a coroutine. SetLv must arrive before Start, because InitLevelUp reads m_iLv at once.
 * Reward entries flow from GetRewardItem into m_arrReward; RewardBonus turns them, plus a fixed
 * Thunder MAX slot, into hidden objects under Control; CreateReward then reveals them at the
 * positions from RewardPositionInit. On OK or Escape, BtnOk either hands over to a level-up
 * message popup or runs CallOk and closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupLevelUpScript : MonoBehaviour
{
    /// <summary>
    /// Level index as DataManager uses it; the player sees m_iLv + 1.
    /// </summary>
    private int m_iLv = 0;

    public delegate void CallBackOk();
    public CallBackOk CallOk = null;

    public GameObject oDna = null;

    /// <summary>
    /// Holds one LevelUpRewardData per granted reward, each with exactly one field set, so there
    /// are at most four entries (cash, gold, heart, DNA).
    /// </summary>
    private ArrayList m_arrReward = new ArrayList(); 

    /// <summary>
    /// Reward objects in display order: one per m_arrReward entry, then the Thunder MAX slot, so it
    /// holds m_arrReward.Count + 1 items.
    /// </summary>
    private ArrayList m_arrTotalReward = new ArrayList(); 
    private GameObject [] m_lDna = new GameObject[5];

    /// <summary>
    /// Local slot positions; five entries cover at most four rewards plus the MAX slot.
    /// </summary>
    private Vector3[] m_vDnaPosition = new Vector3[5];

    /// <summary>
    /// Adds an entry only for each positive currency amount and for a non-null DNA reward. The
    /// order is cash, gold, heart, DNA, and that order becomes the display order.
    /// </summary>
    private void GetRewardItem()
    {
        LevelData sData = Singleton<DataManager>.Instance.GetLevel(m_iLv);
        UILabel txtUserLv = transform.FindChild("txtUserLv").GetComponent<UILabel>();

        // For example, m_iLv 4 is displayed as 5.
        txtUserLv.text = (m_iLv + 1).ToString();

        if (0 < sData.Rewardcash)
        {
            LevelUpRewardData sRevData = new LevelUpRewardData();
            sRevData.DpCnt = sData.Rewardcash;
            m_arrReward.Add(sRevData);
        }
        if (0 < sData.Rewardgold)
        {
            LevelUpRewardData sRevData = new LevelUpRewardData();
            sRevData.GoldCnt = sData.Rewardgold;
            m_arrReward.Add(sRevData);
        }
        if (0 < sData.Rewardheart)
        {
            LevelUpRewardData sRevData = new LevelUpRewardData();
            sRevData.HeartCnt = sData.Rewardheart;
            m_arrReward.Add(sRevData);
        }
        if (null != sData.RewardDna)
        {
            LevelUpRewardData sRevData = new LevelUpRewardData();
            sRevData.dInfo = sData.RewardDna;
            m_arrReward.Add(sRevData);
        }
    }

    /// <summary>
    /// Spaces Count + 1 slots 150 units apart at y = -65, centred on x = 0.
    /// </summary>
    private void RewardPositionInit()
    {
        float fPosX = 0 - 75f;

        if(0 >= m_arrReward.Count)
        {
            fPosX = 0f;
        }

        if(1 < m_arrReward.Count)
        {
            // With two rewards, fPosX is -75 - 75 = -150, so the three slots land at -150, 0 and
            // 150. One reward gives -75 and 75, and no rewards leave a single slot at 0.
            fPosX -= 75f * (m_arrReward.Count - 1);
        }
        
        // The <= bound includes the extra MAX slot that RewardBonus appends.
        for (int i = 0; i <= m_arrReward.Count; i++)
        {
            m_vDnaPosition[i] = new Vector3((fPosX + i * 150), -65f, 0f);        
        }
    }

    void SetLv(int iLv)
    {
        m_iLv = iLv;
    }

    void Start()
    {
        InitLevelUp();
    }

    void InitLevelUp()
    {
        Singleton<SoundManager>.Instance.PlaySfxAudioSource(GetComponent<AudioSource>(), false);
        Singleton<DataManager>.Instance.SetChildFont(transform);
        // Order matters here. GetRewardItem fills the list the next two calls read. RewardBonus
        // runs before RewardPositionInit, so the slots are created at zero positions and get their
        // real place only when SetReward reveals them.
        GetRewardItem();
        RewardBonus();
        RewardPositionInit();

        GameObject oPenel = transform.FindChild("ArrLebel").gameObject;
        GameObject oBtnOk = transform.FindChild("BtnTabOk").gameObject;
        UILabel txtThunder = oPenel.transform.FindChild("txtThunderSlot").GetComponent<UILabel>();
        UILabel txtFriend = oPenel.transform.FindChild("txtFriendSlot").GetComponent<UILabel>();
        UILabel txtCost = oPenel.transform.FindChild("txtCost").GetComponent<UILabel>();
        UILabel txtMp = oPenel.transform.FindChild("txtMp").GetComponent<UILabel>();

        UILabel txtThunderNum = txtThunder.transform.FindChild("txtThunderSlotNum").GetComponent<UILabel>();
        UILabel txtFriendNum = txtFriend.transform.FindChild("txtFriendSlotNum").GetComponent<UILabel>();
        UILabel txtCostNum = txtCost.transform.FindChild("txtCostNum").GetComponent<UILabel>();
        UILabel txtMpNum = txtMp.transform.FindChild("txtMpNum").GetComponent<UILabel>();

        oBtnOk.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");
        txtThunder.text = Language.Get("AddThunder", "Ui");
        txtFriend.text = Language.Get("AddFriendSlot", "Ui");
        txtCost.text = Language.Get("Cost", "Ui");

        // Previous level's row; it is used only to compute the per-stat gains below.
        LevelData sPreLevelData = Singleton<DataManager>.Instance.GetLevel(m_iLv - 1);

        LevelData sData = Singleton<DataManager>.Instance.GetLevel(m_iLv);
        txtThunderNum.color = Color.white;
        txtFriendNum.color = Color.white;
        txtCostNum.color = Color.white;
        txtMpNum.color = Color.white;
        // A stat that rose shows "new(+gain)" in yellow, e.g. Thunder 30 against 25 gives
        // "30(+5)"; otherwise it shows only the value, in white.
        if (0 < sData.Thunder - sPreLevelData.Thunder)
        {
            txtThunderNum.text = string.Format("{0}(+{1})", sData.Thunder, sData.Thunder - sPreLevelData.Thunder);
            txtThunderNum.color = Color.yellow;
        }
        else
            txtThunderNum.text = string.Format("{0}", sData.Thunder);

        if (0 < sData.Friend - sPreLevelData.Friend)
        {
            txtFriendNum.text = string.Format("{0}(+{1})", sData.Friend, sData.Friend - sPreLevelData.Friend);
            txtFriendNum.color = Color.yellow;
        }
        else
            txtFriendNum.text = string.Format("{0}", sData.Friend);

        if (0 < sData.Cost - sPreLevelData.Cost)
        {
            txtCostNum.text = string.Format("{0}(+{1})", sData.Cost, sData.Cost - sPreLevelData.Cost);
            txtCostNum.color = Color.yellow;
        }
        else
            txtCostNum.text = string.Format("{0}", sData.Cost);

        if (0 < sData.Mp - sPreLevelData.Mp)
        {
            txtMpNum.text = string.Format("{0}(+{1})", sData.Mp, sData.Mp - sPreLevelData.Mp);
            txtMpNum.color = Color.yellow;
        }
        else
            txtMpNum.text = string.Format("{0}", sData.Mp);

        // The slot reveal runs over time after setup, while InitLevelUp returns at once.
        StartCoroutine("CreateReward");

        // Reports a level-up event through DataManager that carries the new level's Thunder value.
        Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Stamina, NewTapjoyEvt.StaminaGet.ToString(), TapjoyEvent.UserLevelUp.ToString(), (int)sData.Thunder);
    }

    /// <summary>
    /// Reveal sequence: after 0.3 s, each slot gets a sound and an effect at its position, is shown
    /// 0.2 s later, and is followed by 0.5 s before the next. Three slots take 0.3 + 3 × 0.7 = 2.4
    /// s.
    /// </summary>
    IEnumerator CreateReward()
    {
        SetRenderer("levelup_result");
        yield return new WaitForSeconds(0.3f);
        int idx = 0;
        // Runs Count + 1 times, so the MAX slot is revealed last; idx always equals i.
        for (int i = 0; i <= m_arrReward.Count; i++ )
        {
            Singleton<SoundManager>.Instance.Play(SFXINDEX.Itemget, false);
            GameObject oEffect = (GameObject)Instantiate(Resources.Load("Game/Effect/ResultLevelUpEffect"));
            oEffect.transform.parent = transform;
            oEffect.transform.localPosition = m_vDnaPosition[idx];
            oEffect.transform.localScale = Vector3.one;
            yield return new WaitForSeconds(0.2f);
            SetReward(idx);
            idx++;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Builds one hidden object per reward entry, then the MAX slot. DNA is tested first because a
    /// DNA entry carries no counts. The two prefabs are loaded once and instantiated per entry.
    /// </summary>
    private void RewardBonus()
    {
        GameObject oRewardSlot = (GameObject)Resources.Load("Game/RewardSlot");
        GameObject oDna = (GameObject)Resources.Load("Game/Dna");

        GameObject oControl = transform.FindChild("Control").gameObject;

        for (int i = 0; i < m_arrReward.Count; i++)
        {
            LevelUpRewardData sData = (LevelUpRewardData)m_arrReward[i];
            
            if (null != sData.dInfo)
            {
                GameObject oBonusDna = (GameObject)Instantiate(oDna);
                oBonusDna.name = "DNA";
                // SetDnaInfo reaches the DNA prefab's scripts by SendMessage. Its collider is
                // disabled so the displayed DNA does not take clicks.
                oBonusDna.SendMessage("SetDnaInfo", sData.dInfo);
                oBonusDna.GetComponent<BoxCollider>().enabled = false;
                m_arrTotalReward.Add(oBonusDna);
            }
            else if(0 != sData.DpCnt)
            {
                GameObject oBonusSlot = (GameObject)Instantiate(oRewardSlot);
                oBonusSlot.name = "Dp";
                oBonusSlot.GetComponent<UISprite>().spriteName = "Diamond";
                oBonusSlot.transform.FindChild("txtCount").GetComponent<UILabel>().text = string.Format("{0}", sData.DpCnt);
                m_arrTotalReward.Add(oBonusSlot);
            }
            else if (0 != sData.GoldCnt)
            {
                GameObject oBonusSlot = (GameObject)Instantiate(oRewardSlot);
                oBonusSlot.name = "Gold";
                oBonusSlot.GetComponent<UISprite>().spriteName = "Gold";
                oBonusSlot.transform.FindChild("txtCount").GetComponent<UILabel>().text = string.Format("{0}", sData.GoldCnt);
                m_arrTotalReward.Add(oBonusSlot);
            }
            else if (0 != sData.HeartCnt)
            {
                GameObject oBonusSlot = (GameObject)Instantiate(oRewardSlot);
                oBonusSlot.name = "Heart";
                oBonusSlot.GetComponent<UISprite>().spriteName = "Heart";
                oBonusSlot.transform.FindChild("txtCount").GetComponent<UILabel>().text = string.Format("{0}", sData.HeartCnt);
                m_arrTotalReward.Add(oBonusSlot);
            }
        }

        // Appended regardless of the level data, so it is always the final slot.
        GameObject oBonusSlotMax = (GameObject)Instantiate(oRewardSlot);
        oBonusSlotMax.name = "Thunder";
        oBonusSlotMax.GetComponent<UISprite>().spriteName = "Thunder";
        oBonusSlotMax.transform.FindChild("txtCount").GetComponent<UILabel>().text = "MAX";
        m_arrTotalReward.Add(oBonusSlotMax);

        float fPosX = 0 - ((m_arrReward.Count -1) * 75f);

        for (int i = 0; i < m_arrTotalReward.Count; i++)
        {
            GameObject oGameObj = (GameObject)m_arrTotalReward[i];
            // Parenting in list order is what lets SetReward find slot idx by child index; every
            // slot stays inactive until it is revealed.
            oGameObj.transform.parent = oControl.transform;
            oGameObj.transform.localPosition = m_vDnaPosition[i];
            oGameObj.transform.localScale = Vector3.one;
            oGameObj.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the slot by child index under Control, which follows the order RewardBonus parented
    /// them in. It then moves the slot to its computed position at 0.8 scale.
    /// </summary>
    private void SetReward(int idx)
    {
        GameObject oControl = transform.FindChild("Control").gameObject;
        GameObject oGameObj = oControl.transform.GetChild(idx).gameObject;
        oGameObj.SetActive(true);
        oGameObj.transform.localPosition = m_vDnaPosition[idx];
        oGameObj.transform.localScale = Vector3.one * 0.8f;
    }

    private void SetRenderer(string strTarget)
    {
        Renderer[] oRenderers = transform.FindChild(strTarget).GetComponentsInChildren<Renderer>();

        for (int i = 0; i < oRenderers.Length; i++)
        {
            oRenderers[i].sortingOrder = 11;
        }
    }

    public void PressLevelUp(GameObject oBtn)
    {
        if ("BtnTabOk" == oBtn.name)
        {
            BtnOk();
        }
    }

    /// <summary>
    /// Shared by the OK button and Escape.
    /// </summary>
    void BtnOk()
    {
        // After a loss, re-enables the sibling PopupResultFail object under the same parent.
        if(!Singleton<GameManager>.Instance.IsInGameVictory)
        {
            transform.parent.transform.FindChild("PopupResultFail").gameObject.SetActive(true);
        }
        bool bMessage = false;
        // A message popup follows only if some ListLevelUpMessage entry has a Level equal to
        // m_iLv.
        for(int i = 0; i < Singleton<DataManager>.Instance.ListLevelUpMessage.Count; i++)
        {
            if(m_iLv == Singleton<DataManager>.Instance.ListLevelUpMessage[i].Level)
            {
                bMessage = true;
                break;
            }
        }

        // With a message, CallOk is deferred: this popup is hidden, and ReturnLvUp runs the
        // callback and destroys it when the message closes.
        if(bMessage)
        {
            CreateLevelUpMessage();
        }
        else
        {
            if (CallOk != null)
            {
                CallOk.Invoke();
            }
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Both SendMessage calls run right after Instantiate and before the message popup's Start, so
    /// its data is in place when it builds its view.
    /// </summary>
    GameObject CreateLevelUpMessage()
    {
        GameObject oMessage = (GameObject)Instantiate(Resources.Load("Game/PopUp/PopupLevelUpMessage"));
        oMessage.transform.parent = transform.parent.transform;
        oMessage.transform.localPosition = Vector3.zero;
        oMessage.transform.localScale = Vector3.one;

        oMessage.SendMessage("SetLevelData", Singleton<DataManager>.Instance.GetLevel(m_iLv));
        oMessage.SendMessage("SetParentObject", gameObject);
        // Deactivating stops this object's Update, so Escape is not handled here while the message
        // is open.
        gameObject.SetActive(false);
        oMessage.GetComponent<PopupLevelUpMessageScript>().CallOk = ReturnLvUp;  
        return oMessage;
    }

    /// <summary>
    /// Callback from the message popup; it finishes the close that BtnOk deferred.
    /// </summary>
    void ReturnLvUp()
    {
        if (CallOk != null)
        {
            CallOk.Invoke();
        }
        Destroy(gameObject);
    }

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BtnOk();
        }
    }
}
