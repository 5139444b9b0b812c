/*
 * A popup that offers to buy one more step of monster or DNA inventory space with DP. On init it
 * looks up the price in Config.ListInventoryCost, using the GameManager's purchase counter for the
 * selected inventory as the index, and turns the price label red when the user's DP falls short.
 * Pressing buy rechecks DP. If there is enough, it opens a confirmation popup whose OK callback
 * switches the network state to the matching purchase. If not, the popup closes and a charge
 * message for the DP shop opens. BtnMain and the Escape key both close the popup and return to the
 * quest map or the matching inventory screen.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class PopupInventoryPurchaseScript : PopupBaseScript {
	Vector3 m_vPos;
	/// <summary>
	/// Starts false and is set only during init when DP is below the price; it only picks the label
	/// colour.
	/// </summary>
	bool m_bDpLack = false;
	
	public override void OnInit() {
		InitInventoryPurchase();
	}
	
	void InitInventoryPurchase() {
		// The popup is fixed at 60 units below its parent's centre.
		this.transform.localPosition = new Vector3(0, -60, 0);
		
		GameObject oBuy = this.transform.FindChild("BtnBuy").gameObject;
		ConstData.SetBtn(gameObject, "BtnBuy", "Press", this);
		
		UILabel oTitle = this.transform.FindChild("txtTitle").GetComponent<UILabel>();
		UILabel oContent = this.transform.FindChild("txtGuide").GetComponent<UILabel>();
		UILabel oCost = oBuy.transform.FindChild("Label").GetComponent<UILabel>();
		
		oTitle.text = Language.Get("PurchaseInvenTitle", "Ui");
		oContent.text = Language.Get("PurchaseInvenGuide", "Ui");
		
		// Both inventory kinds share one cost list. A counter value of 2 picks the third price,
		// and a counter past the list's end throws ArgumentOutOfRangeException.
		if(MenuData.SelectInventory ==  InventoryState.Monster) {
			int nIndex = Singleton<GameManager>.Instance.PurchaseMonsterInventory;
			
			List<int> listInventoryCost = Config.ListInventoryCost;
			int nCost = listInventoryCost[nIndex];
			
			oCost.text = nCost.ToString();
			
			// The test is strictly less-than, so DP 50 against a cost of 50 keeps the label white.
			if(m_sUserInfo.DP < nCost) {
				m_bDpLack = true;
			}
		} else if (MenuData.SelectInventory == InventoryState.Dna) {
			int nIndex = Singleton<GameManager>.Instance.PurchaseDnaInventory;
			
			List<int> listInventoryCost = Config.ListInventoryCost;
			int nCost = listInventoryCost[nIndex];
			
			oCost.text = nCost.ToString();
			
			if(m_sUserInfo.DP < nCost) {
				m_bDpLack = true;
			}
		}

		// If SelectInventory is neither kind, the flag stays false and the label keeps its prefab
		// text in white.
		if(m_bDpLack) {
			oCost.color = Color.red;
		} else {
			oCost.color = Color.white;
		}
	}

	public override void OnPress(GameObject oBtn) {
		if("BtnMain" == oBtn.name) {
			Destroy(gameObject);
			// Closing returns to QuestMap when the menu is already in that state; otherwise it
			// goes back to the inventory screen that was selected.
			if(m_sManager.MenuData.IsState(STATE.QuestMap)) {
				m_sManager.SetState(STATE.QuestMap);
			} else {
				if(MenuData.SelectInventory == InventoryState.Monster) {
					m_sManager.SetState(STATE.MonsterInventory);
				} else if (MenuData.SelectInventory == InventoryState.Dna) {
					m_sManager.SetState(STATE.DnaInventory);
				}
			}
		} else if ("BtnBuy" == oBtn.name) {
			if(MenuData.SelectInventory ==  InventoryState.Monster) {
				int nIndex = Singleton<GameManager>.Instance.PurchaseMonsterInventory;
				
				List<int> listInventoryCost = Config.ListInventoryCost;

				// The price is compared with current DP again at press time instead of reusing
				// m_bDpLack.
				if(listInventoryCost[nIndex] <= m_sUserInfo.DP) {
					string strCost = listInventoryCost[nIndex].ToString();

					MenuData.PurchaseInvenDp = listInventoryCost[nIndex];
					// string.Format puts the price into the localized template, and literal "\n"
					// sequences become real line breaks.
					m_sManager.CreatePopupException(gameObject,new WWWObject.CompleteCallBack(PurchaseMonsterDpOk), new WWWObject.CompleteCallBack(OnTouch),
						string.Format(Language.Get("UseDiamondPurchaseInventory", "Ui"), strCost).Replace("\\n", "\n"));
				} else {
					// When DP is short, the shop category is set to DP before the charge message
					// popup is added.
					Destroy(gameObject);
					m_sManager.SetState(STATE.MonsterInventory);
					MenuData.ShopCategory = ShopCategory.Dp;
					m_sManager.AddPopup(gameObject, AddPopup.ChargeMessage);
				}
			} else if (MenuData.SelectInventory == InventoryState.Dna) {
				int nIndex = Singleton<GameManager>.Instance.PurchaseDnaInventory;
				
				List<int> listInventoryCost = Config.ListInventoryCost;
				MenuData.PurchaseInvenDp = listInventoryCost[nIndex];

				if(listInventoryCost[nIndex] <= m_sUserInfo.DP) {
					string strCost = listInventoryCost[nIndex].ToString();
					
					m_sManager.CreatePopupException(gameObject,new WWWObject.CompleteCallBack(PurchaseDnaDpOk), new WWWObject.CompleteCallBack(OnTouch),
						string.Format(Language.Get("UseDiamondPurchaseInventory", "Ui"), strCost).Replace("\\n", "\n"));
				} else {
					Destroy(gameObject);
					m_sManager.SetState(STATE.DnaInventory);
					MenuData.ShopCategory = ShopCategory.Dp;
					m_sManager.AddPopup(gameObject, AddPopup.ChargeMessage);
				}
			}
		}
	}

	/// <summary>
	/// This only sets a network state and fades the screen; the request itself is sent wherever
	/// NetData's state is handled.
	/// </summary>
	public void PurchaseMonsterDpOk() {
		m_sManager.TotalFade(true);
		m_sManager.NetData.SetNetState(NetState.PurchaseMonsterInventory);
		Destroy(gameObject);
	}

	public void PurchaseDnaDpOk() {
		m_sManager.TotalFade(true);
		m_sManager.NetData.SetNetState(NetState.PurchaseDnaInventory);
		Destroy(gameObject);
	}

	void Start () {
	
	}
	
	void Update () {
		InputBack();		
	}
	
	new void InputBack() {
		// Escape is ignored during the menu tutorial and while m_bTouch is false.
		if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch) {
			Destroy(gameObject);
			if(m_sManager.MenuData.IsState (STATE.QuestMap))
				m_sManager.SetState (STATE.QuestMap);
			else
			{
				if(MenuData.SelectInventory ==  InventoryState.Monster) {
					m_sManager.SetState (STATE.MonsterInventory);
				} else if (MenuData.SelectInventory == InventoryState.Dna) {
					m_sManager.SetState (STATE.DnaInventory);
				}
			}
		}
	}
}
