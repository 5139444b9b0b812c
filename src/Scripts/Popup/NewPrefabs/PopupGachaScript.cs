/*
 * Shows a gacha popup for the gacha kind held in MenuData.GachaState. OnInit passes the config and
 * that kind to a GachaInfo, which reads the player's currency, free tickets, inventory counts and
 * running events once. OnInit then fills the title, odds, prices, ticket and discount widgets from
 * GachaInfo's getters. A button press comes back through OnPress, which records the pull count and
 * hands the matching inventory flags to CheckInventory. CheckInventory stops at an inventory
 * warning or a shortage popup, and otherwise either starts a friendship pull at once or opens a
 * confirmation whose OK path, CallBackOk, starts the request.
 */
#define UNITY_EDITOR

using UnityEngine;

public class PopupGachaScript : PopupBaseScript {

    /// <summary>
    /// Chooses which event CallBackOk reports through DataManager; no other method here reads it.
    /// </summary>
    private GachaType m_eGachaType;
    /// <summary>
    /// Built once with the popup; OnInit fills it, and OnPress, CheckInventory and the labels all
    /// read its flags and strings afterwards.
    /// </summary>
    GachaInfo m_gInfo = new GachaInfo();


    /// <summary>
    /// Sends both draw buttons to this popup's OnPress; OnPress tells them apart by the object
    /// names BtnDp and BtnDp5.
    /// </summary>
    public override void OnAwake() {
        ConstData.SetBtn( gameObject, "BtnDp", "Press", this );
        ConstData.SetBtn( gameObject, "BtnDp5", "Press", this );
    }

    public override void OnInit() {
        m_sManager.BtFadeIn();

        gameObject.SetActive( true );
        m_sManager.SetBtnHome( false );
        // The home button also reports to OnPress, where it arrives under the name BtnMain and
        // closes the popup.
        m_sManager.SetBtnHomeEvent( "Press", this );

        // SetConfig has to run before SetGachaType, because SetGachaType reads the prices from
        // Config as soon as it is called.
        m_gInfo.SetConfig( MenuData.Config );
        m_gInfo.SetGachaType( MenuData.GachaState );

        //타이틀
        UILabel uTitle = transform.FindChild( "TitleBack" ).transform.FindChild( "Label" ).GetComponent<UILabel>();
        uTitle.text = m_gInfo.GetTitle();
        // GachaInfo sets the title colour: white for 2-3 DNA and monster pulls, yellow for 3-4 DNA
        // and premium pulls, and the default white for friendship pulls.
        uTitle.color = m_gInfo.colTitle;

        //내용
        transform.FindChild( "UnderBack" ).transform.FindChild( "txtContent" ).GetComponent<UILabel>().text = m_gInfo.GetContent();
        
        //컨트롤
        Transform tCtrlGacha = transform.FindChild( "ControlGacha" );
        SkeletonAnimation aniGacha = tCtrlGacha.FindChild( "AniGacha" ).GetComponent<SkeletonAnimation>();
        // Each gacha kind has its own animation name, from shop_gatcha_A for friendship through
        // shop_gatcha_E for premium monsters.
        aniGacha.AnimationName = m_gInfo.GetAniName();
        tCtrlGacha.FindChild( "tOne" ).GetComponent<UILabel>().text = m_gInfo.GetBtnOne();
        tCtrlGacha.FindChild( "tTwo" ).GetComponent<UILabel>().text = m_gInfo.GetBtnTwo();
        tCtrlGacha.FindChild( "tOnePercent" ).GetComponent<UILabel>().text = m_gInfo.GetPercentOne();
        tCtrlGacha.FindChild( "tTwoPercent" ).GetComponent<UILabel>().text = m_gInfo.GetPercentTwo();

        UILabel uDraw1 = ConstData.GetChildTransform( transform, "Draw1" ).GetComponent<UILabel>();
        UILabel uDraw5 = ConstData.GetChildTransform( transform, "Draw5" ).GetComponent<UILabel>();
        UILabel uOne = ConstData.GetChildTransform( transform, "One" ).GetComponent<UILabel>();
        UILabel uFive = ConstData.GetChildTransform( transform, "Five" ).GetComponent<UILabel>();
        uOne.text = m_gInfo.GetPriceOne();
        uFive.text = m_gInfo.GetPriceTwo();

        //상단
        uDraw1.text = Language.Get( "Draw1", "Ui" );
        uDraw5.text = Language.Get( "Draw5", "Ui" );

        // An unaffordable count turns both its price and its caption red, but the button stays
        // active, so CheckInventory checks the same flag again when it is pressed.
        if( !m_gInfo.IsPurchaseOne ) {
            uOne.color = Color.red;
            uDraw1.color = Color.red;
        }
        if( !m_gInfo.IsPurchaseFive ) {
            uFive.color = Color.red;
            uDraw5.color = Color.red;
        }

        // With a ticket held, the single-pull price is replaced by 0. For example, a 2-3 DNA gacha
        // with FreeDna23 = 2 shows the PullDna2_3 sprite, a count of 2 and a single price of 0,
        // while the five-pull price is left as read from Config.
        UISprite uFreeTicket = transform.FindChild( "FreeTicket" ).GetComponent<UISprite>();
        if( m_gInfo.IsHaveFreeTicket ) {
            uFreeTicket.gameObject.SetActive( true );
            uFreeTicket.spriteName = m_gInfo.GetFreeTicketName();
            uFreeTicket.transform.FindChild( "FreeCount" ).GetComponent<UILabel>().text = m_gInfo.GetFreeCnt();
            uOne.text = "0";
        }
        else {
            uFreeTicket.gameObject.SetActive( false );
        }

        // A friendship gacha has one button: the five-pull button is hidden, the single button is
        // moved to a fixed spot, and its currency icon becomes the Heart sprite.
        if( m_gInfo.IsFriendGacha() ) {
            Transform tOne = ConstData.GetChildTransform( transform, "BtnDp" );
            Transform tFive = ConstData.GetChildTransform( transform, "BtnDp5" );
            tFive.gameObject.SetActive( false );

            tOne.localPosition = new Vector3( 0f, -213.8f, 0f );
            tOne.transform.FindChild( "Sprite" ).GetComponent<UISprite>().spriteName = "Heart";
        }

        //이벤트
        Transform tDiscount = transform.FindChild( "Discount" );
        // Both labels are filled even when the panel is hidden; for a kind with no running event
        // they keep GachaInfo's 70/30 defaults.
        tDiscount.FindChild( "tOnePercent" ).GetComponent<UILabel>().text = m_gInfo.GetDiscountPercentOne();
        tDiscount.FindChild( "tTwoPercent" ).GetComponent<UILabel>().text = m_gInfo.GetDiscountPercentTwo();
        if( m_gInfo.IsDiscount ) {
            tDiscount.gameObject.SetActive( true );
        }
        else {
            tDiscount.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Every press plays the click sound first, including presses on names that match no branch.
    /// </summary>
    public override void OnPress( GameObject oBtn ) {
        Singleton<SoundManager>.Instance.PlayBtn( SFXINDEX.BUTTONSELECT );

        if( "BtnMain" == oBtn.name ) {
            Destroy( gameObject );
            m_sManager.SetState( MenuData.State );
        }
        else if( "BtnDp" == oBtn.name ) {
            // TenGacha is set before the check because CallBackOk reads it later to add either 1
            // or 5 to the quest counter.
            Singleton<GameManager>.Instance.PullCount = GachaCount.One;
            MenuData.TenGacha = false;
            CheckInventory( m_gInfo.IsOverDna, m_gInfo.IsOverMonster, true );
        }
        else if( "BtnDp5" == oBtn.name ) {
            Singleton<GameManager>.Instance.PullCount = GachaCount.Five;
            MenuData.TenGacha = true;
            // A five-pull uses the Five inventory flags, which trip while fewer than five free
            // slots remain, not only when the inventory is full.
            CheckInventory( m_gInfo.IsOverDnaFive, m_gInfo.IsOverMonsterFive, false );
        }
    }

    //인벤토리 체크
    private void CheckInventory( bool IsSetOverDna, bool IsSetOverMon, bool IsOne ) {
        bool IsOverDna = false;
        bool IsOverMonster = false;

        // Only the inventories a gacha kind can fill are checked: friendship checks both, DNA
        // kinds check only DNA, and monster kinds check only monsters. Any other kind leaves both
        // flags false and skips this gate.
        switch( m_gInfo.GetGachaType() ) {
            case GACHA.FRIEND:
                IsOverDna = IsSetOverDna;
                IsOverMonster = IsSetOverMon;
                break;

            case GACHA.TWOTHREEDNA:
            case GACHA.THREEFOURDNA:
                IsOverDna = IsSetOverDna;
                break;

            case GACHA.MONSTER:
            case GACHA.Monster_Premium:
                IsOverMonster = IsSetOverMon;
                break;
        }

        // The DNA warning is tested first, so when both inventories are over the limit, only the
        // DNA warning is shown.
        if( IsOverDna ) {
            MenuData.WarningState = PopupWarning.DnaInventory;
            m_sManager.AddPopup( gameObject, AddPopup.Warning );
            return;
        }

        if( IsOverMonster ) {
            MenuData.WarningState = PopupWarning.MonsterInventory;
            m_sManager.AddPopup( gameObject, AddPopup.Warning );
            return;
        }

        // IsOne chooses between the single and five-pull affordability flags that GachaInfo
        // computed when the popup opened.
        if( IsOne ? !m_gInfo.IsPurchaseOne : !m_gInfo.IsPurchaseFive ) {
            if( m_gInfo.IsFriendGacha() ) {
                // The localized text stores line breaks as a literal backslash-n, which is turned
                // into a real newline here.
                string strMessage = Language.Get( "LackFriendPoint", "Ui" ).Replace( "\\n", "\n" );
                m_sManager.CreatePopupMessage( gameObject, strMessage );
            }
            else {
                // For a diamond shortage, the shop category is set to Dp before the charge popup
                // opens.
                MenuData.ShopCategory = ShopCategory.Dp;
                m_sManager.AddPopup( gameObject, AddPopup.ChargeMessage );
            }
            return;
        }

        //가챠가 우정가챠인 경우 팝업창 없이 넘어간다.
        if( m_gInfo.IsFriendGacha() ) {
            Destroy( gameObject );
            NetData.SetNetState( NetState.Gacha );
        }
        else {
            // CallBackOk runs on confirmation and OnTouch is passed as the second callback. The
            // prompt comes from GetGachaTxt, which shows the free-ticket text or the price of the
            // chosen count.
            m_sManager.CreatePopupException( gameObject, new WWWObject.CompleteCallBack( CallBackOk ), new WWWObject.CompleteCallBack( OnTouch ),
                                                        m_gInfo.GetGachaTxt( IsOne ) );
        }
    }
    
    /// <summary>
    /// Escape closes the popup like the home button, but only outside the menu tutorial and while
    /// m_bTouch is true.
    /// </summary>
    void Update() {
        if( Input.GetKeyDown( KeyCode.Escape ) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch ) {
            Destroy( gameObject );
            m_sManager.SetState( MenuData.State );
        }
    }
    /// <summary>
    /// Runs after the diamond or ticket confirmation. It updates the quest counter and reports the
    /// event, then sets the net state, which starts the same Gacha step that friendship pulls reach
    /// directly.
    /// </summary>
    private void CallBackOk() {
        if ( Singleton<GameManager>.Instance.IsQuestIng )
        {
            // Only 3-4 DNA pulls made while a quest is in progress count toward
            // QuestDna34GachaCount: 1 for a single pull and 5 when TenGacha marks a five-pull.
            if (MenuData.GachaState == GACHA.THREEFOURDNA)
            {
                if (!MenuData.TenGacha)
                {
                    Singleton<GameManager>.Instance.ControlQuest.QuestDna34GachaCount++;
                }
                else
                {
                    Singleton<GameManager>.Instance.ControlQuest.QuestDna34GachaCount += 5;
                }
            }
        }

        // Each GachaType value maps to one event name; a value that matches none of these branches
        // reports nothing and still reaches the net-state change below.
        if (m_eGachaType == GachaType.Monster)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gacha, NewTapjoyEvt.Gacha.ToString(), TapjoyEvent.Hero2_3.ToString(), 1);
        }
        else if (m_eGachaType == GachaType.MonsterPremium)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gacha, NewTapjoyEvt.Gacha.ToString(), TapjoyEvent.Hero3_4.ToString(), 1);
        }
        else if (m_eGachaType == GachaType.DNA23)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gacha, NewTapjoyEvt.Gacha.ToString(), TapjoyEvent.DNA2_3.ToString(), 1);
        }
        else if (m_eGachaType == GachaType.DNA34)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gacha, NewTapjoyEvt.Gacha.ToString(), TapjoyEvent.DNA3_4.ToString(), 1);
        }
        else if (m_eGachaType == GachaType.FIVE_Monster)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gacha, NewTapjoyEvt.Gacha.ToString(), TapjoyEvent.Hero2_3x5.ToString(), 1);
        }
        else if (m_eGachaType == GachaType.FIVE_MonsterPremium)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gacha, NewTapjoyEvt.Gacha.ToString(), TapjoyEvent.Hero3_4x5.ToString(), 1);
        }
        else if (m_eGachaType == GachaType.FIVE_DNA23)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gacha, NewTapjoyEvt.Gacha.ToString(), TapjoyEvent.DNA2_3x5.ToString(), 1);
        }
        else if (m_eGachaType == GachaType.FIVE_DNA34)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Gacha, NewTapjoyEvt.Gacha.ToString(), TapjoyEvent.DNA3_4x5.ToString(), 1);
        }

        NetData.SetNetState( NetState.Gacha );
    }
}



/// <summary>
/// Turns a gacha kind into display strings, prices, odds and yes/no flags by reading the config and
/// the player's state once, in SetGachaType. The popup then reads these values without querying
/// anything again.
/// </summary>
public class GachaInfo {

    private ConfigData Config;
    private GACHA eGachaType;
    private int DpPrice1;
    private int DpPrice2;

    private int FreeCnt;
    public bool IsHaveFreeTicket = false;

    public bool IsOverDna = false;
    public bool IsOverMonster = false;

    //보석을 이용한 가챠에서 4개 여유분이 없어진 경우 true
    public bool IsOverDnaFive = false;
    public bool IsOverMonsterFive = false;

    /// <summary>
    /// Held inventory sizes and limits, captured by SetInventoryCnt and used only to set the
    /// over-limit flags.
    /// </summary>
    private int HaveMonsterCnt = 0;
    private int HaveDnaCnt = 0;
    private int MaxMonsterInven = 0;
    private int MaxDnaInven = 0;

    //이벤트
    public bool IsDiscount = false;

    string strAni = string.Empty;
    string strTitle = string.Empty;
    string strContent = string.Empty;
    string strOne = string.Empty;
    string strTwo = string.Empty;
    string strFreeSpr = string.Empty;

    string strGacha = string.Empty;
    /// <summary>
    /// Shown odds for the two outcome tiers; each case of SetGachaType overwrites them with 80/20
    /// or 70/30.
    /// </summary>
    int Percent1 = 70;
    int Percent2 = 30;

    //이벤트
    int DiscountPercent1 = 70;
    int DiscountPercent2 = 30;


    /// <summary>
    /// Both flags start true, and only SetGachaType clears them, when the player holds less than
    /// the price.
    /// </summary>
    public bool IsPurchaseOne = true;
    public bool IsPurchaseFive = true;
    public Color colTitle = Color.white;

    public GachaInfo()
    {
    }

    public void SetConfig( ConfigData cData ) {
        Config = cData;
    }

    /// <summary>
    /// Captures inventory flags first, then fills every field for the kind. A kind not listed in
    /// the switch keeps the empty strings, zero prices and default flags.
    /// </summary>
    public void SetGachaType( GACHA eType ) {
        ControlUserInfo info = Singleton<GameManager>.Instance.ControlUser;
        eGachaType = eType;
        SetInventoryCnt();

        switch( eGachaType ) {
            case GACHA.FRIEND:
                strAni = "shop_gatcha_A";
                strTitle = "Friendship";
                strContent = "GifrFromFriendship";
                strOne = Language.Get( "FriendshipGachaDna", "Ui" );
                strTwo = Language.Get( "FriendshipGachaMonster", "Ui" );

                strFreeSpr = "Heart";

                DpPrice1 = Config.GachaFriendOneDp;
                DpPrice2 = Config.GachaFriendFiveDp;

                Percent1 = 80;
                Percent2 = 20;

                IsHaveFreeTicket = false;

                // A friendship pull checks HEART against the single-pull price only;
                // IsPurchaseFive keeps its default here, which is consistent with OnInit hiding
                // the five-pull button for this kind.
                if( info.HEART < DpPrice1 ) {
                    IsPurchaseOne = false;
                }
                break;

            case GACHA.TWOTHREEDNA:
                strAni = "shop_gatcha_B";
                strTitle = "2_3Pluck";
                strContent = "2_3DNAFromDiamond";

                strOne = string.Format( Language.Get( "GachaPercentContent", "Ui" ), 2 );
                strTwo = string.Format( Language.Get( "GachaPercentContent", "Ui" ), 3 );

                strFreeSpr = "PullDna2_3";

                DpPrice1 = Config.GachaDnaOneDp2_3;
                DpPrice2 = Config.GachaDnaFiveDp2_3;

                Percent1 = 80;
                Percent2 = 20;

                // A held free ticket skips the single-pull diamond check, so IsPurchaseOne stays
                // true even with no diamonds.
                if( 0 < info.FreeDna23 ) {
                    IsHaveFreeTicket = true;
                    FreeCnt = info.FreeDna23;
                }
                else {
                    if( DpPrice1 > info.DP ) {
                        IsPurchaseOne = false;
                    }
                }

                // The five-pull cost is always checked against DP, because a free ticket only
                // covers a single pull.
                if( DpPrice2 > info.DP ) {
                    IsPurchaseFive = false;
                }

                // A running event replaces the second tier's shown chance, and the first tier gets
                // the rest. For example, an event value of 35 shows 65 and 35.
                if( Singleton<DataManager>.Instance.ContainEvent( OpeEventType.DNA23GACHA_PER ) ) {
                    IsDiscount = true;
                    EventData data = Singleton<DataManager>.Instance.GetEvent( OpeEventType.DNA23GACHA_PER );
                    DiscountPercent2 = data.iEventValue;
                    DiscountPercent1 = 100 - DiscountPercent2;
                }
                colTitle = Color.white;
                break;

            case GACHA.THREEFOURDNA:
                strAni = "shop_gatcha_C";
                strTitle = "3_4Pluck";
                strContent = "3_4DNAFromDiamond";

                strOne = string.Format( Language.Get( "GachaPercentContent", "Ui" ), 3 );
                strTwo = string.Format( Language.Get( "GachaPercentContent", "Ui" ), 4 );

                strFreeSpr = "PullDna3_4";

                DpPrice1 = Config.GachaDnaOneDp3_4;
                DpPrice2 = Config.GachaDnaFiveDp3_4;

                Percent1 = 80;
                Percent2 = 20;

                if( 0 < info.FreeDna34 ) {
                    IsHaveFreeTicket = true;
                    FreeCnt = info.FreeDna34;
                }
                else {
                    if( DpPrice1 > info.DP ) {
                        IsPurchaseOne = false;
                    }
                }

                if( DpPrice2 > info.DP ) {
                    IsPurchaseFive = false;
                }

                if( Singleton<DataManager>.Instance.ContainEvent( OpeEventType.DNA34GACHA_PER ) ) {
                    IsDiscount = true;
                    EventData data = Singleton<DataManager>.Instance.GetEvent( OpeEventType.DNA34GACHA_PER );
                    DiscountPercent2 = data.iEventValue;
                    DiscountPercent1 = 100 - DiscountPercent2;
                }
                colTitle = Color.yellow;
                break;

            case GACHA.MONSTER:
                strAni = "shop_gatcha_D";
                strTitle = "MonsterPluck";
                strContent = "MonsterFromDiamond";

                // Monster kinds use HeroMonsterGachaPercent as their caption, formatted with the
                // tier numbers 2 and 3 here and 3 and 4 for premium pulls.
                strOne = string.Format( Language.Get( "HeroMonsterGachaPercent", "Ui" ), 2 );
                strTwo = string.Format( Language.Get( "HeroMonsterGachaPercent", "Ui" ), 3 );
                strFreeSpr = "PullMonster";

                DpPrice1 = Config.GachaMonsterOneDp;
                DpPrice2 = Config.GachaMonsterFiveDp;

                Percent1 = 70;
                Percent2 = 30;

                if( 0 < info.FreeMonster ) {
                    IsHaveFreeTicket = true;
                    FreeCnt = info.FreeMonster;
                }
                else {
                    if( DpPrice1 > info.DP ) {
                        IsPurchaseOne = false;
                    }
                }

                if( DpPrice2 > info.DP ) {
                    IsPurchaseFive = false;
                }

                if( Singleton<DataManager>.Instance.ContainEvent( OpeEventType.MONSTER23GACHA_PER ) ) {
                    IsDiscount = true;
                    EventData data = Singleton<DataManager>.Instance.GetEvent( OpeEventType.MONSTER23GACHA_PER );
                    DiscountPercent2 = data.iEventValue;
                    DiscountPercent1 = 100 - DiscountPercent2;
                }
                colTitle = Color.white;
                break;

            case GACHA.Monster_Premium:
                strAni = "shop_gatcha_E";
                strTitle = "MonsterPremiumPluck";
                strContent = "MonsterPremiumFromDiamond";

                strOne = string.Format( Language.Get( "HeroMonsterGachaPercent", "Ui" ), 3 );
                strTwo = string.Format( Language.Get( "HeroMonsterGachaPercent", "Ui" ), 4 );

                strFreeSpr = "PullMonster_Premium";

                DpPrice1 = Config.GachaMonsterPremiumOneDp;
                DpPrice2 = Config.GachaMonsterPremiumFiveDp;

                Percent1 = 80;
                Percent2 = 20;

                if( 0 < info.FreeMonsterPremium ) {
                    IsHaveFreeTicket = true;
                    FreeCnt = info.FreeMonsterPremium;
                }
                else {
                    if( DpPrice1 > info.DP ) {
                        IsPurchaseOne = false;
                    }
                }

                if( DpPrice2 > info.DP ) {
                    IsPurchaseFive = false;
                }
                if( Singleton<DataManager>.Instance.ContainEvent( OpeEventType.MONSTER34GACHA_PER ) ) {
                    IsDiscount = true;
                    EventData data = Singleton<DataManager>.Instance.GetEvent( OpeEventType.MONSTER34GACHA_PER );
                    DiscountPercent2 = data.iEventValue;
                    DiscountPercent1 = 100 - DiscountPercent2;
                }
                colTitle = Color.yellow;
                break;
        }
    }

    /// <summary>
    /// Counts every held monster and DNA and compares the totals with the inventory limits.
    /// Reaching a limit exactly already counts as full.
    /// </summary>
    private void SetInventoryCnt() {
        HaveMonsterCnt = Singleton<GameManager>.Instance.GetMonsterGroup( MONSTERGROUP.ALL ).Count;
        HaveDnaCnt = Singleton<GameManager>.Instance.GetDnaGroup( DNAGROUP.ALL ).Count;

        MaxMonsterInven = Singleton<GameManager>.Instance.MaxMonsterInventory;
        MaxDnaInven = Singleton<GameManager>.Instance.MaxDnaInventory;

        if( HaveDnaCnt >= MaxDnaInven ) {
            IsOverDna = true;
        }

        if( HaveMonsterCnt >= MaxMonsterInven ) {
            IsOverMonster = true;
        }

        //5개 pull일 경우 여유분 체크
        if( HaveMonsterCnt >= MaxMonsterInven - 4 ) {
            IsOverMonsterFive = true;
        }

        // The five-pull check keeps at least five free slots. With MaxDnaInven 100, holding 96
        // leaves room for only 4, so 96 >= 96 sets the flag; holding 95 leaves 5 and passes.
        if (HaveDnaCnt >= MaxDnaInven - 4)
        {
            IsOverDnaFive = true;
        }
    }

    public GACHA GetGachaType() {
        return eGachaType;
    }

    public bool IsFriendGacha() {
        if( GACHA.FRIEND == eGachaType ) {
            return true;
        }
        return false;
    }

    public string GetDiscountPercentOne() {
        return DiscountPercent1.ToString();
    }

    public string GetDiscountPercentTwo() {
        return DiscountPercent2.ToString();
    }

    public string GetPercentOne() {
        return Percent1.ToString();
    }

    public string GetPercentTwo() {
        return Percent2.ToString();
    }

    /// <summary>
    /// Returns the number of tickets of this kind the player holds, as read when SetGachaType ran.
    /// </summary>
    public string GetFreeCnt() {
        return string.Format("{0}", FreeCnt );
    }

    public string GetFreeTicketName() {
        return strFreeSpr;
    }

    public string GetAniName() {
        return strAni;
    }

    //타이틀 내용
    public string GetTitle() {
        // The stored title and content keys are looked up at call time, and literal backslash-n
        // breaks are turned into spaces so each fits on one line.
        return Language.Get( strTitle, "Ui" ).Replace( "\\n", " " );
    }

    public string GetContent() {
        return Language.Get( strContent, "Ui" ).Replace( "\\n", " " );
    }

    public string GetBtnOne() {
        return strOne;
    }
    public string GetBtnTwo() {
        return strTwo;
    }

    /// <summary>
    /// These return the raw config prices; OnInit overwrites the single price label with 0 when a
    /// free ticket is held.
    /// </summary>
    public string GetPriceOne() {
        return DpPrice1.ToString();
    }
    public string GetPriceTwo() {
        return DpPrice2.ToString();
    }

    //보석 확인창 가져오기
    public string GetGachaTxt( bool bOne ) {
        // The free-ticket prompt is chosen whenever a ticket is held, whichever button was
        // pressed, and is always formatted with 1. Otherwise the prompt shows the diamond price of
        // the chosen count.
        if( IsHaveFreeTicket ) {
            return string.Format( Language.Get( "UseFreeGachaSummon", "Ui" ), 1 ).Replace( "\\n", "\n" );
        }
        else {
            int iPrice = bOne ? DpPrice1 : DpPrice2;
            return string.Format( Language.Get( "UseDiamondGachaSummon", "Ui" ), iPrice.ToString() ).Replace( "\\n", "\n" );
        }
    }
}
