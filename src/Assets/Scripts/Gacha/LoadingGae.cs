/*
 * Shows a fill image and percent text while the "Game" scene loads in the background.
 * StartLoadingAni begins the load, which is held back from activating until the gauge reaches full
 * and the GameManager animation opens; then this object hides itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingGae : MonoBehaviour {
    public Image m_sGage;
    public Text m_tGage;

    float m_fLoadingDuration = 1f;
    float m_fLoadingEndTime = 2f;
    float m_fLoadingCheckTime = 1f;

    public void InitGage() {
        m_tGage.text = "0%";
        m_sGage.fillAmount = 0;
    }

    public void SetGage(float fPer) {
        // Truncates rather than rounds, so 0.456 shows "45%".
        int iPer = (int)(fPer*100);
        m_tGage.text = iPer.ToString() + "%";
        m_sGage.fillAmount = fPer;
    }
    public void StartLoadingAni()
    {
        SetGage(0.1f);
        StartCoroutine(LoadingAni());
    }

    IEnumerator LoadingAni()
    {
        var asyncOp = Application.LoadLevelAsync("Game");
        // With activation held back, progress stops at 0.9, which ends the loop below.
        asyncOp.allowSceneActivation = false;

        while(asyncOp.progress < 0.9f)
        {
            // Progress 0.05 would give -0.05 and is clamped to 0.
            float fGage = asyncOp.progress - 0.1f;
            if(0 > fGage)
            {
                fGage = 0;
            }
            SetGage(fGage);
            
            yield return new WaitForEndOfFrame();
        }

        SetGage(1f);

        yield return new WaitForSeconds(0.1f);
        Singleton<GameManager>.Instance.OpenAnimation(true);
        asyncOp.allowSceneActivation = true;
        gameObject.SetActive(false);        
        yield return null;
    }
}
