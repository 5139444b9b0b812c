/*
 * Drives the user-info bar at the top of the menu scene: name, level, diamonds, gold, hearts, life
 * and the countdown to the next life. Awake takes the user record from GameManager, SetManager
 * supplies the menu data, and SetObject finds the child widgets and starts a one-second coroutine
 * that regenerates life and refreshes the life text. Every frame, Update copies the alpha of one
 * Spine slot onto the labels and images so they follow the bar's fade animations. PlayIncreaseAni
 * shows recent gains: it rolls each label back, slides a "+N" label, then counts the number up to
 * the real total.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 목록 Scene 상단에 있는 유져 정보 UI들
/// </summary>
public class UpBarScript : MonoBehaviour 
{
    /// <summary>
    /// Set only by SetManager; PlayIncreaseAni and the count-up coroutines read MenuData, so
    /// SetManager must run before them.
    /// </summary>
    private MainMenuManagerScript m_sManager;                   //목록 매니저 스크립트
    private MenuDataScript MenuData;                            //목록 데이터 저장 스크립트

    /// <summary>
    /// Shared user record; ViewLifeTime writes Life and EnergyRegenStart on it, so other readers
    /// see regenerated life.
    /// </summary>
    private ControlUserInfo m_sUserInfo;                            //유져정보

    private UILabel m_tName;                                        //이름
    private UILabel m_tLv;                                          //레벨
    private UILabel m_tDp;                                          //다이아
    private UILabel m_tLife;                                        //라이프
    private UILabel m_tLifeTime;                                    //라이프 카운터시간
    private UILabel m_tGold;                                        //골드
    private UILabel m_tHeart;                                       //하트
    private UI2DSprite m_sTitleMonster;                             //유져UI에 노출될 몬스터
    /// <summary>
    /// Its alpha is read every frame in Update and copied to the labels, images and title icon, so
    /// the whole bar fades with the Gold skeleton.
    /// </summary>
    private Spine.Slot m_sUpSlot;                                   //상단바 슬롯 (알파값 조절용)
    private List<UILabel> m_arrUpBtn = new List<UILabel>();         //상단바 UI버튼들
    private List<UISprite> m_arrUpImage = new List<UISprite>();     //상단바 UI이미지

    /// <summary>
    /// The gold, diamond and heart "+N" labels are found under the parent transform; the life label
    /// is found under this bar.
    /// </summary>
    private GameObject m_oGoldAni;                                  //골드 증가 애니메이션 Object
    private GameObject m_oDpAni;                                    //다이아 증가 애니메이션 Object
    private GameObject m_oHeartAni;                                 //하트 증가 애니메이션 Object
    private GameObject m_oThunderAni;                               //라이프 증가 애니메이션 Object

    /// <summary>
    /// These hold the number currently shown during a count-up, not a time; they climb toward the
    /// real totals.
    /// </summary>
    private float m_fGoldValue;                                     //골드 증가 Time
    private float m_fDpValue;                                       //다이아 증가 Time
    private float m_fHeartValue;                                    //하트 증가 Time
    private float m_fThunderValue;                                  //라이프 증가 Time

    /// <summary>
    /// Picks which finish callback UpBarAniPos attaches; None attaches no callback.
    /// </summary>
    private enum UpAniState {None = 0, Thunder, Gold, Dp, Heart}    //상단바에 대한 애니메이션 상태

    /// <summary>
    /// 초기화
    /// </summary>
    private void Awake()
    {
        // Runs before SetObject and SetUi, so the user record is ready when they read it.
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
    }

    /// <summary>
    /// 목록 매니저 스크립트 셋
    /// </summary>
    /// <param name="sManager">목록 매니저 스크립트</param>
    public void SetManager(MainMenuManagerScript sManager)
    {
        m_sManager = sManager;
        MenuData   = sManager.MenuData;
    }

    /// <summary>
    /// 목록 오브젝트 셋
    /// </summary>
    public void SetObject()
    {
        // SetObject must run before the first Update and before SetUi, since both use these
        // references. Calling it again would append the same widgets to the lists and start a
        // second timer coroutine.
        m_tName = ConstData.GetChildTransform(transform, "Name").GetComponent<UILabel>();
        m_tLv = ConstData.GetChildTransform(transform, "LvNum").GetComponent<UILabel>();
        m_tLife = ConstData.GetChildTransform(transform, "NumThunder").GetComponent<UILabel>();
        m_tLifeTime = ConstData.GetChildTransform(transform, "NumThunderTime").GetComponent<UILabel>();
        m_tDp = ConstData.GetChildTransform(transform, "NumDiamond").GetComponent<UILabel>();
        m_tGold = ConstData.GetChildTransform(transform, "NumGold").GetComponent<UILabel>();
        m_tHeart = ConstData.GetChildTransform(transform, "NumHeart").GetComponent<UILabel>();
        m_sTitleMonster = ConstData.GetChildTransform(transform, "MonsterIcon").GetComponent<UI2DSprite>();

        // Slot "3" of the Gold skeleton is the single alpha source for the whole bar.
        m_sUpSlot = transform.FindChild("Gold").GetComponent<SkeletonAnimation>().skeleton.FindSlot("3");

        m_arrUpBtn.Add(m_tLife);
        m_arrUpBtn.Add(m_tLifeTime);
        m_arrUpBtn.Add(m_tGold);
        m_arrUpBtn.Add(m_tDp);
        m_arrUpBtn.Add(m_tHeart);
        m_arrUpBtn.Add(m_tLv);
        m_arrUpBtn.Add(m_tName);

        // Only these two sprites fade with the bar; other images keep their own alpha.
        m_arrUpImage.Add(ConstData.GetChildTransform(transform, "AddThunder").GetComponent<UISprite>());
        m_arrUpImage.Add(ConstData.GetChildTransform(transform, "AddDiamond").GetComponent<UISprite>());

        m_oGoldAni = ConstData.GetChildTransform(transform.parent.transform, "txtGoldAni").gameObject;
        m_oDpAni = ConstData.GetChildTransform(transform.parent.transform, "txtDpAni").gameObject;
        m_oHeartAni = ConstData.GetChildTransform(transform.parent.transform, "txtHeartAni").gameObject;
        m_oThunderAni = ConstData.GetChildTransform(transform, "txtThunderAni").gameObject;

        // Started once here; it keeps running while this object is active.
        StartCoroutine(ViewTime());

        // When a bonus-cash event is active, a notification object is parented to the diamond
        // label at a fixed local offset.
        if (Singleton<DataManager>.Instance.ContainEvent(OpeEventType.BONUS_CASH))
        {
            GameObject oAlram = Instantiate(Singleton<DataManager>.Instance.NotiEvent) as GameObject;
            oAlram.transform.parent = m_tDp.transform;
            oAlram.transform.localPosition = new Vector3(-170.0f, -30.0f, 0);
            oAlram.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 애니메이션 종류
    /// </summary>
    /// <param name="bOut">true(FADE OUT)/false(FADE IN)</param>
    public void FadeUpBar(bool bOut)
    {
        // Colliders are turned off while fading out and back on for fade in, so hidden buttons
        // cannot be pressed.
        ConstData.SetEnableBoxCollider(gameObject, !bOut);   
        if (bOut)
        {
            transform.FindChild("Gold").GetComponent<SkeletonAnimation>().AnimationName = "front_fade_out_gold";
            transform.FindChild("Heart").GetComponent<SkeletonAnimation>().AnimationName = "front_fade_out_heart";
            transform.FindChild("Info").GetComponent<SkeletonAnimation>().AnimationName = "front_fade_out_info";
        }
        else
        {
            transform.FindChild("Gold").GetComponent<SkeletonAnimation>().AnimationName = "front_fade_in_gold";
            transform.FindChild("Heart").GetComponent<SkeletonAnimation>().AnimationName = "front_fade_in_heart";
            transform.FindChild("Info").GetComponent<SkeletonAnimation>().AnimationName = "front_fade_in_info";
        }
    }

    /// <summary>
    /// 라이프 카운터시간
    /// </summary>
    /// <returns>라이프 차 있을때까지 남은 시간</returns>
    private IEnumerator ViewTime()
    {
        // The first refresh waits one frame.
        yield return null;
        while (true)
        {
            // Level data is looked up on every tick, so a level change is reflected within a
            // second.
            LevelData lInfo = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
            m_tLifeTime.text = ViewLifeTime();
            // The life number is capped for display only. Example: Life 120 with Thunder 30 shows
            // "+99/30".
            if (99 <= m_sUserInfo.Life)
                m_tLife.text = string.Format("+{0}/", 99) + lInfo.Thunder;
            else
                m_tLife.text = m_sUserInfo.Life + "/" + lInfo.Thunder;
            // One tick per second; each tick can grant at most one life through ViewLifeTime.
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// 생명력 시간 계산
    /// </summary>
    /// <returns>생명력 남은 시간</returns>
    public string ViewLifeTime()
    {
        // EnergyRegenStart is the Unix time in seconds when the next life arrives; 0 or less means
        // nothing is pending.
        long lCheck = m_sUserInfo.EnergyRegenStart;
        if (IsMaxLife == true)
            return string.Empty;        
        if (0 >= lCheck)
            return string.Empty;

        // Epoch plus seconds gives the UTC moment of the next life, compared against the game's
        // clock converted to UTC.
        DateTime unixStart = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(lCheck);
        DateTime NowTime = Singleton<GameManager>.Instance.NowTime.ToUniversalTime();
            
        // When that moment has passed, one life is granted and the next one is scheduled 300
        // seconds later, or the timer is cleared once at max. Example: regen at 1000 and now 1650
        // gives Life+1 and next 1300; later ticks catch up one life each (1600, then 1900 is
        // future).
        if (NowTime >= unixStart)
        {
            m_sUserInfo.Life++;
            if (true == IsMaxLife)
                m_sUserInfo.EnergyRegenStart = 0;
            else
                m_sUserInfo.EnergyRegenStart += 300;
        }

        // ts still uses the old moment, so right after a grant it is negative and the label is
        // blank for that tick. Only the minute and second parts are shown, so hours are dropped.
        TimeSpan ts = unixStart - NowTime;
        string strTime = string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
        if (0 > ts.TotalSeconds)
            strTime = string.Empty;

        return strTime;
    }

    /// <summary>
    /// 생명력 체크
    /// </summary>
    public bool IsMaxLife
    {
        // Life at or above MaxLife counts as full; then ViewLifeTime shows nothing and stops
        // regenerating.
        get
        {
            int nLife = m_sUserInfo.Life;
            if (nLife >= m_sUserInfo.MaxLife)
                return true;
            return false;
        }
    }

    /// <summary>
    /// 스킨 업데이트
    /// </summary>
    private void Update()
    {
        // Only alpha is replaced; each label keeps its own RGB.
        for (int i = 0; i < m_arrUpBtn.Count; i++)
        {
            UILabel uiLabel = m_arrUpBtn[i];   
            Color color = uiLabel.color;
            color.a = m_sUpSlot.a;
            uiLabel.color = color;
        }
        for (int i = 0; i < m_arrUpImage.Count; i++)
        {
            UISprite uiSprite = m_arrUpImage[i];
            Color color = uiSprite.color;
            color.a = m_sUpSlot.a;
            uiSprite.color = color;
        }

        // The life-time label gets the title icon's full color, including its RGB, not just the
        // slot alpha.
        Color titleColor = m_sTitleMonster.color;
        if(m_sUpSlot != null)
            titleColor.a = m_sUpSlot.a;
        m_sTitleMonster.color = titleColor;
        m_tLifeTime.color = titleColor;
    }

    /// <summary>
    /// 상단바 정보들 지정
    /// </summary>
    public void SetUi()
    {
        // Writes the real totals directly; PlayIncreaseAni may later overwrite them with
        // rolled-back values.
        m_tName.text = m_sUserInfo.NAME;
        LevelData lInfo = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
        // LEVEL is shown plus one. Example: stored 0 displays "1".
        m_tLv.text = (m_sUserInfo.LEVEL + 1).ToString();
        m_tDp.text = m_sUserInfo.DP.ToString();
        // Each counter has its own cap. Example: DP 1,200,000 shows "+999999".
        if(999999 < m_sUserInfo.DP)
            m_tDp.text = string.Format("+{0}", 999999);
        m_tGold.text = m_sUserInfo.Gold.ToString();
        if(9999999 < m_sUserInfo.Gold)
            m_tGold.text = string.Format("+{0}", 9999999);
        m_tHeart.text = m_sUserInfo.HEART.ToString();
        if(9999 < m_sUserInfo.HEART)
            m_tHeart.text = string.Format("+{0}", 9999);

        // The icon changes only when the current deck has a title hero with monster data;
        // otherwise the previous sprite stays.
        if (Singleton<GameManager>.Instance.CurrentDeck.TitleHero != null)
        {
            MonsterData monsterData = Singleton<GameManager>.Instance.CurrentDeck.TitleHero.GetMonsterData();
            if (monsterData != null)
            {
                m_sTitleMonster.sprite2D = Singleton<DataManager>.Instance.GetHeroMonsterIcon(monsterData);
            }
        }
    }

    /// <summary>
    /// 스킨 값 증가 
    /// </summary>
    public void PlayIncreaseAni()
    {

        // Each gain rolls its label back by the increase, then animates. Example: Gold 5000 with
        // increase 200 shows 4800, slides "+200", then counts up to 5000.
        if (MenuData.iIncreaseGold > 0)
        {
            m_fGoldValue = m_sUserInfo.Gold - MenuData.iIncreaseGold;
            m_tGold.text = string.Format("{0}", (int)m_fGoldValue);
            UpBarAniPos(m_oGoldAni, MenuData.iIncreaseGold, UpBarScript.UpAniState.Gold);
        }
        if (MenuData.iIncreaseDp > 0)
        {
            m_fDpValue = m_sUserInfo.DP - MenuData.iIncreaseDp;
            m_tDp.text = string.Format("{0}", (int)m_fDpValue);        
            UpBarAniPos(m_oDpAni, MenuData.iIncreaseDp, UpBarScript.UpAniState.Dp);
        }
        if (MenuData.iIncreaseHeart > 0)
        {
            m_fHeartValue = m_sUserInfo.HEART - MenuData.iIncreaseHeart;
            m_tHeart.text = string.Format("{0}", (int)m_fHeartValue);       
            UpBarAniPos(m_oHeartAni, MenuData.iIncreaseHeart, UpBarScript.UpAniState.Heart);
        }
        if(MenuData.iIncreaseThunder > 0)
        {
            LevelData lInfo = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
            // The count-up runs only when the rolled-back life is under 99. Otherwise the label
            // stays rolled back until ViewTime's next tick rewrites it.
            m_fThunderValue = m_sUserInfo.Life - MenuData.iIncreaseThunder;
            m_tLife.text = string.Format("{0}/{1}", (int)m_fThunderValue, lInfo.Thunder);
            if(99 > m_fThunderValue)
                UpBarAniPos(m_oThunderAni, MenuData.iIncreaseThunder, UpBarScript.UpAniState.Thunder);
        }
    }

    /// <summary>
    /// 골드 증가 
    /// </summary>
    /// <returns>값 증가</returns>
    private IEnumerator StartIncreaseGold()
    {
        bool bIncrease = true;
        // Speed equals the total gain per second, so every count-up takes about one second.
        // Example: a gain of 200 adds 200 × deltaTime per frame.
        float Speed = MenuData.iIncreaseGold;
        while (bIncrease)
        {
            // The loop sound is triggered again on every frame of the count-up.
            Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.GageLoop, false);
            if (m_fGoldValue < m_sUserInfo.Gold)
            {
                m_fGoldValue += UnityEngine.Time.deltaTime * Speed;
            }
            else
            {
                // When done, it snaps to the exact total and clears the pending gain so a later
                // PlayIncreaseAni will skip it.
                m_fGoldValue = m_sUserInfo.Gold;
                MenuData.iIncreaseGold = 0;
                bIncrease = false;
            }

            m_tGold.text = string.Format("{0}", (int)m_fGoldValue);
            yield return null;
        }
    }

    /// <summary>
    /// 다이아 증가 
    /// </summary>
    /// <returns>값 증가</returns>
    private IEnumerator StartIncreaseDp()
    {
        bool bIncrease = true;
        // Same one-second count-up as gold, driven by the diamond gain.
        float Speed = MenuData.iIncreaseDp;
        while (bIncrease)
        {
            Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.GageLoop, false);
            if (m_fDpValue < m_sUserInfo.DP)
            {
                m_fDpValue += UnityEngine.Time.deltaTime * Speed;
            }
            else
            {
                // Clearing iIncreaseDp prevents the diamond animation from replaying.
                m_fDpValue = m_sUserInfo.DP;
                MenuData.iIncreaseDp = 0;
                bIncrease = false;
            }

            m_tDp.text = string.Format("{0}", (int)m_fDpValue);
            yield return null;
        }
    }

    /// <summary>
    /// 하트 증가 
    /// </summary>
    /// <returns>값 증가</returns>
    private IEnumerator StartIncreaseHeart()
    {
        bool bIncrease = true;
        // Same one-second count-up, driven by the heart gain.
        float Speed = MenuData.iIncreaseHeart;
        while (bIncrease)
        {
            Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.GageLoop, false);
            if (m_fHeartValue < m_sUserInfo.HEART)
            {
                m_fHeartValue += UnityEngine.Time.deltaTime * Speed;
            }
            else
            {
                // Snaps to the exact heart total and clears the pending gain.
                m_fHeartValue = m_sUserInfo.HEART;
                MenuData.iIncreaseHeart = 0;
                bIncrease = false;
            }

            m_tHeart.text = string.Format("{0}", (int)m_fHeartValue);
            yield return null;
        }
    }

    /// <summary>
    /// 생명력 증가 
    /// </summary>
    /// <returns>값 증가</returns>
    private IEnumerator StartIncreaseThunder()
    {
        bool bIncrease = true;
        float Speed = MenuData.iIncreaseThunder;
        // Level data is read once, so the life maximum shown during the count-up stays fixed.
        LevelData lInfo = Singleton<DataManager>.Instance.GetLevel(m_sUserInfo.LEVEL);
        while (bIncrease)
        {
            Singleton<SoundManager>.Instance.PlayEffect(SFXINDEX.GageLoop, false);
            if (m_fThunderValue < m_sUserInfo.Life)
            {
                m_fThunderValue += UnityEngine.Time.deltaTime * Speed;
            }
            else
            {
                // Snaps to the real Life and clears the pending gain; ViewTime keeps updating the
                // label afterward.
                m_fThunderValue = m_sUserInfo.Life;
                MenuData.iIncreaseThunder = 0;
                bIncrease = false;
            }

            m_tLife.text = string.Format("{0}/{1}", (int)m_fThunderValue, lInfo.Thunder);
            yield return null;
        }
    }

    /// <summary>
    /// 골드 증가 애니메이션 알파
    /// </summary>
    private void GoldAniAlpha()
    {
        // Called when the slide ends: it fades the "+N" label from opaque to clear and starts the
        // gold count-up at the same time.
        m_oGoldAni.GetComponent<TweenAlpha>().enabled = true;
        m_oGoldAni.GetComponent<TweenAlpha>().from = 1.0f;
        m_oGoldAni.GetComponent<TweenAlpha>().to = 0.0f;
        m_oGoldAni.GetComponent<TweenAlpha>().ResetToBeginning();
        m_oGoldAni.GetComponent<TweenAlpha>().PlayForward();
        StartCoroutine(StartIncreaseGold());
    }

    /// <summary>
    /// 다이아 증가 애니메이션 알파
    /// </summary>
    private void DpAniAlpha()
    {
        // Same chain for diamonds: fade the label, then count up.
        m_oDpAni.GetComponent<TweenAlpha>().enabled = true;
        m_oDpAni.GetComponent<TweenAlpha>().from = 1.0f;
        m_oDpAni.GetComponent<TweenAlpha>().to = 0.0f;
        m_oDpAni.GetComponent<TweenAlpha>().ResetToBeginning();
        m_oDpAni.GetComponent<TweenAlpha>().PlayForward();
        StartCoroutine(StartIncreaseDp());
    }

    /// <summary>
    /// 하트 증가 애니메이션 알파
    /// </summary>
    private void HeartAniAlpha()
    {
        // Same chain for hearts: fade the label, then count up.
        m_oHeartAni.GetComponent<TweenAlpha>().enabled = true;
        m_oHeartAni.GetComponent<TweenAlpha>().from = 1.0f;
        m_oHeartAni.GetComponent<TweenAlpha>().to = 0.0f;
        m_oHeartAni.GetComponent<TweenAlpha>().ResetToBeginning();
        m_oHeartAni.GetComponent<TweenAlpha>().PlayForward();
        StartCoroutine(StartIncreaseHeart());
    }

    /// <summary>
    /// 생명력 증가 애니메이션 알파
    /// </summary>
    private void ThunderAniAlpha()
    {
        // Same chain for life: fade the label, then count up.
        m_oThunderAni.GetComponent<TweenAlpha>().enabled = true;
        m_oThunderAni.GetComponent<TweenAlpha>().from = 1.0f;
        m_oThunderAni.GetComponent<TweenAlpha>().to = 0.0f;
        m_oThunderAni.GetComponent<TweenAlpha>().ResetToBeginning();
        m_oThunderAni.GetComponent<TweenAlpha>().PlayForward();
        StartCoroutine(StartIncreaseThunder());
    }

    /// <summary>
    /// 상단바 애니메이션
    /// </summary>
    /// <param name="oAni">증감 표시 Object</param>
    /// <param name="value">증감 수량</param>
    /// <param name="eState">상단바 애니메이션 종류</param>
    private void UpBarAniPos(GameObject oAni, float value, UpAniState eState)
    {
        // The label is reset to full position each time, slides 30 units down and turns yellow.
        // The finish callback then starts the fade and the count-up.
        oAni.GetComponent<UILabel>().text = string.Format("+{0}", value);
        oAni.GetComponent<TweenPosition>().enabled = true;
        oAni.GetComponent<TweenPosition>().from = Vector3.zero;
        oAni.GetComponent<TweenPosition>().to = new Vector3(0.0f, -30.0f, 0.0f);
        oAni.GetComponent<TweenPosition>().ResetToBeginning();
        oAni.GetComponent<TweenPosition>().PlayForward();
        // Chooses the callback by enum, so the count-up begins only after the slide completes.
        if (eState == UpAniState.Gold)
        {
            oAni.GetComponent<TweenPosition>().SetOnFinished(GoldAniAlpha);
        }
        else if (eState == UpAniState.Dp)
        {
            oAni.GetComponent<TweenPosition>().SetOnFinished(DpAniAlpha);
        }
        else if (eState == UpAniState.Heart)
        {
            oAni.GetComponent<TweenPosition>().SetOnFinished(HeartAniAlpha);
        }
        else if (eState == UpAniState.Thunder)
        {
            oAni.GetComponent<TweenPosition>().SetOnFinished(ThunderAniAlpha);
        }
        oAni.GetComponent<UILabel>().color = Color.yellow;
    }
}
