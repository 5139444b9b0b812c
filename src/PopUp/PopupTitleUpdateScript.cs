/*
 * Builds an update or maintenance notice popup. A caller sets m_eState and the guide text through
 * SetText, then calls InitPatch, which localizes the labels and picks the title by state. Press on
 * the OK button closes the popup only in the Upgrade state, then runs the callback if one is set.
 */
using UnityEngine;

public class PopupTitleUpdateScript : MonoBehaviour
{
	public enum PatchState
	{
		Upgrade,
		Inspect
	}


	public WWWObject.CompleteCallBack CallBack;
	public PatchState m_eState;
	private string m_strGuide = string.Empty;



	void Start()
	{
	}

	public void SetText( string strGuide )
	{
		m_strGuide = strGuide;
	}

	public void InitPatch()
	{
		//공용폰트
		DataManager.Instance.SetChildFont(transform);

		GameObject oControl = transform.FindChild("oControl").gameObject;

		UILabel oLabelTitle = oControl.transform.FindChild("txtTitle").GetComponent<UILabel>();
		UILabel oLabelContent = oControl.transform.FindChild("txtContent").GetComponent<UILabel>();
		oLabelTitle.text = Language.Get(string.Empty, "Ui");
		oLabelContent.text = Language.Get("UpdateMessage", "Ui");

		GameObject BtnOk = oControl.transform.FindChild("BtnOk").gameObject;
		BtnOk.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");

		
		//업그레이드 알림
		if (PatchState.Upgrade == m_eState)
		{
			oLabelTitle.text = Language.Get("UpdateTitle", "Ui");
		}
		//점검 알림
		else if (PatchState.Inspect == m_eState)
		{
			oLabelTitle.text = Language.Get("InspectionTitle", "Ui");
		}

		// This overwrites the UpdateMessage text set above, so the content shows whatever SetText
		// stored, which means SetText has to be called before InitPatch.
		oLabelContent.text = m_strGuide;
	}

	public void Press(GameObject oBtn)
	{
		if ("BtnOk" == oBtn.name)
		{
			//업그레이드 알림
			if (PatchState.Upgrade == m_eState)
			{
				Destroy(this.gameObject);
			}
			//점검 알림
			else if (PatchState.Inspect == m_eState)
			{
			}
			if (CallBack != null)
			{
				CallBack();
			}
		}
	}
}
