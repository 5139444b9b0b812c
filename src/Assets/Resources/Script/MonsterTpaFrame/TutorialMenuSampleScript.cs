/*
 * SetManager must run first: it caches the manager's MainMenuManagerScript, which SetStateGame
 * needs to start the sample game after destroying this tutorial object.
 */
using UnityEngine;

public class TutorialMenuSampleScript : TutorialBaseScript
{
    private MainMenuManagerScript m_sManager;

    public override void SetManager(GameObject oManager)
    {
        base.SetManager(oManager);
        m_sManager = m_oManager.GetComponent<MainMenuManagerScript>();
    }

    // 샘플 게임으로
    void SetStateGame()
    {
        Destroy(gameObject);

        m_sManager.StartGame();
    }
}
