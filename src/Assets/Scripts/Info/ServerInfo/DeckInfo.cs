/*
 * Holds one named, indexed deck as a list of Deck entries and answers queries over it: slot and id
 * lookups, hero count, total cost and the title hero. ChangeDeck replaces whatever occupies a slot
 * with a new entry. AddDeck and DelDeck add or remove entries by id without slot checks. Costs
 * come from each entry's MonsterData through GameManager, and entries with no data add nothing.
 */
using System.Collections.Generic;

public class DeckInfo
{
    public string DeckName = string.Empty;
    private int m_iIndex;
    private List<Deck> ListMonsterDeck = new List<Deck>();
    /// <summary>
    /// One Deck reused by every TitleHero call; only its id is overwritten, so a caller holding it
    /// sees later changes.
    /// </summary>
    private Deck m_tTitle = new Deck();

    public DeckInfo() { }
    
    public int Index
    {
        get
        {
            return m_iIndex;
        }
        set
        {
            m_iIndex = value;
        }
    }

    public Deck TitleHero
    {
        get
        {
            // If several heroes sit in slot 6, the last one in the list wins. If none does, the id
            // from an earlier call (initially -1) is returned unchanged.
            for (int i = 0; i < ListMonsterDeck.Count; i++)
            {
                if (true == ListMonsterDeck[i].IsHero && 6 == ListMonsterDeck[i].Slot)
                {
                    m_tTitle.id = ListMonsterDeck[i].id;
                }
            }
            return m_tTitle;
        }
    }

    public bool IsNotSlotNum()
    {
        for (int i = 0; i < ListMonsterDeck.Count; i ++)
        {
            // Returns on the first invalid entry; each entry's check logs its own error.
            if (true == ListMonsterDeck[i].IsNotSlotNum())
            {
                return true;
            }
        }
        return false;
    }

    public List<Deck> ListDeck
    {
        get
        {
            // Copies the references into a new list, so adding or removing there leaves this deck
            // unchanged, but the Deck objects are the same instances.
            List<Deck> ListDecks = new List<Deck>();
            ListDecks.AddRange(ListMonsterDeck);
            return ListDecks;
        }
    }

    public void ClearDeck()
    {
        ListMonsterDeck.Clear();
    }

    public int MonsterDeckCnt
    {
        get
        {
            return ListMonsterDeck.Count;
        }
    }

    public Deck GetMonsterDeck(int iIdx)
    {
        // An index at or past the count returns null; a negative index goes to the list indexer,
        // which throws.
        if(iIdx >= ListMonsterDeck.Count)
            return null;
        return ListMonsterDeck[iIdx];
    }

    public int HeroDeckCnt
    {
        get
        {
            int iHeroDeckCnt = 0;
            for (int i = 0; i < ListMonsterDeck.Count; i++)
            {
                if (true == ListMonsterDeck[i].IsHero)
                {
                    ++iHeroDeckCnt;
                }
            }
            return iHeroDeckCnt;
        }
    }

    public int CurrentDeckCost
    {
        get
        {
            int iCurrentDeckCost = 0;
            for (int i = 0; i < ListMonsterDeck.Count; i ++)
            {
                Deck tDeck = ListMonsterDeck[i];
                MonsterData mData = tDeck.GetMonsterData();
                if (null != mData)
                {
                    iCurrentDeckCost += mData.Cost;
                }
            }
            return iCurrentDeckCost;
        }
    }

    //! 현재 사용중인 몬스터의 총 코스트를 구한다.
    public int CurrentStageDeckCost(StageData sData)
    {
        // The sum is computed first, but a stage with any of the LimitHero, LimitNormal or Expect
        // modes reports a cost of 0 instead.
        int iCurrentDeckCost = 0;
        for (int i = 0; i < ListMonsterDeck.Count; i ++)
        {
            Deck tDeck = ListMonsterDeck[i];
            MonsterData mData = tDeck.GetMonsterData();
            if (null != mData)
            {
                iCurrentDeckCost += mData.Cost;
            }
        }       

        if (sData.IsContainMode(STAGEMODE.LimitHero))
        {
            return 0;
        }

        if (sData.IsContainMode(STAGEMODE.LimitNormal))
        {
            return 0;
        }

        if (sData.IsContainMode(STAGEMODE.Expect))
        {
            return 0;
        }

        return iCurrentDeckCost;
    }

    //! 해당 아이디가 존재 하는지 확인.
    public bool ContainDeck(int iId)
    {
        for (int i = 0; i < ListMonsterDeck.Count; i ++)
        {
            if (ListMonsterDeck[i].id == iId)
            {
                return true;
            }
        }
        return false;
    }

    //! 덱내부에 존재하는 몬스터 정보와 슬롯 정보를 바로 대입
    public void ChangeDeck(int iId, int iNumIdx)
    {
        //! 슬롯 항목에 해당하는 덱 정보는 무조건 삭제
        for (int i = 0; i < ListMonsterDeck.Count; i ++)
        {
            // Only the first entry in that slot is removed; breaking right after RemoveAt avoids
            // iterating over the shifted list.
            if (ListMonsterDeck[i].Slot == iNumIdx)
            {
                ListMonsterDeck.RemoveAt(i);
                break;
            }
        }

        Deck tDeck = new Deck();
        tDeck.id = iId;
        // The id is set first because the Slot setter's hero check reads it. An out-of-range slot
        // falls back to 0 for a monster or to 6 for a hero.
        tDeck.Slot = iNumIdx;
        ListMonsterDeck.Add(tDeck);
        
    }

    //! 덱 추가
    public void AddDeck(Deck dInfo)
    {
        // No duplicate or slot check, so the same id can be added twice.
        ListMonsterDeck.Add(dInfo);
    }

    //! 덱 삭제
    public void DelDeck(int iId)
    {
        for (int i = 0; i < ListMonsterDeck.Count; i ++)
        {
            if (ListMonsterDeck[i].id == iId)
            {
                // Removes only the first entry with that id.
                ListMonsterDeck.RemoveAt(i);
                return;
            }
        }
    }

    //! 덱 슬롯 정보로 바로 정보를 얻자
    public Deck GetSlotDeck(int iSlot)
    {
        for (int i = 0; i < ListMonsterDeck.Count; i ++)
        {
            // Returns the first entry in that slot, or null if the slot is empty.
            if (ListMonsterDeck[i].Slot == iSlot)
            {
                return ListMonsterDeck[i];
            }
        }

        return null;
    }
}
