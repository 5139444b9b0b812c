/*
 * Turns a JSON array of hero passive records into HeroPassiveSkillData objects and stores them in
 * the shared DataManager.ListHeroPassive list, which is emptied first so a second Parse replaces
 * the old contents instead of adding to them. Each array element is one hero record: its "dna"
 * string is read first, then each entry of its "Data" array becomes one PassiveActiveData appended
 * to AllPassive. Target filters written as slash-separated text are expanded into enum lists, and
 * the words all, same and self are handled specially. A key left out of an entry leaves that field
 * as the new object starts it.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

//json파일 파싱
public class ParsingHeroPassive : ParsingBase
{
    //json 파일 파싱하기
    public ParsingHeroPassive()
    {
    }

    /// <summary>
    /// Override of ParsingBase.Parse. strContent is expected to be a top-level JSON array of
    /// objects, since the cast to List&lt;object&gt; yields null for any other root and the Count
    /// access would then throw.
    /// </summary>
    public override void Parse(string strContent)
    {
        //root Node
        List<HeroPassiveSkillData> ListHeroPassive = Singleton<DataManager>.Instance.ListHeroPassive;
        // The list instance from DataManager is reused rather than replaced, so code already
        // holding a reference to it sees the new contents after parsing.
        ListHeroPassive.Clear();

        List<object> rootlist = MiniJSON.Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < rootlist.Count; ++i)
        {
            Dictionary<string, object> rootDic = rootlist[i] as Dictionary<string, object>;
            HeroPassiveSkillData HeroPassiveData = new HeroPassiveSkillData();//새로운 pass 데이터 생성
            //기본정보 입력단계
            if (rootDic.ContainsKey("dna"))
            {
                // dna is read before Data on purpose: the "same" word in targetdna is resolved
                // from the first character of strDna, so this value must already be set when the
                // passives are parsed.
                HeroPassiveData.strDna = JsonUtil.GetStringValue(rootDic, "dna");
            }
            //패시브 정보 입력단계
            if (rootDic.ContainsKey("Data"))
            {
                HeroPassiveData.AllPassive.Clear();
                List<object> Passivelist = JsonUtil.GetListValue(rootDic, "Data");
                for (int k = 0; k < Passivelist.Count; ++k)
                {
                    Dictionary<string, object> PassiveDic = Passivelist[k] as Dictionary<string, object>;
                    // One PassiveActiveData per entry of Data, appended to AllPassive in array
                    // order.
                    PassiveActiveData Passive = new PassiveActiveData();
                    if (PassiveDic.ContainsKey("effect"))//버프 스킬
                    {
                        Passive.SkillEffect = ConstData.ParseEnum<DamageSkillEffect>(JsonUtil.GetStringValue(PassiveDic, "effect"));//버프효과 설정
                    }
                    if (PassiveDic.ContainsKey("value"))//버프 스킬 값
                    {
                        Passive.fValue = JsonUtil.GetFloatValue(PassiveDic, "value");//버프 값
                    }
                    if (PassiveDic.ContainsKey("target"))//버프 대상
                    {
                        string target = JsonUtil.GetStringValue(PassiveDic, "target");
                        // An empty or null target leaves eTarget as the new object holds it.
                        if (string.IsNullOrEmpty(target) != true)
                        {
                            Passive.eTarget = ConstData.ParseEnum<TargetType>(target);//버프 대상타입
                        }
                    }
                    if (PassiveDic.ContainsKey("targetdna"))//버프 대상 dna
                    {
                        string target = JsonUtil.GetStringValue(PassiveDic, "targetdna");
                        //버프가 되는지 확인
                        Passive.ContainTargetDna.Clear();
                        // Tokens are split on '/'. For example, "all/self" adds A through F and
                        // then skips self, and "b/same" with dna "C1" adds B and then C.
                        if (string.IsNullOrEmpty(target) != true)
                        {
                            string[] splitDna = target.Split('/');
                            for (int m = 0; m < splitDna.Length; ++m)
                            {
                                if ("all" == splitDna[m])
                                {
                                    // Steps through the underlying enum values from DNA.A to DNA.F
                                    // inclusive, adding each one.
                                    for (DNA 	tmp = DNA.A; tmp <= DNA.F; ++tmp)
                                    {
                                        Passive.ContainTargetDna.Add(tmp);
                                    }
                                }
                                else if ("same" == splitDna[m])
                                {
                                    char[] arr = HeroPassiveData.strDna.ToCharArray();
                                    // Only the first character of strDna names the DNA. For
                                    // example, "C1" gives DNA.C.
                                    DNA tmp = ConstData.ParseEnum<DNA>(arr[0].ToString());
                                    Passive.ContainTargetDna.Add(tmp);
                                }
                                else if ("self" == splitDna[m])
                                {
                                    // self adds nothing to the list.
                                    continue;
                                }
                                else
                                {
                                    // Other tokens are upper-cased before parsing, so "b" and "B"
                                    // both name DNA.B.
                                    Passive.ContainTargetDna.Add(ConstData.ParseEnum<DNA>(splitDna[m].ToUpper()));
                                }
                            }
                        }
                    }
                    if (PassiveDic.ContainsKey("targetelement"))//버프 대상 원소
                    {
                        string target = JsonUtil.GetStringValue(PassiveDic, "targetelement");
                        // Cleared before filling so the list holds only the tokens from this key.
                        Passive.ContainTargetElement.Clear();
                        if (string.IsNullOrEmpty(target) != true)
                        {
                            string[] splitElement = target.Split('/');
                            for (int m = 0; m < splitElement.Length; ++m)
                            {
                                if ("all" == splitElement[m])
                                {
                                    // Adds every underlying ELEMENT value from F through LIGHT
                                    // inclusive.
                                    for (ELEMENT tmp = ELEMENT.F; tmp <= ELEMENT.LIGHT; ++tmp)
                                    {
                                        Passive.ContainTargetElement.Add(tmp);
                                    }
                                }
                                else if ("same" == splitElement[m])
                                {
                                    // In targetdna, same is resolved to a DNA value during
                                    // parsing. Here it only sets IsSameElement and adds no
                                    // element.
                                    Passive.IsSameElement = true;
                                }
                                else if ("self" == splitElement[m])
                                {
                                    continue;
                                }
                                else
                                {
                                    Passive.ContainTargetElement.Add(ConstData.ParseEnum<ELEMENT>(splitElement[m].ToUpper()));
                                }
                            }
                        }
                    }
                    if (PassiveDic.ContainsKey("tagetcnt"))//버프 대상수. 적용인원수의 압축
                    {
                        // The key is read exactly as spelled, "tagetcnt", so the data must use
                        // that spelling.
                        Passive.iTargetCnt = JsonUtil.GetIntValue(PassiveDic, "tagetcnt");
                    }
                    if (PassiveDic.ContainsKey("range"))//버프 주는 거리
                    {
                        Passive.fRange = JsonUtil.GetFloatValue(PassiveDic, "range");//버프 거리
                    }
                    if (PassiveDic.ContainsKey("DotTime"))//Dot
                    {
                        // The presence of DotTime alone marks the passive as a dot, and its value
                        // becomes DotTime.
                        Passive.IsDot = true;
                        Passive.DotTime = JsonUtil.GetFloatValue(PassiveDic, "DotTime");
                    }
                    if (PassiveDic.ContainsKey("IsEffect"))
                    {
                        Passive.IsEffect = JsonUtil.GetBoolValue(PassiveDic, "IsEffect");
                    }
                    if (PassiveDic.ContainsKey("Hp"))
                    {
                        // IsHp is set whenever the Hp key exists, whatever its value.
                        Passive.IsHp = true;
                        Passive.Hp = JsonUtil.GetFloatValue(PassiveDic, "Hp");
                    }
                    if (PassiveDic.ContainsKey("EndHp"))
                    {
                        Passive.IsEndHp = true;
                        Passive.Hp = JsonUtil.GetFloatValue(PassiveDic, "EndHp");
                    }

                    if (PassiveDic.ContainsKey("ContainMonster"))
                    {
                        // IsContainMonster becomes true even when the list is empty.
                        Passive.IsContainMonster = true;
                        List<object> tempContainMonster = JsonUtil.GetListValue(PassiveDic, "ContainMonster");
                        for (int n = 0; n < tempContainMonster.Count; ++n)
                        {
                            // Each element is cast to string, so a non-string entry throws
                            // InvalidCastException.
                            Passive.ContainMonster.Add((string)tempContainMonster[n]);
                        }
                    }

                    if (PassiveDic.ContainsKey("ContainElement"))
                    {
                        Passive.IsContainElement = true;
                        List<object> tempElement = JsonUtil.GetListValue(PassiveDic, "ContainElement");
                        for (int n = 0; n < tempElement.Count; ++n)
                        {
                            // Names here are parsed as written, without the ToUpper that
                            // targetelement tokens get.
                            Passive.ContainElement.Add(ConstData.ParseEnum<ELEMENT>((string)tempElement[n]));
                        }
                    }

                    if (PassiveDic.ContainsKey("ContainAssist"))//어시스트 영웅군이냐
                    {
                        // Only the presence of the key matters; its value is never read.
                        Passive.IsContainAssist = true;
                    }

                    if (PassiveDic.ContainsKey("ReflectApproach"))//ReflectApproach 타입
                    {
                        Passive.IsReflectApproach = JsonUtil.GetBoolValue(PassiveDic, "ReflectApproach");
                    }

                    HeroPassiveData.AllPassive.Add(Passive);
                }
            }
            // Appended even when dna or Data is missing, so the list holds one entry for each
            // array element.
            ListHeroPassive.Add(HeroPassiveData);
        }
    }
}
