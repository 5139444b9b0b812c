/*
 * Drives one hero slot in the UI: it shows an MP cost and dims an icon when the given total MP
 * cannot cover it. OnMonster picks the mode: the hero's active skill cost and skill sprite, or the
 * base summon cost and monster icon. SetObject must cache the child widgets and SetHeroInfo or
 * InfoData must supply the MonsterInfo before SetMp or the icon methods run.
 */
using UnityEngine;

public class HeroSlotScript : MonoBehaviour {

    MonsterInfo m_mInfo;
    UILabel m_tMp;
    UI2DSprite m_sIcon;
    UI2DSprite m_tSkill;

    bool m_bCanMp;
    public bool OnMonster = false;
    GameObject m_oMonster;

    void SetObject()
    {
        m_tMp = transform.FindChild("txtMp").GetComponent<UILabel>();
        m_sIcon = transform.FindChild("Slot").GetComponent<UI2DSprite>();
        m_tSkill = transform.FindChild("Skill").GetComponent<UI2DSprite>();
    }
    //==============================================================
	void Update () 
    {
	}
    //==============================================================
    public bool SetMp(int iTotlaMp)
    {
        // When OnMonster is true, the cost is looked up from the hero's active skill; a missing
        // skill returns false and leaves the label and icon unchanged.
        MonsterData sData = m_mInfo.GetMonsterData();

        if (OnMonster)
        {
            HeroSkillData sSkill = Singleton<DataManager>.Instance.GetHeroSkill(sData.HeroActiveSkill);

            if (null == sSkill) return false;

            int iMp = sSkill.Mp; 

            m_tMp.text = iMp.ToString();

            int iTotalValue = iTotlaMp;


            // For example, a cost of 30 against a total of 25 is false, so the icon is dimmed and
            // the slot reports it cannot be used.
            bool bCan = (iMp <= iTotalValue);

            SetSkillIcon(bCan);
            return bCan;
        }
        else
        {
            int iMp = sData.BaseMp;
            m_tMp.text = iMp.ToString();

            int iTotalValue = iTotlaMp;
            bool bCan = (iMp <= iTotalValue);
            SetIcon(bCan);

            return bCan;
        }
    }
    //=============================================================
    public void SetIcon( bool bOn )
    {
        // Unusable is shown as grey at 70% alpha and usable as full white, which keeps the
        // sprite's own colors.
        Color sOff = new Color(0.3f, 0.3f, 0.3f, 0.7f);
        Color sOn = new Color(1, 1,1, 1);
        m_sIcon.color = (bOn) ? sOn : sOff;
    }
    //=============================================================
    public void SetSkillIcon(bool bOn)
    {
        Color sOff = new Color(0.3f, 0.3f, 0.3f, 0.7f);
        Color sOn = new Color(1, 1, 1, 1);
        m_tSkill.color = (bOn) ? sOn : sOff;
    }
    //==============================================================
    void SetHeroInfo( MonsterInfo info )
    {
        m_mInfo = info;

        //몬스터의 아이콘을 불러온다
        m_sIcon.sprite2D = Singleton<DataManager>.Instance.GetHeroMonsterIcon(m_mInfo.GetMonsterData());
        // The skill sprite is loaded by path from the DNA type, so each DNA type needs a matching
        // resource under that folder.
        m_tSkill.sprite2D = (Sprite)Resources.Load<Sprite>("Common/Icon/HeroSkill/" + m_mInfo.strDnaType);
        SetSlotIcon();
    }
    //==============================================================
    public void SetSlotIcon( )
    {
        // Only one of the two sprites is enabled at a time: the skill sprite while the hero is on
        // the field, otherwise the monster icon.
        if (OnMonster)
        {
            m_sIcon.enabled = false;
            m_tSkill.enabled = true;
        }
        else
        {
            m_sIcon.enabled = true;
            m_tSkill.enabled = false;
        }
    }
    //===============================================
    public MonsterInfo InfoData
    {
        get { return m_mInfo; }
        set { m_mInfo = value; }
    }
    //===============================================
    public GameObject Monster
    {
        get { return m_oMonster; }
        set { m_oMonster = value; }
    }    
}
