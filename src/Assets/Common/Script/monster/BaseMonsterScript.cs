/*
 * Runs one battle unit on a horizontal lane. It walks toward the opposing side, switches to
 * attacking when MonsterAttack reports a target, counts down stun and confusion, drives Spine
 * animations, tints and fades the skeleton, and shows the HP gauge, damage labels and hit effects.
 * Awake finds the child objects, then the owner calls SetManager and then SetMonsterData before
 * the first Update, because the gauge prefab, the managers and the gauge object all come from
 * those calls. All HP, state and timer values live in the shared m_sBaseData. SkillEffectData is a
 * separate holder for one skill effect's values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BaseMonsterScript : MonoBehaviour {

	protected const float ChangeTime = 2.0f;

    /// <summary>
    /// Template values for this unit. SetMonsterData assigns it, and the gauge math divides by its
    /// Hp as the maximum.
    /// </summary>
    public MonsterData m_sMonsterData;
    /// <summary>
    /// Per-instance runtime values: HP, state, timers, flags and identity. Every method here reads
    /// and writes through it.
    /// </summary>
    public BaseMonsterData m_sBaseData = new BaseMonsterData();
    /// <summary>
    /// Target selection and hit collection. SetManager and SetMonsterData wire it, and UpdateState
    /// and Attack query it.
    /// </summary>
    public MonsterAttack m_sControlAttack = new MonsterAttack();
    protected BaseSkillScript m_sBaseSkill;
    protected SkeletonAnimation m_sAnimation;
    protected SkeletonAnimation m_sEffect;
    protected GameManagerScript m_sGameManager;
    protected GameControlUi m_sControlUi;
    protected ControlBattleScript m_sManager;
    protected ControlSkillScript m_sSkillManager;
	/// <summary>
	/// Current attack target. Attack checks it for null after CollectHit and returns to MOVE when
	/// it is null.
	/// </summary>
	public GameObject m_oTarget = null;
    protected GameObject m_oControlGage = null;
    protected GameObject m_oHelperLabel = null;
    protected GameObject m_oShadow = null;
    protected GameObject m_oMonsterSkill = null;
    protected Image m_sGage;
    protected Image m_sMiddleGage;
    /// <summary>
    /// The running damage shake, kept so the next hit can cancel it before starting a new one.
    /// </summary>
    protected GoTween m_gTween = null;
    /// <summary>
    /// Set once by MonsterHide. It switches UpdateColor from flash recovery to fade-out and
    /// destruction.
    /// </summary>
    protected bool m_bHide = false;
    protected bool IsBoss = false;
    protected ControlPvpScript m_sControl;
    protected Transform m_tDebuf;
    protected Transform m_tDamagePoint;
    public bool IsTowerTarget = false;
    /// <summary>
    /// The last colour pushed to the skeleton. UpdateColor lerps from it each frame, so the tint
    /// eases toward its goal.
    /// </summary>
    protected Color m_cMonster = ConstData.MONSTERDEFAULT;

    public GameManagerScript GetGameManager() { return m_sGameManager; }
    public ControlSkillScript SkillManager() { return m_sSkillManager; }
    public Transform GetDebuff() { return m_tDebuf; }
    public Transform GetDamagePoint() { return m_tDamagePoint; }
    /// <summary>
    /// Runs before Start. The Animation and Shadow children must exist at this point, because
    /// SetObject looks them up without null checks.
    /// </summary>
    protected virtual void Awake()
    {
        SetObject();
        m_sBaseData.InitData();
        OnAwake();
    }

    public void SetBoss(bool bBoss)
    {
        IsBoss = bBoss;
    }

    /// <summary>
    /// Subclasses that override this without calling the base leave m_sBaseSkill null, and OnStart
    /// and EndGage use it directly.
    /// </summary>
    public virtual void OnAwake()
    {
        m_sBaseSkill = gameObject.AddComponent<BaseSkillScript>();
    }

    /// <summary>
    /// SetState(MOVE) starts the walk animation. SetIdenty then fixes the facing from the stored
    /// identity and forces the state to MOVE again, this time without an animation call.
    /// </summary>
    protected void Start()
    {
        m_tDebuf = ConstData.GetChildTransform(transform, "debuff");
        m_tDamagePoint = ConstData.GetChildTransform(transform, "DamagePoint");
        SetEvent();
		SetState(MONSTERSTATE.MOVE);
        SetIdenty(m_sBaseData.IdentyState);
        SetColor(ConstData.MONSTERDEFAULT);
        OnStart();
    }

    /// <summary>
    /// Disabling the component stops Unity from calling Update. Coroutines already started, such as
    /// EndGage, keep running.
    /// </summary>
    public void Pause()
    {
        enabled = false;
    }

    public void Resume()
    {
        enabled = true;
    }

    /// <summary>
    /// The gauge, skill timers and colour fade run before the CanUpdate and portal checks. They
    /// keep animating even when movement and state logic are frozen.
    /// </summary>
    public virtual void Update()
    {
        UpdateGage();
        ControlSkill.UpdateSkillProcess();
        UpdateColor();
        if (!m_sBaseData.CanUpdate)
        {
            return;
        }
		if (m_sGameManager.IsDestoryPortal) return;
        UpdateState();
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {

    }

    /// <summary>
    /// While visible, the colour eases back to the default tint over ColorTime/2. Lerp clamps t at
    /// 1, so from 2 s on it holds the default. IsAlpha leaves the current colour untouched.
    /// </summary>
    protected void UpdateColor()
    {
        m_sBaseData.ColorTime += Time.deltaTime;
        if (!m_bHide)
        {
            if (m_sBaseData.IsAlpha)
            {
                return;
            }
            SetColor(Color.Lerp(m_cMonster, ConstData.MONSTERDEFAULT, m_sBaseData.ColorTime / 2.0f));
        }
        else
        {
			SetColor(Color.Lerp(m_cMonster, Color.clear, m_sBaseData.ColorTime / 2.0f));
            
            if (2.0f <= m_sBaseData.ColorTime)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Two-layer gauge. SetGage sets the front fill at once and GageTime to 0.8, and this method
    /// slides the middle fill from PreHp to Hp as GageTime runs down. For example, with PreHp 100,
    /// Hp 60 and max 100, after 0.4 s GageTime is 0.4, t is 0.5, inter is 80 and the middle fill is
    /// 0.8.
    /// </summary>
    protected void UpdateGage()
    {
        m_sBaseData.GageTime -= Time.deltaTime;
        // Once the timer runs out it is clamped to 0 and the gauge is hidden. This repeats every
        // frame until the next SetGage re-arms it.
        if (0.0f > m_sBaseData.GageTime)
        {
            m_sBaseData.GageTime = 0.0f;
            m_oControlGage.SetActive(false);
        }

        float deltaTime = m_sBaseData.GageTime / 0.8f;

        float inter = Mathf.Lerp(m_sBaseData.PreHp, m_sBaseData.Hp, 1.0f - deltaTime);

        float middleGage = inter / m_sMonsterData.Hp;

        m_sMiddleGage.fillAmount = middleGage;
    }

    /// <summary>
    /// One state step per frame. MOVE walks and switches to ATTACK when a hit is possible. STUN and
    /// CONFUSION count WaitTime up to their limits. Any other state except SKILL runs the attack
    /// timer.
    /// </summary>
    public virtual void UpdateState()
    {
        if (m_sBaseData.IsState(MONSTERSTATE.MOVE))
        {
            Move();
            if (m_sControlAttack.CanAttack())
            {
                SetState(MONSTERSTATE.ATTACK); 
            }
        }
        else if (m_sBaseData.IsState(MONSTERSTATE.STUN))
        {
            m_sBaseData.WaitTime += Time.deltaTime;
            // The stun ends only when WaitTime exceeds StunTime, a strict comparison. WaitTime is
            // reset so the MOVE and attack timing starts fresh.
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
                // Restores the identity-based facing before walking forward again.
                m_sAnimation.skeleton.FlipX = IsFriend();
                SetState(MONSTERSTATE.MOVE);
                m_sBaseData.WaitTime = 0.0f;
            }
        }
        else if (!m_sBaseData.IsState(MONSTERSTATE.SKILL))
        {
            Attack();
        }
    }

	/// <summary>
	/// Friends walk toward +x and others toward -x in local space. For example, speed 60 over a
	/// 0.02 s frame moves 1.2 units.
	/// </summary>
	protected virtual void Move()
	{
		var pos = transform.localPosition;
		float speed = m_sBaseData.Speed;
		if (!IsFriend())
		{
			pos.x -= Time.deltaTime * speed;
		}
		else
		{
			pos.x += Time.deltaTime * speed;
		}
		transform.localPosition = pos;
	}

    /// <summary>
    /// Walks the opposite way from Move and stops once past the portal of its own side's x
    /// position. An enemy moves +x until it reaches the enemy portal, and a friend moves -x until
    /// it reaches our portal.
    /// </summary>
    protected void ConfusionMove()
    {
        var pos = transform.localPosition;
        float speed = m_sBaseData.Speed;
        if (!IsFriend())
        {
            if (pos.x < m_sManager.GetEnemyPortal().transform.position.x)
            {
                pos.x += Time.deltaTime * speed;
            }
        }
        else
        {
            if (pos.x > m_sManager.GetOurPortal().transform.position.x)
            {
                pos.x -= Time.deltaTime * speed;
            }
        }
        transform.localPosition = pos;
    }

	/// <summary>
	/// WaitTime is the cooldown. For example, with AttackSpeed 1.5 an attack fires on the first
	/// frame where more than 1.5 s have accumulated since the last reset.
	/// </summary>
	protected void Attack()
    {
        float timeDelta = Time.deltaTime;
        m_sBaseData.WaitTime += timeDelta;
        float AttackSpeed = m_sBaseData.AttackSpeed;
        if (m_sBaseData.WaitTime > AttackSpeed)
        {
            if (m_sControlAttack.CanAttack())
            {
                // The hits are collected first, then m_oTarget is checked. A hit can clear the
                // target, which sends the unit back to MOVE.
                m_sControlAttack.CollectHit(true);                
				if(null == m_oTarget)
				{   
					SetState(MONSTERSTATE.MOVE);
				}
                else
				{ 
					// Only the animation is replayed here, not SetState, so WaitTime has to be
					// reset by hand to restart the cooldown.
					m_sBaseData.WaitTime = 0.0f;
					SetAnimation(MONSTERSTATE.ATTACK); 
				}
            }
            else
            {
                SetState(MONSTERSTATE.MOVE);
            }
        }
    }
    
    public float GetRange() { return m_sBaseData.m_fRange; }
    public bool IsDead() { return m_sBaseData.Dead; }
    public bool IsFriend() { return m_sBaseData.IsIdentyState(BATTLEIDENTY.User); }
    public MonsterData GetMonsterData() { return m_sMonsterData; }
    public SkeletonAnimation ObjAnimation { get { return m_sAnimation; } }
    /// <summary>
    /// The portal this unit advances on: the enemy portal for friends, our portal for all others.
    /// </summary>
    public GameObject TargetPortal {
        get
        {
            if (!IsFriend()) return m_sManager.GetOurPortal(); 
            else return m_sManager.GetEnemyPortal();
        }
    }
    /// <summary>
    /// Virtual so that subclasses can supply another skill script. Update and SetState go through
    /// this property, while OnStart and EndGage use m_sBaseSkill directly.
    /// </summary>
    public virtual BaseSkillScript ControlSkill { get { return m_sBaseSkill; } }
	
    public void SetAnimation(string strAni)
    {
        m_sAnimation.AnimationName = strAni;
    }

	public void SetControlPvp(ControlPvpScript sControl)
    {
        m_sControl= sControl;
    }

    /// <summary>
    /// This must run before SetMonsterData, which instantiates m_sManager.GAGE, and before the
    /// first Update, which reads m_sGameManager.
    /// </summary>
    public void SetManager(ControlBattleScript sManager)
    {
        m_sManager = sManager;
        m_sGameManager = m_sManager.m_sManager;
        m_sSkillManager = sManager.ControlSkill;
        m_sControlUi = m_sGameManager.m_sControlUi;

        m_sControlAttack.SetManager(m_sManager, this);
    }

    public void SetLevel(int level)
    {
        m_sBaseData.Lv = level;
    }

	/// <summary>
	/// Passes this unit to the base skill script before asking it to spawn the entry effect. A boss
	/// also gets a persistent, rotating marker that child-effect removal skips.
	/// </summary>
	public virtual void OnStart()
    {
        m_sBaseSkill.SetManager(this);
        ControlSkill.SpawnEffect(2.0f);
        if (IsBoss)
        {
            DamageChildInfo Child = new DamageChildInfo();
            Child.strName = "State_midboss";
            Child.Order = 30;
            Child.IsNoremove = true;
            Child.IsRotate = true;
            m_sBaseSkill.DamageChildEffect(gameObject, Child);
        }
    }

    /// <summary>
    /// Flips the skeleton so that friends face +x. It sets State directly, so no animation or
    /// WaitTime reset happens here.
    /// </summary>
    public void SetIdenty(BATTLEIDENTY eIdenty)
    {
        m_sBaseData.IdentyState = eIdenty;
        m_sAnimation.skeleton.FlipX = IsFriend();
        m_sBaseData.State = MONSTERSTATE.MOVE;
    }
    
    /// <summary>
    /// DEAD plays "death" at normal speed before the Dead flag check, so the death clip still
    /// plays. Once the flag is set, every other state only resets the pose and returns.
    /// </summary>
    protected virtual void SetAnimation(MONSTERSTATE eState, float delayTime = 0)
    {
        if (eState == MONSTERSTATE.DEAD)
        {
            m_sAnimation.state.TimeScale = 1.0f;
            m_sAnimation.state.SetAnimation(0, "death", false);
        }
        m_sAnimation.skeleton.SetToSetupPose();
        if (m_sBaseData.Dead)
        {
            return;
        }
        if (eState == MONSTERSTATE.MOVE)
        {
            m_sAnimation.state.SetAnimation(0, "walk", true);
            m_sAnimation.Update(0);
        }
        else if (eState == MONSTERSTATE.ATTACK)
        {
            // The attack plays once and idle is queued to loop after it, so the unit idles between
            // cooldowns.
            m_sAnimation.state.SetAnimation(0, "attack", false);
            m_sAnimation.state.AddAnimation(0, "idle", true, 0.0f);
        }
        else if (eState == MONSTERSTATE.STUN)
        {
            m_sAnimation.state.SetAnimation(0, "idle", true);
        }
        else if (eState == MONSTERSTATE.SKILL)
        {
            // IsPlaySkill is raised here, and Update(0) applies the skill pose in the same frame.
            m_sBaseData.IsPlaySkill = true;
            m_sAnimation.state.SetAnimation(0, "skill", false);
            m_sAnimation.Update(0);
        }
        else if (eState == MONSTERSTATE.CONFUSION)
        {
            m_sAnimation.state.SetAnimation(0, "walk", true);
        }
        else if (eState == MONSTERSTATE.STATEINVLID)
        {
            m_sAnimation.state.SetAnimation(0, "idle", true);
        }
    }

    /// <summary>
    /// A broader check than IsNotChangeState: it reports any active stun, confusion, immunity or
    /// identity turn, whatever state is being requested.
    /// </summary>
    public bool IsStateNotChange()
    {
        if (m_sBaseData.IsState(MONSTERSTATE.STUN)) return true;
        if (m_sBaseData.IsState(MONSTERSTATE.CONFUSION)) return true;
        if (m_sBaseData.StateImmune) return true;
        if (m_sBaseData.IsTurnIdenty) return true;
        return false;
    }

    /// <summary>
    /// Only STUN and CONFUSION requests can be refused. Each is refused while the other is active,
    /// or while immune or turned. Re-applying the same one is allowed, and any other state, such as
    /// MOVE, always passes.
    /// </summary>
    public bool IsNotChangeState(MONSTERSTATE State)
    {
        if (State == MONSTERSTATE.CONFUSION)
        {
            if (m_sBaseData.IsState(MONSTERSTATE.STUN)) return true;
            if (m_sBaseData.StateImmune) return true;
            if (m_sBaseData.IsTurnIdenty) return true;        
        }

        if (State == MONSTERSTATE.STUN)
        {
            if (m_sBaseData.IsState(MONSTERSTATE.CONFUSION)) return true;
            if (m_sBaseData.StateImmune) return true;
            if (m_sBaseData.IsTurnIdenty) return true;
        }
        return false;
    }

    /// <summary>
    /// On success the WaitTime is reset and the animation switched. fTime is forwarded only for
    /// STUN and CONFUSION, where it becomes the duration in the skill script.
    /// </summary>
    public virtual bool SetState(MONSTERSTATE eState, float fTime = 0.0f)
    {
        if (IsNotChangeState(eState))
        {
            return false;
        }
        m_sBaseData.State = eState;
        m_sBaseData.WaitTime = 0.0f;
        SetAnimation(m_sBaseData.State);

        if (eState == MONSTERSTATE.STUN)
        {
            ControlSkill.SetStunTime(fTime);
        }
        else if (eState == MONSTERSTATE.CONFUSION)
        {
            ControlSkill.SetConfusionTime(fTime);
        }
        return true;
    }

    protected void SetObject()
    {
        // Sorting orders -1 for the body and -5 for the shadow keep the shadow drawn behind the
        // body.
        m_sAnimation = transform.FindChild("Animation").gameObject.GetComponent<SkeletonAnimation>();
        m_sAnimation.GetComponent<Renderer>().sortingOrder = -1;

        m_oShadow = transform.FindChild("Shadow").gameObject;
        m_oShadow.transform.localPosition = new Vector3(0.0f, 0.0f, 50.0f);
        m_oShadow.GetComponent<Renderer>().sortingOrder = -5;

        Transform Parent = ConstData.GetChildTransform(transform, "shadow");
        if (Parent != null)
        {
            // Assigning parent keeps the world position, so the z offset set above survives the
            // move under the "shadow" anchor.
            m_oShadow.transform.parent = Parent;
        }
    }

    /// <summary>
    /// Writes all four channels to the skeleton and remembers the colour as the start point for
    /// UpdateColor's next lerp.
    /// </summary>
    public void SetColor(Color cTemp)
    {
        m_sAnimation.skeleton.r = cTemp.r;
        m_sAnimation.skeleton.g = cTemp.g;
        m_sAnimation.skeleton.b = cTemp.b;
        m_sAnimation.skeleton.a = cTemp.a;
        m_cMonster = cTemp;
    }

    /// <summary>
    /// Hp starts at the template maximum. The gauge is built here, so IsFriend at this moment fixes
    /// the gauge colour.
    /// </summary>
    public virtual void SetMonsterData(MonsterData mData)
    {
        m_sMonsterData = mData;
        m_sBaseData.RefMonsterData = m_sMonsterData;
        m_sBaseData.Hp = mData.Hp;
		m_sBaseData.m_fRange = m_sMonsterData.AttackRange;
		SetInitGage();
        m_sControlAttack.SetMonsterData();
    }

	/// <summary>
	/// Builds the gauge under the "HP" anchor and keeps it hidden until the first SetGage. The
	/// front gauge is moved onto the middle gauge so that the trailing fill shows behind the
	/// current one.
	/// </summary>
	protected void SetInitGage()
    {
        GameObject goGage = (GameObject)Instantiate(m_sManager.GAGE);

        Transform GageParent = ConstData.GetChildTransform(transform, "HP");
        goGage.transform.parent = GageParent;
        goGage.transform.localPosition = Vector3.zero;
        goGage.transform.localScale = Vector3.one;

        m_oControlGage = goGage;

        m_oControlGage.SetActive(false);

        Image Back = m_oControlGage.transform.FindChild("Back").GetComponent<Image>();
        m_sMiddleGage = m_oControlGage.transform.FindChild("MiddleGage").GetComponent<Image>();
        m_sGage = m_oControlGage.transform.FindChild("MonsterGage").GetComponent<Image>();

        m_sGage.transform.localPosition = m_sMiddleGage.transform.localPosition;

        // A black back frame is used for the MONSTER view type and a white one for all other
        // types. The front fill is green for friends and red for enemies.
        if (m_sMonsterData.ViewType == MONSTERTYPE.MONSTER)
        {
            Back.color = Color.black;
        }
        else
        {
            Back.color = Color.white;
        }

        if (IsFriend())
        {
            m_sGage.color = Color.green;
        }
        else
        {
            m_sGage.color = Color.red;
        }

    }

	public virtual void SetEvent()
    {

    }

    /// <summary>
    /// A pooled spark always appears at DamagePoint and is despawned after 0.4 s. An element hit
    /// effect is added only when the state is not ONE, and only for the T, W or F elements.
    /// </summary>
    protected void DamageEffect(ELEMENT eAttack, ElementAttackState eState)
    {
        Transform effect = m_sManager.GetEffect(m_sManager.EFF_SOFTSTAR);
        effect.localScale = Vector3.one;
        Vector3 EffectPos = transform.FindChild("DamagePoint").transform.position;
        EffectPos.z = 0.0f;
        effect.position = EffectPos;
        m_sManager.DespawnEffect(effect, 0.4f);
        if (eState != ElementAttackState.ONE)
        {
            GameObject goHit = null;
            if (eAttack == ELEMENT.T)
            {
                goHit = (GameObject)Instantiate(m_sManager.DicMonsterEffect["Hit_wood"]);
                goHit.transform.position = EffectPos;
            }
            else if (eAttack == ELEMENT.W)
            {
                goHit = (GameObject)Instantiate(m_sManager.DicMonsterEffect["Hit_water"]);
                goHit.transform.position = EffectPos;
            }
            else if (eAttack == ELEMENT.F)
            {
                goHit = (GameObject)Instantiate(m_sManager.DicMonsterEffect["Hit_fire"]);
                goHit.transform.position = EffectPos;
            }
            if (null != goHit)
            {
                goHit.transform.position = EffectPos;
                goHit.transform.localScale = Vector3.one;
                Destroy(goHit, 2.0f);
            }
        }
    }

    /// <summary>
    /// Spawns a named state animation, for example "block", at 70x scale. It sits at the HP anchor
    /// when one exists, otherwise at the unit's own position, and is destroyed after 3 s.
    /// </summary>
    public void CommonStateLabel(string State)
    {
        GameObject goEffect = (GameObject)Instantiate(m_sManager.DicMonsterEffect["StateLabel"]);
        goEffect.GetComponent<SkeletonAnimation>().state.SetAnimation(0, State, false);

        Transform GageParent = ConstData.GetChildTransform(transform, "HP");
        goEffect.transform.parent = transform.parent;
        goEffect.transform.localScale = Vector3.one * 70.0f;

        if (GageParent != null)
        {
            goEffect.transform.parent = GageParent.parent;
            goEffect.transform.localPosition = Vector3.zero;
            goEffect.transform.position = GageParent.position;
        }
        else
        {
            goEffect.transform.parent = transform.parent;
            goEffect.transform.localPosition = transform.localPosition;
        }

        Destroy(goEffect, 3.0f);
    }

    /// <summary>
    /// Picks one label style. A critical hit gets a yellow crit label. An element state of TWO or
    /// above, by enum order, gets an element-skinned label with the x2, x3 or x4 animation.
    /// Anything else gets the pooled plain label. Damage is truncated, so 12.7 shows as 12.
    /// </summary>
    public void DamageUpView(float fDamage, ELEMENT eAttack, bool bCritical, ElementAttackState eState)
    {
        Transform GageParent = ConstData.GetChildTransform(transform, "HP");

        if(bCritical)
        {
            GameObject goCriLabel = (GameObject)Instantiate(m_sManager.DicMonsterEffect["EffCri"]);
            SkeletonAnimation anim = goCriLabel.GetComponent<SkeletonAnimation>();

            int iDamage = (int)fDamage;
            Transform Label = ConstData.GetChildTransform(goCriLabel.transform, "Label");
            ConstData.ChangeSortingOrderRecursively(Label, 50);
            Text sText = Label.GetComponent<Text>();
            sText.text = iDamage.ToString();
            sText.color = Color.yellow;

            goCriLabel.name = "effcri";

            goCriLabel.transform.parent = transform;
            goCriLabel.transform.localPosition = Vector3.zero;
            // Without an HP anchor the label is created but hidden, and it is still destroyed on
            // schedule.
            if (null != GageParent)
            {
                goCriLabel.transform.localPosition = GageParent.localPosition;
            }
            else
            {
                goCriLabel.SetActive(false);
            }
            Destroy(goCriLabel, 2.0f);
        }
        else if(eState >= ElementAttackState.TWO)
        {
            GameObject goAttrLabel = (GameObject)Instantiate(m_sManager.DicMonsterEffect["EffElement"]);

            int iDamage = (int)fDamage;
            Transform Label = ConstData.GetChildTransform(goAttrLabel.transform, "Label");
            ConstData.ChangeSortingOrderRecursively(Label, 50);
            Text sText = Label.GetComponent<Text>();
            sText.text = iDamage.ToString();

            SkeletonAnimation sSpine = goAttrLabel.GetComponent<SkeletonAnimation>();
            // Damage taken by friends is shown in red and damage taken by enemies in white, the
            // same rule HpView uses.
            if (IsFriend())
            {
                sText.color = Color.red;
            }
            else
            {
                sText.color = Color.white;
            }

            if (eAttack == ELEMENT.F)
            {
                sSpine.Skeleton.SetSkin("fire");
            }
            else if (eAttack == ELEMENT.T)
            {
                sSpine.Skeleton.SetSkin("tree");
            }
            else if (eAttack == ELEMENT.W)
            {
                sSpine.Skeleton.SetSkin("water");
            }

            if (eState == ElementAttackState.TWO)
            {
                sSpine.state.SetAnimation(0, "x2", false);
            }
            else if (eState == ElementAttackState.THREE)
            {
                sSpine.state.SetAnimation(0, "x3", false);
            }
            else if (eState == ElementAttackState.FOUR)
            {
                sSpine.state.SetAnimation(0, "x4", false);
            }

            goAttrLabel.name = "effele";

            goAttrLabel.transform.parent = transform;
            goAttrLabel.transform.localPosition = Vector3.zero;
            if (null != GageParent)
            {
                goAttrLabel.transform.localPosition = GageParent.localPosition;
            }
            else
            {
                goAttrLabel.SetActive(false);
            }
            Destroy(goAttrLabel, 2.0f);
        }
        else
        {
            // The plain label comes from the manager's pool, so it is returned with DespawnEffect
            // rather than destroyed.
            Transform tLabel = m_sManager.GetEffect(m_sManager.DAMAGELABEL);
            ConstData.ChangeSortingOrderRecursively(tLabel, 50);
            if (IsFriend())
            {
                tLabel.GetComponent<LabelDamageScript>().SetText((int)fDamage, Color.red);
            }
            else
            {
                tLabel.GetComponent<LabelDamageScript>().SetText((int)fDamage, Color.white);
            }
            if (null != GageParent)
            {
                tLabel.position = GageParent.position;
            }
            else
            {
                tLabel.gameObject.SetActive(false);
            }
            m_sManager.DespawnEffect(tLabel, 0.5f);
        }
    }

    /// <summary>
    /// Maps the hit type to an effect key. A type missing from this table throws
    /// KeyNotFoundException. The effect attaches to the target's animation transform, so it follows
    /// the shake.
    /// </summary>
    public void NormalAttackEffect(GameObject Target,AttackEffectType type)
    {
        Dictionary<AttackEffectType, string> Table = new Dictionary<AttackEffectType, string>
        {
            {AttackEffectType.Blade, "Blade"},
            {AttackEffectType.CriBlade, "CriBlade"},
            {AttackEffectType.Blunt, "Blunt"},
            {AttackEffectType.CriBlunt, "CriBlunt"},
        };
        string sTypeString = Table[type];
        GameObject Effect = (GameObject)Instantiate(m_sManager.DicMonsterEffect[sTypeString]);

        ConstData.ChangeSortingOrderRecursively(Effect.transform, 18);
        BaseMonsterScript Monster = Target.GetComponent<BaseMonsterScript>();
		Effect.transform.parent = Monster.ObjAnimation.transform;


        // Searches under the effect's new parent, the target's animation transform, and gives each
        // pivot found a random spin from 0 to 359 degrees.
        List<Transform> PivotRots = ConstData.GetChildsTransform(Effect.transform.parent, "mb_pivot_rot");
        if (PivotRots != null)
        {
            for (int i = 0; i < PivotRots.Count; i++)
            {
                int iAngle = Random.Range(0, 360);
                PivotRots[i].transform.Rotate(0.0f, 0.0f, iAngle);
            }
        }

        Transform GageParent = ConstData.GetChildTransform(Target.transform, "DamagePoint");
        Effect.transform.position = Target.transform.position;
        if (null != GageParent)
        {
            Effect.transform.localPosition = Vector3.zero;
            Effect.transform.position = GageParent.transform.position;
        }
        Effect.transform.localScale = Vector3.one;
        // Scales the effect by the target's HitMakerSize. For example, 1.5 makes the hit 50%
        // larger.
        Effect.transform.localScale *= Monster.GetMonsterData().HitMakerSize;
        StartCoroutine(DestroyNormalEffect(Effect, 2.0f));
    }

    /// <summary>
    /// After the wait, looping emitters are turned off so that live particles can finish. The
    /// object is destroyed 2 s later for Unity particle systems, 5 s later for NcParticleSystem
    /// only, or at once when neither is present.
    /// </summary>
    public IEnumerator DestroyNormalEffect(GameObject oEffect, float time)
    {
        yield return new WaitForSeconds(time);
        if (null == oEffect)
        {
            yield break;
        }
        if (time == 0.0f)
        {
            yield break;
        }

        ParticleSystem[] ps = oEffect.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].loop = false;
        }
        NcParticleSystem[] ncps = oEffect.GetComponentsInChildren<NcParticleSystem>(true);
        for (int i = 0; i < ncps.Length; i++)
        {
            ncps[i].m_fSleepTime = 0.0f;
            ncps[i].m_fEmitTime = 0.05f;
            if (ncps[i].m_bBurst)
            {
                ncps[i].m_nBurstRepeatCount = 1;
            }
        }

        if (ps.Length > 0)
        {
            Destroy(oEffect, 2.0f);
        }
        else if (ncps.Length > 0)
        {
            Destroy(oEffect, 5.0f);
        }
        else
        {
            Destroy(oEffect);
        }
    }

    /// <summary>
    /// Add selects green for healing. Otherwise the friend and enemy colours match DamageUpView,
    /// and the label hides when there is no HP anchor.
    /// </summary>
    public void HpView(float fDamage, bool Add)
    {
        Transform tLabel = m_sManager.GetEffect(m_sManager.DAMAGELABEL);
        ConstData.ChangeSortingOrderRecursively(tLabel, 50);
        if (Add)
        {
            tLabel.GetComponent<LabelDamageScript>().SetText((int)fDamage, Color.green);
        }
        else if (IsFriend())
        {

            tLabel.GetComponent<LabelDamageScript>().SetText((int)fDamage, Color.red);
        }
        else
        {
            tLabel.GetComponent<LabelDamageScript>().SetText((int)fDamage, Color.white);
        }

        Transform GageParent = ConstData.GetChildTransform(transform, "HP");
        if (null != GageParent)
        {
            tLabel.position = GageParent.position;
        }
        else
        {
            tLabel.gameObject.SetActive(false);
        }
        m_sManager.DespawnEffect(tLabel, 0.5f);
    }

    /// <summary>
    /// Only the first call counts. It resets ColorTime and the tint so that the 2-second fade in
    /// UpdateColor starts from full colour.
    /// </summary>
    public void MonsterHide()
    {
        if (!m_bHide)
        {
            m_bHide = true;
            m_sBaseData.ColorTime = 0.0f;
            SetColor(ConstData.MONSTERDEFAULT);
        }
    }

	/// <summary>
	/// Sets DEAD directly instead of through SetState, so stun or confusion guards cannot block it.
	/// SetAnimation runs before Dead is raised so that the death clip is not skipped.
	/// </summary>
	public virtual void Dead()
    {
        m_sBaseData.Hp = 0.0f;
        m_sBaseData.Pause = false;
        m_sAnimation.timeScale = 1.0f;
        m_sBaseData.State = MONSTERSTATE.DEAD;
        m_sBaseData.WaitTime = 0.0f;
        SetAnimation(m_sBaseData.State);
        m_sBaseData.Dead = true;
        StartCoroutine(EndGage());
    }

    /// <summary>
    /// Leaves the gauge and shadow visible for 1 s after death, then hides them and clears the
    /// attached child and skill effects.
    /// </summary>
    IEnumerator EndGage()
    {
        yield return new WaitForSeconds(1.0f);
        m_oControlGage.SetActive(false);
        m_oShadow.SetActive(false);
        m_sBaseSkill.DestoryChildEffect();
        if (null != m_oMonsterSkill)
        {
            m_sSkillManager.DestroyEffect(m_oMonsterSkill, 0.1f);
        }
    }

    public void SetMonsterSkill(GameObject oSkill)
    {
        m_oMonsterSkill = oSkill;
    }

    protected virtual void Shot()
    {
    }

    protected virtual void Hit()
    {
    }

    /// <summary>
    /// Cancels any running shake and re-centres the animation before starting a new one, so shakes
    /// do not stack or drift. The completion handler re-centres the animation again.
    /// </summary>
    protected void ShakeDamage()
    {
        if (null != m_gTween)
        {
            Go.removeTween(m_gTween);
        }
        m_sAnimation.transform.localPosition = Vector3.zero;
        m_gTween = Go.to(m_sAnimation.transform, m_sManager.SHAKETIME, new GoTweenConfig()
            .shake(ConstData.TempShake * 10.0f, GoShakeType.Position, 1, true)
        );
        m_gTween.setOnCompleteHandler((c) =>
        {
            m_sAnimation.transform.localPosition = Vector3.zero;
            m_gTween = null;
        });
    }

    /// <summary>
    /// A blocked hit deals nothing, and the "block" label appears only when IsNoDamage is also set.
    /// Otherwise the steps run in order: shake, label, HP change (which may kill), flash, spark,
    /// and then the hit effect.
    /// </summary>
    public virtual void Damage(AttackEffectType eAttackType, float fAttack, ELEMENT eAttack, bool bCritical = false, ElementAttackState eState = ElementAttackState.NON, bool bSkill = false)
	{
        if (m_sBaseData.IsDamageBlock)
        {
            if (m_sBaseData.IsNoDamage)
            {
                CommonStateLabel("block");
            }
            return;
        }
        ShakeDamage();

        // Skill damage uses the plain HP label, while normal hits go through DamageUpView's crit
        // and element styles.
        if (!bSkill)
        {
            DamageUpView(fAttack, eAttack, bCritical, eState);
        }
        else
        {
            HpView(fAttack, false);
        }

        SetDamage(fAttack);

        SetDamageColor();
		DamageEffect(eAttack, eState);

        if (bCritical)
        {
            // A critical hit upgrades Blunt to CriBlunt. Every other type shows CriBlade.
            if (eAttackType == AttackEffectType.Blunt)
            {
                NormalAttackEffect(gameObject, AttackEffectType.CriBlunt);
            }
            else
            {
                NormalAttackEffect(gameObject, AttackEffectType.CriBlade);
            }
        }
        else
        {
            NormalAttackEffect(gameObject, eAttackType);
        }
    }
	
    /// <summary>
    /// Subtracts the attack and updates the gauge. For example, 30 HP minus 50 is -20. During a
    /// skill attack the unit does not die immediately: it is marked ReservationDead and clamped to
    /// 0. Otherwise Dead() sets HP to 0.
    /// </summary>
    protected virtual void SetDamage(float fAttack)
    {
        float fPreHp = m_sBaseData.Hp;
        m_sBaseData.Hp -= fAttack;
        if (0.0f >= m_sBaseData.Hp)
        {
            if (m_sBaseData.OnSkillAttack)
            {
                m_sBaseData.ReservationDead = true;
                m_sBaseData.Hp = 0;
            }
            else if (m_sBaseData.OnSkillAttack)
            {
                m_sBaseData.Hp = 1.0f;
            }
            else
            {
                Dead();
            }
        }
        ViewGage(fPreHp, m_sBaseData.Hp);
    }

    /// <summary>
    /// Flashes the action colour and restarts ColorTime, and UpdateColor eases it back to the
    /// default over 2 s.
    /// </summary>
    private void SetDamageColor()
	{
        m_sBaseData.ColorTime = 0.0f;
        SetColor(ConstData.MONSTERACTION);
    }
    /// <summary>
    /// Unlike Damage, this returns early for a dead unit and skips block checks, labels and hit
    /// effects.
    /// </summary>
    public virtual void NoEffectDamage(float fAttack, bool hpView = true)
    {
        if (m_sBaseData.Dead)
        {
            return;
        }
        ShakeDamage();

        if (hpView)
        {
            HpView(fAttack, false);
        }

        SetDamage(fAttack);
        SetDamageColor();
    }

    /// <summary>
    /// The setter writes HP directly, with no gauge refresh, clamp or death check.
    /// </summary>
    public float Hp
    {
        get { return m_sBaseData.Hp; }
        set { m_sBaseData.Hp = value; }
    }

    public int Lv
    {
        get { return m_sBaseData.Lv; }
    }

    /// <summary>
    /// Sets an absolute HP with no clamp to the maximum. The green label shows the new HP value
    /// itself, not the change. It is ignored once death is reserved.
    /// </summary>
    public void SetHp(float fHp)
    {
        if (!m_sBaseData.ReservationDead)
        {
            float fPreHp = m_sBaseData.Hp;
            m_sBaseData.Hp = fHp;
            if (0.0f >= m_sBaseData.Hp)
            {
                Dead();
            }
            ViewGage(fPreHp, m_sBaseData.Hp);
            HpView(fHp, true);
        }
    }
    /// <summary>
    /// Stores the starting HP for the trailing middle gauge, then refreshes the front gauge.
    /// </summary>
    protected void ViewGage(float fPreHp, float fAfterHp)
    {
        m_sBaseData.PreHp = fPreHp;
        SetGage();
    }

    /// <summary>
    /// Heals up to the template maximum. For example, 90 + 30 with max 100 gives 100, while the
    /// label still shows 30.
    /// </summary>
    public void AddHp(float fHp)
    {
        if (!m_sBaseData.ReservationDead)
        {
            float fPreHp = m_sBaseData.Hp;
            m_sBaseData.Hp = m_sBaseData.Hp + fHp;
            if (m_sBaseData.Hp > m_sMonsterData.Hp)
            {
                m_sBaseData.Hp = m_sMonsterData.Hp;
            }
            ViewGage(fPreHp, m_sBaseData.Hp);
            HpView(fHp, true);
        }
    }

    /// <summary>
    /// Clamps at 0 and kills at 0 or below. It is ignored once death is reserved, so a
    /// skill-reserved death cannot be triggered twice here.
    /// </summary>
    public void MinusHp(float fHp)
    {
        if (!m_sBaseData.ReservationDead)
        {
            float fPreHp = m_sBaseData.Hp;
            m_sBaseData.Hp = m_sBaseData.Hp - fHp;
            if (0.0f >= m_sBaseData.Hp)
            {
                m_sBaseData.Hp = 0.0f;
                Dead();
            }
            ViewGage(fPreHp, m_sBaseData.Hp);
            HpView(fHp, false);
        }
    }

    /// <summary>
    /// The front fill jumps straight to the current ratio, for example 45 / 150 = 0.3, and restarts
    /// the 0.8 s window that UpdateGage uses to move the middle fill.
    /// </summary>
    protected void SetGage()
    {
        m_oControlGage.SetActive(true);
        float fAmount = m_sBaseData.Hp / m_sMonsterData.Hp;
        m_sGage.fillAmount = fAmount;
        m_sBaseData.GageTime = 0.8f;
    }
}

/// <summary>
/// Holds one skill effect's values: its type, timing, strength, damage-over-time settings, flags
/// and sender.
/// </summary>
public class SkillEffectData
{

    public DamageSkillEffect eType;
    public float EndTime = 0;
    public float fValue = 0;
    public float Attack = 0;
    public bool IsNoRemove = false;
    public bool IsNoEffect = false;
    public bool IsNoEffectAbility = false;
    public bool IsPassive = false;

    public float fProgressTime = 0;
    public float DotValue = 0;
    public float Hp = 0;
    public bool IsOnce = false;
    public bool IsDot = false;

    public bool IsReplectApproach = false;
    public float DotProgressTime = 0;
    public int iIconIdx = 0;

    /// <summary>
    /// Backing value for DotTime, kept at 1 or above.
    /// </summary>
    private float m_fDotTime = 1.0f;

    /// <summary>
    /// Both the getter and the setter clamp the value to at least 1 second. For example, setting
    /// 0.5 reads back as 1.0.
    /// </summary>
    public float DotTime
    {
        get
        {
            if (1.0f > m_fDotTime)
            {
                m_fDotTime = 1.0f;
            }
            return m_fDotTime;
        }
        set
        {
            m_fDotTime = value;
            if (1.0f > m_fDotTime)
            {
                m_fDotTime = 1.0f;
            }
        }
    }


    public GameObject oSender;
}
