/*
 * Holds the result of a stage. Monster experience and upgraded monsters are kept as a success pair
 * and a failure pair, and bSuccess picks which pair the public getters return.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageReward 
{
    public int	AddExp;
    public int iCash;
    int m_iGold;
	public int iMonsterExp;

    public bool bSuccess = true;

    public int iUserLv;
    public int iUserExp;
	public  int iOldLv;
	public  int iOldExp;
	public int iNextPvpWinPoint;
	public int iNextPvpLosePoint;

	public List<WaveBonus>  ListWaveBonus = new List<WaveBonus>();
    int m_iAddMonsterExp = 0;
    int m_iFailAddMonsterExp = 0;

    List<ExpMonsterData> m_ListMonsterUgrade = new List<ExpMonsterData>();
    List<ExpMonsterData> m_ListFailMonsterUgrade = new List<ExpMonsterData>();
    /// <summary>
    /// Sets bSuccess to false, so until it is set true again the getters return the failure values.
    /// Call between stages, since the Set*UpgradMonster methods append rather than replace.
    /// </summary>
    public void Init()
    {
        bSuccess = false;
        AddExp = 0;
        m_iAddMonsterExp = 0;
        m_iFailAddMonsterExp = 0;
        iCash = 0;
		iMonsterExp = 0;
        iUserExp = 0;
        iUserLv = 0;
		iOldLv = 0;
		iOldExp = 0;
        ListWaveBonus.Clear();
        // This clears the failure list, because bSuccess was just set false. Both lists are then
        // cleared directly anyway.
        ListMonsterUgrade.Clear();
        m_ListMonsterUgrade.Clear();
        m_ListFailMonsterUgrade.Clear();
    }
    public int AddMonsterExp
    {
        get
        {
            if (bSuccess)
            {
                return m_iAddMonsterExp;
            }
            return m_iFailAddMonsterExp;
        }
    }
    public List<ExpMonsterData> ListMonsterUgrade
    {
        get
        {
            if (bSuccess)
            {
                return m_ListMonsterUgrade;
            }
            return m_ListFailMonsterUgrade;
        }
    }
    public void SetUpgradMonster(List<ExpMonsterData> ListMonster)
    {
        // Appends, so two calls without Init in between keep both batches.
        m_ListMonsterUgrade.AddRange(ListMonster);
    }
    public void SetFailUpgradMonster(List<ExpMonsterData> ListMonster)
    {
        m_ListFailMonsterUgrade.AddRange(ListMonster);
    }
    public void SetMonsterExp(int iExp)
    {
        m_iAddMonsterExp = iExp;
    }
    public void SetFailMonsterExp(int iExp)
    {
        m_iFailAddMonsterExp = iExp;
    }

    public int TotalGold
    {
        get {
            return m_iGold;
        }
    }
    /// <summary>
    /// Makes one effect entry per wave bonus, in list order, each with Time 1 and the bonus itself
    /// attached.
    /// </summary>
    public List<PopupSuccessScript.itemEffect> GetEffectList() {
        List<PopupSuccessScript.itemEffect> itemList = new List<PopupSuccessScript.itemEffect>();

        for (int i = 0; i < ListWaveBonus.Count; ++i) {
            WaveBonus itData = ListWaveBonus[i];
            PopupSuccessScript.itemEffect item = new PopupSuccessScript.itemEffect();
            item.Type = itData.eType;
            item.Time = 1;
            item.wData = itData;
            itemList.Add(item);
        }
        return itemList;
    }
    /// <summary>
    /// Returns the first bonus whose Wave matches, or null if none does. For example, bonuses for
    /// waves 2 and 5 with iWave 5 give the second one.
    /// </summary>
    public WaveBonus GetBonus(int iWave) {
        for (int i = 0; i < ListWaveBonus.Count; ++i) {
            WaveBonus item = ListWaveBonus[i];
            if (item.Wave == iWave) {
                return item;
            }
        }
        return null;
    }
}
