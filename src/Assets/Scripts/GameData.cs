/*
 * Tracks the current stage session: stage index, selected stage, stage type, result and clear
 * state. It also runs the chapter bonus stage. SetQuestBonusStage picks one stage of the current
 * chapter and stores it with a one-hour deadline in PlayerPrefs. IsOnTime then checks whether the
 * stage now played is that stage and the deadline has not passed.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameData
{
    public STATE GameReturn = STATE.Main;

    private int m_iStage = 0;
    private int m_iSelectStage = 0;

    public StageType GameType { set; get; }

    //클리어여부
    public bool StageClear { set; get; }

    public ResultState eResultState { set; get; }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt BonusChapter { set; get; }       //챕터보너스 스테이지

    public List<int> ListStageFail = new List<int>();

    public int SelectStage
    {
        get { return m_iSelectStage; }
        set { m_iSelectStage = value; }
    }

    /// <summary>
    /// For stageEvent and stageExpect the sent value is one less than the selected stage; other
    /// types send it unchanged.
    /// </summary>
    public int SendStage
    {
        get
        {
            if (StageType.stageEvent == GameType || StageType.stageExpect == GameType)
            {
                return SelectStage - 1;
            }
            else
            {
                return SelectStage;
            }
        }
    }

    /// <summary>
    /// SelectStage and GameReturn keep their values.
    /// </summary>
    public void Init()
    {
        BonusChapter = 0;
        StageClear = false;
        m_iStage = 0;
        GameType = StageType.stage;
    }

    /// <summary>
    /// m_iStage is zero-based and ViewStage is the one-based number, so stage index 4 is shown as
    /// 5.
    /// </summary>
    public int ViewStage
    {
        get
        {
            return m_iStage + 1;
        }
    }

    public void SetStage(int iStage)
    {
        m_iStage = iStage;
    }

    public int ProgressBonusChapter
    {
        get
        {
            return PlayerPrefs.GetInt("ProgressChapter", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ProgressChapter", value);
        }
    }
    public int ProgressBonusStage
    {
        get
        {
            return PlayerPrefs.GetInt("ProgressStage", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ProgressStage", value);
        }
    }

    public string ProgressBonusTime
    {
        get
        {
            // With nothing stored the default is the current time, so IsOnTime reports false.
            return PlayerPrefs.GetString("ProgressTime", UnbiasedTime.Instance.Now().ToString());
        }
        set
        {
            PlayerPrefs.SetString("ProgressTime", value);
        }
    }

    public void SetQuestBonusStage()
    {
        StageData aData = Singleton<DataManager>.Instance.GetStageInfo(ViewStage);

        //이미 완료한 챕터에서는 AlticleGame 랜덤생성 X
        if (ProgressBonusChapter == aData.iChapter)
        {
            return;
        }
        //보완한 챕터의 아티클 게임은 하지 X
        if (BonusChapter >= aData.iChapter)
        {
            return;
        }

        // The chapter is recorded before the stage list is checked, so an empty chapter is not
        // tried again.
        ProgressBonusChapter = aData.iChapter;
        List<StageData> aList = Singleton<DataManager>.Instance.GetChapterStage(aData.iChapter);
        if (0 >= aList.Count)
        {
            return;
        }
        // Unity's integer Random.Range excludes the upper bound, so the index runs from 1 to
        // Count-1 and the chapter's first stage is never picked.
        int iIdx = UnityEngine.Random.Range(1, aList.Count);
        StageData aStage = aList[iIdx];
        ProgressBonusStage = aStage.iStageId;
        ProgressBonusTime = UnbiasedTime.Instance.Now().AddHours(1).ToString();
    }

    public bool IsOnTime()
    {
        if (ViewStage != ProgressBonusStage)
        {
            return false;
        }
        if (System.DateTime.Parse(ProgressBonusTime) <= UnbiasedTime.Instance.Now())
        {
            return false;
        }

        return true;
    }

}
