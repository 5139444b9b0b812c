/*
 * Shows a popup that lists event payment packages, with a countdown to the package sale deadline.
 * Setup wires the exit button, fills the guide text, starts a timer coroutine that refreshes once
 * a second, and then builds one slot for each package whose category is not throw_. A slot's sell
 * button finds its package again from the number in the slot's name and opens the package popup
 * for it. The exit button or Escape closes the popup and puts the manager back into its menu
 * state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupPackageListScript : PopupBaseScript
{
    private bool m_bSaleEnd;       // 패키지 타이머를 판별하기 위한 변수
    
    // Prefabs
    private GameObject SLOT;

    public override void OnSide()
    {
        m_sManager.TotalFade(true);
    }

    public override void OnAwake()
    {
        // The slot prefab is loaded once here and then cloned for every package in CreateSlot.
        SLOT = (GameObject)Resources.Load("MainUi/EventSlot");
    }

    public override void OnInit()
    {
        InitPackageList();
    }
    #region OnInit Func
    private void InitPackageList()
    {
        GameObject oBtnExit = this.transform.FindChild("BtnExit").gameObject;

        GameObject oControl = this.transform.FindChild("Control").gameObject;
        GameObject oBottomLine = this.transform.FindChild("BottomLine").gameObject;
        GameObject oSellPeriodBack = this.transform.FindChild("SellPeriodBack").gameObject;
        UILabel uLimitTime = oSellPeriodBack.transform.FindChild("txtPeriodDay").GetComponent<UILabel>();
        UILabel uContent = oBottomLine.transform.FindChild("txtContent").GetComponent<UILabel>();

        ConstData.SetBtn(oBtnExit, "BtnExit", "Press", this);

        uContent.text = Language.Get("SubscriptionGuide0", "Ui").Replace("\\n", "\n");

        // StartCoroutine runs the timer body up to its first yield at once, so m_bSaleEnd is
        // already set when CreateSlot runs next; reversing these two calls would leave expired
        // slots looking sellable.
        StartCoroutine(SetLimitTimer());
        CreateSlot(oControl);
    }

    // 타이머에 대한 코루틴
    private IEnumerator SetLimitTimer()
    {
        GameObject oSellPeriodBack = this.transform.FindChild("SellPeriodBack").gameObject;
        UILabel uLimitTime = oSellPeriodBack.transform.FindChild("txtPeriodDay").GetComponent<UILabel>();
        string strDay = Language.Get("Day", "Ui");
        string strHour = Language.Get("Hour", "Ui");
        string strMinute = Language.Get("Minute", "Ui");
        string strSecond = Language.Get("Second", "Ui");

        int OneDaySecond = 24 * 60 * 60;
        int OneHourSecond = 60 * 60;

        while (true)
        {
            TimeSpan span = MenuData.Config.LimitPackage - Singleton<GameManager>.Instance.NowTime;

            // Each part comes from the total seconds. For 90061 seconds: day 1, hour 25.02 % 24 =
            // 1, minute 1501 % 60 = 1, second 1.
            int iDay = (int)((float)span.TotalSeconds / 60f / 60f / 24f);
            int iHour = (int)((float)span.TotalSeconds / 60f / 60f % 24f);
            int iMinute = (int)((float)span.TotalSeconds / 60f % 60f);
            int iSecond = (int)((float)span.TotalSeconds % 60f);

            // Once the deadline passes, the label shows the finished text and the sale-end flag is
            // set. The loop keeps running anyway.
            if (0 >= span.TotalSeconds)
            {
                uLimitTime.text = Language.Get("FinishPackage", "Ui");

                m_bSaleEnd = true;
            }
            else if (OneDaySecond < span.TotalSeconds)
            {
                uLimitTime.text = string.Format("{0}: {1}{2} {3:00}{4}", Language.Get("EventStageTime", "Ui"), iDay, strDay, iHour, strHour);
            }
            else if (OneHourSecond < span.TotalSeconds)
            {
                uLimitTime.text = string.Format("{0}: {1:00}{2} {3:00}{4}", Language.Get("EventStageTime", "Ui"), iHour, strHour, iMinute, strMinute);
            }
            else
            {
                uLimitTime.text = string.Format("{0}: {1:00}{2} {3:00}{4}", Language.Get("EventStageTime", "Ui"), iMinute, strMinute, iSecond, strSecond);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    private void CreateSlot(GameObject oControl)
    {
        // Clears any slots built by an earlier init so they don't pile up.
        for (int i = 0; i < oControl.transform.childCount; i++) Destroy(oControl.transform.GetChild(i).gameObject);

        float fMinPosX = -450;
        float fMinPosY = 20;
        float fPosX = 300;

        List<PaymentData> ListPayment = Singleton<DataManager>.Instance.GetAllEventPayment();

        int iCount = 0;
        for (int i = 0; i < ListPayment.Count; i++)
        {
            PaymentData data = ListPayment[i];

            if (data.eCategory == EventPackageCategory.throw_) continue;

            GameObject oSlot = (GameObject)Instantiate(SLOT);
            // The name carries i, the index into the full payment list, and not iCount. OnPress
            // parses it back to index the same list, so skipped throw_ entries don't shift the
            // lookup.
            oSlot.name = "Slot" + i;
            oSlot.transform.parent = oControl.transform;
            // Shown slots are laid out left to right 300 apart: the first at x -450, the third at
            // 150.
            oSlot.transform.localPosition = new Vector3(fMinPosX + fPosX * iCount,
                                                        fMinPosY,
                                                        0);
            oSlot.transform.localScale = Vector3.one;
            oSlot.SendMessage("SetInit", data);
            ConstData.SetBtn(oSlot, "BtnSell", "Press", this);

            if (m_bSaleEnd)
            {
                // Packages in the month30 and start categories stay sellable after the deadline.
                if (EventPackageCategory.month30 != data.eCategory && EventPackageCategory.start != data.eCategory)
                {
                    oSlot.SendMessage("SaleEnd");
                }
            }

            ++iCount;
        }
    }
    #endregion

    #region Button Func
    public override void OnPress(GameObject oBtn)
    {
        if ("BtnExit" == oBtn.name)
        {
            Exit();
        }
        else if (oBtn.name.Contains("BtnSell"))
        {
            // Removes "Slot" from the parent's name to get the list index, e.g. "Slot3" gives 3.
            int iSlotNum = int.Parse(oBtn.transform.parent.name.Replace("Slot",string.Empty));
            List<PaymentData> ListPackage = Singleton<DataManager>.Instance.GetAllEventPayment();
            PaymentData data = ListPackage[iSlotNum];

            m_sManager.CreatePopupEventPackage(this.gameObject, data);
        }
    }

    public override void OnExit()
    {
        Destroy(this.gameObject);
        m_sManager.SetState(m_sManager.MenuData.State);
    }
    #endregion


    void Start()
    {

    }
    void Update()
    {
        InputBack();
    }
    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored during the menu tutorial stage and while m_bTouch is false.
            if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
                return;
            if (m_bTouch == false)
                return;

            Exit();
        }
    }
}
