/*
 * Shows one monster's icon in this object's Icon child, taking the hero icon when the stored
 * data's view type is HERO and the normal icon otherwise. SetMonsterInfo must have stored the data
 * before Start runs.
 */
using UnityEngine;

public class ExpSlotScript : MonoBehaviour {

    UI2DSprite m_sImage;
    MonsterInfo m_sInfo;
    MonsterData m_sData;

    void Awake() {

    }
    void Start () {
        m_sImage = transform.FindChild("Icon").GetComponent<UI2DSprite>();
        SetImage();
	}
    void SetMonsterInfo(MonsterInfo sInfo) {
        m_sInfo = sInfo;
        m_sData = sInfo.GetMonsterData();
    }
    void SetImage() {
        if (m_sData.ViewType == MONSTERTYPE.HERO) {
            m_sImage.sprite2D = Singleton<DataManager>.Instance.GetHeroMonsterIcon(m_sData);
        }
        else {
            m_sImage.sprite2D = Singleton<DataManager>.Instance.GetNormalMonsterIcon(m_sData.MonsterDataName, m_sData.IsBonusMonster());
        }
    }
    void Update () {
	}
}
