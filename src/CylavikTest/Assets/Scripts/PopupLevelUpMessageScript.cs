/*
 * Shows one notice after a level-up. It reads the level-up message list for a level and puts the
 * first entry's localized text in the content label. Except for PVP entries, it also loads an
 * animated preview for that entry under the Control child. SetLevelData must arrive by SendMessage
 * before Start, because Start builds the whole view from m_lData at once. Closing with OK or
 * Escape runs CallOk and then destroys the popup, so the caller learns of the close only through
 * that callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupLevelUpMessageScript : MonoBehaviour
{
    public delegate void CallBackOk();
    /// <summary>
    /// Runs just before the popup is destroyed, whether it was closed by OK or by Escape.
    /// PopupLevelUpScript sets it to its own ReturnLvUp.
    /// </summary>
    public CallBackOk CallOk = null;

    private GameObject m_oPopupLevelUp = null;

    /// <summary>
    /// Empty until SetLevelData fills it; if it stays empty, Start leaves the content label as the
    /// prefab has it and loads no preview.
    /// </summary>
    List<LevelUpMessageData> m_lData = new List<LevelUpMessageData>();

    void Start()
    {
        InitLevelUpMessage();
    }

    void SetParentObject(GameObject oPopup)
    {
        m_oPopupLevelUp = oPopup;
    }

    /// <summary>
    /// Replaces the list with the entries DataManager returns for lData.iLevel; only the first
    /// entry is ever shown.
    /// </summary>
    void SetLevelData(LevelData lData)
    {
        m_lData = Singleton<DataManager>.Instance.GetLevelUpMessageList(lData.iLevel);
    }

    void InitLevelUpMessage()
    {
        Singleton<DataManager>.Instance.SetChildFont(transform);
        GameObject oControl = transform.FindChild("Control").gameObject;
        GameObject oBtnOk = transform.FindChild("BtnTabOk").gameObject;
        GameObject oPvp = transform.FindChild("PvpIcon").gameObject;

        oBtnOk.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");

        UILabel txtTitle = transform.FindChild("txtTitle").GetComponent<UILabel>();
        UILabel txtContent = transform.FindChild("txtContent").GetComponent<UILabel>();

        ConstData.SetBtn(oBtnOk, "BtnTabOk", "Press", this);
        txtTitle.text = Language.Get("PlayerInfoTitle", "Ui");

        // The PVP icon is turned on first and hidden only in the non-PVP branch, so PVP messages
        // keep the icon and load no preview.
        oPvp.SetActive(true);
        if(0 < m_lData.Count)
        {
            LevelUpMessageData oData = m_lData[0];
            string ContentKeyName = oData.ContentKeyName;
            txtContent.text = Language.Get(ContentKeyName, "Ui");

            GameObject oEffect = null;
            if (oData.eType == LevelUpMessageState.PVP)
            {

            }
            else
            {
                oPvp.SetActive(false);
                // Default animation; only the purchase case switches to idle_off, and it uses the
                // base Machine0 prefab.
                string strState = "idle";

                if (oData.eType == LevelUpMessageState.Creaturegate)
                {
                    oEffect = (GameObject)Instantiate(Resources.Load("Common/ProductMachine/Machine" + oData.Step));
                }
                else if (oData.eType == LevelUpMessageState.Cuefactory)
                {
                    // Integer division maps two steps onto one generator prefab, e.g. Step 4 and
                    // Step 5 both load Generator02.
                    oEffect = (GameObject)Instantiate(Resources.Load("Common/Generator/Generator0" + (oData.Step / 2)));
                }
                else if (oData.eType == LevelUpMessageState.Manasupply)
                {
                    oEffect = (GameObject)Instantiate(Resources.Load("Common/MpGenerator/MpGenerator0" + oData.Step));
                }
                else if (oData.eType == LevelUpMessageState.PurchaseCreaturegate)
                {
                    oEffect = (GameObject)Instantiate(Resources.Load("Common/ProductMachine/Machine0"));
                    strState = "idle_off";
                }

                SkeletonAnimation sAni = oEffect.GetComponent<SkeletonAnimation>();
                // Sorting order 20 draws the preview mesh above lower-ordered renderers.
                sAni.GetComponent<MeshRenderer>().sortingOrder = 20;
                sAni.AnimationName = strState;
                // The preview is reparented under Control and reset to the local origin at unit
                // scale, so it sits wherever the prefab places Control.
                sAni.transform.parent = oControl.transform;
                sAni.transform.localPosition = Vector3.zero;
                sAni.transform.localScale = Vector3.one;
            }

            m_lData.RemoveAt(0);
        }
    }

    public void Press(GameObject oBtn)
    {
        // Only the OK button is handled. The callback runs before Destroy, and Unity carries out
        // Destroy at the end of the frame.
        if("BtnTabOk" == oBtn.name)
        {
            if (CallOk != null)
            {
                CallOk.Invoke();
            }
            Exit();
        }
    }

    void Exit()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        // Escape behaves exactly like OK: the callback runs, then the popup is destroyed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CallOk != null)
            {
                CallOk.Invoke();
            }
            Exit();
        }
    }
}
