/*
 * Gives a normal monster on-hit skills that trigger by chance. SetContainSkill builds one record
 * per skill from DataManager and maps each MonsterSkill to its handler. PlayNormalSkill is called
 * with each basic hit's damage and target. It rolls the skills in list order and runs the first
 * one whose roll succeeds. Handlers read m_oHitMonster and m_fDamage, which that call sets. A
 * handler that returns true shows its effect on the hit target or on this monster.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class NormalSkillScript : BaseSkillScript {

  public delegate bool CallSkill(NormalSkillPerData sData);

  Dictionary<MonsterSkill, CallSkill> DicSkillState = new Dictionary<MonsterSkill, CallSkill>();

  // 보유하고 있는 스킬 정보
  List<NormalSkillPerData> ListContailSkill = new List<NormalSkillPerData>();

  // 몬스터 스킬
  public void SetContainSkill(List<NormalSkillInfo> arrSkill)
  {
    // Monsters with a grade count of 1 or less get no skills and an empty handler table.
    if (1 >= m_sMonsterData.GetGradeCount())      return;

    for (int j=0; j<arrSkill.Count; ++j)
    {
      NormalSkillInfo sInfo = arrSkill[j];
      MonsterSkillData  sData = Singleton<DataManager>.Instance.DicMonsterSkill[sInfo.Skill];

      NormalSkillPerData  sPer = new NormalSkillPerData();
      sPer.eType = sInfo.Skill;
      sPer.iPer = sData.Percent;
      sPer.fValue = sData.GetGradeValue(sInfo.Grade);
      sPer.fTime = sData.Time;
      sPer.SkillPosition = sData.EffectPos;
      sPer.IsEffect = sData.IsEffect;
      sPer.Effect = sData.Effect;

      sPer.fProgressTime = 0;

      ListContailSkill.Add(sPer);
    }

    // Assigning through the indexer overwrites existing entries, so calling this again does not
    // throw.
    DicSkillState[MonsterSkill.DRAIN]         = Drain;
    DicSkillState[MonsterSkill.UNEXPECTED]    = Unexpected;
    DicSkillState[MonsterSkill.MANASOUL]      = ManaSoul;
    DicSkillState[MonsterSkill.DOOM]          = Doom;
    DicSkillState[MonsterSkill.BERSERK]       = Berserk;
    DicSkillState[MonsterSkill.ROAR]          = Roar;    
    DicSkillState[MonsterSkill.HEAL]          = Heal;
    DicSkillState[MonsterSkill.QUICK]         = Quick;
    DicSkillState[MonsterSkill.IRONSKIN]      = IronSkin;
    DicSkillState[MonsterSkill.RAGE]          = Rage;
    DicSkillState[MonsterSkill.DIAMONDSKIN]   = DiamondSkin;
    DicSkillState[MonsterSkill.SPLASH]        = Splash;
    DicSkillState[MonsterSkill.SPINACH]       = Spinach;
    DicSkillState[MonsterSkill.FROST]         = Frost;
  }

  GameObject   m_oHitMonster = null;
  float m_fDamage = 0f;

  public override void PlayNormalSkill(float fDamage, GameObject oTarget)
  {
    m_oHitMonster = oTarget;
    m_fDamage = fDamage;

    for (int j=0; j< ListContailSkill.Count; ++j)
    {
      NormalSkillPerData sData = ListContailSkill[j];
      // The chance is scaled by MonsterSkillRate and truncated: a Percent of 30 with a rate of 1.5
      // gives 45, and with 0.5 gives 15.
      int iPer = (int)(sData.iPer * m_sBaseData.MonsterSkillRate);
      if (m_sBattleManager.IsProb(iPer) )
      {
        if (DicSkillState[sData.eType](sData))
        {
          if( sData.IsEffect )
            MonsterSkillEffect(sData.Effect,sData.SkillPosition);
        }
        // The loop stops after the first successful roll whatever the handler returns. At most one
        // skill fires per hit, and earlier entries get the first chance.
        break;
      }
    }
  }

  void MonsterSkillEffect(string effectName,string SkillPosition)
  {
    DamageChildInfo sChild = new DamageChildInfo();
    sChild.strName = effectName;
    sChild.EndTime = 2f;
    sChild.Pos = EffectPosition.Middle;
    // "Enemy" puts the effect on the hit target; any other value puts it on this monster.
    if (SkillPosition.Equals("Enemy"))
    {
      this.DamageChildEffect(m_oHitMonster, sChild);
    }
    else
    {
      this.DamageChildEffect(gameObject, sChild);
    }
  }

  bool Drain(NormalSkillPerData sData)
  {
    // Heals a fraction of this hit's damage: 200 damage with an fValue of 0.1 heals 20.
    m_sControlMonster.AddHp(m_fDamage * sData.fValue);
    return true;
  }

  bool Unexpected(NormalSkillPerData sData)
  {
    if( null== m_oHitMonster )    return false;

    BaseMonsterScript sTarget = m_oHitMonster.GetComponent<BaseMonsterScript>();
    sTarget.SetState( MONSTERSTATE.STUN, sData.fValue);

    return true;
  }

  bool ManaSoul(NormalSkillPerData sData)
  {
    if( m_sControlMonster.IsFriend() )
    {
      m_sControlUi.AddMp(sData.fValue);
      return true;
    }
    return false;
  }

  bool Doom(NormalSkillPerData sData)
  {
    // Raises the stored m_fDamage to fValue when it is at or below that value; otherwise the skill
    // fails.
    if (m_fDamage <= sData.fValue)
    {
      m_fDamage = sData.fValue;
      return true;
    }
    return false;
  }

  bool Berserk(NormalSkillPerData sData)
  {
    SkillEffectData sAdd = new SkillEffectData();
    sAdd.eType = DamageSkillEffect.CriDamage;
    sAdd.EndTime = sData.fTime;
    sAdd.oSender = this.gameObject;
    sAdd.fValue = sData.fValue;

    AddSkillEffect(sAdd);

    return true;
  }

  bool Roar(NormalSkillPerData sData)
  {
    SkillEffectData sAdd = new SkillEffectData();
    sAdd.eType = DamageSkillEffect.Atk;
    sAdd.EndTime = sData.fTime;
    sAdd.oSender = this.gameObject;
    sAdd.fValue = sData.fValue;

    AddSkillEffect(sAdd);
    return true;
  }

  bool Heal(NormalSkillPerData sData)
  {
    // Restores fValue times max Hp only when below max, yet returns true either way, so its effect
    // still shows.
    if (m_sMonsterData.Hp > m_sBaseData.Hp)
    {
      m_sControlMonster.AddHp(m_sMonsterData.Hp * sData.fValue);
    }

    return true;
  }

  bool Quick(NormalSkillPerData sData)
  {
    SkillEffectData sAdd = new SkillEffectData();
    sAdd.eType = DamageSkillEffect.AtkSpd;
    sAdd.EndTime = sData.fTime;
    sAdd.oSender = this.gameObject;
    sAdd.fValue = sData.fValue;

    AddSkillEffect(sAdd);
    return true;
  }

  bool IronSkin(NormalSkillPerData sData)
  {
    SkillEffectData sAdd = new SkillEffectData();
    sAdd.eType = DamageSkillEffect.Def;
    sAdd.EndTime = sData.fTime;
    sAdd.oSender = this.gameObject;
    sAdd.fValue = sData.fValue;

    AddSkillEffect(sAdd);
    return true;
  }

  bool Rage(NormalSkillPerData sData)
  {
    SkillEffectData sAdd = new SkillEffectData();
    sAdd.eType = DamageSkillEffect.Cri;
    sAdd.EndTime = sData.fTime;
    sAdd.oSender = this.gameObject;
    sAdd.fValue = sData.fValue;

    AddSkillEffect(sAdd);
    return true;
  }

  bool DiamondSkin(NormalSkillPerData sData)
  {
    SkillEffectData sAdd = new SkillEffectData();
    sAdd.eType = DamageSkillEffect.AvoidDamage;
    // fValue serves as the duration here, and no value is set.
    sAdd.EndTime = sData.fValue;
    sAdd.oSender = this.gameObject;

    AddSkillEffect(sAdd);
    return true;
  }

  bool Splash(NormalSkillPerData sData)
  {
    HeroSkillActive sHero = new HeroSkillActive();
    // Hits up to fValue targets, truncated to an int, within 300 of this monster, at the monster's
    // full base Attack.
    sHero.Range = 300f;
    sHero.Count = (int)sData.fValue;
    sHero.Value = 1.0f;

    List<GameObject> ListTarget = m_sControlSkill.TargetSet(this.gameObject, sHero, m_sBaseData.IdentyState, this.transform.position);
    m_sControlSkill.ActiveAtk(m_sMonsterData.Attack, m_sMonsterData, ListTarget, sHero);
    return true;
  }

  bool Spinach(NormalSkillPerData sData)
  {

    m_sControlSkill.KnockBack(m_oHitMonster, sData.fValue, 1f, m_sControlMonster.IsFriend());

    return true;
  }

  bool Frost(NormalSkillPerData sData)
  {
    // Gives the hit target attack-speed and move-speed effects with the same value and duration,
    // plus a freeze visual lasting fTime.
    BaseSkillScript sMonster = m_oHitMonster.GetComponent<BaseSkillScript>();

    SkillEffectData sAdd = new SkillEffectData();
    sAdd.eType = DamageSkillEffect.AtkSpd;
    sAdd.EndTime = sData.fTime;
    sAdd.oSender = this.gameObject;
    sAdd.fValue = sData.fValue;

    sMonster.AddSkillEffect(sAdd);
    
    SkillEffectData sMove = new SkillEffectData();
    sMove.eType = DamageSkillEffect.Spd;
    sMove.EndTime = sData.fTime;
    sMove.oSender = this.gameObject;
    sMove.fValue = sData.fValue;

    sMonster.AddSkillEffect(sMove);


    DamageChildInfo sChild = new DamageChildInfo();
    sChild.strName = "State_freez";
    sChild.EndTime = sData.fTime;

    sMonster.DamageChildEffect(m_oHitMonster, sChild);

    return true;
  }

}
