/*
 * Shows a detail popup for MenuData.SelectDna, filling a DNA preview, grade stars, type, element
 * and skill labels, and returns the menu manager to MenuData.State when closed. OnAwake caches
 * every sprite in the skill bezel folder so GetSkillIcon can match by name, OnInit builds the
 * view, and the back button or Escape leads to Exit.
 */
using UnityEngine;

public class PopupDnaInfoScript : PopupBaseScript
{
    Sprite[] AllSkillicon;
    public override void OnAwake()
    {
        AllSkillicon = Resources.LoadAll<Sprite>("Common/Icon/NormalSkillBezel");
    }

    void Start()
    {

    }

    public override void OnInit()
    {
        InitStateDnaInfo();
    }

    void InitStateDnaInfo()
    {
        transform.localPosition = new Vector3(0f, -20f, 0f);
        GameObject oDna = transform.FindChild("Dna").gameObject;
        GameObject oBtn = transform.FindChild("BtnBack").gameObject;
        GameObject oSkillIcon = transform.FindChild("SkillIcon").gameObject;
        GameObject oNoSkill = transform.FindChild("NoSkill").gameObject;
        UI2DSprite sSkillIcon = oSkillIcon.GetComponent<UI2DSprite>();
        UILabel sSkillName = transform.FindChild("txtSkillGuide").GetComponent<UILabel>();
        UILabel sGradeTitle = transform.FindChild("txtGrade").GetComponent<UILabel>();
        UILabel sTypeTitle = transform.FindChild("txtType").GetComponent<UILabel>();
        UILabel sElementTitle = transform.FindChild("txtElement").GetComponent<UILabel>();
        UILabel sSkillTitle = transform.FindChild("txtSkill").GetComponent<UILabel>();
        UILabel sContentText = transform.FindChild("txtContent").GetComponent<UILabel>();

        ConstData.SetBtn(oBtn, "BtnBack", "Press", this);
        oDna.SendMessage("SetDnaInfo", MenuData.SelectDna);
        // Hides the preview's own skill child and turns off its collider so the preview takes no
        // touches; the skill is shown in this popup's own widgets instead.
        oDna.transform.FindChild("Skill").gameObject.SetActive(false);
        oDna.GetComponent<BoxCollider>().enabled = false;

        sGradeTitle.text = string.Format("{0} :", Language.Get("Grade", "Ui"));
        // Stars are enabled from Star0 up to the eStar value, so an eStar value of 2 turns on
        // Star0, Star1 and Star2.
        for (int i = 0; i < (int)MenuData.SelectDna.eStar + 1; i++)
        {
            GameObject oStar = sGradeTitle.gameObject.transform.FindChild(string.Format("Star{0}", i)).gameObject;
            oStar.SetActive(true);
        }

        sTypeTitle.text = string.Format("{0} : {1}({2})", Language.Get("Type", "Ui"), MenuData.SelectDna.eDna.ToString(), MenuData.SelectDna.GetTribe());
        sElementTitle.text = string.Format("{0} : {1}", Language.Get("Elemental", "Ui"), Language.Get(MenuData.SelectDna.GetResourceElement(), "Ui"));
        sSkillTitle.text = Language.Get("RaceSkills", "Ui");
        sContentText.text = Language.Get("DnaExplain", "Ui");

        if (MenuData.SelectDna.Skill != null)
        {
            // The real skill name and icon appear only when bGacha is set; otherwise ICON_NO and a
            // placeholder name are shown.
            if (MenuData.SelectDna.bGacha)
            {
                sSkillIcon.sprite2D = GetSkillIcon(MenuData.SelectDna.Skill.Skill.ToString());
                sSkillName.text = MenuData.SelectDna.Skill.Skill.ToString();
            }
            else
            {
                sSkillIcon.sprite2D = GetSkillIcon("NO");
                sSkillName.text = "UnKnown Skill";
            }
            sSkillIcon.MakePixelPerfect();
            oNoSkill.SetActive(false);
        }
        else
        {
            // Without a skill the icon object is hidden and the NoSkill sprite stays visible.
            sSkillName.text = "No Skill";
            oNoSkill.GetComponent<UI2DSprite>().MakePixelPerfect();
            oSkillIcon.SetActive(false);
        }

        // Runs on every opening, after the view is built.
        MenuData.ManagerNew.DelDna(MenuData.SelectDna.Id);
    }

    private Sprite GetSkillIcon(string strIcon)
    {
        
        // The key 'NO' becomes ICON_NO; the first cached sprite with that name wins, and with no
        // match ICON_NO is loaded from the same folder.
        string strFindSkill = "ICON_" + strIcon;
        for (int i = 0; i < AllSkillicon.Length; i++)
        {
            if (AllSkillicon[i].name == strFindSkill)
                return AllSkillicon[i];
        }

        return Resources.Load<Sprite>("Common/Icon/NormalSkillBezel/ICON_NO");
    }

    public override void OnPress(GameObject oBtn)
    {
        if ("BtnMain" == oBtn.name || "BtnBack" == oBtn.name)
        {
            Exit();            
        }
    }

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        // Escape closes only outside the menu tutorial stage and while m_bTouch is set.
        if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch)
        {
            Exit();
        }
    }

    public override void OnExit()
    {
        Destroy(this.gameObject);
        // Returns to the state saved in MenuData.State, so the popup goes back to the screen that
        // opened it, such as the mix selection list.
        m_sManager.SetState(m_sManager.MenuData.State);
    }
}
