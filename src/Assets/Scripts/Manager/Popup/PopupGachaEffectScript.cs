/*
 * Plays the gacha reveal animation. It starts the sound, picks a Spine skin from
 * MenuData.GachaState and queues four clips on one track. When the last clip ends, or when Skip is
 * pressed, the popup destroys itself and opens the Bonus popup. The Skip button is hidden during
 * the menu tutorial.
 */
using UnityEngine;

using Spine;

public class PopupGachaEffectScript : PopupBaseScript
{
    float m_fTime;    

    public override void OnSide () { m_sManager.TotalFade(true); }

	public override void OnInit()
    {
        Singleton<SoundManager>.Instance.PlaySfxAudioSource(GetComponent<AudioSource>(), false);
        GameObject oSkip = transform.FindChild("Skip").gameObject;
        oSkip.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnSkipLabel", "Ui_Btn");

        ConstData.SetBtn(oSkip, "Skip", "Press", this);

        if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            oSkip.SetActive(false);
        }

        GameObject oAni = transform.FindChild("Animation").gameObject;
        oAni.SetActive(true);
        SkeletonAnimation ani = oAni.GetComponent<SkeletonAnimation>();
        // HERO uses skin A, MONSTER B, TWOTHREEDNA C and Monster_Premium D. Any other gacha state
        // falls back to E.
        if (GACHA.HERO == MenuData.GachaState)
            ani.skeleton.SetSkin("A");
        else if (GACHA.MONSTER == MenuData.GachaState)
            ani.skeleton.SetSkin("B");
        else if (GACHA.TWOTHREEDNA == MenuData.GachaState)
            ani.skeleton.SetSkin("C");
        else if (GACHA.Monster_Premium == MenuData.GachaState)
            ani.skeleton.SetSkin("D");
        else
            ani.skeleton.SetSkin("E");
        // SetAnimation replaces whatever is on track 0. Each AddAnimation with a delay of 0 queues
        // the next clip after the previous one, giving the order ani_a, ani_b, ani_c, ani_d.
        ani.state.SetAnimation(0, "ani_a", false);
        ani.state.AddAnimation(0, "ani_b", false, 0);
        ani.state.AddAnimation(0, "ani_c", false, 0);
        ani.state.AddAnimation(0, "ani_d", false, 0);

        // End fires for every queued clip. The check on the state's text lets only the end of
        // ani_d trigger the transition.
        ani.state.End += delegate(Spine.AnimationState state, int trackIndex)  
        {
            string strState = state.ToString();

            if ("ani_d" == strState)
			{
	            GameObject.Destroy(gameObject);
				m_sManager.SetPopupState(PopupState.Bonus);
			}
        };        
    }

    public override void OnPress(GameObject oBtn)
    {
        if ("Skip" == oBtn.name)
        {
            // Skip moves to Bonus at once without waiting for the remaining clips.
            GameObject.Destroy(gameObject);
            m_sManager.SetPopupState(PopupState.Bonus);
        }
    }

    void Update(){}
}
