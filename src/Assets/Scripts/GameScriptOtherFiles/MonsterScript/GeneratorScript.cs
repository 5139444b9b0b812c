/*
 * Runs the main generator's breakdown cycle. SetGenerator loads the level-based skeleton, finds
 * the child widgets, derives a trouble rate and resets to the None state. Entering None may roll a
 * trouble time between 30 and 60 seconds. Update counts time, moves to Ready five seconds before
 * that time and to Trouble when it is reached. Trouble sets the manager's IsTrouble flag, which
 * freezes this timer until a SetState(None) message restarts the cycle. SetManager must come
 * before SetGenerator, which reads the manager's assist and stage data.
 */
using UnityEngine;

public class GeneratorScript : MonoBehaviour {


    const float LimitTime = 60.0f;
    const float MustTroubleTime = 5.0f;

    #region VARIABLE
    GameObject m_oAnimation;
    SkeletonAnimation m_sAnimation;


    GameObject m_oHammerIcon;
    GameObject m_oControlGage;
    // Object
    GameControlUi m_sManager;

    GeneratorData m_sMachineData;

    UISprite m_sGage;

    // Time
    float m_fTroubleTime = 0.0f;
    int m_iToubleRate = 0;

    float m_fTime = 0.0f;

    bool m_bGameOver = false;

    GeneratorState m_eState = GeneratorState.None;
    #endregion

    GameObject m_oPowerOff;


    private Probability m_pAbility = new Probability();

	// Use this for initialization
	void Start () {
	
	}

    public void SetManager( GameControlUi sManager)
    {
        m_sManager = sManager;
    }

    public SkeletonAnimation sAni()
    {
        return m_sAnimation;
    }

    void SetState(GeneratorState eState)
    {
        m_eState = eState;

        // Both timers are cleared before SetTrouble rolls, so a new count starts from zero; a
        // failed roll leaves m_fTroubleTime at 0.
        if (GeneratorState.None == m_eState)
        {

            m_fTime = 0.0f;
            m_fTroubleTime = 0.0f;
            m_sManager.IsTrouble = false;

            m_oHammerIcon.SetActive(false);

            m_sAnimation.state.SetAnimation(0, "idle", true);
            m_sAnimation.skeleton.SetToSetupPose();

            
            SetTrouble();

            m_oControlGage.SetActive(false);


        }
        else if (GeneratorState.Ready == m_eState)
        {


            m_oPowerOff.SetActive(true);
            // The five-second shake matches the MustTroubleTime warning window before Trouble.
            Go.to(transform, 5.0f, new GoTweenConfig()
                            .shake(ConstData.TempShake * 10.0f, GoShakeType.Position, 1, true));


                

        }
        else if (GeneratorState.Trouble == m_eState)
        {
            m_oPowerOff.SetActive(false);
            m_sManager.IsTrouble = true;

            m_oControlGage.SetActive(true);

            m_oHammerIcon.SetActive(true);

            m_sAnimation.state.SetAnimation(0, "idle_off", true);
            m_sAnimation.skeleton.SetToSetupPose();

            m_sManager.SetTroubleShow();

               
        }
    }


    void SetGameOver(bool bOver)
    {
        m_bGameOver = bOver;
    }


    void SetTrouble()
    {
        // Only Stage Sample

        if (false == Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            return;
        }

        // Reached only once the sample stage is cleared; after an early return or a failed roll
        // m_fTroubleTime stays 0 and no breakdown follows.
        if(m_pAbility.IsProb(m_iToubleRate))
        {
            m_fTroubleTime = Random.Range(30.0f, LimitTime);
        }

    }

	// Update is called once per frame
	void Update () {

        if(null == m_sManager)
        {
            return;
        }

        if (m_sManager.IsTrouble)
        {
            return;
        }


        if (m_bGameOver)
        {
            return;
        }

        m_fTime += Time.deltaTime;

        // With no trouble rolled, the clock wraps every 60 seconds, and no new roll happens until
        // SetState(None) runs again.
        if (0.0f == m_fTroubleTime)
        {
            if (LimitTime < m_fTime)
            {
                m_fTime = 0.0f;
            }
        }
        else
        {

            if (GeneratorState.None == m_eState)
            {

                // A rolled time of 40 enters Ready once m_fTime passes 35 and Trouble once it
                // passes 40.
                if (m_fTroubleTime - MustTroubleTime < m_fTime)
                {
                    SetState(GeneratorState.Ready);

                }
            }
            else if (GeneratorState.Ready == m_eState)
            {

                if (m_fTroubleTime < m_fTime)
                {
                    SetState(GeneratorState.Trouble);

                }

            }

        }
          
            
        
	}

    void SetGage(float fValue)
    {
        m_sGage.fillAmount = fValue;
    }

    void SetGenerator(GeneratorData gData)
    {
        m_sMachineData = gData;



        if(m_oAnimation)
        {
            Destroy(m_oAnimation);
        }




        // Integer division pairs the levels: Lv 4 or 5 loads Generator02, and Lv 10 loads
        // Generator05.
        string ani = "Common/Generator/Generator0" + ((m_sMachineData.Lv / 2));

        m_oAnimation = (GameObject)Instantiate(Resources.Load(ani));

        m_sAnimation = m_oAnimation.GetComponent<SkeletonAnimation>();

        m_oAnimation.transform.parent = transform;
        m_oAnimation.transform.localScale = Vector3.one;
        m_oAnimation.transform.localPosition = Vector3.zero;

        m_sAnimation.GetComponent<MeshRenderer>().sortingOrder = -2;

        m_oHammerIcon = transform.FindChild("HammerIcon").gameObject;
        
        
        m_oHammerIcon.SetActive(false);


        m_pAbility.Create();

        m_oPowerOff = transform.FindChild("PowerOff").gameObject;
        m_oPowerOff.SetActive(false);


        m_oControlGage = transform.FindChild("ControlGage").gameObject;
        m_sGage = m_oControlGage.transform.FindChild("Gage").GetComponent<UISprite>();

        m_oControlGage.SetActive(false);

        m_iToubleRate = Singleton<GameManager>.Instance.GetTroubleRate();


        // Stat Change
        if (m_sManager.SelectAssist == AssistType.D)
        {

            // Assist D cuts the rate by 10 percent with truncation, so 25 becomes 22.
            float fRate = (float)m_iToubleRate * 0.9f;
            m_iToubleRate = (int)fRate;
 
        }


        // Expect, LimitHero and LimitNormal stages each force the rate to 0, overriding the assist
        // cut.
        if (m_sManager.GetStageData().IsContainMode(STAGEMODE.Expect))
        {

            m_iToubleRate = 0;
        }

        if (m_sManager.GetStageData().IsContainMode(STAGEMODE.LimitHero))
        {

            m_iToubleRate = 0;
        }

        if (m_sManager.GetStageData().IsContainMode(STAGEMODE.LimitNormal))
        {

            m_iToubleRate = 0;
        }

        // The first reset hides the gauge, hammer and power-off widgets and rolls the first
        // trouble time.
        SetState(GeneratorState.None);


    }
}
