/*
 * Starts a PvP match against EnemyId and posts the player's deck, selected deck, costume and
 * difficulty. The reply supplies the stage rewards, the player's rage and its regen start time,
 * and the opponent's data, which is written into GameManager's PvpUser. That data covers generator
 * levels, machine levels and a rebuilt deck with skills. SetPvpUser then decides whether the
 * opponent becomes the selected helper, which WWWPvpClear later reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BestHTTP;
public class WWWPvpStart: WWWObject
{
    /// <summary>
    /// Used as the last path segment, so -1 stays in the path if it is never set.
    /// </summary>
    public int					EnemyId       = -1;
	public int					SelectDif;		
	public MenuDataScript		MenuData;

    public WWWPvpStart()
    {
    }

    public override void OnStartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/game/pvp/start/" + EnemyId.ToString();
        
        
        HTTPRequest request = new HTTPRequest(new System.Uri( strPath ),
                                                HTTPMethods.Post,
                                                OnRequestFinished);

		
        Singleton<WWWManager>.Instance.MakeHeaders( request );

        WWWForm form = new WWWForm();
        // The deck is sent as a JSON string built by a new JsonDeck, alongside SelectDeck, the
        // costume by enum name and SelectDif.
        form.AddField(      "deck",             new JsonDeck().ToJson() );
        form.AddField(      "selected_deck",    Singleton<GameManager>.Instance.SelectDeck );
        form.AddField(      "selected_costume", Singleton<GameManager>.Instance.SelectAssist.ToString() );
		form.AddField(		"selected_Dif",		SelectDif );
		
        request.SetFields(form);

        request.Send();
    }

    public override void SetData(string strContent)
    {
        Dictionary<string , object> pList = (Dictionary< string , object >)MiniJSON.Json.Deserialize( strContent );

        // Rewards are parsed from the whole reply before any of the PvP-specific keys below.
        new ParsingUserStageReward( pList );

        // pInfo is GameManager's PvpUser; the enemy fields below are written into it, and it is
        // then passed to SetPvpUser.
        PvpUserInfo pInfo = Singleton<GameManager>.Instance.PvpUser;



        if ( true == pList.ContainsKey( "rage_regen_starts_at" ) )
        {
            // Read as a long and stored as PvpRegenStart, while the rage value below goes into the
            // user's Usb field.
            long iStartAt = JsonUtil.GetLongValue( pList , "rage_regen_starts_at" );
            Singleton<GameManager>.Instance.PvpRegenStart = iStartAt;
        }

        if ( true == pList.ContainsKey( "rage" ) )
        {
            m_sUserInfo.Usb     = JsonUtil.GetIntValue( pList , "rage" );
        }

        if ( true == pList.ContainsKey( "enemy" ) )
        {
            // Each enemy key is optional, and a missing key leaves that PvpUser field as it was.
            Dictionary<string , object> pInfoDic = pList["enemy"] as Dictionary<string , object>;
            if ( true == pInfoDic.ContainsKey( "nickname" ) )
            {
                pInfo.strNickName       = pInfoDic["nickname"].ToString();
            }
            if ( true == pInfoDic.ContainsKey( "id" ) )
            {
                pInfo.iId               = JsonUtil.GetIntValue( pInfoDic , "id" );
            }
            if ( true == pInfoDic.ContainsKey( "level" ) )
            {
                pInfo.Lv                = JsonUtil.GetIntValue( pInfoDic , "level" );
            }
            if ( true == pInfoDic.ContainsKey( "generator" ) )
            {
                pInfo.GeneratorLv       = JsonUtil.GetIntValue( pInfoDic , "generator" );
            }
            if ( true == pInfoDic.ContainsKey( "mana_generator" ) )
            {
                pInfo.MpGenerator       = JsonUtil.GetIntValue( pInfoDic , "mana_generator" );
            }
            if ( true == pInfoDic.ContainsKey( "machine" ) )
            {
                List<object> aMachine = JsonUtil.GetListValue( pInfoDic , "machine" ) ;
                
                // Each machine entry writes its level into ArrMachineLv at its index, and both
                // default to 0. For example, {"index":2,"level":4} sets ArrMachineLv[2] to 4, and
                // an entry without an index writes slot 0.
                for ( int i = 0 ; i < aMachine.Count ; i++ )
                {
                    Dictionary<string , object> machine = aMachine[i] as Dictionary<string , object>;
                    int index   = 0;
                    int level   = 0;
                    if ( true == machine.ContainsKey( "index" ) )
                    {
                        index = JsonUtil.GetIntValue( machine , "index" );
                    }
                    if ( true == machine.ContainsKey( "level" ) )
                    {
                        level = JsonUtil.GetIntValue( machine , "level" );
                    }
                    int iUseIdx   = level + 1;
                    pInfo.ArrMachineLv[index]   = level;
                }
            }

            if ( true == pInfoDic.ContainsKey( "pvpDeck" ) )
            {
                List<object> pDeck = JsonUtil.GetListValue( pInfoDic , "pvpDeck");
                // The deck list is cleared only when pvpDeck is present, then rebuilt with one
                // PvpDeckInfo per entry, in reply order.
                pInfo.ListDeck.Clear();
                for ( int i = 0 ; i < pDeck.Count ; i++ )
                {
                    Dictionary<string , object> tmpDeck = pDeck[i] as Dictionary<string , object>;
                    PvpDeckInfo addDeck = new PvpDeckInfo();
                    if ( true == tmpDeck.ContainsKey( "slot" ) )
                    {
                        addDeck.Slot = JsonUtil.GetIntValue( tmpDeck , "slot" );
                    }
                    bool bHero = false;
                    if ( true == tmpDeck.ContainsKey( "monster" ) )
                    {
                        Dictionary<string , object> tmpMon = tmpDeck["monster"] as Dictionary<string , object>;

                        // mData.ViewType starts as NORMAL, and a true hero flag sets both it and
                        // MonsterType to HERO.
                        addDeck.mData.ViewType = MONSTERTYPE.NORMAL;

                        if ( true == tmpMon.ContainsKey( "hero" ) )
                        {
                            bHero = JsonUtil.GetBoolValue( tmpMon , "hero" );
                            if ( true == bHero )
                            {
                                addDeck.MonsterType = MONSTERTYPE.HERO;
                                addDeck.mData.ViewType = MONSTERTYPE.HERO;
                            }
                        }
                        
                        // Level, type and element are each stored on the deck entry and mirrored
                        // into mData, so both carry the same values.
                        if ( true == tmpMon.ContainsKey( "level" ) )
                        {
                            addDeck.Lv = JsonUtil.GetIntValue( tmpMon , "level" );
                            addDeck.mData.Lv = addDeck.Lv;
                        }
                        if ( true == tmpMon.ContainsKey( "type" ) )
                        {
                            addDeck.strDnaType = JsonUtil.GetStringValue( tmpMon , "type" );
                            addDeck.mData.strDnaType = addDeck.strDnaType;
                        }
                        if ( true == tmpMon.ContainsKey( "element" ) )
                        {
                            addDeck.m_strElement = JsonUtil.GetStringValue( tmpMon , "element" );
                            addDeck.mData.m_strElement = addDeck.m_strElement;
                        }
                        if ( true == tmpMon.ContainsKey( "skills" ) )
                        {
                            List<object> aSkill = JsonUtil.GetListValue( tmpMon , "skills" );
                            for ( int j = 0 ; j < aSkill.Count ; j++ )
                            {
                                Dictionary<string , object> tmpSkill = aSkill[j] as Dictionary<string , object>;

                                NormalSkillInfo skillInfo = new NormalSkillInfo();
                                if ( true == tmpSkill.ContainsKey( "name" ) )
                                {
                                    // ConstData.ParseEnum turns the skill name into a MonsterSkill
                                    // value, while grade and power are optional integers.
                                    skillInfo.Skill = ConstData.ParseEnum<MonsterSkill>( JsonUtil.GetStringValue( tmpSkill , "name" ) );
                                }
                                if ( true == tmpSkill.ContainsKey( "grade" ) )
                                {
                                    skillInfo.Grade = JsonUtil.GetIntValue( tmpSkill , "grade" );
                                }
                                if ( true == tmpSkill.ContainsKey( "power" ) )
                                {
                                    skillInfo.Power = JsonUtil.GetIntValue( tmpSkill , "power" );
                                }

                                addDeck.ContainMonsterSkill.Add( skillInfo );
                            }
                        }
                        
                        // mData receives the deck entry's skill collection, so it holds the skills
                        // parsed above. An entry without skills passes on whatever collection the
                        // new PvpDeckInfo started with.
                        addDeck.mData.ContainMonsterSkill = addDeck.ContainMonsterSkill;

                    }

                    pInfo.ListDeck.Add( addDeck );
                }
            }
        }


        SetPvpUser( pInfo );
    }

    // 친구 설정
    private void SetPvpUser( PvpUserInfo pInfo )
    {
        // If the opponent is already a friend, SelectHelper is cleared. Otherwise a new HelperInfo
        // is built from the opponent's id, nickname and level, plus the DNA type and element of
        // the first deck entry in slot 6, and it becomes SelectHelper. With no slot 6 entry, the
        // helper keeps HelperInfo's default type and element.
        HelperData manager = Singleton<GameManager>.Instance.ManagerHelper;
        bool bSameFriend = manager.IsContainFriend( pInfo.iId );
        
        if ( false == bSameFriend )
        {
            HelperInfo copy = new HelperInfo();
            copy.iId        = pInfo.iId;
            copy.strNickName        = pInfo.strNickName;
            copy.iLv               = pInfo.Lv;

            for ( int i = 0 ; i < pInfo.ListDeck.Count ; i++ )
            {
                PvpDeckInfo deck = pInfo.ListDeck[i];
                if ( 6 == deck.Slot )
                {
                    copy.strDnaType       = deck.strDnaType;
                    copy.strElement       = deck.m_strElement;

                    break;
                }
            }
            
            Singleton<GameManager>.Instance.SelectHelper = copy;
        }
        else
        {
            Singleton<GameManager>.Instance.SelectHelper = null;
        }
    }
}
