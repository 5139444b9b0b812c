/*
 * Counts elapsed time every frame and calls OffEffect once, when the time passes the effect's
 * LifeTime minus two seconds. OnSkill does nothing here, so the only behaviour is this timed
 * shutdown.
 */
using UnityEngine;

public class ShotEffectScript : HeroShotBaseScript {
	//-----------------------------------------------------
	//   private veriable
	//-----------------------------------------------------
	float		m_fTime = 0.0f;
	bool		m_bDead = false;
	//-----------------------------------------------------
	//  [ unityCallBack ]
	//-----------------------------------------------------
	void Start () {
	}
	//-----------------------------------------------------
	//  [ override ]
	//-----------------------------------------------------
	public override void OnSkill () {
	}
	//-----------------------------------------------------
	//  [ unityCallBack ]
	//-----------------------------------------------------
	void	Update()
	{
		m_fTime += Time.deltaTime;
		// m_bDead makes OffEffect run a single time even though Update keeps running. For example,
		// a LifeTime of 5 turns the effect off just after 3 seconds.
		if( false == m_bDead && m_fTime > m_sEffect.LifeTime - 2.0f )
		{
			m_bDead = true;
			D.log( "deadassd" );
			OffEffect();
		}
	}
}
