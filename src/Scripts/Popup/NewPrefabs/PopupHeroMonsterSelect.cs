/*
 * Shows a popup where the player chooses between a regular monster and its hero form, then records
 * the choice and closes. Start hides the selection controls and plays an intro Spine effect with a
 * Korean or English skin. When that animation ends, its handler reveals the controls, calls
 * InitSlotInfo to fill the left slot with the monster and the right slot with the hero, and
 * destroys the effect. OnPress stores the choice in MenuData.IsSelectResearchHero before calling
 * Quit. Quit sets one of two network states and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class PopupHeroMonsterSelect : PopupBaseScript {

    /// <summary>
    /// Pressing outside the popup asks the manager for a full fade with the flag set to true.
    /// </summary>
    public override void OnSide() {
        m_sManager.TotalFade( true );
    }

    // Use this for initialization
    void Start () {
        // The selection controls stay hidden until the intro effect ends, so the player cannot
        // pick before the slots are filled.
        GameObject oControlSelelct = transform.FindChild( "ControlSelect" ).gameObject;
        oControlSelelct.SetActive( false );

        SkeletonAnimation sEffect = transform.FindChild( "Effect" ).GetComponent<SkeletonAnimation>();

        LanguageCode eLan = Language.CurrentLanguage();
        // Only two skins are ever selected, so every language other than Korean falls back to
        // English.
        if( eLan != LanguageCode.EN && eLan != LanguageCode.KO ) {
            eLan = LanguageCode.EN;
        }

        if( LanguageCode.KO == eLan ) {
            sEffect.skeleton.SetSkin( "kr" );
        }
        else if( LanguageCode.EN == eLan ) {
            sEffect.skeleton.SetSkin( "en" );
        }

        // The controls are revealed, the slots filled and the effect destroyed only once its
        // animation reports End. If the animation never ends, the popup stays empty.
        sEffect.state.End += delegate( Spine.AnimationState state, int trackIndex ) {
            oControlSelelct.SetActive( true );
            InitSlotInfo();
            Destroy( sEffect.gameObject );
        };
    }

    void InitSlotInfo() {
        string strDna = MenuData.GetDnaType();
        string strElement = MenuData.GetElementType();

        // While research is active, its DNA and element override the values from MenuData. Both
        // slots are then built from that same pair.
        if( m_sUserInfo.InfoResearch.IsResearch ) {
            strDna = m_sUserInfo.InfoResearch.GetDnaType();
            strElement = m_sUserInfo.InfoResearch.GetElementType();
        }

        GameObject oControlSelelct = transform.FindChild( "ControlSelect" ).gameObject;

        GameObject oLtControl = oControlSelelct.transform.FindChild( "LtSlot" ).gameObject;
        GameObject oLtSlot = oLtControl.transform.FindChild( "Control" ).gameObject;
        GameObject oRtControl = oControlSelelct.transform.FindChild( "RtSlot" ).gameObject;
        GameObject oRtSlot = oRtControl.transform.FindChild( "Control" ).gameObject;

        GameObject oBtnLtSelect = oLtControl.transform.FindChild( "BtnLtSelect" ).gameObject;
        GameObject oBtnRtSelect = oRtControl.transform.FindChild( "BtnRtSelect" ).gameObject;

        // The monster and its hero form are looked up by the same DNA and element, so the two
        // slots always compare the same base creature.
        MonsterData odMon = Singleton<DataManager>.Instance.GetMonster( strDna, strElement );
        MonsterData odHero = Singleton<DataManager>.Instance.GetHeroMonster( strDna, strElement );

        UILabel uTitle = oControlSelelct.transform.FindChild( "TitleBack" ).transform.FindChild( "txtTitle" ).GetComponent<UILabel>();
        UILabel uContent = oControlSelelct.transform.FindChild( "UnderBack" ).transform.FindChild( "txtContent" ).GetComponent<UILabel>();

        oBtnLtSelect.transform.FindChild( "Label" ).GetComponent<UILabel>().text = Language.Get( "BtnOkLabel", "Ui_Btn" );
        oBtnRtSelect.transform.FindChild( "Label" ).GetComponent<UILabel>().text = Language.Get( "BtnOkLabel", "Ui_Btn" );

        // These names are the ones OnPress compares against, so renaming a button object here or
        // in the prefab breaks its handling.
        ConstData.SetBtn( oBtnLtSelect, "BtnLtSelect", "OnPress", this );
        ConstData.SetBtn( oBtnRtSelect, "BtnRtSelect", "OnPress", this );

        uTitle.text = Language.Get( "ResearchResult", "Ui" );
        // Localized text holds a literal backslash and n, which is turned into a real line break.
        uContent.text = Language.Get( "ResearchContent", "Ui" ).Replace( "\\n", "\n" );

        //몬스터
        GameObject oClone = m_sManager.CreateMonster( odMon );
        // CreateMonster builds a full monster object, but only its "Animation" child is copied
        // into the slot. The source object is destroyed right after. The copy sits 80 units below
        // the slot centre, keeps unit scale and uses the "UI" sorting layer so it draws with the
        // interface.
        GameObject oSlotClone = Instantiate( oClone.transform.FindChild( "Animation" ).gameObject ) as GameObject;
        oSlotClone.transform.parent = oLtSlot.transform;
        oSlotClone.transform.localPosition = new Vector3( 0f, -80f, 0f );
        oSlotClone.transform.localScale = Vector3.one;
        oSlotClone.GetComponent<Renderer>().sortingLayerName = "UI";
        oSlotClone.GetComponent<SkeletonAnimation>().state.SetAnimation( 0, "idle", true );
        Destroy( oClone );

        // A hero model is added to the right slot only when this check passes. The hero's stats
        // and name below are filled in either way.
        if( ConstData.IsContainHeroMosnter( odHero ) ) {
            //히어로몬스터는 히어로몬스터로 저장한다.
            odHero.ViewType = MONSTERTYPE.HERO;
            GameObject oCloneTwo = m_sManager.CreateMonster( odHero );
            GameObject oSlotCloneTwo = Instantiate( oCloneTwo.transform.FindChild( "Animation" ).gameObject ) as GameObject;
            oSlotCloneTwo.transform.parent = oRtSlot.transform;
            oSlotCloneTwo.transform.localPosition = new Vector3( 0f, -80f, 0f );
            oSlotCloneTwo.transform.localScale = Vector3.one;
            oSlotCloneTwo.GetComponent<Renderer>().sortingLayerName = "UI";
            oSlotCloneTwo.GetComponent<SkeletonAnimation>().state.SetAnimation( 0, "idle", true );
            Destroy( oCloneTwo );
        }

        //정보
        UILabel uLtHp = oLtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtHpNum" ).GetComponent<UILabel>();
        UILabel uLtAtk = oLtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtAttackNum" ).GetComponent<UILabel>();
        UILabel uLtDef = oLtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtDefenceNum" ).GetComponent<UILabel>();

        UILabel uRtHp = oRtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtHpNum" ).GetComponent<UILabel>();
        UILabel uRtAtk = oRtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtAttackNum" ).GetComponent<UILabel>();
        UILabel uRtDef = oRtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtDefenceNum" ).GetComponent<UILabel>();

        UILabel uLtH = oLtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtHp" ).GetComponent<UILabel>();
        UILabel uLtA = oLtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtAttack" ).GetComponent<UILabel>();
        UILabel uLtD = oLtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtDefence" ).GetComponent<UILabel>();

        UILabel uRtH = oRtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtHp" ).GetComponent<UILabel>();
        UILabel uRtA = oRtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtAttack" ).GetComponent<UILabel>();
        UILabel uRtD = oRtSlot.transform.parent.FindChild( "Info" ).transform.FindChild( "txtDefence" ).GetComponent<UILabel>();

        uLtH.text = Language.Get( "Hp", "Ui" );
        uLtA.text = Language.Get( "Attack", "Ui" );
        uLtD.text = Language.Get( "Defense", "Ui" );

        uRtH.text = Language.Get( "Hp", "Ui" );
        uRtA.text = Language.Get( "Attack", "Ui" );
        uRtD.text = Language.Get( "Defense", "Ui" );

        ArrayList arrSlot = new ArrayList();
        arrSlot.Add( oLtSlot );
        arrSlot.Add( oRtSlot );

        // The grade count is how many children of "Element" are switched on. For example, a count
        // of 3 activates children 0, 1 and 2, so "Element" needs at least that many children.
        int iLtCnt = odMon.GetGradeCount();
        int iRtCnt = odHero.GetGradeCount();

        // The slots list only sets the order: index 0 is the monster and index 1 is the hero.
        for( int iCount = 0; iCount < arrSlot.Count; iCount++ ) {
            GameObject oParentSlot = ( GameObject )arrSlot[ iCount ];
            GameObject goElement = ConstData.GetChildTransform( oParentSlot.transform, "Element" ).gameObject;

            UILabel uName = ConstData.GetChildTransform( oParentSlot.transform, "txtName" ).GetComponent<UILabel>();
            UISprite uElement = ConstData.GetChildTransform( oParentSlot.transform, "Element" ).GetComponent<UISprite>();

            if( iCount == 0 ) {
                for( int iChild = 0; iChild < iLtCnt; iChild++ ) {
                    goElement.transform.GetChild( iChild ).gameObject.SetActive( true );
                }

                // The left slot shows base stats cast to int, so any fractional part is dropped.
                // The right slot shows the hero's Hp, Attack and Defence as they are.
                int iHp = ( int )odMon.BaseHp;
                int iAttack = ( int )odMon.BaseAttack;
                int iDefence = ( int )odMon.BaseDefence;

                uLtHp.text = iHp.ToString();
                uLtAtk.text = iAttack.ToString();
                uLtDef.text = iDefence.ToString();

                uName.text = odMon.GetName;
                // Each element maps to an icon sprite. An element not listed here leaves the
                // sprite as it is in the prefab.
                if( odMon.BaseElement == ELEMENT.FIRE ) {
                    uElement.spriteName = "IconFire";
                }
                else if( odMon.BaseElement == ELEMENT.W ) {
                    uElement.spriteName = "IconWater";
                }
                else if( odMon.BaseElement == ELEMENT.T ) {
                    uElement.spriteName = "IconTree";
                }
                else if( odMon.BaseElement == ELEMENT.N ) {
                    uElement.spriteName = "IconNon";
                }
                else if( odMon.BaseElement == ELEMENT.C ) {
                    uElement.spriteName = "icon-null";
                }
            }
            else if( iCount == 1 ) {
                for( int iChild = 0; iChild < iRtCnt; iChild++ ) {
                    goElement.transform.GetChild( iChild ).gameObject.SetActive( true );
                }

                uRtHp.text = odHero.Hp.ToString();
                uRtAtk.text = odHero.Attack.ToString();
                uRtDef.text = odHero.Defence.ToString();
                uName.text = odHero.GetName;

                if( odHero.BaseElement == ELEMENT.FIRE ) {
                    uElement.spriteName = "IconFire";
                }
                else if( odHero.BaseElement == ELEMENT.W ) {
                    uElement.spriteName = "IconWater";
                }
                else if( odHero.BaseElement == ELEMENT.T ) {
                    uElement.spriteName = "IconTree";
                }
                else if( odHero.BaseElement == ELEMENT.N ) {
                    uElement.spriteName = "IconNon";
                }
                else if( odHero.BaseElement == ELEMENT.C ) {
                    uElement.spriteName = "icon-null";
                }
            }
        }
    }

    void Update () {
    }

    public override void OnPress( GameObject oBtn ) {
        // The button sound plays for every press, including names that match no branch.
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        if( "BtnLtSelect" == oBtn.name ) {
            // The choice is stored before Quit, so it is already set when the network state
            // changes.
            MenuData.IsSelectResearchHero = false;
            Quit();
        }
        else if( "BtnRtSelect" == oBtn.name ) {
            MenuData.IsSelectResearchHero = true;
            Quit();
        }
        else if( "BtnLtInfo" == oBtn.name ) {
            // Both info buttons show the same "ComingSoon" message in a popup parented to this
            // one.
            string strMessage = Language.Get( "ComingSoon", "Ui" ).Replace( "\\n", "\n" );
            m_sManager.CreatePopupMessage( gameObject, strMessage );
        }
        else if( "BtnRtInfo" == oBtn.name ) {
            string strMessage = Language.Get( "ComingSoon", "Ui" ).Replace( "\\n", "\n" );
            m_sManager.CreatePopupMessage( gameObject, strMessage );
        }
    }

    private void Quit() {
        D.log( "Quit" );
        // The network state depends only on whether the research was hurried, not on which monster
        // was chosen. The popup is destroyed after that state is set.
        if( MenuData.IsResearchHurry ) {
            D.log( "ResearchHurry" );
            NetData.SetNetState( NetState.ResearchHurry );
        }
        else {
            D.log( "ResearchComplete" );
            NetData.SetNetState( NetState.ResearchComplete );
        }
        Destroy( gameObject );
    }
}
