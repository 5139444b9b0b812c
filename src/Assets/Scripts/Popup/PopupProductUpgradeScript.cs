/*
 * Shows the upgrade screen for the machine in MenuData.SelectInGameObject. Values up to 5 are
 * production machines, Generator is the generator, and anything else is handled as the MP
 * generator. InitStateProductUpgrade wires the buttons and calls SetMachineInfo, which fills
 * stats, costs and required levels from DataManager tables for the current and next level. It then
 * colours or hides the buttons according to the resulting flags. When MenuData.ProductEffect is
 * set, the popup instead plays a 2-second effect through PlayEffect and shows only an OK button.
 * Confirming an upgrade writes the machine name, index and payment type to MenuData and sets the
 * upgradeMachine net state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PopupProductUpgradeScript : PopupBaseScript 
{
	/// <summary>
	/// Purchase flags start true; SetMachineInfo and InitStateProductUpgrade only clear them.
	/// </summary>
	private bool m_bDp = true;
	private bool m_bGold = true;
	private bool m_bLv = true;
	/// <summary>
	/// m_iGold and m_iDp hold the next level's cost. They stay 0 when the machine is already at its
	/// top level, because SetMachineInfo then reads no upgrade row.
	/// </summary>
	private int m_iGold;
	private int m_iDp;
	/// <summary>
	/// m_iLv is the required level from the current level's row; m_iReqLv is the one from the next
	/// level's row.
	/// </summary>
	private int m_iLv;
	private int m_iReqLv;
	private bool m_bMachinMax;
	/// <summary>
	/// Set when the displayed level reaches m_iMaxLv; it later hides both upgrade buttons.
	/// </summary>
	private bool m_bMaxLv;
	private int m_iMaxLv;
	/// <summary>
	/// While m_bEffect is true, the back button and Escape are ignored. PlayEffect clears it once
	/// m_fEffectTime reaches m_FEffectEndTime.
	/// </summary>
	private bool m_bEffect;
	private float m_fEffectTime;
	private float m_FEffectEndTime = 2.0f;
	/// <summary>
	/// Preview instance built by SetMachineInfo; it is destroyed when a diamond upgrade is
	/// redirected to charging.
	/// </summary>
	private GameObject m_oMachine;

	
	void Start () {
	
	}

	public override void OnInit()
	{
		InitStateProductUpgrade();
	}

    /// <summary>
    /// Fills the stat panel under oControl for the selected machine. The saved level in
    /// DicHaveMachine is 0-based, so iLv = saved + 1 is the displayed level. Below m_iMaxLv, the
    /// row for saved + 1 is read as the upgrade. With bEffect true only current values are shown;
    /// otherwise each stat reads "current &gt; next", with the new value wrapped in NGUI's
    /// [FFFF00]...[-] colour tags.
    /// </summary>
    private void SetMachineInfo(GameObject oControl, bool bEffect)
    {
        GameObject oMachine = null;

        GameObject oGeneratorStat = oControl.transform.parent.transform.FindChild("Trouble").gameObject;
        GameObject oLabelCost = oGeneratorStat.transform.FindChild("txtCost").gameObject;
        GameObject oLabelPercent = oGeneratorStat.transform.FindChild("Percent").gameObject;
        GameObject oCostIcon = oControl.transform.FindChild("CostIcon").gameObject;

        // ui label
        UILabel oLabelLv = oControl.transform.parent.transform.FindChild("txtLv").GetComponent<UILabel>();
        UILabel oLabelSpeed = ConstData.GetChildTransform(oControl.transform, "txtSpeed").GetComponent<UILabel>();
        UILabel oLabelSpeedNum = ConstData.GetChildTransform(oControl.transform, "txtSpeedNum").GetComponent<UILabel>();
        UILabel oLabelAddCost = ConstData.GetChildTransform(oControl.transform, "txtAddCost").GetComponent<UILabel>();
        UILabel oLabelAddCostNum = ConstData.GetChildTransform(oControl.transform, "txtAddCostNum").GetComponent<UILabel>();

        UILabel oLabelGold = transform.FindChild("BtnGoldUpgrade").transform.FindChild("txtBtnGold").GetComponent<UILabel>();
        UILabel oLableDp = transform.FindChild("BtnDpUpgrade").transform.FindChild("txtBtnDp").GetComponent<UILabel>();

        UILabel oLabelCost1 = oLabelCost.transform.FindChild("txtCost1").GetComponent<UILabel>();
        UILabel oLabelPercent1 = oLabelPercent.transform.FindChild("Percent1").GetComponent<UILabel>();

        // 위치조정
        oControl.transform.localPosition = new Vector3(-10, -125, 0);

        // 초기화
        oCostIcon.SetActive(false);
        oLabelCost.GetComponent<UILabel>().text = string.Empty;
        oLabelPercent.GetComponent<UILabel>().text = string.Empty;
        oLabelCost1.text = string.Empty;
        oLabelPercent1.text = string.Empty;

        // 단계가 틀림 5max or generator 10 or mpgenerator max 5			
        oLabelAddCost.text = Language.Get("CostIncrease", "Ui");

        int iSelect;
        int iLv = 0;
        int iLvPercent;

        // Selections 0 to 5 are production machines with 5 levels, keyed in DicHaveMachine as
        // "Product" plus the selection.
        if (5 >= (int)MenuData.SelectInGameObject)
        {
            iSelect = (int)MenuData.SelectInGameObject;
            m_iMaxLv = 5;

            int iProductLv = Singleton<GameManager>.Instance.DicHaveMachine["Product" + iSelect];

            // For example, a saved level of 2 gives iLv 3, which is below 5, so row 3 is read as
            // the upgrade.
            iLv = iProductLv + 1;
            ProductData oCurr = Singleton<DataManager>.Instance.GetProductInfo(iProductLv);
            m_iLv = oCurr.RequireLv;

            if (iLv < m_iMaxLv)
            {
                ProductData oUpgrade = Singleton<DataManager>.Instance.GetProductInfo(iProductLv + 1);

                if (true == bEffect)
                {
                    // With bEffect the prefab follows the current row's Id; otherwise it follows
                    // the next row's, so the preview shows the machine the upgrade leads to.
                    oMachine = Instantiate(Resources.Load("Common/ProductMachine/Machine" + oCurr.Id.ToString())) as GameObject;

                    // ProductTime is shown as an offset from 100, e.g. 15 displays 115%.
                    oLabelSpeedNum.text = string.Format("{0:N0}%", oCurr.ProductTime + 100f);
                    oLabelAddCostNum.text = string.Format("{0}", Singleton<GameManager>.Instance.TotalCost);
                }
                else
                {
                    oMachine = Instantiate(Resources.Load("Common/ProductMachine/Machine" + oUpgrade.Id.ToString())) as GameObject;

                    oLabelSpeedNum.text = string.Format("{0:N0}%[FFFF00] > {1:N0}%[-]", oCurr.ProductTime + 100f, oUpgrade.ProductTime + 100f);
                    oLabelAddCostNum.text = string.Format("{0}[FFFF00] > {1}[-]", Singleton<GameManager>.Instance.TotalCost, Singleton<GameManager>.Instance.TotalCost + oUpgrade.iAddCost);
                }

                m_iReqLv = oUpgrade.RequireLv;
                m_iGold = oUpgrade.Gold;
                m_iDp = oUpgrade.Cash;
            }
            else
            {
                // At the top level no upgrade row is read, so m_iReqLv, m_iGold and m_iDp keep
                // their earlier values, which are 0 on a new popup.
                oMachine = Instantiate(Resources.Load("Common/ProductMachine/Machine" + oCurr.Id.ToString())) as GameObject;

                oLabelSpeedNum.text = string.Format("{0:N0}%", oCurr.ProductTime + 100f);
                oLabelAddCostNum.text = string.Format("{0}", Singleton<GameManager>.Instance.TotalCost);
            }

            oLabelSpeed.text = Language.Get("MonsterProductSpeed", "Ui");
        }
        else if (MenuData.SelectInGameObject == INGAMEOBJECT.Generator)
        {
			// The Generator has 10 levels and turns on its extra stat block and cost icon.
			m_iMaxLv = 10;
			
			oGeneratorStat.SetActive(true);
            oControl.transform.localPosition = new Vector3(-10, -80, 0);

            oCostIcon.SetActive(true);

            oLabelCost1.text = Language.Get("GeneratorPercentContent", "Ui");

            oLabelSpeed.text = Language.Get("MonsterLimit", "Ui");

            int iGenLv = Singleton<GameManager>.Instance.DicHaveMachine["Generator"];
            iLv = iGenLv + 1;

			GeneratorData generatorData = Singleton<DataManager>.Instance.GetGeneratorInfo(iGenLv);
			m_iLv = generatorData.iRequireLv;
			
            if (iLv < m_iMaxLv)
            {				
                GeneratorData oGeneratorUpgrade = Singleton<DataManager>.Instance.GetGeneratorInfo(iGenLv + 1);

                if (true == bEffect)
                {					
                    // Generator prefabs are shared by pairs of levels: integer Lv / 2 picks the
                    // file, e.g. Lv 5 loads Generator02.
                    oMachine = Instantiate(Resources.Load("Common/Generator/Generator0" + (generatorData.Lv / 2))) as GameObject;

                    oLabelSpeedNum.text = string.Format("{0:N0}", generatorData.iMaxUser);
					oLabelAddCostNum.text = string.Format("{0}", Singleton<GameManager>.Instance.TotalCost);
					
					// The percent shown is 100 minus iDeck100, e.g. 30 displays 70%.
					iLvPercent = 100 - generatorData.iDeck100;
					oLabelPercent1.text = string.Format("{0}%", iLvPercent);
                }
                else
                {					
                    oMachine = Instantiate(Resources.Load("Common/Generator/Generator0" + (oGeneratorUpgrade.Lv / 2))) as GameObject;

                    oLabelSpeedNum.text = string.Format("{0:N0}[FFFF00] > {1:N0}[-]", generatorData.iMaxUser, oGeneratorUpgrade.iMaxUser);
					oLabelAddCostNum.text = string.Format("{0}[FFFF00] > {1}[-]", Singleton<GameManager>.Instance.TotalCost, Singleton<GameManager>.Instance.TotalCost + oGeneratorUpgrade.iAddCost);
					
					iLvPercent = 100 - generatorData.iDeck100;
              		int iLvPercentUpgrade = 100 - oGeneratorUpgrade.iDeck100;             
					oLabelPercent1.text = string.Format("{0}%[FFFF00] > {1}%[-]", iLvPercent, iLvPercentUpgrade);                
                }

                m_iReqLv = oGeneratorUpgrade.iRequireLv;
				m_iGold = oGeneratorUpgrade.iUpgradeGold;
                m_iDp = oGeneratorUpgrade.iUpgradeDp;				
            }
            else
            {
                oMachine = Instantiate(Resources.Load("Common/Generator/Generator0" + (generatorData.Lv / 2))) as GameObject;

                oLabelSpeedNum.text = string.Format("{0:N0}", generatorData.iMaxUser);
				oLabelAddCostNum.text = string.Format("{0}", Singleton<GameManager>.Instance.TotalCost);
				
				iLvPercent = 100 - generatorData.iDeck100;
			
				oLabelPercent1.text = string.Format("{0}%", iLvPercent);
            }
        }
        else
        {
            // Any selection that is neither a production machine nor the Generator is read as the
            // MP generator, with 5 levels.
            m_iMaxLv = 5;

            int iMpGenLv = Singleton<GameManager>.Instance.DicHaveMachine["MpGenerator"];
            iLv = iMpGenLv + 1;

            MpGeneratorData mpGeneratorInfo = Singleton<DataManager>.Instance.GetMpGeneratorInfo(iMpGenLv);
            m_iLv = mpGeneratorInfo.RequireLv;

            if (iLv < m_iMaxLv)
            {
                MpGeneratorData oMpGeneratorUpgrade = Singleton<DataManager>.Instance.GetMpGeneratorInfo(iMpGenLv + 1);

                if (true == bEffect)
                {
                    oMachine = Instantiate(Resources.Load("Common/MpGenerator/MpGenerator0" + mpGeneratorInfo.Id.ToString())) as GameObject;

					oLabelSpeedNum.text = string.Format("{0:N0}%", mpGeneratorInfo.ProductTime + 100f);
					oLabelAddCostNum.text = string.Format("{0}", Singleton<GameManager>.Instance.TotalCost);					
                }
                else
                {
                    oMachine = Instantiate(Resources.Load("Common/MpGenerator/MpGenerator0" + oMpGeneratorUpgrade.Id.ToString())) as GameObject;
                  	
                    oLabelSpeedNum.text = string.Format("{0:N0}%[FFFF00] > {1:N0}%[-]", mpGeneratorInfo.ProductTime + 100f, oMpGeneratorUpgrade.ProductTime + 100f);
                    oLabelAddCostNum.text = string.Format("{0}[FFFF00] > {1}[-]", Singleton<GameManager>.Instance.TotalCost, Singleton<GameManager>.Instance.TotalCost + oMpGeneratorUpgrade.iAddCost);                   
                }

                m_iReqLv = oMpGeneratorUpgrade.RequireLv;
                m_iGold = oMpGeneratorUpgrade.Gold;
                m_iDp = oMpGeneratorUpgrade.Cash;
            }
            else
            {
                oMachine = Instantiate(Resources.Load("Common/MpGenerator/MpGenerator0" + mpGeneratorInfo.Id.ToString())) as GameObject;
                oLabelSpeedNum.text = string.Format("{0:N0}%", mpGeneratorInfo.ProductTime + 100f);
                oLabelAddCostNum.text = string.Format("{0}", Singleton<GameManager>.Instance.TotalCost);
            }

            oLabelSpeed.text = Language.Get("ManaMachineContent", "Ui");
        }

        // 현재 최대레벨 체크
        if (iLv < m_iMaxLv)
        {
            // Before an upgrade the label reads e.g. "Lv.3 > Lv.4"; after one, or at the top
            // level, it shows only the current level.
            if (true == bEffect)
            {
                oLabelLv.text = string.Format("Lv.{0}", iLv);
            }
            else
            {
                oLabelLv.text = string.Format("Lv.{0}[FFFF00] > Lv.{1}[-]", iLv, iLv + 1);
            }
        }
        else
        {
            oLabelLv.text = string.Format("Lv.{0}", iLv);
            // Reaching m_iMaxLv sets m_bMaxLv, which InitStateProductUpgrade uses to hide both
            // upgrade buttons.
            m_bMaxLv = true;
        }

        // Named MachineBody so that PlayEffect can find it with GetChildTransform.
        oMachine.name = "MachineBody";
        oMachine.transform.parent = oControl.transform;

        // Each machine type uses its own vertical offset inside oControl.
        if (MenuData.SelectInGameObject == INGAMEOBJECT.Generator)
        {
            oMachine.transform.localPosition = new Vector3(0, 40, 0);
        }
        else if (MenuData.SelectInGameObject == INGAMEOBJECT.MpGenarator)
        {
            oMachine.transform.localPosition = new Vector3(0, 110, 0);
        }
        else
        {
            oMachine.transform.localPosition = new Vector3(0, 80, 0);
        }

        oMachine.transform.localScale = Vector3.one;
        m_oMachine = oMachine;

        // The diamond button's text uses the current row's required level plus one, not the next
        // row's.
        oLableDp.text = string.Format("{0} {1}", Language.Get("LimitLevel", "Ui"), m_iLv + 1);

        // 구입 불가 체크
        if (m_sUserInfo.LEVEL < m_iReqLv && m_sUserInfo.LEVEL < m_iLv)
        {
            m_bDp = false;

			Transform butonDpUpgrade = transform.FindChild("BtnDpUpgrade");
			
			butonDpUpgrade.transform.FindChild("Label").GetComponent<UILabel>().color = Color.red;			
            oLableDp.color = Color.red;			
        }

        // Gold needs the next row's required level itself, so it is stricter than the diamond
        // check above.
        if (m_sUserInfo.LEVEL < m_iReqLv)
        {
            m_bLv = false;
            m_bGold = false;
        }
		
		// 레벨초과
		if(m_iMaxLv <= iLv)
		{
			m_bMachinMax = true;
			m_bDp = false;
			m_bGold = false;
		}
    }

    public override void OnQuestInit()
    {
        
    }

    /// <summary>
    /// 업그레이드 타입 초기화
    /// </summary>
    public void InitStateProductUpgrade()
    {
		// 초기화
		MenuData.ProductUpgradeDp = 0;
		MenuData.ProductUpgradeGold = 0;

		GameObject oBtnOk = transform.FindChild("BtnOk").gameObject;
		GameObject oBackBtn = transform.FindChild("BackBtn").gameObject;
		GameObject oMachine = transform.FindChild("Machine").gameObject;
		GameObject oControl = oMachine.transform.FindChild("ControlStat").gameObject;
		GameObject oBtnDpUpgrade = transform.FindChild("BtnDpUpgrade").gameObject;
		GameObject oBtnGoldUpgrade = transform.FindChild("BtnGoldUpgrade").gameObject;

		// Each button calls Press on this script with itself as the argument.
		oBtnOk.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oBtnOk);
		oBackBtn.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oBackBtn);
		oBtnGoldUpgrade.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oBtnGoldUpgrade);
		oBtnDpUpgrade.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oBtnDpUpgrade);

		// OK stays hidden until UpgradePopup shows it in effect mode.
		oBtnOk.SetActive(false);

		// 최대레벨 체크
		SetMachineInfo(oControl, MenuData.ProductEffect);

		int iSelect = (int)MenuData.SelectInGameObject;
		// The displayed number is the selection plus one, e.g. selection 0 shows No.1.
		int iLv = iSelect + 1;
		string sName = string.Empty;

		// 이름
		if(5 >= (int)MenuData.SelectInGameObject)
		{
			sName = "No." + iLv.ToString() + " " + Language.Get("Creaturegate", "Ui");
		}
		else if(MenuData.SelectInGameObject == INGAMEOBJECT.Generator)
		{
			sName = Language.Get("Generator", "Ui");
		}
		else
		{
			sName = Language.Get("Manasupply", "Ui");
		}

		transform.FindChild("txtName").GetComponent<UILabel>().text = sName;

		UILabel oLabelGold = oBtnGoldUpgrade.transform.FindChild("txtBtnGold").GetComponent<UILabel>();
		UILabel oLabelGuide = transform.FindChild("txtGuide").GetComponent<UILabel>();

		// At the top level these prices are 0, but both buttons are hidden further down.
		oBtnGoldUpgrade.transform.FindChild("Label").GetComponent<UILabel>().text = m_iGold.ToString();
		oBtnDpUpgrade.transform.FindChild("Label").GetComponent<UILabel>().text = m_iDp.ToString();

		oBtnGoldUpgrade.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
		oBtnGoldUpgrade.GetComponent<BoxCollider>().enabled = true;

        oLabelGold.text = string.Format("{0} {1}", Language.Get("LimitLevel", "Ui"), m_iReqLv + 1);
        oLabelGuide.text = Language.Get("IsUpgrade", "Ui");

        if (m_iLv < m_iMaxLv)
        {
            oLabelGold.text = string.Format("{0} {1}", Language.Get("LimitLevel", "Ui"), m_iReqLv + 1);

            if (m_sUserInfo.LEVEL < m_iReqLv)
            {
                m_bGold = false;
            }
        }

        // The requirement text is hidden by default and shown again when any of the three checks
        // below fails. Each failing check also turns the price and requirement text red.
        oBtnGoldUpgrade.transform.FindChild("txtBtnGold").gameObject.SetActive(false);

        if (false == m_bGold)
        {
			oBtnGoldUpgrade.transform.FindChild("txtBtnGold").gameObject.SetActive(true);
            oBtnGoldUpgrade.transform.FindChild("Label").GetComponent<UILabel>().color = Color.red;
            oLabelGold.color = Color.red;
        }

        if(m_sUserInfo.Gold < m_iGold)
        {
			oBtnGoldUpgrade.transform.FindChild("txtBtnGold").gameObject.SetActive(true);
			oBtnGoldUpgrade.transform.FindChild("Label").GetComponent<UILabel>().color = Color.red;
            oLabelGold.color = Color.red;
        }

        if(false == m_bLv)
        {
			oBtnGoldUpgrade.transform.FindChild("txtBtnGold").gameObject.SetActive(true);
			oBtnGoldUpgrade.transform.FindChild("Label").GetComponent<UILabel>().color = Color.red;
            oLabelGold.color = Color.red;
        }
		
		GameObject oEffect = transform.FindChild("FlashEffect").gameObject;

		// Effect mode restarts the flash tween from its first frame and shows Back. It then starts
		// PlayEffect while m_bEffect blocks closing, and UpgradePopup replaces the two payment
		// buttons with OK.
		if(true == MenuData.ProductEffect)
		{
			oEffect.SetActive(true);
	        oEffect.GetComponent<TweenAlpha>().ResetToBeginning();
	        oEffect.GetComponent<TweenAlpha>().PlayForward();

			transform.FindChild("Back").gameObject.SetActive(true);

			m_bEffect = true;

			StartCoroutine("PlayEffect");

			UpgradePopup();
		}
		else
		{
			// Without the effect, UpEffect stays hidden; PlayEffect turns it on only when its
			// timer ends.
			oMachine.transform.FindChild("UpEffect").gameObject.SetActive(false);
		}

		if(true == m_bMaxLv)
		{
			oBtnDpUpgrade.SetActive(false);
			oBtnGoldUpgrade.SetActive(false);
		}

		// A diamond shortfall only turns the price red; OnPress handles it by redirecting to
		// charging.
		if(m_sUserInfo.DP < m_iDp)
		{
			oBtnDpUpgrade.transform.FindChild("txtBtnDp").GetComponent<UILabel>().color = Color.red;
			oBtnDpUpgrade.transform.FindChild("Label").GetComponent<UILabel>().color = Color.red;
		}
		
		// Hidden by default and shown only when m_bDp was cleared in SetMachineInfo.
		oBtnDpUpgrade.transform.FindChild("txtBtnDp").gameObject.SetActive(false);
		
		if(false == m_bDp)
		{
			oBtnDpUpgrade.transform.FindChild("txtBtnDp").gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Hides the machine body and UpEffect and calls SideFadeOut. It then adds Time.deltaTime each
    /// frame until m_FEffectEndTime seconds pass, and finally shows both again and hides Back.
    /// Clearing m_bEffect ends the loop and lets the back button and Escape close the popup again.
    /// </summary>
    private IEnumerator PlayEffect()
    {
        GameObject oMachine0 = transform.FindChild("Machine").gameObject;
        // MachineBody is the instance SetMachineInfo created, so this coroutine has to start after
        // that call.
        GameObject oMachine = ConstData.GetChildTransform(transform, "MachineBody").gameObject;
        oMachine0.transform.FindChild("UpEffect").gameObject.SetActive(false);

        Singleton<SoundManager>.Instance.Play(SFXINDEX.MonsterLvUp, false);

        oMachine.SetActive(false);

        m_sManager.SideFadeOut();

        while (m_bEffect)
        {
            // At 60 frames per second the 2-second wait lasts about 120 frames.
            m_fEffectTime += Time.deltaTime;

            if (m_fEffectTime >= m_FEffectEndTime)
            {
                m_bEffect = false;
                m_fEffectTime = 0f;

                transform.FindChild("Back").gameObject.SetActive(false);

                oMachine0.transform.FindChild("UpEffect").gameObject.SetActive(true);
                oMachine.SetActive(true);
                StopCoroutine("PlayEffect");
            }

            yield return null;
        }
    }

    /// <summary>
    /// 버튼 클릭
    /// </summary>
    /// <param name="oBtn"></param>
    public override void OnPress(GameObject oBtn)
	{
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        int iSelect = (int)MenuData.SelectInGameObject;

        if ("BtnMain" == oBtn.name || "BackBtn" == oBtn.name)
		{
			// Closing is ignored while the upgrade effect is playing.
			if(false == m_bEffect)
			{
				Destroy(gameObject);
				m_sManager.SetState(STATE.Main);
			}
        }
        else if ("BtnGoldUpgrade" == oBtn.name)
        {
			// m_bGold is checked before the gold amount, so a level or top-level block shows
			// CanNotUpgrade rather than LackGold.
			if(true == m_bGold)
			{
				if(m_sUserInfo.Gold >= m_iGold)
				{
					// The cost is stored before the confirmation; UpgradeGoldOk itself does not
					// set it.
					MenuData.ProductUpgradeGold = m_iGold;
					m_sManager.CreatePopupException(gameObject, UpgradeGoldOk, OnTouch, Language.Get("IsMachineUpgrade", "Ui").Replace("\\n", "\n")); //업그레이드 하시겠습니까?
				}
				else
				{
					m_sManager.CreatePopupMessage(gameObject, Language.Get("LackGold", "Ui"));
				}
			}
			else
			{
				string error = Language.Get("CanNotUpgrade", "Ui");
				m_sManager.CreatePopupMessage(gameObject, error.Replace("\\n", "\n"));
			}
        }
        else if ("BtnDpUpgrade" == oBtn.name)
        {
			if(true == m_bDp)
			{
				if(m_sUserInfo.DP >= m_iDp)
				{
					MenuData.ProductUpgradeDp = m_iDp;
					// 다이아 사용
					m_sManager.CreatePopupException(gameObject, UpgradeDpOk, OnTouch, string.Format(Language.Get("UseDiamondUpgrade", "Ui"), m_iDp).Replace("\\n", "\n"));
				}
				else
				{
					// Short of diamonds: the charge message is added and the preview machine is
					// destroyed, while the popup object remains.
					MenuData.ShopCategory = ShopCategory.Dp;
					m_sManager.AddPopup(gameObject, AddPopup.ChargeMessage);
					Destroy(m_oMachine);
				}
			}
			else
			{
				string error = Language.Get("CanNotUpgrade", "Ui");
				m_sManager.CreatePopupMessage(gameObject, error.Replace("\\n", "\n"));
			}
        }
        else if ("BtnOk" == oBtn.name)
        {
			// OK is only visible after the effect, and it returns to the main state.
			Destroy(gameObject);
			m_sManager.SetState(STATE.Main);
        }
	}

    private void Update()
    {
		InputBack();
    }

	private void InputBack()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is blocked during the menu tutorial, while m_bTouch is false, and while the
			// effect plays.
			if(false == Singleton<GameManager>.Instance.IsMenuTutorialStage &&
					m_bTouch &&
					false == m_bEffect)
			{
				Destroy(gameObject);
				m_sManager.SetState(STATE.Main);
			}
		}
	}

	/// <summary>
	/// Switches the popup to its after-upgrade layout: OK becomes the only button.
	/// </summary>
	public void UpgradePopup()
	{
		GameObject oBtnOk = transform.FindChild("BtnOk").gameObject;
		GameObject oBtnGoldUpgrade = transform.FindChild("BtnGoldUpgrade").gameObject;
		GameObject oBtnDpUpgrade = transform.FindChild("BtnDpUpgrade").gameObject;

		oBtnOk.SetActive(true);
		oBtnGoldUpgrade.SetActive(false);
		oBtnDpUpgrade.SetActive(false);

		oBtnOk.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");
	}

	/// <summary>
	/// 다이아 업그레이드
	/// </summary>
	public void UpgradeDpOk()
	{
		// Production machines also record their index; the two generators are identified by name
		// alone. Each branch sets the same net state, followed by a Tapjoy event for that machine
		// and currency.
		MenuData.PurchaseProductType = "cash";
		
		if(5 >= (int)MenuData.SelectInGameObject)
		{
			MenuData.MachineName = "Product";
			MenuData.MachineIdx = (int)MenuData.SelectInGameObject;
			NetData.SetNetState(NetState.upgradeMachine);
			
			Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Product, TapjoyEvent.ProductUpgradeDp, 1);
		}
		else if(MenuData.SelectInGameObject == INGAMEOBJECT.Generator)
		{
			MenuData.MachineName = "Generator";
			NetData.SetNetState(NetState.upgradeMachine);

			Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Product, TapjoyEvent.GeneratorUpgradeDp, 1);
		}
		else if(MenuData.SelectInGameObject == INGAMEOBJECT.MpGenarator)
		{
			MenuData.MachineName = "MpGenerator";
			NetData.SetNetState(NetState.upgradeMachine);
			
			Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Product, TapjoyEvent.MpProductUpgradeDp, 1);
		}
		
		Exit();
	}

	/// <summary>
	/// 골드 업그레이드
	/// </summary>
	public void UpgradeGoldOk()
	{
		// Mirrors UpgradeDpOk with the type "gold" and the gold Tapjoy events.
		MenuData.PurchaseProductType = "gold";
		
		if(5 >= (int)MenuData.SelectInGameObject)
		{
			MenuData.MachineName = "Product";
			MenuData.MachineIdx = (int)MenuData.SelectInGameObject;
			NetData.SetNetState(NetState.upgradeMachine);
			
			Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Product, TapjoyEvent.ProductUpgradeGold, 1);
		}
		else if(MenuData.SelectInGameObject == INGAMEOBJECT.Generator)
		{
			MenuData.MachineName = "Generator";
			NetData.SetNetState(NetState.upgradeMachine);
			
			Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Product, TapjoyEvent.GeneratorUpgradeGold, 1);
		}
		else if(MenuData.SelectInGameObject == INGAMEOBJECT.MpGenarator)
		{
			MenuData.MachineName = "MpGenerator";
			NetData.SetNetState(NetState.upgradeMachine);

			Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Product, TapjoyEvent.MpProductUpgradeGold, 1);
		}
		
		Exit();
	}
}
