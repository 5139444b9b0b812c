using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#if UNITY_EDITOR
using UnityEditor;
#endif


public class DataManager : Singleton<DataManager>
{

    
    public bool IsLoadComplete;
    public bool IsLogin;
    public GameObject NotiEvent;
	public GameObject MONSTERINFOSLOT;
    public GameObject TXTLV;
    public GameObject TEMPSTAR;
    public Sprite[] AllNormalMonster;
    public Sprite[] AllCommonMonster;
    public Sprite[] AllNormalSkill;
    UIFont ZeroFont;
    
    public List<StageData> ListStage = new List<StageData>();
    public List<StageData> ListEventStage = new List<StageData>();
    public List<EventViewInfo> ListViewEvent = new List<EventViewInfo>();
    
    public List<MonsterDataRef> ListMonsterRef = new List<MonsterDataRef>();
    public List<MonsterData> ListHeroMonster = new List<MonsterData>();
    public List<MonsterData> ListEnemyMonster = new List<MonsterData>();
    public List<MonsterData> ListBonusMonster = new List<MonsterData>();
    public List<ProductData> ListProduct { get; set; }
    public List<ProductLockData> ListProductLock { get; set; }
    
    public List<MonsterSellData> ListSellNormalMonster = new List<MonsterSellData>();
    public List<MpGeneratorData> ListMpGenerator = new List<MpGeneratorData>();
    public List<GeneratorData> ListGenerator = new List<GeneratorData>();

    public List<AssetBundleData> ListAssetBundle { get; set; }
    public List<NoticeData> ListNotice = new List<NoticeData>();
    public List<EventData> ListEvents = new List<EventData>();


    public Dictionary<TutorialState, List<TutorialInfo>> DicAllTutorial = new Dictionary<TutorialState, List<TutorialInfo>>();

    public StageData m_sTutorialStage = new StageData();
    public StageData m_sPvpStage = new StageData();
    
    public Dictionary<HeroSkill, HeroSkillData> DicSkill = new Dictionary<HeroSkill, HeroSkillData>();
    public Dictionary<MonsterSkill, MonsterSkillData> DicMonsterSkill = new Dictionary<MonsterSkill, MonsterSkillData>();
    
    public ConfigData Config = new ConfigData();
    public List<HeroPassiveSkillData> ListHeroPassive = new List<HeroPassiveSkillData>();
    
    public List<AchievementData> ListAchievement { get; set; }
    public List<LevelData> ListLevel = new List<LevelData>();
    public List<UserInfo> ListUsers = new List<UserInfo>();
    public List<EtcHelpData> ListEtcHelp = new List<EtcHelpData>();
    public List<DicData> ListDicMonster = new List<DicData>();
    public List<PaymentData> ListPayMent = new List<PaymentData>();
    
    public List<PaymentData> ListEventPayment = new List<PaymentData>();
    public List<PvpSlotData> ListPvpSlot = new List<PvpSlotData>();
    private DateTime m_sPvpResetDate = DateTime.Now;
    
    
    public List<LevelUpMessageData> ListLevelUpMessage = new List<LevelUpMessageData>();

    public List<QuestData> ListQuest = new List<QuestData>();


    public List<ViewPurchaseHeroPopupData> ListPurchaseHero = new List<ViewPurchaseHeroPopupData>();

    public int iLastStage = 120;
    
    public Dictionary<DNA, Dictionary<DNA, float>> DicTypeRate = new Dictionary<DNA, Dictionary<DNA, float>>();
    public Dictionary<DNA, float> DicTypePortalRate = new Dictionary<DNA, float>();
    
    public Dictionary<int, Dictionary<int, float>> DicAttackRate = new Dictionary<int, Dictionary<int, float>>();
    public Dictionary<int, ProductPattern> DicPvpPattern = new Dictionary<int, ProductPattern>();

    public int[] ListDnaPrice = new int[] { 120, 500, 1000, 2000 };
    public int ODnaPrice = 500;
    public int GDnaPrice = 1000;

    public int[] ListGMonsterGold = new int[] { 3000, 6000, 12000, 25000 };
    public int[] ListOMonsterExp = new int[] { 3000, 6000, 18000, 72000 };


    public List<FailTip> ListFailTip = new List<FailTip>();

    public List<Sprite[]> AllHeorIcon = new List<Sprite[]>();
    void Awake()
    {
        Init();
        InitResource();
    }
    void Init()
    {
        ListAssetBundle = new List<AssetBundleData>();
        ListProduct = new List<ProductData>();
        ListProductLock = new List<ProductLockData>();

        ListAchievement = new List<AchievementData>();
    }
    void InitResource()
    {
        TEMPSTAR = (GameObject)Resources.Load("Common/Star");
        MONSTERINFOSLOT = (GameObject)Resources.Load("MainUi/MonsterInfoSlot");
        TXTLV = (GameObject)Resources.Load("MainUi/txtLv");

        NotiEvent = (GameObject)Resources.Load("Common/Event");

        AllNormalMonster = Resources.LoadAll<Sprite>("Game/Icon/NormalIcon");
        AllHeorIcon.Add(Resources.LoadAll<Sprite>("Game/Icon/HeroIcon0"));
        AllHeorIcon.Add(Resources.LoadAll<Sprite>("Game/Icon/HeroIcon1"));
        AllHeorIcon.Add(Resources.LoadAll<Sprite>("Game/Icon/HeroIcon2"));
        AllHeorIcon.Add(Resources.LoadAll<Sprite>("Game/Icon/HeroIcon3"));

        AllCommonMonster = Resources.LoadAll<Sprite>("Game/Icon/CommonIcon");
        Instance.AllNormalSkill = Resources.LoadAll<Sprite>("Game/Icon/NormalSkill");

        ZeroFont = Resources.Load("Textures/Font/UiZeroFontAtlas", typeof(UIFont)) as UIFont;
        SetFont();
    }
    void Start()
    {
        m_sPvpStage.BackGround = "PvpBack";
        m_sPvpStage.fEnemyPos = -400.0f;
        m_sPvpStage.Infinity = true;
        m_sPvpStage.fPortalHp = 2500.0f;
        m_sPvpStage.fEnemyHp = 2500.0f;
    }
    void Update()
    {

    }
    public void SetChildFont(Transform tControl)
    {
    }
    public void SetFont()
    {
    }
    public DateTime PvpResetDate
    {
        get
        {
            if (DateTime.Now > m_sPvpResetDate)
            {
                m_sPvpResetDate = m_sPvpResetDate.AddDays(7);
            }
            return m_sPvpResetDate;
        }
        set { m_sPvpResetDate = value; }
    }
    
    public int GetAssetBundleCount(AssetType eType)
    {
        int iCnt = 0;
        for (int i = 0; i < ListAssetBundle.Count; i++)
        {
            AssetBundleData data = ListAssetBundle[i];
            if (eType == data.eType)
            {
                iCnt += 1;
            }
        }
        return iCnt;
    }
    public Sprite GetNormalMonsterIcon(string strIcon, bool bCommon)
    {
        if (bCommon)
        {
            return GetCommonMonsterIcon(strIcon);
        }
        else
        {
            for (int i = 0; i < AllNormalMonster.Length; i++)
            {
                Sprite sTemp = AllNormalMonster[i];
                if (sTemp.name == strIcon)
                {
                    return sTemp;
                }
            }
        }
        return null;
    }
    public Sprite GetNormalSkill(string strIcon)
    {
        for (int i = 0; i < AllNormalSkill.Length; i++)
        {
            Sprite sTemp = AllNormalSkill[i];
            if (sTemp.name == strIcon)
            {
                return sTemp;
            }
        }
        return null;
    }
    public Sprite GetHeroMonsterIcon(MonsterData mData)
    {
        string strName = mData.MonsterDataName;
        for( int j=0; j<AllHeorIcon.Count; j++)
        {
            foreach (Sprite sTemp in AllHeorIcon[j])
            {
                if (sTemp.name == strName)
                {
                    return sTemp;
                }
            }
        }
       
        return null;
    }
    public Sprite GetCommonMonsterIcon(string strIcon)
    {
        for(int j=0; j<AllCommonMonster.Length; j++)
        {
            if( AllCommonMonster[j].name==strIcon)
            {
                return AllCommonMonster[j];
            }
        }
        return null;
    }
    public HeroPassiveSkillData GetHeroPassive(string strDna)
    {
        for (int i = 0; i < ListHeroPassive.Count; i++)
        {
            if (ListHeroPassive[i].strDna == strDna)
            {
                return ListHeroPassive[i];
            }
        }
        return null;
    }


    public List<PaymentData> GetAllPayment()
    {
        return ListPayMent;
    }
    public List<PaymentData> GetAllEventPayment()
    {
        return ListEventPayment;
    }

    public PaymentData GetAllPayment(string strId)
    {
        for (int i = 0; i < ListPayMent.Count; i++)
        {
            if (strId == ListPayMent[i].productId)
            {
                return ListPayMent[i];
            }
        }

        for (int i = 0; i < ListEventPayment.Count; i++)
        {
            if (strId == ListEventPayment[i].productId)
            {
                return ListEventPayment[i];
            }
        }
        return null;
    }
    public ArrayList GetEtcHelp(EtcHelpCategory eCategory)
    {
        ArrayList arrTemp = new ArrayList();
        for (int i = 0; i < ListEtcHelp.Count; i++)
        {
            EtcHelpData data = ListEtcHelp[i];
            if( data.Caterogy== eCategory)
            {
                arrTemp.Add(data);
            }
        }
        return arrTemp;
    }
    public bool IsProductLock(int iIndex)
    {
        ControlUserInfo user = Singleton<GameManager>.Instance.ControlUser;
        for (int i = 0; i < ListProductLock.Count; i++)
        {
            if(ListProductLock[i].iIndex==iIndex)
            {
                if( user.LEVEL < ListProductLock[i].iLv )
                    return true;
            }
        }
        return false;
    }
    public ProductLockData GetProductPurchase(int iIndex)
    {
        for (int i = 0; i < ListProductLock.Count; i++)
        {
            if (ListProductLock[i].iIndex == iIndex)
            {
                return ListProductLock[i];
            }
        }
        return null;
    }


    public ArrayList GetPictureBookMonsterList()
    {
        ArrayList arrTemp = new ArrayList();
        string[] arrName = new string[16];
        arrName[0] = "A";
        arrName[1] = "AA";
        arrName[2] = "AAA";
        arrName[3] = "AAAA";
        arrName[4] = "B";
        arrName[5] = "BB";
        arrName[6] = "BBB";
        arrName[7] = "BBBB";
        arrName[8] = "C";
        arrName[9] = "CC";
        arrName[10] = "CCC";
        arrName[11] = "CCCC";
        arrName[12] = "D";
        arrName[13] = "DD";
        arrName[14] = "DDD";
        arrName[15] = "DDDD";
        for (int i = 0; i < arrName.Length; i++)
        {
            char[] arrChar = arrName[i].ToCharArray();
            string strEle = string.Empty;
            for (ELEMENT eBase = ELEMENT.F; eBase <= ELEMENT.W; eBase++)
            {
                strEle = string.Empty;
                
                if (eBase == ELEMENT.F)
                {
                    strEle += "F";
                }
                else if (eBase == ELEMENT.N)
                {
                    strEle += "N";
                }
                else if (eBase == ELEMENT.T)
                {
                    strEle += "T";
                }
                else if (eBase == ELEMENT.W)
                {
                    strEle += "W";
                }
                for (int j = 1; j < arrChar.Length; j++)
                {
                    strEle += "F";
                }
                MonsterData data = GetMonster(arrName[i], strEle);
                data.BaseElement = eBase;
                arrTemp.Add(data);
            }
        }
        return arrTemp;
    }

    public ArrayList GetPictureBookHeroList()
    {
        ArrayList arrTemp = new ArrayList();
        for (int i = 0; i < ListHeroMonster.Count; i++)
        {
            MonsterData data = ListHeroMonster[i];
            for (ELEMENT eBase = ELEMENT.F; eBase <= ELEMENT.C; eBase++)
            {
                if (data.ContainElement(eBase))
                {
                    MonsterData dataTemp = data.CopyData();
                    dataTemp.BaseElement = eBase;
                    arrTemp.Add(dataTemp);
                }
            }
        }
        return arrTemp;
    }
    public ArrayList GetPictureBookHeroElementSort(PICTUREBOOK ePicture)
    {
        ArrayList arrMonster = new ArrayList();
        if (PICTUREBOOK.HERO == ePicture)
        {
            arrMonster = GetPictureBookHeroList();
        }
        else if (PICTUREBOOK.MONSTER == ePicture)
        {
            arrMonster = GetPictureBookMonsterList();
        }
        ArrayList arrTemp = new ArrayList();
        for (int j = 0; j < (int)ELEMENT.C + 1; j++)
        {
            for (int i = 0; i < arrMonster.Count; i++)
            {
                MonsterData data = (MonsterData)arrMonster[i];
                if (j == (int)data.BaseElement)
                {
                    arrTemp.Add(data);
                }
            }
        }
        return arrTemp;
    }
    
    
    public bool IsHeroMonster(string strType, ELEMENT eBase)
    {
        char[] arrType = strType.ToCharArray();
        for (int i = 0; i < arrType.Length; i++)
        {
            for (int j = 0; j < ListHeroMonster.Count; j++)
            {
                MonsterData data = ListHeroMonster[j];
                if (data.strDnaType == strType)
                {
                    if (data.ContainElement(eBase))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    public MonsterData GetTotalMonster(string strType, string strElement)
    {
        char[] arrTypeEle = strElement.ToCharArray();
        ELEMENT eBase = ELEMENT.F;
        eBase = ConstData.ParseEnum<ELEMENT>(arrTypeEle[0].ToString());
        if (IsHeroMonster(strType, eBase))
        {
            return GetHeroMonster(strType, strElement);
        }
        else
        {
            return GetMonster(strType, strElement);
        }
    }
    public MonsterData GetEnemyMonster(int iId)
    {
        for (int i = 0; i < ListEnemyMonster.Count; i++)
        {
            MonsterData data = ListEnemyMonster[i];
            if (data.iIdx == iId)
            {
                return data;
            }
        }
        return ListEnemyMonster[0];
    }
    public MonsterData GetHeroMonster(string strType, string strElement)
    {
        char[] arrType = strType.ToCharArray();
        for (int i = 0; i < arrType.Length; i++)
        {
            for (int j = 0; j < ListHeroMonster.Count; j++)
            {
                MonsterData data = ListHeroMonster[j];
                if (data.strDnaType == strType)
                {
                    data.TotalElement = strElement;
                    MonsterData mData = data.CopyData();

                    return mData;
                }
            }
        }
        strType = "AC";
        strElement = "FF";
        arrType = strType.ToCharArray();
        for (int i = 0; i < arrType.Length; i++)
        {
            for (int j = 0; j < ListHeroMonster.Count; j++)
            {
                MonsterData data = ListHeroMonster[j];
                if (data.strDnaType == strType)
                {
                    data.TotalElement = strElement;
                    MonsterData mData = data.CopyData();
                    return mData;
                }
            }
        }
        return null;
    }
    public MonsterData GetBonusMonster(string strType, string strElement)
    {
        int iLength = strType.Length;
        string strDna = DNA.O.ToString();
        if (strType.Contains(DNA.O.ToString()))
        {
            strDna = DNA.O.ToString();
        }
        else
        {
            strDna = DNA.G.ToString();
        }
        string strTotalDna = string.Empty;
        for (int i = 0; i < iLength; i++)
        {
            strTotalDna += strDna;
        }
        for (int i = 0; i < ListBonusMonster.Count; i++)
        {
            MonsterData data = ListBonusMonster[i];
            if (data.strDnaType == strTotalDna)
            {
                data.TotalElement = ELEMENT.C.ToString();
                MonsterData mData = data.CopyData();
                return mData;
            }
        }      
        return null;
    }
    public MonsterData GetMonster(string strType, string strElement)
    {
        if( ConstData.IsBonusMonster(strType))
        {
            return GetBonusMonster(strType, strElement);
        }

        char[] arrType = strType.ToCharArray();
        ArrayList rRef = new ArrayList();
        string strTypeEle = arrType[0].ToString();
        for (int i = 0; i < arrType.Length; i++)
        {
            int iLevel = i + 1;
            for (int j = 0; j < ListMonsterRef.Count; j++)
            {
                MonsterDataRef data = ListMonsterRef[j];
                data.strElement = strElement;
                if (iLevel == data.iLv)
                {
                    if (strTypeEle == data.strType)
                    {
                        rRef.Add(data);
                    }
                }
            }
        }                
        return CalculateRefMonster(rRef);
    }
    public MonsterSellData GetMonsterSellData(int iGrade, string strType)
    {
        for (int i = 0; i < ListSellNormalMonster.Count; i++)
        {
            if (ListSellNormalMonster[i].Grade != iGrade)
                continue;
            if (ListSellNormalMonster[i].eType.ToString() != strType)
                continue;

            return ListSellNormalMonster[i];
        }
        return null;
    }
    
  
    private MonsterData CalculateRefMonster(ArrayList arrRef)
    {
        
        if (arrRef.Count == 0)
        {
            D.log("Error Ref");
        }
        MonsterData data = new MonsterData();
        data.ViewType = MONSTERTYPE.NORMAL;
        for (int i = 0; i < arrRef.Count; i++)
        {
            MonsterDataRef dataRef = (MonsterDataRef)arrRef[i];
            if (i == 0)
            {
                data.Name = dataRef.strName;                
                data.strDnaType = dataRef.strType;
                data.BaseDna = ConstData.ParseEnum<DNA>(dataRef.strType);
                if(0<dataRef.strElement.Length)
                {
                    char[] arrEle = dataRef.strElement.ToCharArray();
                    data.BaseElement = ConstData.ParseEnum<ELEMENT>(arrEle[0].ToString());
                }
                
                int iGrade = arrRef.Count - 1;
                data.Grade = (STAR)(iGrade); 
                data.AtkGrade = dataRef.iAtkGrade;
                data.BaseAttack = dataRef.fAtk;
                data.BaseDefence = dataRef.fDef;                
                data.AttackRange = (dataRef.fRange);
                data.BaseSpeed = dataRef.fSpeed;
                data.BaseHp = dataRef.fHp;
                data.BaseAttackSpeed = dataRef.fAtkSp;
                data.ProductTime = dataRef.fTime;
                data.BaseCri = dataRef.iCritical;
                
                data.AddAttack = dataRef.fAddAtk;
                data.AddAttackSpeed = dataRef.fAddAsp;
                data.AddCritical = dataRef.fAddCri;
                data.AddDefence = dataRef.fAddDef;
                data.AddHp = dataRef.fAddHp;
                data.AddSpeed = dataRef.fAddSp;

                data.AddUpgradeExp = dataRef.iAddUpExp;
                data.Cost = dataRef.iCost;
                data.Gold = dataRef.iGold;
                data.UpgradeExp = dataRef.iUpExp;
                data.UpgradeGold = dataRef.iAddGold;
                data.POS = dataRef.POS;
                data.MaxLv = dataRef.iMaxLv;
                data.PopupSize = dataRef.PopupSize;
                data.AttackType = dataRef.AttackType;
                data.HitMakerSize = dataRef.fHitMakerSize;
            }
            else
            {
                data.Name = dataRef.strName;
                data.AtkGrade = dataRef.iAtkGrade;
                data.strDnaType += dataRef.strType;
                data.m_strElement += dataRef.strElement;
                data.BaseAttack *= dataRef.fAtk;
                data.BaseDefence *= dataRef.fDef;
                data.BaseHp *= dataRef.fHp;
                data.BaseAttackSpeed *= dataRef.fAtkSp;
                data.BaseCri += (dataRef.iCritical);
                data.BaseSpeed += dataRef.fSpeed;
                data.ProductTime += dataRef.fTime;
                data.MaxLv += dataRef.iMaxLv;
                data.Gold += (dataRef.iGold);
                data.UpgradeExp += dataRef.iUpExp;
                data.AddUpgradeExp += dataRef.iAddUpExp;
                data.AttackRange += dataRef.fRange;
                data.AddAttack += dataRef.fAddAtk;
                data.AddDefence += dataRef.fAddDef;
                data.AddHp += dataRef.fAddHp;
                data.AddAttackSpeed += dataRef.fAddAsp;
                data.AddSpeed += dataRef.fAddSp;
                data.AddCritical += dataRef.fAddCri;
                data.Cost += dataRef.iCost;
                data.UpgradeGold += dataRef.iAddGold;
                data.POS = dataRef.POS;
                data.PopupSize = dataRef.PopupSize;
                data.AttackType = dataRef.AttackType;
                data.HitMakerSize = dataRef.fHitMakerSize;
            }
        }
        
        return data;
    }
    public ProductData GetProductInfo(int iId)
    {
        for (int i = 0; i < ListProduct.Count; i++)
        {
            if (ListProduct[i].Id == iId)
            {
                return ListProduct[i];
            }
        }
        return null;
    }
    public GeneratorData GetGeneratorInfo(int iId)
    {
        for (int i = 0; i < ListGenerator.Count; i++)
        {
            if (ListGenerator[i].iIndex == iId)
            {
                return ListGenerator[i];
            }
        }
        return null;
    }
    public MpGeneratorData GetMpGeneratorInfo(int iId)
    {
        for (int i = 0; i < ListMpGenerator.Count; i++)
        {
            if (ListMpGenerator[i].Id == iId)
            {
                return ListMpGenerator[i];
            }
        }
        return null;
    }
    public HeroSkillData GetHeroSkill(HeroSkill eSkill)
    {
        if( DicSkill.ContainsKey(eSkill))
        {
            return DicSkill[eSkill];
        }
        return DicSkill[HeroSkill.ACACOLD];
    }
    public StageData GetStageInfo(int iId)
    {
        if(!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            return m_sTutorialStage;
        }

        for (int i = 0; i < ListStage.Count; i++)
        {
            StageData data = ListStage[i];
            if (iId == data.iStageId)
            {
                return data;
            }
        }
        for (int i = 0; i < ListEventStage.Count; i++)
        {
            StageData data = ListEventStage[i];
            if (iId == data.iStageId)
            {
                return data;
            }
        }
        return ListStage[0];
    }
    public List<StageData> GetChapterStage(int iChapter)
    {
        List<StageData> ListTemp = new List<StageData>();
        if (!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            ListTemp.Add(m_sTutorialStage);
            return ListTemp;
        }
        for (int i = 0; i < ListStage.Count; i++)
        {
            StageData data = ListStage[i];
            if (iChapter == data.iChapter)
            {
                ListTemp.Add(data);
            }
        }
        return ListTemp;
    }
    private bool IsContainArea(StageData sData, ArrayList arrSelect)
    {
        for( int i=0; i<arrSelect.Count; i++)
        {
            StageData sTemp = (StageData)arrSelect[i];
            if(sData.Area==sTemp.Area)
            {
                return true;
            }
        }
        return false;
    }
    public List<StageData> GetAllStage(int iId)
    {
        List<StageData> ListTemp = new List<StageData>();

        if (!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            ListTemp.Add(m_sTutorialStage);
            return ListTemp;
        }

        StageData sData = GetStageInfo(iId);
        int iChapter = sData.iChapter;
        return GetChapterStage(iChapter);
        
    }
    public int GetDnaGold(DnaInfo dInfo)
    {
        if(DNA.O ==dInfo.eDna)
        {
            return ODnaPrice;
        }
        else if( DNA.G == dInfo.eDna)
        {
            return GDnaPrice;
        }

        int iGold = 0;
        switch(dInfo.eStar)
        {
            case STAR.STAR_1:
                iGold = ListDnaPrice[0];
                break;
            case STAR.STAR_2:
                iGold = ListDnaPrice[1];
                break;
            case STAR.STAR_3:
                iGold = ListDnaPrice[2];
                break;
            case STAR.STAR_4:
                iGold = ListDnaPrice[3];
                break;
        }
        if(dInfo.Skill!=null)
        {
            iGold *= 2;
        }
        return iGold;
    }
    public LevelData GetLevel(int iLv)
    {
        for (int i = 0; i < ListLevel.Count; i++)
        {
            if (ListLevel[i].iLevel == iLv)
            {
                return ListLevel[i];
            }
        }
        if (0 >= iLv)
        {
            return ListLevel[0];
        }
        int iTemp = ListLevel.Count - 1;
        return ListLevel[iTemp];
    }
    public QuestData GetQuest(int Id)
    {
        for (int i = 0; i < ListQuest.Count;i++ )
        {
            QuestData data = ListQuest[i];
            if(data.Id==Id)
            {
                return data;
            }
        }
        return null;
    }

    public bool SetCompleteQuest(int Id, string strState)
    {
        for (int i = 0; i < ListQuest.Count; i++)
        {
            QuestData data = ListQuest[i];
            if (data.Id == Id)
            {
                ArrayList arrTemp = data.CompletStep;
                for (int j = 0; j < arrTemp.Count; j++)
                {
                    QuestStep step = (QuestStep)arrTemp[j];
                    if (step.strCompleteState == strState)
                        return true;
                }
            }
        }
        return false;
    }
    public QuestStep GetQuestStepState(int Id, string strPopup)
    {
        for (int i = 0; i < ListQuest.Count; i++)
        {
            QuestData data = ListQuest[i];
            if (data.Id == Id)
            {
                for (int j = 0; j < data.Step.Count; j++)
                {
                    QuestStep step = (QuestStep)data.Step[j];
                    if (step.strState == strPopup)
                    {
                        if (0 >= step.Actions.Count)
                        {
                            return step;
                        }
                        else
                        {
                            ArrayList arrActions = step.Actions;
                            bool bResult = true;
                            for (int k = 0; k < arrActions.Count; k++)
                            {
                                QuestAction action = (QuestAction)arrActions[k];
                                MethodInfo method = Singleton<GameManager>.Instance.ControlQuest.GetType().GetMethod(action.strMethod);
                                if (method == null)
                                    continue;
                                int iValue = (int)method.Invoke(Singleton<GameManager>.Instance.ControlQuest, null);
                                if (action.iValue != iValue)
                                {
                                    bResult = false;
                                }
                            }
                            if (bResult)
                                return step;
                        }
                    }
                }
            }
        }
        return null;
    }
    public QuestStep GetQuestComplete(int Id, string strPopup)
    {
        for (int i = 0; i < ListQuest.Count; i++)
        {
            QuestData data = ListQuest[i];
            if (data.Id == Id)
            {
                ArrayList arrStep = data.CompletStep;
                for( int j=0; j<arrStep.Count; j++)
                {
                    QuestStep step = (QuestStep)arrStep[j];
                    if (step.strState == strPopup)
                    {
                        if (0 >= step.Actions.Count)
                        {
                            return step;
                        }
                        else
                        {
                            ArrayList arrActions = step.Actions;
                            bool bResult = true;
                            for (int k = 0; k < arrActions.Count; k++)
                            {
                                QuestAction action = (QuestAction)arrActions[k];
                                MethodInfo method = Singleton<GameManager>.Instance.ControlQuest.GetType().GetMethod(action.strMethod);                                
                                int iValue = (int)method.Invoke(Singleton<GameManager>.Instance.ControlQuest, null);
                                if (action.iValue != iValue)
                                {
                                    bResult = false;
                                }
                            }
                            if( bResult)
                                return step;
                        }
                    }
                }
            }
        }
        return null;
    }
    public void StartCheckQuest(int Id)
    {
        for (int i = 0; i < ListQuest.Count; i++)
        {
            QuestData data = ListQuest[i];
            if (data.Id == Id)
            {
                for (int j = 0; j < data.StartCheck.Count; j++)
                {
                    QuestAction step = (QuestAction)data.StartCheck[j];
                    MethodInfo method = Singleton<GameManager>.Instance.ControlQuest.GetType().GetMethod(step.strMethod);                    
                    int iValue = (int)method.Invoke(Singleton<GameManager>.Instance.ControlQuest, null);                    
                }
            }
        }
    }
    
    public float GetTypeAttackRate(DNA dAtk, DNA dDef)
    {
        if(!DicTypeRate.ContainsKey(dAtk))
        {
            return 1.0f;
        }
        Dictionary<DNA, float> nTemp = DicTypeRate[dAtk];
        if(!nTemp.ContainsKey(dDef))
        {
            return 1.0f;
        }
        return nTemp[dDef];
    }

    public float GetGradeAttackRate(int iAtk, int iDef)
    {
        if (!DicAttackRate.ContainsKey(iAtk))
        {
            return 1.0f;
        }
        Dictionary<int, float> nTemp = DicAttackRate[iAtk];
        if (!nTemp.ContainsKey(iDef))
        {
            return 1.0f;
        }
        return nTemp[iDef];
    }

    public float GetPortalAttackRate(DNA dAtk)
    {
        if (!DicTypePortalRate.ContainsKey(dAtk))
        {
            return 1.0f;
        }
        return DicTypePortalRate[dAtk];
    }

    public AssetBundleData GetDataAsset(string strIndex)
    {
        for (int i = 0; i < ListAssetBundle.Count; i++)
        {
            AssetBundleData tData = ListAssetBundle[i];
            if (tData.strIndex == strIndex)
            {
                return tData;
            }
        }
        return null;
    }
    public void UnloadAssetBundle(string url, int version, bool allObjects)
    {
        StartCoroutine(AssetBundleManager.Unload(url, version, allObjects));
    }
    public void UnloadAssetBundle(AssetBundle aTemp)
    {
        StartCoroutine(AssetBundleManager.UnloadAsset(aTemp));
    }
    public bool ContainKnownData(MonsterData mData)
    {
        if(null==mData)
        {
            return true;
        }
        for (int i = 0; i < ListDicMonster.Count; i++)
        {
            DicData data = ListDicMonster[i];

            if (data.IsHero)
            {
                if (MONSTERTYPE.HERO != mData.ViewType)
                {
                    continue;
                }
            }
            else
            {
                if (MONSTERTYPE.NORMAL != mData.ViewType)
                {
                    continue;
                }
            }
            if (mData.strDnaType == data.DnaType && mData.BaseElement == data.ElenemtType)
            {
                return true;
            }
        }
        return false;
    }
    public bool AddDicMonster(MonsterData mData)
    {
        if (false == ContainKnownData(mData))
        {
            DicData data = new DicData();
            if (MONSTERTYPE.HERO == mData.ViewType)
            {
                data.IsHero = true;
                data.DnaType = mData.strDnaType;
                data.ElenemtType = mData.BaseElement;
            }
            else
            {
                data.DnaType = mData.MonsterDnaName;
                data.ElenemtType = mData.BaseElement;
            }
            ListDicMonster.Add(data);
            return true;
        }
        return false;
    }
    public int GetMonsterLevelExp(STAR eStar, bool bHero, int iLevel)
    {
        int iEquipExp = GetMonsterLevelTotalExp(eStar, bHero, iLevel);
        int iTop = GetMonsterLevelTotalExp(eStar, bHero, iLevel+1);
        return iTop - iEquipExp;
    }

    public int GetMonsterLevelTotalExp(STAR eStar, bool bHero, int iLevel)
    {
        float fExp = 0;

        switch (eStar)
        {
            case STAR.STAR_1:
                fExp = Mathf.Round(Mathf.Pow((iLevel * 50.0f / 49.0f), 2.4f) * 7);
                break;
            case STAR.STAR_2:
                fExp = Mathf.Round(Mathf.Pow((iLevel * 50.0f / 49.0f), 2.4f) * (bHero?13:10));
                break;
            case STAR.STAR_3:
                fExp = Mathf.Round(Mathf.Pow((iLevel * 50.0f / 49.0f), 2.4f) * (bHero ? 22 : 17));
                break;
            default:
                fExp = Mathf.Round(Mathf.Pow((iLevel * 50.0f / 49.0f), 2.4f) * (bHero ? 35 : 27));
                break;
        }
        return (int)fExp;
    }
    public List<LevelUpMessageData> GetLevelUpMessageList(int iLv)
    {
        List<LevelUpMessageData> listTemp = new List<LevelUpMessageData>();
        for (int i = 0; i < ListLevelUpMessage.Count; i++)
        {
            if(ListLevelUpMessage[i].Level == iLv)
            {
                listTemp.Add(ListLevelUpMessage[i]);
            }
        }
        return listTemp;
    }
    public List<HelperInfo> GetListUserData()
    {
        List<HelperInfo> listTemp = new List<HelperInfo>();
        for (int i = 0; i < ListUsers.Count; i++)
        {
            listTemp.Add(ListUsers[i].GetHelperInfo());
        }
        return listTemp;
    }
    public List<NoticeData> ListCurNotice()
    {
        List<NoticeData> listTemp = new List<NoticeData>();
        LanguageCode eCur = Language.CurrentLanguage();
        if(eCur!=LanguageCode.EN&&eCur!=LanguageCode.KO)
        {
            eCur = LanguageCode.EN; 
        }
        for (int i = 0; i < ListNotice.Count; i++)
        {
            if(ListNotice[i].Language == eCur)
            {
                listTemp.Add(ListNotice[i]);
            }
        }
        return listTemp;
    }
    public void TapjoyEvent(TapjoyCategory eCategory, TapjoyEvent eEvent, int nValue)
    {
        TapjoyUnity.Tapjoy.TrackEvent(eCategory.ToString(), eEvent.ToString(), nValue);
    }

    public void TapjoyEventParamiter1(TapjoyCategory eCategory, string strEvent, string strParameter, int iValue)
    {
        TapjoyUnity.Tapjoy.TrackEvent(eCategory.ToString(), strEvent, strParameter, null, iValue);
    }
    public void TapjoyEventParamiter2(TapjoyCategory eCategory, string strEvent, string strParameter, string strParameter2)
    {
        TapjoyUnity.Tapjoy.TrackEvent(eCategory.ToString(), strEvent, strParameter, strParameter2, 0);
    }


    public Vector3[] GetStarPos(STAR eStar)
    {
        Dictionary<STAR, Vector3[]> ListTemp = new Dictionary<STAR, Vector3[]>
        {
            { STAR.STAR_1,new Vector3[]{new Vector3(30,35,0)}},
            { STAR.STAR_2,new Vector3[]{new Vector3(30,35,0),new Vector3(15,35,0)}},
            { STAR.STAR_3,new Vector3[]{new Vector3(30,35,0),new Vector3(15,35,0),new Vector3(0,35,0)}},
            { STAR.STAR_4,new Vector3[]{new Vector3(30,35,0),new Vector3(15,35,0),new Vector3(0,35,0),new Vector3(-15,35,0)}},
        };
        return ListTemp[eStar];
    }
    public bool ContainEvent(OpeEventType eType)
    {
        for (int i = 0; i < ListEvents.Count; i++)
        {
            if (ListEvents[i].EventType == eType)
            {
                return true;
            }
        }
        return false;
    }
    public EventData GetEvent(OpeEventType eType)
    {
        for (int i = 0; i < ListEvents.Count; i++)
        {
            if (ListEvents[i].EventType == eType)
            {
                return ListEvents[i];
            }
        }
        return null;
    }
    public bool ContainEventPurchase()
    {

        for (int i = 0; i < ListEvents.Count; i++)
        {
            if (OpeEventType.NONE == ListEvents[i].EventType)
            {
                continue;
            }
            return true;
        }
        return false;
    }

    public FailTip GetFailTipData(int iStage)
    {
        for (int i = 0; i < ListFailTip.Count; i++)
        {
            if (iStage == ListFailTip[i].iStage)
            {
                return ListFailTip[i];
            }
        }
        return null;
    }


    public bool IsPurchaseHeroPopup(int iStage)
    {
        for (int i = 0; i < ListPurchaseHero.Count; i++)
        {
            if (iStage == ListPurchaseHero[i].ViewStage)
            {
                return true;
            }
        }
        return false;
    }
    public ViewPurchaseHeroPopupData GetPurchaseHeroPopup(int iStage)
    {
        for (int i = 0; i < ListPurchaseHero.Count; i++)
        {
            if (iStage == ListPurchaseHero[i].ViewStage)
            {
                return ListPurchaseHero[i];
            }
        }
        return null;
    }

}
