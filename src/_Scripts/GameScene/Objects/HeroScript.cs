/*
 * Drives one hero unit in battle: it wires a HeroSkillScript into the base monster logic, listens
 * to Spine animation events to trigger hits, shots and skills, and runs a per-state update for
 * movement, stun, confusion, skill and attack. Skill use follows one of two paths: the player path
 * runs through SkillAttack and BaseSkillEffectTimer, and the automatic path runs through a
 * cooldown callback chosen in SetMonsterData that OnUpdate calls. When the "skill" animation event
 * fires, PlaySkill runs and CreateEffect spawns the configured effects. When the skill animation
 * ends, EndSkillAni handles any channeling and then ReservationDeadCheck decides whether the hero
 * dies, becomes a tower target or resumes moving. Tower heroes become stationary tower targets
 * after their first skill, and from then on they refuse MOVE and SKILL states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroScript : BaseMonsterScript
{
    private HeroSkillScript m_sHeroSkill;			// 스킬

    /// <summary>
    /// Set only through EffectClone. When true, OnStart shows the clone view and SetMonsterData
    /// installs no automatic cooldown.
    /// </summary>
    private bool m_bEffectClone = false;
	/// <summary>
	/// When true, the animation End listener does not start EndSkillAni, so a looping channel
	/// animation is not cut short by its own end events.
	/// </summary>
	private bool m_bSkillIdleFlag = false;
	/// <summary>
	/// Parameterless callback that OnUpdate invokes every time it runs. SetMonsterData picks either
	/// UpdateDDSkillTime or UpdateSkillCoolTime; while it is null, the hero never fires a skill on
	/// its own.
	/// </summary>
	private WWWObject.CompleteCallBack UpdateEnemySkillCoolTime = null;

	public bool IsContinue { get; set; }

	public override void OnAwake()
	{
		// The same component is stored in both fields, so base-class code working through
		// m_sBaseSkill and hero code using m_sHeroSkill act on one instance. OnStart depends on
		// this assignment having run first.
		m_sHeroSkill = this.gameObject.AddComponent<HeroSkillScript>();
		m_sBaseSkill = m_sHeroSkill;
	}

	public override void OnStart()
	{
		// The skill script gets its manager before any other skill call here, because the calls
		// that follow act on that script.
		m_sBaseSkill.SetManager(this);

        ControlSkill.SpawnEffect(2f);
		m_sHeroSkill.SetHeroControl(this);
        m_sHeroSkill.PassiveSkill = Singleton<DataManager>.Instance.GetHeroPassive(m_sMonsterData.strDnaType);

		if(m_bEffectClone)
		{
			m_sHeroSkill.EffectCloneView();
		}

		// Passive effects are spawned after the clone view and before SetActive, so they are
		// already in place when the skill is activated.
		this.EffectPassiveSkill();

		m_sHeroSkill.SetActive();

		if(m_sHeroSkill.IsStartActive())
		{
			m_sControlUi.ActiveSkill(this.gameObject, false);
		}

		if (IsBoss)
		{
			// Bosses get a permanent marker effect: it is non-removable, rotating, and drawn at
			// sorting order 30.
			DamageChildInfo childInfo = new DamageChildInfo();
			childInfo.strName = "State_midboss";
			childInfo.Order = 30;
			childInfo.IsNoremove = true;
			childInfo.IsRotate = true;
			this.m_sBaseSkill.DamageChildEffect(this.gameObject, childInfo);
		}
	}

	public bool IsEffectClone
	{
		get
		{
			return m_bEffectClone;
		}
	}

	public override BaseSkillScript ControlSkill
	{
		get
		{
			return m_sBaseSkill;
		}
	}

	/// <summary>
	/// Called at the end of EndSkillAni. A death reserved during the skill runs now. Otherwise a
	/// tower hero that is not yet a tower target becomes one and moves from ListTowers into the
	/// enemy or user list for its side, without going back to MOVE. Every other hero resumes
	/// moving.
	/// </summary>
	public void ReservationDeadCheck()
	{
		if (m_sBaseData.ReservationDead == true)
		{
			Dead();
		}
		else
		{
			m_sBaseData.OnSkillAttack = false;

			if (IsTower())
			{
				IsTowerTarget = true;
				m_sManager.ListTowers.Remove(gameObject);

				if (m_sBaseData.IdentyState == BATTLEIDENTY.ENEMY)
				{
					m_sManager.ListEnemys.Add(gameObject);
				}
				else
				{
					m_sManager.ListUserMonsters.Add(gameObject);
				}
				return;
			}

			SetState(MONSTERSTATE.MOVE);
		}
	}

	/// <summary>
	/// True only for a tower hero that has not yet turned into a tower target. Once IsTowerTarget
	/// is set this returns false, which ends the portal clamp in Move and the early return in
	/// UpdateState.
	/// </summary>
	private bool IsTower()
	{
		if (IsTowerTarget == true)
		{
			return false;
		}

		if (m_sMonsterData.IsTower == true)
		{
			return true;
		}
		return false;
	}

	public bool CanSkill()
	{
		if (IsTowerTarget == true)
		{
			return false;
		}

		return m_sHeroSkill.CanSkill();
	}

	public override bool SetState(MONSTERSTATE eState, float fTime = 0.0f)
	{
		// A tower target stays where it is and uses no more skills, so MOVE and SKILL requests are
		// rejected before the base class sees them.
		if (IsTowerTarget == true)
		{
			if (eState == MONSTERSTATE.MOVE)
				return false;

			if (eState == MONSTERSTATE.SKILL)
				return false;
		}

		if ( base.SetState(eState, fTime) )
		{
			// Untouchable is switched on only when the base class actually accepted the SKILL
			// state.
			if(eState == MONSTERSTATE.SKILL && m_sHeroSkill.IsStartUntouchble() == true)
			{
				m_sHeroSkill.SetUntouchble(true);
			}
			return true;
		}

		return false;
	}

	// 스킬 애니메이션을 나갈 건지 결정한다.
	public void SetSetSkillIdle(bool bSkill)
	{
		m_bSkillIdleFlag = bSkill;
	}

	private void EffectClone()
	{
		m_bEffectClone = true;
	}

	/// <summary>
	/// Decides between ranged and melee for the "attack" animation event. Dna types in this list
	/// fire a projectile through Shot, and every other type uses Hit.
	/// </summary>
	public bool IsShotHero(string strDnaType)
	{
		List<string> ShotHero = new List<string>();
		ShotHero.Add("AC");
		ShotHero.Add("ACA");
		ShotHero.Add("CCC");
		ShotHero.Add("DD");
		ShotHero.Add("ACAA");

		if (ShotHero.Contains(strDnaType))
		{
			return true;
		}
		return false;
	}

	public void PlaySkill()
	{
		// IsPlaySkill acts as a one-shot latch, so repeated "skill" events fire the skill only
		// once per arming.
		if (m_sBaseData.IsPlaySkill == false)
			return;

		m_sBaseData.IsPlaySkill = false;

		m_sHeroSkill.SetBasePositon(this.transform.position);

		HeroSkillData hSkill = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
		// The skill script plays shot-type skills through projectiles, not here. The visual
		// effects below are spawned either way.
		if (false == hSkill.IsShot)
		{
			m_sHeroSkill.PlaySkill(m_sMonsterData.HeroActiveSkill);
		}

		EffectActiveSkill();
    }

	public override void SetEvent()
	{
		m_sAnimation.state.Event += delegate(Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
			string strEventName = e.ToString();

			if ("attack" == strEventName)
			{
				if (IsShotHero(m_sMonsterData.strDnaType))
				{
					Shot();
				}
				else
				{
					Hit();
				}
			}
		    
			if("skill" == strEventName)
			{
				PlaySkill();
			}
		    
			// During a skill loop, the active-child effect is placed at the hero's "active" pivot
			// bone.
			if( "skill_loop" == strEventName )
            {
                HeroSkillData eData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
                if (eData.IsActiveChild)
                {
                    Transform pivot = ConstData.GetChildTransform(transform, "active");
                    m_sHeroSkill.ActiveChildEffect(pivot.position, eData.ActiveChildInfo);
                }
            }
		};	

		m_sAnimation.state.Start += delegate(Spine.AnimationState state, int trackIndex)
		{
			// The decision uses the string form of the animation state, so the skill sound plays
			// only when that text equals "skill".
			string strEventName = state.ToString();

			if("skill" == strEventName)
			{
				m_sManager.PlaySkillSound(m_sMonsterData.HeroActiveSkill);
			}
		};

		m_sAnimation.state.End += delegate(Spine.AnimationState state, int trackIndex)
		{
			string strEventName = state.ToString();
			if ("death" == strEventName)
			{
				// A hero with a body bomb deals area damage on death through a coroutine.
				// Otherwise it is just hidden.
				if (m_sBaseData.BodyBomb > 0.0f)
				{
					StartCoroutine(m_sHeroSkill.BodyBombDamage(m_sBaseData.BodyBomb, m_sBaseData.BombRange));
				}
				else
				{
					MonsterHide();
				}
			}

			// m_bSkillIdleFlag suppresses this while a channel loop is playing, so EndSkillAni is
			// not restarted.
			if("skill" == strEventName && m_bSkillIdleFlag == false)
			{
				StartCoroutine(EndSkillAni());
			}
		};
	}

	public override void SetMonsterData(MonsterData mData)
	{
		base.SetMonsterData(mData);
        // Automatic skill use is set up only after the sample stage is cleared, and only for
        // non-friend heroes that are not effect clones. In every other case the callback stays
        // null and OnUpdate does nothing.
        if (!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            return;
        }

		if(IsFriend())
		{
			return;
		}

		if(m_bEffectClone)
		{
			return;
		}

		if (mData.IsTower)
		{
			UpdateEnemySkillCoolTime = UpdateDDSkillTime;
		}
		else
		{
			UpdateEnemySkillCoolTime = UpdateSkillCoolTime;
		}
	}
	protected override void OnUpdate()
	{
		if (null != UpdateEnemySkillCoolTime)
		{
			UpdateEnemySkillCoolTime();
		}
	}
	private void StartSkill()
	{
		SetState(MONSTERSTATE.SKILL);

		m_sBaseData.OnSkillAttack = true;

		// The flash effect is placed 1 unit in front of the hero (x-1 for enemies, x+1 for
		// friends) and destroyed after 1 second.
		GameObject oSkill = CreateBaseEffect();
		Vector3 vPos = this.transform.position;
		if (!IsFriend())
			vPos.x -= 1.0f;
		else
			vPos.x += 1.0f;

		oSkill.transform.position = vPos;
		Destroy(oSkill, 1.0f);

		// The countdown restarts. For example, with CoolTime 5 the value SkillTime=5 is reduced by
		// deltaTime each update until it reaches 0, which takes about 5 seconds.
		m_sMonsterData.SkillTime = m_sMonsterData.CoolTime;
	}

	/// <summary>
	/// Cooldown driver for tower heroes. It needs no enemy in range, and once the timer reaches 0
	/// it retries every update until it is allowed to fire.
	/// </summary>
	private void UpdateDDSkillTime()
	{
		m_sMonsterData.SkillTime -= Time.deltaTime;
		if (0.0f < m_sMonsterData.SkillTime)
			return;

		if (IsTowerTarget == true)
		{
			return;
		}

		if (Singleton<GameManager>.Instance.IsPvp == true)
		{
			// In PvP, the mana check happens before the deduction. For example, with SkillMp 30
			// and pool 25 it returns and retries on the next update; with pool 40 it takes 30,
			// leaving 10.
			if(m_sMonsterData.SkillMp > m_sControl.m_fPvpMp)
			{
				return;
			}
			else
			{
				m_sControl.m_fPvpMp -= m_sMonsterData.SkillMp;
			}
		}

		StartSkill();
	}

	/// <summary>
	/// Cooldown driver for non-tower heroes. The checks run from cheapest to most specific, and PvP
	/// mana is deducted only after every other check has passed, so a blocked attempt costs
	/// nothing. SkillTime stays at or below 0 while blocked, so each update retries.
	/// </summary>
	private void UpdateSkillCoolTime()
	{
		m_sMonsterData.SkillTime -= Time.deltaTime;
		if (0.0f < m_sMonsterData.SkillTime)
			return;

        if (!CanSkillAttack())
        {
            return;
        }

		if (m_sHeroSkill.CanSkill() == false)
		{
			return;
		}

		if (IsTowerTarget == true)
		{
			return;
		}

		if (m_sHeroSkill.IsOnceSkill() == true)
		{
			if (m_sBaseData.OnceSkill == true)
				return;
		}

		if(Singleton<GameManager>.Instance.IsPvp == true)
		{
			if(m_sMonsterData.SkillMp > m_sControl.m_fPvpMp)
			{
				return;
			}
			else
			{
				m_sControl.m_fPvpMp -= m_sMonsterData.SkillMp;
			}
		}

		// A one-time skill is marked as used only once it is certain to fire, and the check above
		// then blocks every later attempt.
		if (m_sHeroSkill.IsOnceSkill() == true)
		{
			m_sBaseData.OnceSkill = true;
		}
		
		StartSkill();
	}

    /// <summary>
    /// True when any living enemy is within 1.1 times the hero's range. For example, range 4
    /// accepts targets up to 4.4. Null entries and dead monsters are skipped.
    /// </summary>
    private bool CanSkillAttack()
    {
        List<GameObject> ArrMonster = m_sSkillManager.GetEnemyMonsters(m_sBaseData.IdentyState, true);
        for (int i = 0; i < ArrMonster.Count; ++i)
        {
            GameObject obj = ArrMonster[i];
            if (null == obj)
                continue;

            BaseMonsterScript tempScript = obj.GetComponent<BaseMonsterScript>();

            if (tempScript.IsDead())
                continue;

            Vector3 vPos = obj.transform.position;
            if(m_sManager.CheckDistance(false, this.transform.position, vPos, this.GetRange() * 1.1f))
            {
                return true;
            }
        }
        return false;
    }

	protected override void Move()
	{
		base.Move();

		// 포탑이 포탈로 이동못 하도록 막는다;
		if (IsTower())
		{
			Vector3 vPos = this.transform.position;
			if (IsFriend())
			{
				if (vPos.x > m_sManager.GetEnemyPortal().transform.position.x)
				{
					vPos.x = m_sManager.GetOurPortal().transform.position.x;
				}
			}
			else
			{
				if (vPos.x < m_sManager.GetOurPortal().transform.position.x)
				{
					vPos.x = m_sManager.GetEnemyPortal().transform.position.x;
				}
			}
			this.transform.position = vPos;
		}
	}

	override public void UpdateState()
	{
		if ( m_sBaseData.IsState(MONSTERSTATE.MOVE) )
		{
			Move();

			// Towers keep moving but never switch to ATTACK from here.
			if (IsTower())
			{
				return;
			}

			if (m_sControlAttack.CanAttack())
			{
				SetState(MONSTERSTATE.ATTACK);
			}
		}
		else if (m_sBaseData.IsState(MONSTERSTATE.STUN))
		{
			// WaitTime adds up frame time until it exceeds StunTime, then it resets. For example,
			// StunTime 2 releases the stun after just over 2 seconds.
			m_sBaseData.WaitTime += Time.deltaTime;
			if (m_sBaseData.StunTime < m_sBaseData.WaitTime)
			{
				SetState(MONSTERSTATE.MOVE);
				m_sBaseData.WaitTime = 0.0f;
			}
		}
		else if (m_sBaseData.IsState(MONSTERSTATE.CONFUSION))
		{
			ConfusionMove();

			m_sBaseData.WaitTime += Time.deltaTime;
			if (m_sBaseData.ConfusionTime < m_sBaseData.WaitTime)
			{
				// Confusion can flip the sprite, so facing is restored when it ends: enemies
				// unflipped, friends flipped.
				if (!IsFriend())
				{
					m_sAnimation.skeleton.FlipX = false;
				}
				else
				{
					m_sAnimation.skeleton.FlipX = true;
				}
				
				SetState(MONSTERSTATE.MOVE);
				m_sBaseData.WaitTime = 0.0f;
			}
		}
		else if(m_sBaseData.IsState(MONSTERSTATE.SKILL))
		{
			// In the SKILL state only a tower target keeps attacking. Any other hero waits for its
			// animation events.
			if (IsTowerTarget == true)
			{
				Attack();
			}
		}
		else
		{
			Attack();
		}
	}

	protected override void Hit()
    {
        // A forced portal attack hits the portal if one is targeted, skipping normal target
        // handling.
        if (m_sBaseData.IsForcePortalAttack)
        {
            if (m_sControlAttack.OnPortalTarget())
            {
                m_sControlAttack.HitPortal();
                return;
            }
        }

		m_sControlAttack.CollectHit(true);

		if (null != m_oTarget)
		{
			// A splash hero replaces the single-target hit with the skill script's splash attack.
			if(m_sBaseData.IsSplash == true)
			{
				m_sHeroSkill.ActiveSplashAtk(HeroSkillEffectType.SplashAtk);
			}
			else
			{
				m_sControlAttack.HitMonster(m_oTarget);
			}
		}
		else
		{
			// 포탈을 공격한다;
			if (m_sBaseData.AttackPortal)
			{
				m_sControlAttack.HitPortal();
			}
		}
    }

	protected override void Shot()
	{
		HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);

        Singleton<SoundManager>.Instance.Play(SFXINDEX.Arrow);
		// The projectile prefab is looked up by the skill's RangeNormalAttackName. HeroShotScript
		// is added before the SendMessage calls, so that component receives the configuration.
		GameObject oSkill = (GameObject)Instantiate(m_sManager.DicMonsterEffect[sData.RangeNormalAttackName]);
		oSkill.AddComponent<HeroShotScript>();
		Transform t = ConstData.GetChildTransform(this.transform, "active");
		oSkill.transform.parent = this.transform.parent;
		
		if (t != null)
		{
			// When the "active" pivot exists, the projectile spawns at its world position;
			// otherwise it copies the hero's local position.
			oSkill.transform.localPosition = Vector3.zero;
			oSkill.transform.position = t.position;
		}
		else
		{
			oSkill.transform.localPosition = this.transform.localPosition;
		}

		if (IsFriend())
		{
			oSkill.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
		}

		oSkill.SendMessage("SetManager", m_sManager);
		oSkill.SendMessage("SetIdenty", m_sBaseData.IdentyState);
		oSkill.SendMessage("SetMonsterScript", this);
		oSkill.SendMessage("SetRange", m_sMonsterData.AttackRange);
	}

	public override void Dead()
	{
		// Which manager removal runs depends on identity and IsTurnIdenty. A user hero that has
		// not turned is removed as a hero, and one that has turned is removed as an enemy. The
		// enemy side uses the reverse mapping.
		if(m_sBaseData.IsIdentyState(BATTLEIDENTY.User))
		{
			if (m_sBaseData.IsTurnIdenty)
			{
				m_sManager.DestoryEnemy(this.gameObject);
			}
			else
			{
				m_sManager.DestoryHero(this.gameObject, true);				
			}
		}
		else
		{
			if (m_sBaseData.IsTurnIdenty)
			{
				m_sManager.DestoryHero(this.gameObject, true);
			}
			else
			{
				m_sManager.DestoryEnemy(this.gameObject);
			}
		}
		
		base.Dead();
	}

	public override void Damage(AttackEffectType eAttackType, float fAttack, ELEMENT eAttack, bool bCritical, ElementAttackState eState, bool bSkill = false)
	{
		// When damage pass is on, the skill script can take the hit instead, and the damage is
		// then dropped.
		if (m_sBaseData.IsDamagePass && m_sHeroSkill.NotMeDamage(fAttack))
		{
			return;
		}

		if (m_sBaseData.DamageImmune == true)
		{
			CommonStateLabel("miss");
			return;
		}

		base.Damage(eAttackType, fAttack, eAttack, bCritical, eState, bSkill);
	}

    public void SetHelper()
    {
		// The helper label sits 30 units above the "HP" pivot at a scale of 100. Friendly heroes
		// rotate it 180 degrees on Y so that it matches their facing.
		Vector3 tempV3 = new Vector3(100.0f, 100.0f, 0.0f);
		GameObject helper = (GameObject)Instantiate(m_sManager.HelperLabel);
		Transform pivot = ConstData.GetChildTransform(transform, "HP");
		helper.transform.parent = pivot;
		helper.transform.localPosition = Vector3.zero + new Vector3(0.0f, 30.0f, 0.0f);
		helper.transform.localScale = tempV3;
		if (IsFriend())
		{
			helper.transform.Rotate(0.0f, 180.0f, 0.0f);
		}

		m_oHelperLabel = helper;
		m_oHelperLabel.SetActive(true);
    }

	public void BaseSkillEffect()
	{
		GameObject oSkill = CreateBaseEffect();
		StartCoroutine(BaseSkillEffectTimer(oSkill));
	}

	private GameObject CreateBaseEffect()
	{
		// Every base effect comes from the "BaseEffect" prefab and starts at the hero's "debuff"
		// pivot.
		GameObject oSkill = (GameObject)Instantiate(m_sManager.DicMonsterEffect["BaseEffect"]);
		oSkill.transform.parent = transform.parent;
		oSkill.transform.position = ConstData.GetChildTransform(transform, "debuff").position;
		oSkill.transform.localScale = Vector3.one;
		return oSkill;
	}

    private IEnumerator BaseSkillEffectTimer(GameObject oSkill)
    {
		// After a 0.4 second pause it clears the pre-skill stop that SkillAttack set, enters
		// SKILL, moves the effect 1 unit ahead of the hero, updates the skill UI and then destroys
		// the effect.
		yield return new WaitForSeconds(0.4f);

		m_sGameManager.m_bSkillBeforeStop = false;
		List<GameObject> ArrMonster = m_sManager.GetAllMonsters();
		SetState(MONSTERSTATE.SKILL);

		Vector3 vPos = transform.position;
		if (IsFriend() == false)
			vPos.x -= 1.0f;
		else
			vPos.x += 1.0f;

		oSkill.transform.position = vPos;
		m_sControlUi.SetTarget(this.gameObject);
		if (m_sBaseData.OnSkillAttack == false)
			m_sBaseData.OnSkillAttack = true;

		m_sControlUi.SkillReturnView(this.gameObject);

		Destroy(oSkill);
		yield return null;
    }

	private void EffectActiveSkill()
	{
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        if (sData == null)
        {
            return;
        }

		for (int i = 0; i < sData.ListSkillEffect.Count; ++i)
		{
			EffectData eData = sData.ListSkillEffect[i];
            // Both effect loops filter on SkillType: this one skips "passive" and the passive loop
            // skips "active". An entry of any other type therefore passes both loops, and entries
            // with an empty name are always skipped.
            if (eData.SkillType.Equals("passive"))
            {
                continue;
            }

            if(eData.Name.Equals(string.Empty))
            {
                continue;
            }

			StartCoroutine(CreateEffect(sData, eData));
		}
	}

    private void EffectPassiveSkill()
    {
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        if (sData == null)
        {
            return;
        }

        for (int i = 0; i < sData.ListSkillEffect.Count; ++i)
        {
            EffectData eData = sData.ListSkillEffect[i];
            
            if (eData.SkillType.Equals("active"))
            {
                continue;
            }
            
            if(eData.Name.Equals(string.Empty))
            {
                continue;
            }
            
            StartCoroutine(CreateEffect(sData, eData));
        }
    }

	/// <summary>
	/// Waits the given time, then rotates each child with the given name around Z by a random whole
	/// number of degrees from 0 to 359.
	/// </summary>
	private IEnumerator CheckEffectRot(Transform parent, string name, float time)
	{
		yield return new WaitForSeconds(time);

		List<Transform> temp = ConstData.GetChildsTransform(parent, name);
		if (temp != null)
		{
			for(int i = 0; i < temp.Count; ++i)
			{
				int tempZ = UnityEngine.Random.Range(0, 360);
				temp[i].transform.Rotate(0, 0, tempZ);
			}
		}
	}

    private IEnumerator CreateEffect(HeroSkillData sData, EffectData eData)
    {
		if (eData.OnDelayTime)
			yield return new WaitForSeconds(eData.DelayTime);

        GameObject oSkill = null;
        if (eData.IsChild)
		{
			D.log("CreateEffect " + eData.Name);
            // 해당 이펙트가 존재 하는지 찾고... 지속 시간을 갱신해 준다.
			if (m_sHeroSkill.ContainChildEffect(eData.Name))
			{
				ChildEffectInfo cInfo = m_sHeroSkill.GetChildEffect(eData.Name);
				cInfo.fEndTime = eData.LifeTime;
				D.log(cInfo.fEndTime);
				yield break;
			}
			else
			{
				D.log("endrere " + eData.Name);
				oSkill = (GameObject)Instantiate(m_sManager.DicMonsterEffect[eData.Name]);
				ChildEffectInfo cAddInfo = new ChildEffectInfo();
				cAddInfo.strEffectName = eData.Name;
				cAddInfo.oEffect = oSkill;
				cAddInfo.fEndTime = eData.LifeTime;
				// A child effect without OnLifeTime is marked non-removable. Timed child effects
				// expire through fEndTime in the skill script rather than through DestroyEffect
				// below.
				cAddInfo.IsNoRemove = !eData.OnLifeTime;
				cAddInfo.IsSpine = eData.IsSpineFadeOut;
                if (eData.SkillType.Equals("passive"))
                {
                    cAddInfo.IsPassive = true;
                }
				m_sHeroSkill.AddChildEffect(cAddInfo);
			}
        }
        else
        {
            oSkill = (GameObject)Instantiate(m_sManager.DicMonsterEffect[eData.Name]);
        }

		ConstData.ChangeSortingOrderRecursively(oSkill.transform, eData.Order);
		
		Transform t = ConstData.GetChildTransform(transform, eData.SkillType);

		// A non-empty AddBone attaches the effect to the hero's bone named after the skill type,
		// or to the animation transform when that bone is missing. Otherwise the effect becomes a
		// sibling of the hero.
		if (false == eData.AddBone.Equals(string.Empty))
		{
			if (null != t)
			{
				oSkill.transform.parent = t;
			}
			else
			{
				oSkill.transform.parent = this.m_sAnimation.transform;
			}
		}
		else
		{
			oSkill.transform.parent = this.transform.parent;
		}

		// Rotation jitter is applied right away and again just after the attached prefab's delay,
		// on the parent, so parts that appear later are also randomized.
		StartCoroutine(CheckEffectRot(oSkill.transform, "mb_pivot_rot", 0.0f));
		NcAttachPrefab attach = oSkill.GetComponentInChildren<NcAttachPrefab>();
		if (attach != null)
		{
			StartCoroutine(CheckEffectRot(oSkill.transform.parent, "mb_pivot_rot", attach.m_fDelayTime + 0.1f));
		}

		oSkill.transform.localPosition = Vector3.zero;
		oSkill.transform.localScale = Vector3.one;
		if (null != t && eData.HeroPos.Equals(string.Empty))
		{
			oSkill.transform.position = t.position;
		}
		else
		{
			oSkill.transform.position = this.transform.position;
		}
	
		// Friendly heroes face the other way, so their effects are turned 180 degrees on Y unless
		// NotRotate is set.
		if(IsFriend() && eData.NotRotate.Equals(string.Empty))
		{
			oSkill.transform.Rotate(new Vector3(oSkill.transform.localRotation.x, 180.0f, 0.0f));
		}

		// Offsets are mirrored by side. For example, OffsetX 0.5 moves a friend's effect +0.5 and
		// an enemy's effect -0.5. The same rule applies to the random x offset below.
		if(!eData.OffsetX.Equals(0.0f))
		{
			Vector3 vPos = oSkill.transform.localPosition;
			if(IsFriend())
			{
				vPos.x += eData.OffsetX;
			}
			else
			{
				vPos.x -= eData.OffsetX;
			}
			oSkill.transform.localPosition = vPos;
		}

		if (!eData.OffsetY.Equals(0.0f))
		{
			Vector3 vPos = oSkill.transform.localPosition;
			vPos.y += eData.OffsetY;
			oSkill.transform.localPosition = vPos;
		}

		if (eData.RandomOffset.Equals("Y"))
		{
			float RandomOffsetX = UnityEngine.Random.Range(eData.RandomMinX, eData.RandomMaxX);
			Vector3 vPos = oSkill.transform.localPosition;

			if (IsFriend())
			{
				vPos.x += RandomOffsetX;
			}
			else
			{
				vPos.x -= RandomOffsetX;
			}

			float RandomOffsetY = UnityEngine.Random.Range(eData.RandomMinY, eData.RandomMaxY);
			vPos.y += RandomOffsetY;
			oSkill.transform.localPosition = vPos;
		}

		// A travelling effect moves linearly by MoveStack along x toward the hero's front over
		// MoveTime seconds.
		if (eData.Move.Equals("x"))
		{
			Vector3 vPos = oSkill.transform.position;

			if (IsFriend())
			{
				vPos.x += eData.MoveStack;
			}
			else
			{
				vPos.x -= eData.MoveStack;
			}

			Hashtable ht = new Hashtable();
			ht["position"] = vPos;
			ht["time"] = eData.MoveTime;
			ht["easetype"] = iTween.EaseType.linear;
			iTween.MoveTo(oSkill, ht);
		}

		if (sData.IsCamera && eData.IsNoCamera == false)
		{
			StartCoroutine(SkillCameraShake());
		}

        // Only projectile effects of shot-type skills get HeroShotBaseScript, which is added if
        // missing before it is configured through SendMessage.
        if (eData.IsProjectTile && sData.IsShot)
        {
			if (null == oSkill.GetComponent<HeroShotBaseScript>())
			{
				oSkill.AddComponent<HeroShotBaseScript>();
			}

        	oSkill.SendMessage("SetManager",m_sHeroSkill);
        	oSkill.SendMessage("SetEffectData", eData);
        }

        // Timed destruction here is only for non-child effects.
        if (eData.OnLifeTime && !eData.IsChild)
        {
            m_sSkillManager.DestroyEffect(oSkill, eData.LifeTime);
        }
        yield return null;
    }

	// 히어로가 액티브 스킬 몇 개를 가지고 있을지 모르는 상황에서 이렇게 하드 코딩을 할수밖에 없는 상황임.
	public IEnumerator EndSkillAni()
	{
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
        // A channeling skill loops "skill2" on track 1 and sets the idle flag so the End listener
        // leaves it alone. With ChannelingAction "Y" the coroutine stops here, the flag stays set
        // and ReservationDeadCheck is not run.
        if (null != sData && !sData.Channeling.Equals(string.Empty))
		{
			m_bSkillIdleFlag = true;
			m_sAnimation.state.SetAnimation(1, "skill2", true);

			if(sData.ChannelingAction.Equals("Y"))
			{
				yield break;
			}
			
			yield return new WaitForSeconds(sData.ChannelingTime);

			// When the channel time is up, "skill3" plays once, and the flag is cleared after a
			// fixed 0.7 second wait.
			m_sAnimation.StopAllCoroutines();
			m_sAnimation.state.SetAnimation(1, "skill3", false);

			yield return new WaitForSeconds(0.7f);
			m_bSkillIdleFlag = false;
		}

		yield return null;

		// This runs one frame after the animation handling, so death, tower conversion or a return
		// to MOVE follow the skill.
		ReservationDeadCheck();
	}

	/// <summary>
	/// Player-triggered skill start. It runs only for a living hero that is not already in a skill
	/// attack, and sets the UI fade delay from SkillDelayTime, or 1 second when the skill data is
	/// missing.
	/// </summary>
	public void SkillAttack()
	{
		if (this.m_sBaseData.Dead)
			return;

		if (m_sBaseData.OnSkillAttack == false)
		{
			m_sBaseData.OnSkillAttack = true;

            HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
            if (sData == null)
            {
                m_sControlUi.SetSkillAlphaDelayTime(1.0f);
            }
            else
            {
                m_sControlUi.SetSkillAlphaDelayTime(sData.SkillDelayTime);
            }
			
			// Stays set until BaseSkillEffectTimer clears it.
			m_sGameManager.m_bSkillBeforeStop = true;
		}
	}

	private IEnumerator SkillCameraShake()
	{
        HeroSkillData sData = Singleton<DataManager>.Instance.GetHeroSkill(m_sMonsterData.HeroActiveSkill);
		// The shake starts after the configured delay and uses the duration, strength and
		// direction from the skill's camera data.
		yield return new WaitForSeconds(sData.CameraInfo.DelayTime);

		m_sManager.Shake(sData.CameraInfo.Time, sData.CameraInfo.Strength, sData.CameraInfo.strDir);
	}
}
