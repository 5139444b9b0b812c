/*
 * Keeps the friend list and the ids of helpers already used, and builds the helper choices offered
 * to the player. GetHelper first takes unused friends, up to 47, then adds up to 3 unused players
 * from DataManager's user data after sorting them against the player's level. InitUseHelper and
 * InitFriend empty the two lists, and AddFriend and AddUseHelper skip ids already present.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HelperData
{
    private const int MaxViewFriendHelper = 47;
    private const int MaxViewHelper = 3;

    private List<HelperInfo> ListFriend = new List<HelperInfo>();
    private List<int> ListUseHelper = new List<int>();

    public HelperInfo addHelper;

    void Start()
    {

    }

    void Update()
    {

    }

    public void InitUseHelper()
    {
        ListUseHelper.Clear();
    }

    public void InitFriend()
    {
        ListFriend.Clear();
    }

    public bool IsContainFriend(int iId)
    {
        for (int i = 0; i < ListFriend.Count; ++i)
        {
            if (ListFriend[i].iId == iId)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Nickname match ignores case by upper-casing both sides.
    /// </summary>
    public bool IsContainFriend(string strNick)
    {
        for (int i = 0; i < ListFriend.Count; ++i)
        {
            if (ListFriend[i].strNickName.ToUpper() == strNick.ToUpper())
            {
                return true;
            }
        }
        return false;
    }

    public bool IsContainUseHelper(int iId)
    {
        return ListUseHelper.Contains(iId);
    }

    public void AddFriend(HelperInfo hInfo)
    {
        if (false == IsContainFriend(hInfo.iId))
        {
            ListFriend.Add(hInfo);
        }
    }

    public void AddUseHelper(int iId)
    {
        if (false == IsContainUseHelper(iId))
        {
            ListUseHelper.Add(iId);
        }
    }

    public bool IsFriend(int iId)
    {
        for (int i = 0; i < ListFriend.Count; ++i)
        {
            if (ListFriend[i].iId == iId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// AddFriend keeps ids unique, so at most one entry matches and is removed.
    /// </summary>
    public void RemoveFriend(int iId)
    {
        for (int i = 0; i < ListFriend.Count; ++i)
        {
            if (ListFriend[i].iId == iId)
            {
                ListFriend.RemoveAt(i);
            }
        }
    }

    public int CntFriend()
    {
        return ListFriend.Count;
    }

    /// <summary>
    /// No range check: iIdx must be below CntFriend().
    /// </summary>
    public HelperInfo GetFriend(int iIdx)
    {
        return ListFriend[iIdx];
    }

    public List<HelperInfo> GetHelper()
    {
        ControlUserInfo aInfo = Singleton<GameManager>.Instance.ControlUser;
        List<HelperInfo> listData = new List<HelperInfo>();
        List<HelperInfo> listAll = Singleton<DataManager>.Instance.GetListUserData();

        List<HelperInfo> listValue = new List<HelperInfo>();

        // Sorts the list from GetListUserData in place with SortHelpList, which is given the
        // player's level.
        SortHelpList aSort = new SortHelpList ();
        aSort.iUserLv = aInfo.LEVEL;
        listAll.Sort(aSort);
        
        for (int i = 0; i < ListFriend.Count; ++i)
        {
            if (false == IsContainUseHelper(ListFriend[i].iId))
            {
                // Caps friends at 47. With 50 unused friends and 10 unused others, the result
                // holds 47 friends followed by 3 others, 50 in all.
                if (MaxViewFriendHelper > listData.Count)
                {
                    listData.Add(ListFriend[i]);
                }
            }
        }

        for (int i = 0; i < listAll.Count; ++i)
        {
            if (false == IsContainUseHelper(listAll[i].iId))
            {
                listValue.Add(listAll[i]);
            }
        }
        
        int iCnt = 0;
        for (int i = 0; i < listValue.Count; ++i)
        {
            // Only the first three unused players in sorted order are taken; the loop keeps
            // running but adds nothing more.
            if (MaxViewHelper > iCnt)
            {
                listData.Add(listValue[i]);
                iCnt++;
            }
        }

        return listData;
    }
}
