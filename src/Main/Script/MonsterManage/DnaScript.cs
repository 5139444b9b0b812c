/*
 * Draws one DNA icon. The image's sprite name is built from the DNA kind, element, star grade and
 * skill, with one star sprite per position from DataManager and an optional skill icon.
 * ViewDnaSelect greys the icon and numbers it when its DnaInfo is in a selection list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DnaScript : MonoBehaviour
{
    UISprite m_sImage = null;
    UI2DSprite m_sSkill = null;
    DnaInfo m_sDnaInfo = null;

    void Awake()
    {
        m_sImage = GetComponent<UISprite>();
        // The Skill child is optional. Without it m_sSkill stays null, and SetDnaInfo skips the
        // skill icon.
        Transform tfSkill = transform.FindChild("Skill");
        if (tfSkill)
        {
            m_sSkill = tfSkill.GetComponent<UI2DSprite>();
        }
    }

    // Use this for initialization
    void Start()
    {

    }
    public DnaInfo GetDnaInfo
    {
        get
        {
            return m_sDnaInfo;
        }
    }
    void SetNoDna()
    {
        m_sSkill.gameObject.SetActive(false);
    }
    void SetDnaInit()
    {
        m_sDnaInfo = null;
    }
    void SetDnaInfo(DnaInfo dInfo)
    {
        m_sDnaInfo = dInfo;
        if (null != m_sSkill) {
            if (m_sDnaInfo.Skill != null) {
                // Gacha DNA shows its own skill's icon. Other DNA with a skill shows the shared
                // DnaSkill icon, and DNA with no skill hides the icon.
                if(m_sDnaInfo.bGacha){
                    string strSkillIconName = m_sDnaInfo.Skill.Skill.ToString();
                    m_sSkill.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(strSkillIconName); 
                }else{
                    m_sSkill.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill("DnaSkill"); 
                }
            }
            else {
                m_sSkill.gameObject.SetActive(false);
            }
        }
        // eStar is zero-based, so grade 0 is written as 1 in the sprite name.
        int iStar = (int)dInfo.eStar + 1;
        string strName = "1_WATER_A";
        // O and G use fixed sprites. Other kinds use element_kind_SKILL or element_kind_GENE. At
        // grade 0 this becomes 1_element_kind, so the skill and gene variants are dropped.
        if (dInfo.eDna == DNA.O)
        {
            strName = "O";
        }
        else if (dInfo.eDna == DNA.G)
        {
            strName = "G";
        }
        else
        {
			if(m_sDnaInfo.Skill != null){
				strName = dInfo.GetResourceElement()+"_" + dInfo.eDna.ToString() + "_SKILL";
			}else{
				strName = dInfo.GetResourceElement()+"_" + dInfo.eDna.ToString() + "_GENE";
			}
			if ((int)dInfo.eStar == 0)
            {
                strName = iStar.ToString() + "_" + dInfo.GetResourceElement() + "_" + dInfo.eDna.ToString();
            }
        }
        GameObject tempStar = transform.FindChild("ControlStar").gameObject;
        // Destroy removes the old stars at the end of the frame, so childCount stays stable while
        // this loop runs.
        for (int i = 0; i < tempStar.transform.childCount; ++i)
        {
            Destroy(tempStar.transform.GetChild(i).gameObject);
        }
        Vector3[] vPos =  Singleton<DataManager>.Instance.GetStarPos(dInfo.eStar);
        for (int i = 0; i < vPos.Length;++i )
        {
            GameObject oStar = (GameObject)Instantiate(Singleton<DataManager>.Instance.TEMPSTAR);
			oStar.transform.parent = tempStar.transform;
			oStar.transform.localScale = Vector3.one;
			oStar.transform.localPosition =  vPos[i];
			oStar.GetComponent<UI2DSprite>().depth = 10;
        }
        m_sImage.spriteName = strName;
  
     
    }
    void ViewDnaSelect(List<DnaInfo> ListSelect)
    {
		// Any previous count label is removed first, so repeated calls never stack labels.
		Transform tempCount = m_sImage.transform.FindChild("Count");
		if (null != tempCount) {
			Destroy(tempCount.gameObject);
		}
        // Membership uses List.Contains. The number shown is the 1-based index of the first entry
        // for which IsSame holds, so a match at index 2 shows 3.
        if (ListSelect.Contains(m_sDnaInfo))
        {
			m_sImage.color = Color.grey;
            for (int i = 0; i < ListSelect.Count; ++i)
            {
                DnaInfo sInfo = ListSelect[i];
                if (m_sDnaInfo.IsSame(sInfo))
                {
					GameObject tempText = (GameObject)Instantiate(Resources.Load("MainUi/txtCount"));
					tempText.name = "Count";
					tempText.transform.parent = m_sImage.transform;
					tempText.transform.localPosition = Vector3.zero;
                    tempText.transform.localScale = Vector3.one;
					UILabel comText = tempText.GetComponent<UILabel>();
					comText.text = (i+1).ToString();
					break;
                }
            }
        }
        else
        {
			m_sImage.color = Color.white;
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
