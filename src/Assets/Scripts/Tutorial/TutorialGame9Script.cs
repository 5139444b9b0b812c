/*
 * After base SetManager shows the first step, looks up the game manager, battle controller and
 * skill component. EndTutorial skips the base layer and scroll restore, storing ViewStage + 1 as
 * the in-game tutorial reached and calling Resume directly.
 */
using UnityEngine;

public class TutorialGame9Script : TutorialBaseScript 
{
    #region " Module "

	GameManagerScript m_sManager;
	ControlBattleScript m_sBattleManager;
    ControlSkillScript m_sControlSkill;

    // 초기화
    public override void SetManager(GameObject oManager)
    {
        base.SetManager(oManager);
		
		m_sManager = m_oManager.GetComponent<GameManagerScript>();
        m_sBattleManager = m_sManager.m_sControlBattle;
        m_sControlSkill = m_sBattleManager.GetComponent<ControlSkillScript>();
	}
	

    #region " End "

    // 튜토리얼 끝났을때
    protected override void EndTutorial()
    {
        Destroy(gameObject);

        GameManager.Instance.CompleteTutorialInGame = m_sGameData.ViewStage + 1;
		m_sManager.Resume();
    }

    #endregion

    #endregion
}
