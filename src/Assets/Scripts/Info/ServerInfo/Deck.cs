/*
 * Represents one deck entry: an owned monster id plus the slot it occupies, where slots 6 to 8
 * hold heroes and 0 to 5 hold other monsters. Whether the entry is a hero is looked up live from
 * GameManager's owned monsters, so the Slot setter needs the id assigned first. The setter
 * validates against the matching range, while SetSlot stores any value. SellGold prices the
 * monster from its data and DataManager's sell tables.
 */
using System.Collections.Generic;
using UnityEngine;

//
// 스테이지 선택시 필요한 하나의 덱 정보
public class Deck
{
    private int m_iSlot = 0;
    private int m_iId = -1;
   
    public Deck() { }

    public Deck(int iId)
    {
        m_iId = iId;
    }

    public int id
    {
        get
        {
            return m_iId;
        }
        set
        {
            m_iId = value;
        }
    }

    /// <summary>
    /// No range check here, unlike the Slot property, so an out-of-range slot can be stored.
    /// </summary>
    public void SetSlot(int iValue)
    {
        m_iSlot = iValue;
    }

    public int Slot
    {
        get
        {
            return m_iSlot;
        }
        set
        {
            // On an out-of-range value the previous slot is restored; if that is also invalid,
            // RightSlot gives the first slot of the range. For example, a new hero entry (slot 0)
            // set to 3 fails twice and ends at 6. Each failed check also logs an error.
            int iTempSlot = m_iSlot;
            m_iSlot = value;
            if (true == IsNotSlotNum())
            {
                m_iSlot = iTempSlot;
                if (true == IsNotSlotNum())
                {
                    m_iSlot = RightSlot();
                }                
            }
        }
    }

    private int RightSlot()
    {
        if(true == IsHero)
            return 6;
        return 0; 
    }

    public bool IsNotSlotNum()
    {
        if (true == IsHero)
        {
            List<int> ListHeroData = new List<int>() {           
                        6, 7, 8
                        };

            if (false == ListHeroData.Contains(m_iSlot))
            {
                D.log("error Hero DeckValue");
                return true;
            }
        }
        else
        {
            List<int> ListMonsterData = new List<int>() {           
                        0, 1, 2,
                        3, 4, 5
                        };

            if (false == ListMonsterData.Contains(m_iSlot))
            {
                D.log("error Mon DeckValue");
                return true;
            }
        }
        return false;   
    }

    public bool IsHero
    {
        get
        {
            if (MONSTERTYPE.HERO == MonsterType)
                return true;
            return false;
        }
    }

    public MONSTERTYPE MonsterType
    {
        get
        {
            MonsterInfo pInfo = Singleton<GameManager>.Instance.GetHaveMonster(id);

            // An id not found among owned monsters, including the default -1, is treated as a hero
            // and so validated against slots 6 to 8.
            if (null == pInfo)
            {
                return MONSTERTYPE.HERO;
            }
            return pInfo.MonsterType;
        }
    }

    public MonsterData GetMonsterData()
    {
        MonsterInfo pInfo = GetMonsterInfo();

        if (pInfo != null)
        {
            return pInfo.GetMonsterData();
        }
        return null;
    }

    public MonsterInfo GetMonsterInfo()
    {
        return Singleton<GameManager>.Instance.GetHaveMonster(id);
    }
    
    public int SellGold()
    {
        MonsterInfo MInfo = GetMonsterInfo();
        MonsterData pData = MInfo.GetMonsterData();

        // Heroes sell for base Gold plus Lv times UpgradeGold, e.g. Gold 100, Lv 3 and UpgradeGold
        // 20 give 160.
        if (MONSTERTYPE.HERO == pData.ViewType)
        {
            return pData.Gold + MInfo.Lv * pData.UpgradeGold;
        }

        if (DNA.G == pData.BaseDna)
        {
            // G-DNA monsters take the gold for their grade from ListGMonsterGold and also write it
            // into pData.Gold before returning it.
            int grIdx = (int)pData.Grade;
            pData.Gold = Singleton<DataManager>.Instance.ListGMonsterGold[grIdx];
            return pData.Gold;
        }
        
        // Other monsters sum per DNA character: position i and its letter look up a sell entry
        // that adds BaseGold plus Lv times AddGold. A position with no entry adds nothing.
        int iMgf = 0;
        char[] pDna = MInfo.strDnaType.ToCharArray();
        for (int i = 0; i < pDna.Length; i++)
        {
            MonsterSellData pSellData = Singleton<DataManager>.Instance.GetMonsterSellData(i, pDna[i].ToString());
            
            if (null != pSellData)
                iMgf += pSellData.BaseGold + MInfo.Lv * pSellData.AddGold;
        }
        return iMgf;
    }

    //! 같으면 true
    public bool IsSame(Deck d)
    {
        // Only ids are compared; the slot is ignored.
        if (id != d.id)
        {
            return false;
        }
        
        return true;
    }
}
