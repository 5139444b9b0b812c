/*
 * At the end of the in-game PvP tutorial, destroys this object, sets CompleteTutorialInGamePvp to
 * 1 and resumes the game through the GameManagerScript that SetManager caches.
 */
using UnityEngine;

public class TutorialPvpGameScript : TutorialBaseScript
{
	GameManagerScript m_sManager;

    public override void SetManager(GameObject oManager)
    {
        base.SetManager(oManager);
		m_sManager = m_oManager.GetComponent<GameManagerScript>();
	}

    // 튜토리얼 끝났을때
    protected override void EndTutorial()
    {
        Destroy(gameObject);

        GameManager.Instance.CompleteTutorialInGamePvp = 1;
		m_sManager.Resume();
    }
}
