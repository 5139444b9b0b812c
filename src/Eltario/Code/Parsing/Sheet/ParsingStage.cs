/*
 * Turns a JSON stage sheet into StageData objects and appends the new ones to the shared stage
 * list held by the DataManager singleton. The constructor does all the work: it deserializes the
 * text with MiniJSON, walks the "StageData" array, and fills one StageData per entry from its
 * SetData, view, bonusdna, ExpectMonster and allwave sections. Every field is copied only when its
 * key is present, so an absent key leaves whatever value StageData starts with. Before each add,
 * ContainStage scans that same shared list, so the first stage seen with a given id wins, whether
 * it came from an earlier sheet or from earlier in this array.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class ParsingStage {
	/// <summary>
	/// Construction is the whole operation: the instance keeps nothing, and the only lasting effect
	/// is on DataManager's ListStage.
	/// </summary>
	public ParsingStage( string strContent )
	{
		// This is the singleton's own list, not a copy, so each Add below changes the shared data
		// directly.
		List<StageData> StageList = Singleton<DataManager>.Instance.ListStage;

		Dictionary<string,object> dic = Json.Deserialize( strContent ) as Dictionary<string,object>;

		// A sheet without a "StageData" array adds nothing and returns quietly.
		if( true == dic.ContainsKey("StageData") ) {
			List<object> list = dic["StageData"] as List<object>;
			for( int i=0; i<list.Count; ++i ) {
				Dictionary<string,object> dicValue = list[i] as Dictionary<string,object>;
				// A fresh object per entry, so fields missing from this entry keep StageData's
				// initial values rather than values from the previous entry.
				StageData data = new StageData();

				// 스테이지id, 스테이지 고유 id
				if( true == dicValue.ContainsKey("stage") ) {
					// The id is the key for the duplicate check at the bottom of the loop; an
					// entry without "stage" keeps the initial id and is checked against that.
					data.iStageId = JsonUtil.GetIntValue(dicValue, "stage");
				}

				// Data
				if( true == dicValue.ContainsKey("SetData") ) {
					Dictionary<string,object> dicData = dicValue["SetData"] as Dictionary<string,object>;

					// 마녀 번개
					if( true == dicData.ContainsKey("Thunder") ) {
						data.iThunder = JsonUtil.GetIntValue( dicData, "Thunder" );
					}

					// 챕터
					if( true == dicData.ContainsKey("Chapter") ) {
						data.iChapter = JsonUtil.GetIntValue( dicData, "Chapter" );
					}

					// 노말, 하드모드
					if( true == dicData.ContainsKey("Mode") ) { 
						// Each element's string form is parsed into STAGEMODE, and repeats are
						// skipped, so a list that names the same mode twice yields it once.
						List<object> listData = JsonUtil.GetListValue(dicData,"Mode");
						for( int k=0; k<listData.Count; ++k ) {
							STAGEMODE eType = ConstData.ParseEnum<STAGEMODE>( listData[k].ToString() );
							if( false == data.ListGameMode.Contains(eType) ) {
								data.ListGameMode.Add( eType );
							}
						}
					}
					// This fallback sits inside the SetData block: a stage whose SetData has no
					// usable "Mode" gets Normal, while a stage with no SetData at all is not
					// touched here.
					if( 0 >= data.ListGameMode.Count ) {
						data.ListGameMode.Add( STAGEMODE.Normal );
					}

					// 퀘스트 지역
					if( true == dicData.ContainsKey("Area") ) {
						// Area arrives as a string and must match a QUESTAREA name for ParseEnum.
						data.Area = ConstData.ParseEnum<QUESTAREA>( JsonUtil.GetStringValue(dicData, "Area") );
					}

					// 배경
					if( true == dicData.ContainsKey("BackGround") ) {
						data.BackGround = JsonUtil.GetStringValue(dicData, "BackGround");
					}

					// PortalHP
					if( true == dicData.ContainsKey("PortalHp") ) {
						data.fPortalHp = JsonUtil.GetFloatValue( dicData, "PortalHp" );
					}

					// 적Hp
					if( true == dicData.ContainsKey("EnemyHp") ) {
						data.fEnemyHp = JsonUtil.GetFloatValue( dicData, "EnemyHp" );
					}

					// Infinity
					if( true == dicData.ContainsKey("Infinity") ) {
						// Only the exact string "On" sets the flag; any other value, including
						// "on" or "Off", leaves Infinity as it was.
						if( "On" == JsonUtil.GetStringValue( dicData, "Infinity" ) ) {
							data.Infinity = true;
						}
					}

					// Difficult
					if( true == dicData.ContainsKey("Difficult") ) {
						data.iDifficult = JsonUtil.GetIntValue(dicData,"Difficult");
					}

					// 적 위치
					if( true == dicData.ContainsKey("EnemyPos") ) {
						data.fEnemyPos = JsonUtil.GetFloatValue( dicData, "EnemyPos" );
					}
					
					if ( true == dicData.ContainsKey("TimeLimit"))
					{
						data.StageLimitTime = JsonUtil.GetFloatValue(dicData, "TimeLimit");
					}
					
					if ( true == dicData.ContainsKey("ProductLimit"))
					{
						// The list is emptied first, so the sheet's values replace any initial
						// contents instead of being appended to them.
						data.ProductLimit.Clear();
						List<object> listProductLimit = JsonUtil.GetListValue(dicData,"ProductLimit");
						for( int iLimit=0; iLimit<listProductLimit.Count; ++iLimit ) {
							// MiniJSON boxes whole numbers as long, so the unbox goes through long
							// before narrowing to int; an entry written with a decimal point would
							// be a double and would fail this cast.
							int iProduct = (int)((long)listProductLimit[iLimit]);
							data.ProductLimit.Add(iProduct);
						}
					}
					
					if ( true == dicData.ContainsKey("TipList"))
					{
						// Same pattern as ProductLimit: clear, then fill from whole-number
						// entries.
						data.TipList.Clear();
						List<object> listTip = JsonUtil.GetListValue(dicData,"TipList");
						for( int iLimit=0; iLimit<listTip.Count; ++iLimit ) {
							int iTip = (int)((long)listTip[iLimit]);
							data.TipList.Add(iTip);
						}
					}
				}

				// view
				if( true == dicValue.ContainsKey("view") ) {
					// Monsters and heroes share TotalView: all "monsters" are added first, then
					// all "heros", in sheet order.
					data.TotalView.Clear();

					Dictionary<string,object> dicData = dicValue["view"] as Dictionary<string,object>;

					// 몬스터 목록
					if( true == dicData.ContainsKey("monsters") ) {
						List<object> listData = dicData["monsters"] as List<object>;
						for( int m=0; m<listData.Count; ++m ) {
							ViewMonsterData viewData = new ViewMonsterData();
							Dictionary<string,object> dicSubData = listData[m] as Dictionary<string,object>;
							if( true == dicSubData.ContainsKey("DNA") ){
								viewData.strDnaType = JsonUtil.GetStringValue( dicSubData, "DNA" );
							}
							if( true == dicSubData.ContainsKey("ELEMENT") ){
								viewData.strElementType = JsonUtil.GetStringValue( dicSubData, "ELEMENT" );
							}
							if( true == dicSubData.ContainsKey("LV") ){
								viewData.iLv = JsonUtil.GetIntValue( dicSubData, "LV" );
							}
							data.TotalView.Add( viewData );
						}
					}

					// 영웅 몬스터
					if( true == dicData.ContainsKey("heros") ) {
						List<object> listData = dicData["heros"] as List<object>;
						for( int m=0; m<listData.Count; ++m ) {
							ViewMonsterData viewData = new ViewMonsterData();
							// Only hero entries are tagged HERO; entries from "monsters" keep
							// ViewMonsterData's initial eType.
							viewData.eType = MONSTERTYPE.HERO;
							Dictionary<string,object> dicSubData = listData[m] as Dictionary<string,object>;
							if( true == dicSubData.ContainsKey("DNA") ){
								viewData.strDnaType = JsonUtil.GetStringValue( dicSubData, "DNA" );
							}
							if( true == dicSubData.ContainsKey("ELEMENT") ){
								viewData.strElementType = JsonUtil.GetStringValue( dicSubData, "ELEMENT" );
							}
							if( true == dicSubData.ContainsKey("LV") ){
								viewData.iLv = JsonUtil.GetIntValue( dicSubData, "LV" );
							}
							data.TotalView.Add( viewData );
						}
					}
				}
				
				// bonusdna
				if( true == dicValue.ContainsKey("bonusdna") ) {
					Dictionary<string,object> dicData = dicValue["bonusdna"] as Dictionary<string,object>;
					// A DnaInfo is created only when the stage has a "bonusdna" block; otherwise
					// dInfo keeps its initial value.
					data.dInfo = new DnaInfo();
					if( true == dicData.ContainsKey("DNA") ) {
						data.dInfo.eDna = ConstData.ParseEnum<DNA>( JsonUtil.GetStringValue( dicData, "DNA" ) );
					}
					if( true == dicData.ContainsKey("Grade") ) {
						int iGrade = JsonUtil.GetIntValue( dicData, "Grade" );
						// The sheet's grade counts from 1 while STAR counts from 0, so Grade 3
						// becomes (STAR)2; the cast does not check that the result is a defined
						// STAR value.
						data.dInfo.eStar = (STAR)(iGrade-1);
					}
					if( true == dicData.ContainsKey("ELEMENT") ) {
						string strElement = JsonUtil.GetStringValue( dicData, "ELEMENT" );
						data.dInfo.eElement = ConstData.ParseEnum<ELEMENT>(strElement);
					}
					if( true == dicData.ContainsKey("skills") ) {
						List<object> listSkillInfo = JsonUtil.GetListValue( dicData, "skills" );
						// Each parsed skill is assigned to the single Skill field, so when
						// "skills" holds several entries only the last one remains.
						for( int k=0; k<listSkillInfo.Count; ++k ) {
							Dictionary<string,object> dicSkillInfo = listSkillInfo[k] as Dictionary<string,object>;
							NormalSkillInfo skillInfo = new NormalSkillInfo();
							if( true == dicSkillInfo.ContainsKey("name") ) {
								skillInfo.Skill = ConstData.ParseEnum<MonsterSkill>( JsonUtil.GetStringValue( dicSkillInfo, "name" ) );
							}
							if( true == dicSkillInfo.ContainsKey("grade") ) {
								skillInfo.Grade = JsonUtil.GetIntValue( dicSkillInfo, "grade" );
							}
							if( true == dicSkillInfo.ContainsKey("power") ) {
								skillInfo.Power = JsonUtil.GetIntValue( dicSkillInfo, "power" );
							}
							data.dInfo.Skill = skillInfo;
						}
					}
				}

				// ExpectMonster
				if( true == dicValue.ContainsKey("ExpectMonster") ) {
					// Expected monsters are appended in sheet order, with no clearing beforehand.
					List<object> listData = JsonUtil.GetListValue( dicValue, "ExpectMonster" );
					for( int k=0; k<listData.Count; ++k ) {
						Dictionary<string,object> dicMonster = listData[k] as Dictionary<string,object>;
						ExpectMonsterInfo info = new ExpectMonsterInfo();
						if( true == dicMonster.ContainsKey("slot") ) {
							info.iSlot = JsonUtil.GetIntValue( dicMonster, "slot" );
						}
						if( true == dicMonster.ContainsKey("DNA") ) {
							info.strDnatype = JsonUtil.GetStringValue( dicMonster, "DNA" );
						}
						if( true == dicMonster.ContainsKey("ELEMENT") ) {
							info.strElement = JsonUtil.GetStringValue( dicMonster, "ELEMENT" );
						}
						if( true == dicMonster.ContainsKey("LV") ) {
							info.iLv = JsonUtil.GetIntValue( dicMonster, "LV" );
						}
						// JsonUtil reads this as a bool, so the sheet should hold a JSON
						// true/false here.
						if( true == dicMonster.ContainsKey("hero") ) {
							info.bHero = JsonUtil.GetBoolValue( dicMonster, "hero" );
						}
						data.ListExpectMonster.Add( info );
					}
				}

				// allwave
				if( true == dicValue.ContainsKey("allwave") ) {
					// Waves are added to TotalWave in sheet order; the wave number itself comes
					// from the "wave" key, not from the position in the array.
					List<object> listData = dicValue["allwave"] as List<object>;
					for( int wave=0; wave<listData.Count; ++wave ) {
						Dictionary<string,object> dicWave = listData[wave] as Dictionary<string,object>;
						WaveData waveData = new WaveData();
						// wave
						if( true == dicWave.ContainsKey("wave") ) {
							waveData.Wave = JsonUtil.GetIntValue( dicWave, "wave" );
						}
						// 일반몬스터
						if( true == dicWave.ContainsKey("monsters") ) {
							// Normal monsters are identified by DNA and element strings and carry
							// their own skill list and spawn window (StartTime, EndTime, Count).
							List<object> listMonsters = dicWave["monsters"] as List<object>;
							for( int m=0; m<listMonsters.Count; ++m ) {
								WaveMonsterData monsterData = new WaveMonsterData();
								Dictionary<string,object> dicMonsterData = listMonsters[m] as Dictionary<string,object>;
								if( true == dicMonsterData.ContainsKey("DNA") ){
									monsterData.strDnaType = JsonUtil.GetStringValue( dicMonsterData, "DNA" );
								}
								if( true == dicMonsterData.ContainsKey("ELEMENT") ){
									monsterData.strElementType = JsonUtil.GetStringValue( dicMonsterData, "ELEMENT" );
								}
								if( true == dicMonsterData.ContainsKey("LV") ){
									monsterData.iLv = JsonUtil.GetIntValue( dicMonsterData, "LV" );
								}
								if( true == dicMonsterData.ContainsKey("Skill") ) {
									List<object> listSkillInfo = JsonUtil.GetListValue( dicMonsterData, "Skill" );
									for( int k=0; k<listSkillInfo.Count; ++k ) {
										Dictionary<string,object> dicSkillInfo = listSkillInfo[k] as Dictionary<string,object>;
										// Unlike bonusdna, every skill here is kept: each entry is
										// appended to ContainSkill.
										NormalSkillInfo skillInfo = new NormalSkillInfo();
										if( true == dicSkillInfo.ContainsKey("name") ) {
											skillInfo.Skill = ConstData.ParseEnum<MonsterSkill>( JsonUtil.GetStringValue( dicSkillInfo, "name" ) );
										}
										if( true == dicSkillInfo.ContainsKey("grade") ) {
											skillInfo.Grade = JsonUtil.GetIntValue( dicSkillInfo, "grade" );
										}
										if( true == dicSkillInfo.ContainsKey("power") ) {
											skillInfo.Power = JsonUtil.GetIntValue( dicSkillInfo, "power" );
										}
										monsterData.ContainSkill.Add( skillInfo );
									}
								}

								if( true == dicMonsterData.ContainsKey("StartTime") ){
									monsterData.fStartTime = JsonUtil.GetFloatValue( dicMonsterData, "StartTime" );
								}

								if( true == dicMonsterData.ContainsKey("EndTime") ){
									monsterData.fEndTime = JsonUtil.GetFloatValue( dicMonsterData, "EndTime" );
								}

								if( true == dicMonsterData.ContainsKey("Count") ){
									monsterData.iCount = JsonUtil.GetIntValue( dicMonsterData, "Count" );
								}
								if( true == dicMonsterData.ContainsKey("Boss") ){
									monsterData.bBoss = JsonUtil.GetBoolValue( dicMonsterData, "Boss" );
								}
								waveData.AllMonsters.Add( monsterData );
							}
						}

						// 영웅몬스터
						if( true == dicWave.ContainsKey("heros") ) {
							// Heroes use the same WaveMonsterData type but read no skill list;
							// instead they take a skill start time and cooldown.
							List<object> listHeros = dicWave["heros"] as List<object>;
							for( int m=0; m<listHeros.Count; ++m ) {
								WaveMonsterData heroData = new WaveMonsterData();
								Dictionary<string,object> dicHeroData = listHeros[m] as Dictionary<string,object>;
								if( true == dicHeroData.ContainsKey("DNA") ) {
									heroData.strDnaType = JsonUtil.GetStringValue( dicHeroData, "DNA" );
								}
								if( true == dicHeroData.ContainsKey("ELEMENT") ) {
									heroData.strElementType = JsonUtil.GetStringValue( dicHeroData, "ELEMENT" );
								}
								if( true == dicHeroData.ContainsKey("LV") ){
									heroData.iLv = JsonUtil.GetIntValue( dicHeroData, "LV" );
								}

								if( true == dicHeroData.ContainsKey("StartTime") ){
									heroData.fStartTime = JsonUtil.GetFloatValue( dicHeroData, "StartTime" );
								}

								if( true == dicHeroData.ContainsKey("EndTime") ){
									heroData.fEndTime = JsonUtil.GetFloatValue( dicHeroData, "EndTime" );
								}

								if( true == dicHeroData.ContainsKey("Count") ){
									heroData.iCount = JsonUtil.GetIntValue( dicHeroData, "Count" );
								}

								// The sheet key is spelled "StarSkillTime" and must stay so; it
								// fills fStartSkillTime.
								if( true == dicHeroData.ContainsKey("StarSkillTime") ){
									heroData.fStartSkillTime = JsonUtil.GetFloatValue( dicHeroData, "StarSkillTime" );
								}

								if( true == dicHeroData.ContainsKey("CoolTime") ){
									heroData.fCoolTime = JsonUtil.GetFloatValue( dicHeroData, "CoolTime" );
								}
								if( true == dicHeroData.ContainsKey("Boss") ){
									heroData.bBoss = JsonUtil.GetBoolValue( dicHeroData, "Boss" );
								}
								waveData.AllHeros.Add( heroData );
							}
						}

						// enemys
						if( true == dicWave.ContainsKey("enemys") ) {
							// Enemies are identified by an index rather than DNA and element, and
							// take both a skill list and skill timing.
							List<object> listEnemys = dicWave["enemys"] as List<object>;
							for( int m=0; m<listEnemys.Count; ++m ) {
								WaveMonsterData enemyData = new WaveMonsterData();
								Dictionary<string,object> dicEnemyData = listEnemys[m] as Dictionary<string,object>;
								if( true == dicEnemyData.ContainsKey("idx") ) {
									enemyData.iEnemyIdx = JsonUtil.GetIntValue( dicEnemyData, "idx" );
								}
								if( true == dicEnemyData.ContainsKey("LV") ){
									enemyData.iLv = JsonUtil.GetIntValue( dicEnemyData, "LV" );
								}

								// Same parsing as the monster skill block above; each entry is
								// appended to ContainSkill.
								if( true == dicEnemyData.ContainsKey("Skill") ) {
									List<object> listSkillInfo = JsonUtil.GetListValue( dicEnemyData, "Skill" );
									for( int k=0; k<listSkillInfo.Count; ++k ) {
										Dictionary<string,object> dicSkillInfo = listSkillInfo[k] as Dictionary<string,object>;
										NormalSkillInfo skillInfo = new NormalSkillInfo();
										if( true == dicSkillInfo.ContainsKey("name") ) {
											skillInfo.Skill = ConstData.ParseEnum<MonsterSkill>( JsonUtil.GetStringValue( dicSkillInfo, "name" ) );
										}
										if( true == dicSkillInfo.ContainsKey("grade") ) {
											skillInfo.Grade = JsonUtil.GetIntValue( dicSkillInfo, "grade" );
										}
										if( true == dicSkillInfo.ContainsKey("power") ) {
											skillInfo.Power = JsonUtil.GetIntValue( dicSkillInfo, "power" );
										}
										enemyData.ContainSkill.Add( skillInfo );
									}
								}

								if( true == dicEnemyData.ContainsKey("StarSkillTime") ){
									enemyData.fStartSkillTime = JsonUtil.GetFloatValue( dicEnemyData, "StarSkillTime" );
								}

								if( true == dicEnemyData.ContainsKey("CoolTime") ){
									enemyData.fCoolTime = JsonUtil.GetFloatValue( dicEnemyData, "CoolTime" );
								}

								if( true == dicEnemyData.ContainsKey("StartTime") ){
									enemyData.fStartTime = JsonUtil.GetFloatValue( dicEnemyData, "StartTime" );
								}

								if( true == dicEnemyData.ContainsKey("EndTime") ){
									enemyData.fEndTime = JsonUtil.GetFloatValue( dicEnemyData, "EndTime" );
								}

								if( true == dicEnemyData.ContainsKey("Count") ){
									enemyData.iCount = JsonUtil.GetIntValue( dicEnemyData, "Count" );
								}

								if( true == dicEnemyData.ContainsKey("Boss") ){
									enemyData.bBoss = JsonUtil.GetBoolValue( dicEnemyData, "Boss" );
								}
								waveData.AllEnemy.Add( enemyData );
							}
						}

						// A wave is added even when it has none of the monster, hero or enemy
						// sections.
						data.TotalWave.Add( waveData );
					}
				}

				// 중복 데이터 체크
				if( false == ContainStage( data.iStageId ) ) {
					StageList.Add( data );
				}
			}
		}
	}

	/// <summary>
	/// Linear scan of the shared list, returning true on the first matching id and false for an
	/// empty list; used once per parsed stage, so loading n stages costs on the order of n²
	/// comparisons.
	/// </summary>
	bool ContainStage( int iId )
	{
		List<StageData> list = Singleton<DataManager>.Instance.ListStage;
		for( int i=0; i<list.Count; ++i ) {
			if( list[i].iStageId == iId ) {
				return true;
			}
		}
		return false;
	}
}
