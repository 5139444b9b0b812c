/*
 * Builds HeroSkillData entries from a JSON array and stores them in the shared
 * DataManager.DicSkill dictionary, keyed by the HeroSkill enum parsed from each record's name. A
 * record may carry flags, an Actives array that becomes HeroSkillActive objects, a Camera object
 * with shake settings, and an Effect object. That Effect object holds Common settings, damage
 * child effects, one active child effect and a list of EffectData. The dictionary is cleared
 * first, so each Parse replaces the previous set, and records that parse to the same type
 * overwrite earlier ones. A key left out keeps the value its newly created object starts with.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

//json파일 파싱
public class ParsingHeroSkill : ParsingBase
{
    //json 파일 파싱하기
    public ParsingHeroSkill()
    {
    }

    /// <summary>
    /// Expects a top-level JSON array of objects. Any other root makes the as-cast yield null, and
    /// the Count access in the loop then throws.
    /// </summary>
    public override void Parse(string strContent)
    {
        Dictionary<HeroSkill, HeroSkillData> DicSkill = Singleton<DataManager>.Instance.DicSkill;
        // The same dictionary instance is emptied and refilled, so anything holding the reference
        // sees the new set.
        DicSkill.Clear();
        
        List<object> Rootlist = MiniJSON.Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < Rootlist.Count; ++i)
        {
            Dictionary<string, object> rootDic = Rootlist[i] as Dictionary<string, object>;
            HeroSkillData SkillData = new HeroSkillData();
            if (rootDic.ContainsKey("name"))
            {
                SkillData.Name = JsonUtil.GetStringValue(rootDic, "name");
                // The name string is also the enum member name. eType is set here and copied into
                // every active below, so name must be handled before Actives.
                SkillData.eType = ConstData.ParseEnum<HeroSkill>(SkillData.Name);
            }
            //영웅 스킬을 사용하는데 필요한 MP
            if (rootDic.ContainsKey("MP"))
            {
                SkillData.Mp = JsonUtil.GetIntValue(rootDic, "MP");
            }
            if (rootDic.ContainsKey("Shot"))//h스킬발동시에 스킬을 순간적으로 사용하느냐
            {
                SkillData.IsShot = JsonUtil.GetBoolValue(rootDic, "Shot");
            }
            //StartSkill
            if (rootDic.ContainsKey("StartSkill"))
            {
                SkillData.IsStartActive = JsonUtil.GetBoolValue(rootDic, "StartSkill");
            }
            if (rootDic.ContainsKey("StartUntouchble"))
            {
                SkillData.IsStartUntouchble = JsonUtil.GetBoolValue(rootDic, "StartUntouchble");
            }
            if (rootDic.ContainsKey("Only"))//조건이 맞지 않으면 사용 불가
            {
                SkillData.IsOnly = JsonUtil.GetBoolValue(rootDic, "Only");
            }
            if (rootDic.ContainsKey("Once"))//사용후에 소멸하느냐
            {
                SkillData.IsOnce = JsonUtil.GetBoolValue(rootDic, "Once");
            }
            if (rootDic.ContainsKey("Actives"))
            {
                List<object> ActiveList = JsonUtil.GetListValue(rootDic, "Actives");
                // Cleared so the list ends with exactly one HeroSkillActive per element of
                // Actives, in array order.
                SkillData.ActiveSkills.Clear();
                for (int j = 0; j < ActiveList.Count; ++j)
                {
                    HeroSkillActive ActiveData = new HeroSkillActive();
                    // Each active carries its owning skill's type, taken from the name parsed
                    // above. A record without name passes on whatever eType the new HeroSkillData
                    // started with.
                    ActiveData.eType = SkillData.eType;
                    // Each Actives element must be a JSON object; otherwise the as-cast yields
                    // null and the first ContainsKey throws.
                    Dictionary<string, object> ActiveDic = ActiveList[j] as Dictionary<string, object>;
                    if (ActiveDic.ContainsKey("Type"))
                    {
                        ActiveData.eEffectType = ConstData.ParseEnum<HeroSkillEffectType>(JsonUtil.GetStringValue(ActiveDic, "Type"));
                    }
                    if (ActiveDic.ContainsKey("DamageType"))
                    {
                        ActiveData.eAttackType = ConstData.ParseEnum<SkillAttackType>(JsonUtil.GetStringValue(ActiveDic, "DamageType"));
                    }

                    if (ActiveDic.ContainsKey("Value"))//기본 값
                    {
                        ActiveData.Value = JsonUtil.GetFloatValue(ActiveDic, "Value");
                    }
                    
                    if (ActiveDic.ContainsKey("EndTime"))
                    {
                        ActiveData.EndTime = JsonUtil.GetFloatValue(ActiveDic, "EndTime");
                    }
                    if (ActiveDic.ContainsKey("Count"))
                    {
                        ActiveData.Count = JsonUtil.GetIntValue(ActiveDic, "Count");
                    }

                    if (ActiveDic.ContainsKey("Target"))//발동되는 범위 내에서의 타겟층
                    {
                        ActiveData.eTarget = ConstData.ParseEnum<TargetType>(JsonUtil.GetStringValue(ActiveDic, "Target"));
                    }
                    if (ActiveDic.ContainsKey("Range"))//발동 거리
                    {
                        ActiveData.Range = JsonUtil.GetFloatValue(ActiveDic, "Range");
                    }
                    if (ActiveDic.ContainsKey("IsAllRange"))//무한 거리
                    {
                        ActiveData.IsAllRange = JsonUtil.GetBoolValue(ActiveDic, "IsAllRange");
                    }
                    if (ActiveDic.ContainsKey("AddTarget"))
                    {
                        ActiveData.IsAddTarget = JsonUtil.GetBoolValue(ActiveDic, "AddTarget");
                    }

                    if (ActiveDic.ContainsKey("DotTime"))//dot 타임
                    {
                        ActiveData.DotTime = JsonUtil.GetFloatValue(ActiveDic, "DotTime");
                    }
                    if (ActiveDic.ContainsKey("Delay"))//딜레이 타임
                    {
                        ActiveData.Delay = JsonUtil.GetFloatValue(ActiveDic, "Delay");
                    }
                    if (ActiveDic.ContainsKey("ExceptionType"))//제외할 타입
                    {
                        ActiveData.AllExceptionType.Clear();
                        List<object> ExceptionList = JsonUtil.GetListValue(ActiveDic, "ExceptionType");
                        for (int k = 0; k < ExceptionList.Count; ++k)
                        {
                            // Exception names are kept as raw strings in list order, with no enum
                            // parsing. A non-string element throws InvalidCastException at this
                            // cast.
                            string dname = (string)ExceptionList[k];
                            ActiveData.AllExceptionType.Add(dname);
                        }
                    }
                    //TargetElement
                    if (ActiveDic.ContainsKey("TargetElement"))//발동되는 범위 내의 타겟 원소
                    {
                        // IsContainElement becomes true whenever the key exists, even if its text
                        // is empty and no element is added.
                        ActiveData.IsContainElement = true;
                        string target = JsonUtil.GetStringValue(ActiveDic, "TargetElement");
                        //버프가 되는지 확인
                        ActiveData.ContainTargetElement.Clear();
                        if (string.IsNullOrEmpty(target) != true)
                        {
                            // Same token rules as in ParsingHeroPassive. For example,
                            // "F/same/self" adds ELEMENT.F, sets IsSameElement and skips self.
                            string[] splitElement = target.Split('/');
                            for (int m = 0; m < splitElement.Length; ++m)
                            {
                                if ("all" == splitElement[m])
                                {
                                    // Adds every underlying ELEMENT value from F through LIGHT
                                    // inclusive.
                                    for (ELEMENT tmp = ELEMENT.F; tmp <= ELEMENT.LIGHT; ++tmp)
                                    {
                                        ActiveData.ContainTargetElement.Add(tmp);
                                    }
                                }
                                else if ("same" == splitElement[m])
                                {
                                    ActiveData.IsSameElement = true;
                                }
                                else if ("self" == splitElement[m])
                                {
                                    continue;
                                }
                                else
                                {
                                    // Tokens are upper-cased first, so "f" and "F" both parse to
                                    // the same member.
                                    ActiveData.ContainTargetElement.Add(ConstData.ParseEnum<ELEMENT>(splitElement[m].ToUpper()));
                                }
                            }
                        }
                    }
                    if (ActiveDic.ContainsKey("ChildEffect"))
                    {
                        ActiveData.IsChildEffect = JsonUtil.GetBoolValue(ActiveDic, "ChildEffect");
                    }

                    if (ActiveDic.ContainsKey("NoEffectAbility"))
                    {
                        ActiveData.IsNoEffectAbility = JsonUtil.GetBoolValue(ActiveDic, "NoEffectAbility");
                    }
                    //IsNonSkillCheck
                    if (ActiveDic.ContainsKey("IsNonSkillCheck"))
                    {
                        ActiveData.IsNonSkillCheck = JsonUtil.GetBoolValue(ActiveDic, "IsNonSkillCheck");
                    }
                    SkillData.ActiveSkills.Add(ActiveData);
                }
            }
            //스킬 카메라 무빙
            if (rootDic.ContainsKey("Camera"))
            {
                // The presence of Camera sets IsCamera even if none of its sub-keys are given.
                // CameraInfo then keeps the values it already holds.
                SkillData.IsCamera = true;
                // Camera must be a JSON object; any other value makes the as-cast null, and the
                // ContainsKey calls below then throw.
                Dictionary<string, object> CameraDic = rootDic["Camera"] as Dictionary<string, object>;
                if (CameraDic.ContainsKey("Dir"))//방향이 우, 좌인지, up, down 인지
                {
                    SkillData.CameraInfo.strDir = JsonUtil.GetStringValue(CameraDic, "Dir");
                }
                if (CameraDic.ContainsKey("Time"))//흔들리는 시간
                {
                    SkillData.CameraInfo.Time = JsonUtil.GetFloatValue(CameraDic, "Time");
                }
                if (CameraDic.ContainsKey("DelayTime"))
                {
                    SkillData.CameraInfo.DelayTime = JsonUtil.GetFloatValue(CameraDic, "DelayTime");
                }
                if (CameraDic.ContainsKey("Strength"))//흔들리는 강도
                {
                    SkillData.CameraInfo.Strength = JsonUtil.GetFloatValue(CameraDic, "Strength");
                }
            }
            //Skill Effect
            if (rootDic.ContainsKey("Effect"))
            {
                // The Effect object is read for up to four optional sections: Common,
                // DamageChildEffect, ActiveChildEffect and a nested Effect list.
                Dictionary<string, object> EffectDic = rootDic["Effect"] as Dictionary<string, object>;
                if (EffectDic.ContainsKey("Common"))
                {
                    Dictionary<string, object> CommonDic = EffectDic["Common"] as Dictionary<string, object>;
                    if (CommonDic.ContainsKey("EffectLabel"))
                    {
                        // IsLabelEffect records that a label was supplied, apart from the label
                        // text itself.
                        SkillData.IsLabelEffect = true;
                        SkillData.strLabelEffect = JsonUtil.GetStringValue(CommonDic, "EffectLabel");
                    }
                    if (CommonDic.ContainsKey("SkillDelayTime"))
                    {
                        SkillData.SkillDelayTime = JsonUtil.GetFloatValue(CommonDic, "SkillDelayTime");
                    }

                    if (CommonDic.ContainsKey("ElementSplit"))//원소별 다른 스킬 이펙트
                    {
                        // Presence alone turns OnElementSplit on; the key's value is not read.
                        SkillData.OnElementSplit = true;
                    }

                    if (CommonDic.ContainsKey("RangeNormalAttackName"))//원거리 공격 여부
                    {
                        SkillData.RangeNormalAttackName = JsonUtil.GetStringValue(CommonDic, "RangeNormalAttackName");
                    }
                    if (CommonDic.ContainsKey("Channeling"))
                    {
                        SkillData.Channeling = JsonUtil.GetStringValue(CommonDic, "Channeling");
                    }
                    if (CommonDic.ContainsKey("ChannelingAction"))
                    {
                        SkillData.ChannelingAction = JsonUtil.GetStringValue(CommonDic, "ChannelingAction");
                    }

                    if (CommonDic.ContainsKey("ChannelingTime"))
                    {
                        SkillData.ChannelingTime = JsonUtil.GetFloatValue(CommonDic, "ChannelingTime");
                    }
                    if (CommonDic.ContainsKey("EffectEmitTime"))
                    {
                        SkillData.EffectEmitTime = JsonUtil.GetFloatValue(CommonDic, "EffectEmitTime");
                    }
                }
               
                if (EffectDic.ContainsKey("DamageChildEffect"))
                {
                    // IsDamageChild is set on presence even if the array is empty.
                    SkillData.IsDamageChild = true;
                    List<object> ChildList = JsonUtil.GetListValue(EffectDic, "DamageChildEffect");
                    SkillData.ListDamageChild.Clear();
                    for (int k = 0; k < ChildList.Count; ++k)
                    {
                        Dictionary<string, object> Childictionary = ChildList[k] as Dictionary<string, object>;
                        // One DamageChildInfo per array element, added in array order. Order is a
                        // separate value read from the data, not the list index.
                        DamageChildInfo Childinfo = new DamageChildInfo();
                        if (Childictionary.ContainsKey("Name"))
                        {
                            Childinfo.strName = JsonUtil.GetStringValue(Childictionary, "Name");
                        }

                        //EndTime
                        if (Childictionary.ContainsKey("EndTime"))
                        {
                            Childinfo.EndTime = JsonUtil.GetFloatValue(Childictionary, "EndTime");
                        }
                        if (Childictionary.ContainsKey("Rotate"))
                        {
                            Childinfo.IsRotate = JsonUtil.GetBoolValue(Childictionary, "Rotate");
                        }
                        if (Childictionary.ContainsKey("Order"))
                        {
                            Childinfo.Order = JsonUtil.GetIntValue(Childictionary, "Order");
                        }
                        if (Childictionary.ContainsKey("DelayTime"))
                        {
                            Childinfo.DelayTime = JsonUtil.GetFloatValue(Childictionary, "DelayTime");
                        }
                        if (Childictionary.ContainsKey("Dir"))
                        {
                            Childinfo.IsDir = JsonUtil.GetBoolValue(Childictionary, "Dir");
                        }
                        if (Childictionary.ContainsKey("Position"))
                        {
                            // Position is parsed by name into an EffectPosition member.
                            Childinfo.Pos = ConstData.ParseEnum<EffectPosition>(JsonUtil.GetStringValue(Childictionary, "Position"));
                        }
                        

                        
                        SkillData.ListDamageChild.Add(Childinfo);
                    }
                }
                if (EffectDic.ContainsKey("ActiveChildEffect"))
                {
                    SkillData.IsActiveChild = true;
                    // A fresh ActiveChildInfo is created, so the fields below start from its own
                    // values. Only a single object is read here, not a list.
                    SkillData.ActiveChildInfo = new ActiveChildInfo();
                    Dictionary<string, object> SubActiveDic = EffectDic["ActiveChildEffect"] as Dictionary<string, object>;
                    if (SubActiveDic.ContainsKey("Name"))
                    {
                        SkillData.ActiveChildInfo.strName = JsonUtil.GetStringValue(SubActiveDic, "Name");
                    }

                    //EndTime
                    if (SubActiveDic.ContainsKey("EndTime"))
                    {
                        SkillData.ActiveChildInfo.EndTime = JsonUtil.GetFloatValue(SubActiveDic, "EndTime");
                    }
                    if (SubActiveDic.ContainsKey("Rotate"))
                    {
                        SkillData.ActiveChildInfo.IsRotate = JsonUtil.GetBoolValue(SubActiveDic, "Rotate");
                    }
                    if (SubActiveDic.ContainsKey("Order"))
                    {
                        SkillData.ActiveChildInfo.Order = JsonUtil.GetIntValue(SubActiveDic, "Order");
                    }
                    if (SubActiveDic.ContainsKey("AddBone"))//본에 붙여라
                    {
                        SkillData.ActiveChildInfo.IsAddBone = JsonUtil.GetBoolValue(SubActiveDic, "AddBone");
                    }
                    if (SubActiveDic.ContainsKey("AddName"))//Bone이름
                    {
                        SkillData.ActiveChildInfo.strAddName = JsonUtil.GetStringValue(SubActiveDic, "AddName");
                    }
                }

                
                // This nested Effect key inside the Effect object holds the list of EffectData. It
                // is separate from the outer Effect key checked above.
                if (EffectDic.ContainsKey("Effect"))
                {
                    List<object> EffectList = JsonUtil.GetListValue(EffectDic, "Effect");
                    SkillData.ListSkillEffect.Clear();
                    for (int j = 0; j < EffectList.Count; ++j)
                    {
                        // One EffectData per element, appended to ListSkillEffect in array order.
                        EffectData Info = new EffectData();
                        Dictionary<string, object> dic = EffectList[j] as Dictionary<string, object>;
                        if (dic.ContainsKey("Name"))
                        {
                            Info.Name = JsonUtil.GetStringValue(dic, "Name");
                        }
                        if (dic.ContainsKey("Position"))
                        {
                            // Position here parses to SkillTarget, not to the EffectPosition used
                            // for damage children.
                            Info.eType = ConstData.ParseEnum<SkillTarget>(JsonUtil.GetStringValue(dic, "Position"));
                        }
                        if (dic.ContainsKey("LifeTime"))
                        {
                            // OnLifeTime, and OnDelayTime further down, record that the value was
                            // supplied, so an explicit zero can be told apart from an absent key.
                            Info.OnLifeTime = true;
                            Info.LifeTime = JsonUtil.GetFloatValue(dic, "LifeTime");
                        }
                        if (dic.ContainsKey("NoCamera"))
                        {
                            // NoCamera and Projectile are presence flags; their values are not
                            // read.
                            Info.IsNoCamera = true;
                        }
                        if (dic.ContainsKey("IsChild"))
                        {
                            Info.IsChild = JsonUtil.GetBoolValue(dic, "IsChild");
                        }
                        if (dic.ContainsKey("SpineFadeOut"))
                        {
                            Info.IsSpineFadeOut = JsonUtil.GetBoolValue(dic, "SpineFadeOut");
                        }
                        //RandomMinX
                        if (dic.ContainsKey("RandomMinX"))
                        {
                            Info.RandomMinX = JsonUtil.GetFloatValue(dic, "RandomMinX");
                        }
                        //RandomMaxX
                        if (dic.ContainsKey("RandomMaxX"))
                        {
                            Info.RandomMaxX = JsonUtil.GetFloatValue(dic, "RandomMaxX");
                        }
                        //RandomOffset
                        if (dic.ContainsKey("RandomOffset"))
                        {
                            // RandomOffset is kept as a string, while the RandomMin and RandomMax
                            // bounds are floats.
                            Info.RandomOffset = JsonUtil.GetStringValue(dic, "RandomOffset");
                        }
                        //RandomMinY
                        if (dic.ContainsKey("RandomMinY"))
                        {
                            Info.RandomMinY = JsonUtil.GetFloatValue(dic, "RandomMinY");
                        }
                        //RandomMaxY
                        if (dic.ContainsKey("RandomMaxY"))
                        {
                            Info.RandomMaxY = JsonUtil.GetFloatValue(dic, "RandomMaxY");
                        }
                        //DelayTime
                        if (dic.ContainsKey("DelayTime"))
                        {
                            Info.OnDelayTime = true;
                            Info.DelayTime = JsonUtil.GetFloatValue(dic, "DelayTime");
                        }
                        //Move
                        if (dic.ContainsKey("Move"))
                        {
                            Info.Move = JsonUtil.GetStringValue(dic, "Move");
                        }
                        //MoveStack
                        if (dic.ContainsKey("MoveStack"))
                        {
                            Info.MoveStack = JsonUtil.GetFloatValue(dic, "MoveStack");
                        }

                        //MoveTime
                        if (dic.ContainsKey("MoveTime"))
                        {
                            Info.MoveTime = JsonUtil.GetFloatValue(dic, "MoveTime");
                        }
                        //Order
                        if (dic.ContainsKey("Order"))
                        {
                            Info.Order = JsonUtil.GetIntValue(dic, "Order");
                        }
                        //Projectile
                        if (dic.ContainsKey("Projectile"))//투사체이다.
                        {
                            Info.IsProjectTile = true;
                        }
                        //OffsetX
                        if (dic.ContainsKey("OffsetX"))//투사체일때 사용
                        {
                            Info.OffsetX = JsonUtil.GetFloatValue(dic, "OffsetX");
                        }
                        //OffsetY
                        if (dic.ContainsKey("OffsetY"))//투사체일때 사용
                        {
                            Info.OffsetY = JsonUtil.GetFloatValue(dic, "OffsetY");
                        }
                        //AddBone
                        if (dic.ContainsKey("AddBone"))
                        {
                            Info.AddBone = JsonUtil.GetStringValue(dic, "AddBone");
                        }
                        if (dic.ContainsKey("HeroPos"))
                        {
                            Info.HeroPos = JsonUtil.GetStringValue(dic, "HeroPos");
                        }
                        if (dic.ContainsKey("EffectType"))
                        {
                            Info.EffectType = JsonUtil.GetStringValue(dic, "EffectType");
                        }
                        if (dic.ContainsKey("NotRotate"))
                        {
                            // NotRotate, HeroPos, EffectType, AddBone and SkillType stay raw
                            // strings with no enum parsing.
                            Info.NotRotate = JsonUtil.GetStringValue(dic, "NotRotate");
                        }
                        //SkillType
                        if (dic.ContainsKey("SkillType"))
                        {
                            Info.SkillType = JsonUtil.GetStringValue(dic, "SkillType");
                        }
                       
                        SkillData.ListSkillEffect.Add(Info);
                    }
                }
            }
            // Indexer assignment adds or replaces, so a later record with the same parsed type
            // overwrites an earlier one instead of throwing as Add would.
            DicSkill[SkillData.eType] = SkillData;
        }
    }
}
