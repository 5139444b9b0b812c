/*
 * Holds the step actions and button handlers for an in-game tutorial as private methods that the
 * base class's SendMessage calls reach by name. Arrow setup fills ListArrowBtn with arrow copies
 * in a fixed order, and the matching press handler indexes that list by the pressed button's name.
 * Each press pauses the battle; once every arrow of a group is hidden, the handler shows the next
 * step with SetView, fades the backdrop and resumes. Several coroutines poll the battle lists each
 * frame until a suitable target exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialGameSampleScript : TutorialBaseScript 
{
    #region " Start "

    GameManagerScript m_sManager;
	ControlBattleScript m_sBattleManager;
	GameControlUi m_sControlUi;

    ControlSkillScript m_sControlSkill;

    /// <summary>
    /// Arrow copies made by ArrowProduct or ArrowHero; entry i belongs to the i-th name in the
    /// matching press handler's list, so the setup must run before the handler indexes it.
    /// </summary>
    List<GameObject> ListArrowBtn = new List<GameObject>();

    public override void OnInit()
    {
        // Shows the skip button that base Awake hid; this runs at the end of Awake.
        m_oBtnSkip.SetActive(true);
    }

    public override void SetManager(GameObject oManager)
    {
        // base.SetManager already shows the first step and runs its actions, so those actions run
        // before the references below are set and cannot use them.
        base.SetManager(oManager);

        m_sManager = m_oManager.GetComponent<GameManagerScript>();
        m_sBattleManager = m_sManager.m_sControlBattle;
		m_sControlUi = m_sManager.m_sControlUi;

        m_sControlSkill = m_sBattleManager.GetComponent<ControlSkillScript>();
    }
	
	
	// 게임 시작
	void GameStart()
	{
		m_oArrow.SetActive(false);
		m_oGirl.transform.localPosition = BaseGirlPos;
		
		// Alpha 0 leaves the backdrop fully transparent at game start.
		UpdateValue(0);
	}
	
	// 게임 계속
	void ResumeGame()
	{
		m_sManager.Resume();
	}
	
	// 게임 멈추기
	void PauseGame()
	{
		m_sManager.Pause();
	}
	
	// 화살표 몬스터로
	void ArrowProduct()
	{
		BackFadeOutBtn();

        ListArrowBtn.Clear();

		string[] aProduct = new string[]
		{ 
			"Combine0",
			"Combine1",
			"Combine2", 
			"Combine3",
			"Combine4",
			"Combine5" 
		};

        // Six arrows: the original plus five copies; only the copies go into ListArrowBtn, so list
        // index 0 is the arrow over Combine1.
        GameObject[] oArrowAll = {  m_oArrow, 
                                        (GameObject)Instantiate(m_oArrow) ,
                                        (GameObject)Instantiate(m_oArrow) ,
                                        (GameObject)Instantiate(m_oArrow) ,
                                        (GameObject)Instantiate(m_oArrow) ,
                                        (GameObject)Instantiate(m_oArrow) ,
                                 };

		for(int i = 0; i < aProduct.Length; i++)
		{
			GameObject oProduct = ConstData.GetChildTransform(m_oManager.transform, aProduct[i]).gameObject;

            oProduct.transform.FindChild("Slot").gameObject.AddComponent<UIPanel>();
            oProduct.transform.FindChild("Slot").gameObject.GetComponent<UIPanel>().sortingOrder = 10;

			// 상호작용 한번 해주고

            oProduct.transform.FindChild("Slot").gameObject.SetActive(false);
            oProduct.transform.FindChild("Slot").gameObject.SetActive(true);
			
			ConstData.ChangeLayersRecursively(oProduct.transform, "View");


            oArrowAll[i].SetActive(true);
            // Each arrow starts at the slot's world position and is then raised 70 local units;
            // copies are reparented first, which keeps that world position, so the offset is
            // applied in m_oArrow's parent space.
            oArrowAll[i].transform.position = oProduct.transform.position;

            if (i != 0)
            {
                oArrowAll[i].transform.parent = m_oArrow.transform.parent;

                oArrowAll[i].transform.localPosition += new Vector3(0, 70, 0);
                oArrowAll[i].transform.localScale = Vector3.one;

                ConstData.ChangeLayersRecursively(oProduct.transform, "View");


                ListArrowBtn.Add(oArrowAll[i]);
            }
            else
            {
                oArrowAll[0].transform.localPosition += new Vector3(0, 70, 0);
            }
		}
	}
	
	// 몬스터 버튼 누르기
	void PressMonster(string strBtn)
	{
        /// 화살표 부분 
        string[] aProduct = new string[]
		{
			"Combine1", 
			"Combine2", 
			"Combine3",
			"Combine4", 
			"Combine5" 
		};

		INGAMEOBJECT[] aProductType = new INGAMEOBJECT[] { 
			INGAMEOBJECT.Product1,
			INGAMEOBJECT.Product2, 
			INGAMEOBJECT.Product3, 
			INGAMEOBJECT.Product4,
			INGAMEOBJECT.Product5 
		};

        // Example: pressing Combine3 matches index 2, hides ListArrowBtn[2] and sends Product3.
        // PressProduct is sent only while the arrow is still active, so a repeated press on the
        // same slot sends nothing.
        if ("Combine0" == strBtn)
        {
            if(m_oArrow.activeInHierarchy)
        	{
        		m_oArrow.SetActive(false);

                m_oManager.SendMessage("PressProduct", INGAMEOBJECT.Product0);
            }
   
        }
        else
        {
            for (int i = 0; i < aProduct.Length; i++)
            {
                if (aProduct[i] == strBtn)
                {
                    GameObject oArrow = ListArrowBtn[i];

                    if (true == oArrow.activeSelf)
                    {
                        oArrow.SetActive(false);

                        m_oManager.SendMessage("PressProduct", aProductType[i]);
                    }
                }
            }
        }

		//게임을 멈추고
		PauseGame();
		
		// 조합 보여주자 
		GameObject oCombineBtn = ConstData.GetChildTransform(m_oManager.transform, strBtn).gameObject;
		// The game is paused after every press, finished or not, and the pressed slot goes back to
		// the UI layer.
		ConstData.ChangeLayersRecursively(oCombineBtn.transform, "UI");

        bool bFinish = true;
		
		// 화살표가 다 사라졌으면 조합이 끝난것이다. 그걸 체크
		if(true == m_oArrow.activeInHierarchy)
		{
			bFinish = false;
		}
		
		// The group is finished only when the original arrow and all five copies are inactive;
		// ListArrowBtn must still hold five entries here.
		for(int i = 0; i < aProduct.Length; i++)
		{
			GameObject oArrow = ListArrowBtn[i];
			
			if(oArrow.activeInHierarchy)
			{
				bFinish = false;
			}
		}



		if(bFinish)
		{
			// On finishing: resume, re-enable scrolling, show the next step, force-target the
			// first user monster, fade the backdrop and destroy the copies; ResumeGame then calls
			// Resume again.
			m_sManager.Resume();
				
			m_sControlUi.SetScroll(true);
			
			// 다음 튜토리얼로
			SetView();




            // ListUserMonsters must hold at least one entry, since index 0 is read without a
            // check.
            GameObject oMonster = m_sManager.m_sControlBattle.ListUserMonsters[0];


            m_sControlUi.SetForceTarget(oMonster);

            BackFadeInBtn();
            

            for (int i = 0; i < ListArrowBtn.Count; i++)
            {
                GameObject oArrow = ListArrowBtn[i];

                Destroy(oArrow);
            }
            ListArrowBtn.Clear();



			ResumeGame();
		}
	}
	
	// 몬스터 스킬 활성화
	void ActiveSkillCri()
	{

		List<GameObject> list = m_sManager.m_sControlBattle.ListEnemys;

		for (int i = 0; i < list.Count; i++)
		{
		    GameObject allEnemy = list[i];

			if (null == allEnemy) continue;

			BaseMonsterScript sMonster = allEnemy.GetComponent<BaseMonsterScript>();
			MonsterData sMonsterData = sMonster.GetMonsterData();

			// Only the first non-null enemy with DNA type BACA gets its skill activated and
			// becomes the forced target; the break ends the search there.
			if("BACA" == sMonsterData.strDnaType)
			{
				m_sControlUi.ActiveSkill(allEnemy, false);
                m_sControlUi.SetForceTarget(allEnemy);


                break;
			}

		}
	}
	
	
	// 정크 꾹 누르면 마나 맥스
	void MaxMana()
	{
		m_sControlUi.MaxMp();
	}
	
	
	
	// 화살표를 몬스터로
	void ArrowHero()
	{
		BackFadeOutBtn();

        ListArrowBtn.Clear();



		string[] aProduct = new string[]
		{ 
			"HeroSlot_6",
			"HeroSlot_7",
			"HeroSlot_8" 
		};

        // Three copies, not the original, each parented to its slot so that ListArrowBtn[i] sits
        // 38 local units above HeroSlot_(6+i).
        GameObject[] oArrowAll = {  (GameObject)Instantiate(m_oArrow) ,
                                        (GameObject)Instantiate(m_oArrow) ,
                                        (GameObject)Instantiate(m_oArrow) ,
                                 };

		for(int i = 0; i < aProduct.Length; i++)
		{
            GameObject oHero = ConstData.GetChildTransform(m_oManager.transform, aProduct[i]).gameObject;

			ConstData.ChangeLayersRecursively(oHero.transform, "View");
			

            oArrowAll[i].SetActive(true);

            oArrowAll[i].transform.parent = oHero.transform;

            oArrowAll[i].transform.localScale = Vector3.one;
            oArrowAll[i].transform.position = oHero.transform.position;

            oArrowAll[i].transform.localPosition += new Vector3(0, 38, 0);


            ListArrowBtn.Add(oArrowAll[i]);
		}
	}
	
	// 몬스터 버튼 누르기
	void PressHero(string strBtn)
	{
        string[] aProduct = new string[]
		{
			"HeroSlot_6", 
			"HeroSlot_7", 
			"HeroSlot_8",
		};

        for (int i = 0; i < aProduct.Length; i++)
        {
            if (aProduct[i] == strBtn)
            {
                GameObject oArrow = ListArrowBtn[i];

                // As in PressMonster, a hidden arrow ignores further presses on that slot, so
                // m_sControlUi.PressHero runs once per slot.
                if (true == oArrow.activeSelf)
                {
                    oArrow.SetActive(false);

                    m_sControlUi.PressHero(strBtn);
                }
            }
        }

		//게임을 멈추고
		PauseGame();


        bool bFinish = true;
		
		// 화살표가 다 사라졌으면 조합이 끝난것이다. 그걸 체크

		for(int i = 0; i < aProduct.Length; i++)
		{
            GameObject oArrow = ListArrowBtn[i];
			
			if(oArrow.activeInHierarchy)
			{
				bFinish = false;
			}
		}



		if(bFinish)
		{
			// 다음 튜토리얼로
			SetView();
            // On finishing, the next step is shown before the backdrop fades and the copies are
            // destroyed.
            BackFadeInBtn();


            for (int i = 0; i < ListArrowBtn.Count; i++)
            {
                GameObject oArrow = ListArrowBtn[i];

                Destroy(oArrow);
            }
            ListArrowBtn.Clear();


			
			ResumeGame();
		}
	}

	// 화살표 활성화시음
	void ArrowHero1()
	{
		BackFadeOutBtn();

		GameObject oHero1 = ConstData.GetChildTransform(m_oManager.transform, "HeroSlot_6").gameObject;
		ConstData.ChangeLayersRecursively(oHero1.transform, "View");
		
		// Uses the original arrow, which PressSkill later hides through ArrowNonActive.
		m_oArrow.SetActive(true);

        m_oArrow.transform.position = oHero1.transform.position;
        m_oArrow.transform.localPosition += new Vector3(0, 38, 0);
	}

	// 몬스터 슬롯의 스킬 산태 버튼 누르기
	void PressSkill(string strBtn)
	{
        GameObject oHero1 = ConstData.GetChildTransform(m_oManager.transform, "HeroSlot_6").gameObject;
        ConstData.ChangeLayersRecursively(oHero1.transform, "UI");

		m_sManager.Resume();
		
        // The argument 6 matches HeroSlot_6, the slot ArrowHero1 pointed at, whatever strBtn was
        // pressed.
        m_sControlUi.PressSkill(6);
		
		// 다음 튜토리얼로
		SetView();


        ArrowNonActive();

        BackFadeInBtn();
	}
	
	//경고화면
	void IngameWarning()
	{
		m_sControlUi.ViewDanger();
	}
	
	// 전체 흔들기 
	void ShakeBattle()
	{
		ControlBattleScript sControl = m_sManager.m_sControlBattle;
		sControl.Shake( 3, 5, "A" );
	}
	
	// 적 배경을 바꾼다.
	void NextEnemy()
	{
		m_sManager.m_sControlBattle.NextWave();
	}

    void KnockBackAllMonster()
    {
        // KnockBackStep waits 0.5 seconds of scaled game time, then knocks back each non-null user
        // monster.
        StartCoroutine(KnockBackStep());
    }

    IEnumerator KnockBackStep()
    {
        yield return new WaitForSeconds(0.5f);

        List<GameObject> ListMonster = m_sBattleManager.ListUserMonsters;

        for (int i = 0; i < ListMonster.Count; i++)
        {
            GameObject oMonster = ListMonster[i];

            if (null == oMonster)
            {
                continue;
            }

            m_sControlSkill.KnockBack(oMonster, 500, 1, false);
        }
    }


    void ForceEnemyTarget()
    {
        D.log("ForceEnemyTarget");
        StartCoroutine(ForceDBCTargetStep()); 
    }

    IEnumerator ForceDBCTargetStep()
    {
        bool bSearch = true;
        // Polls once per frame until an enemy with DNA type DBC appears, forces it as the target
        // and ends; if none appears, it keeps polling while the coroutine runs.
        while (bSearch)
        {
            List<GameObject> ListEnemy = m_sBattleManager.ListEnemys;

            for (int i = 0; i < ListEnemy.Count; i++)
            {
                GameObject oMonster = ListEnemy[i];

                if (null == oMonster)
                {
                    continue;
                }

                BaseMonsterScript sMonster = oMonster.GetComponent<BaseMonsterScript>();

                if ("DBC" == sMonster.m_sMonsterData.strDnaType)
                {
                    m_sControlUi.SetForceTarget(oMonster);
                    bSearch = false;

                    D.log("OnForceEnemyTarget");

                    yield break;
                }
            }

            yield return null;
        }
    }


    void ForceFirstEnemyTarget()
    {
        StartCoroutine(ForceTargetStep()); 
    }

    IEnumerator ForceTargetStep()
    {
        bool bSearch = true;
        // Same polling, but takes the first non-null enemy of any type.
        while (bSearch)
        {
            List<GameObject> ListEnemy = m_sBattleManager.ListEnemys;

            for (int i = 0; i < ListEnemy.Count; i++)
            {
                GameObject oMonster = ListEnemy[i];

                if (null == oMonster)
                {
                    continue;
                }

                m_sControlUi.SetForceTarget(oMonster);
                bSearch = false;

                yield break;
            }

            yield return null;
        }
    }

    void ForceFirstMonsterTarget()
    {
        StartCoroutine(ForceMonsterTargetStep());
    }

    IEnumerator ForceMonsterTargetStep()
    {
        bool bSearch = true;
        // Same polling over ListUserMonsters instead of the enemies.
        while (bSearch)
        {
            List<GameObject> ListMonsters = m_sBattleManager.ListUserMonsters;

            for (int i = 0; i < ListMonsters.Count; i++)
            {
                GameObject oMonster = ListMonsters[i];

                if (null == oMonster)
                {
                    continue;
                }
                m_sControlUi.SetForceTarget(oMonster);
                bSearch = false;

                yield break;
            }

            yield return null;
        }
    }


	// 실반드레이크 
	void ActiveSkillFBREATH()
	{

		List<GameObject> list = m_sManager.m_sControlBattle.ListEnemys;

		for (int i = 0; i < list.Count; i++)
		{
		    GameObject allEnemy = list[i];

			if (null == allEnemy) continue;

			BaseMonsterScript sMonster = allEnemy.GetComponent<BaseMonsterScript>();
			MonsterData sMonsterData = sMonster.GetMonsterData();

			// Only the first BBAC enemy's skill is activated; the slow-down below applies whether
			// or not one was found.
			if("BBAC" == sMonsterData.strDnaType)
			{
				m_sControlUi.ActiveSkill(allEnemy, false);

                break;
			}

		}

        // Game time runs at 70% from here until reset, as SetStateMenu does, and the backdrop is
        // raised to sortingOrder 50.
        Time.timeScale = 0.7f;
        m_sBack.sortingOrder = 50;
	}

	// 사운드 줄이기
	void SoundFadeOut()
	{
		Hashtable ht = new Hashtable();
		ht["from"] = 1.0f;
		ht["to"] = 0.0f;
		ht["time"] = 1.2f;
		// iTween feeds values from 1 down to 0 over 1.2 seconds into UpdateSoundVol, bringing the
		// total volume to silence.
		ht["onupdate"] = "UpdateSoundVol";
		ht["onupdatetarget"] = gameObject;
		
		iTween.ValueTo(gameObject, ht);
	}
	
	// 전체 사운드 볼륨 처리하는 함수
	void UpdateSoundVol(float fValue)
	{
		SoundManager.Instance.TotalSoundVolume(fValue);
	}

    #endregion



    #region " Exit By Scene "

    // 게임 바로 나가기
    void SetStateMenu()
    {
        // Skipping records CompleteTutorialInGame as 0, loads MainMenu, marks the return state as
        // Main and restores a time scale of 1, undoing ActiveSkillFBREATH's 0.7.
        CompleteGameTutorial(0);

        GameManager.Instance.NextScene("MainMenu");
        m_sGameData.GameReturn = STATE.Main;

        Time.timeScale = 1;
    }

    // 게임 튜토리얼 완료 할떄
    void CompleteGameTutorial(int iNum)
    {
        GameManager.Instance.CompleteTutorialInGame = iNum;
    }

    #endregion



    #region " End "

    public override void PressSkip()
    {
        // BtnSkip reaches here through the base PressTutorial, which checks for it before the
        // press lock.
        SetStateMenu();
    }

    #endregion
}
