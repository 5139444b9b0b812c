/*
 * Describes one DNA item: its tribe letter, element, star, optional skill and id. It maps the
 * tribe to a localized name and the element to a resource name and an icon sprite name. IsNew and
 * DelNew read and remove this id in GameManager's new-item tracker.
 */
using UnityEngine;

public class DnaInfo
{
    public DNA eDna;
    public ELEMENT eElement;
    public STAR eStar;
    public NormalSkillInfo Skill = null;
    public int Id = -1;
    public bool bGacha;
    public DnaInfo() { }

    public string GetTribe()
    {
        switch(eDna)
        {
            case DNA.A:
                return Language.Get("Human", "Ui");
            case DNA.B:
                return Language.Get("Dragon", "Ui");
            case DNA.C:
                return Language.Get("beast", "Ui");
            case DNA.D:
                return Language.Get("Giant", "Ui");
            // Both G and O use the same localized label.
            case DNA.G:
                return Language.Get("SpecialMaterial", "Ui");
            case DNA.O:
                return Language.Get("SpecialMaterial", "Ui");
        }
        // Any tribe not listed returns a fixed Korean literal rather than a Language lookup.
        return "인간";
    }

    public string GetResourceElement()
    {
        switch (eElement)
        {
            case ELEMENT.F:
                return "FIRE";
            case ELEMENT.C:
                return "COMMON";
            case ELEMENT.N:
                return "NON";
            case ELEMENT.T:
                return "TREE";                
            case ELEMENT.W:
                return "WATER";
        }
        // Any element not listed defaults to "FIRE".
        return "FIRE";
    }

    public string GetElementIcon()
    {
        switch(eElement)
        {
            case ELEMENT.F:
                return "IconFire";
            case ELEMENT.C:
                return "IconCash";
            case ELEMENT.N:
                return "IconNon";
            case ELEMENT.T:
                return "IconTree";                
            case ELEMENT.W:
                return "IconWater";
        }
        // Any element not listed returns "FIRE".
        return "FIRE"; 
    }

    public bool IsSame(DnaInfo d)
    {
        // Only Id is compared; element, star and skill are ignored.
        if(Id != d.Id)
        {
            return false;
        }
        return true;
    }

    public bool IsNew()
    {
        return Singleton<GameManager>.Instance.ManagerNew.IsContainDna(Id);
    }

    public void DelNew()
    {
        Singleton<GameManager>.Instance.ManagerNew.DelDna(Id);
    }
}
