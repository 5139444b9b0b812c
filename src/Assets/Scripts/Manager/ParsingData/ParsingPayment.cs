/*
 * Reads store products from a JSON array and sorts them into two DataManager lists. event1
 * products go to ListEventPayment and all others go to ListPayMent. Each element's nested item
 * object becomes a list of EventItemData rewards. Elements with viewtype "ios" are parsed but not
 * stored. After the loop, a locally built Free entry is inserted at the front of ListPayMent.
 */
using MiniJSON;

using System;
using System.Collections.Generic;
using UnityEngine;

public class ParsingPayment
{
    public ParsingPayment(string strContent)
    {
        // This list is not cleared here, so entries are appended after anything it already holds.
        List<PaymentData> ListPaymentData = Singleton<DataManager>.Instance.ListPayMent;

        strContent = strContent.Trim();
        List<object> PaymentList = Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < PaymentList.Count; i++)
        {
            Dictionary<string, object> pairPaymentData = PaymentList[i] as Dictionary<string, object>;
            string viewType = string.Empty;
            PaymentData paymentData = new PaymentData();
            // Index is the position in the JSON array, so it counts elements that the viewtype
            // check later leaves out.
            paymentData.Index = i;

            if (pairPaymentData.ContainsKey("viewtype") == true)
            {
                viewType = JsonUtil.GetStringValue(pairPaymentData, "viewtype");
            }

            if (pairPaymentData.ContainsKey("product_id") == true)
            {
                // product_id is copied into both Name and productId.
                paymentData.Name = JsonUtil.GetStringValue(pairPaymentData, "product_id");
            }
            if (pairPaymentData.ContainsKey("product_id") == true)
            {
                paymentData.productId = JsonUtil.GetStringValue(pairPaymentData, "product_id");
            }
            if (pairPaymentData.ContainsKey("type") == true)
            {
                paymentData.Catergory = ConstData.ParseEnum<PaymentCategory>(JsonUtil.GetStringValue(pairPaymentData, "type"));
            }
            if (pairPaymentData.ContainsKey("bonus") == true)
            {
                paymentData.Bonus = JsonUtil.GetIntValue(pairPaymentData, "bonus");
            }
            if (pairPaymentData.ContainsKey("price") == true)
            {
                paymentData.Exchange = JsonUtil.GetIntValue(pairPaymentData, "price");
            }
            if (pairPaymentData.ContainsKey("value") == true)
            {
                paymentData.Cost = JsonUtil.GetIntValue(pairPaymentData, "value");
            }
            if (pairPaymentData.ContainsKey("icon") == true)
            {
                // The meaning of icon depends on Catergory, so type must be parsed first, as it is
                // above. For event1 products, icon names an EventPackageCategory; for the rest, it
                // is kept as an icon string.
                if (paymentData.Catergory == PaymentCategory.event1)
                {
                    paymentData.eCategory = ConstData.ParseEnum<EventPackageCategory>(JsonUtil.GetStringValue(pairPaymentData, "icon"));
                }
                else
                {
                    paymentData.Icon = JsonUtil.GetStringValue(pairPaymentData, "icon");
                }
            }

            if (pairPaymentData.ContainsKey("item") == true)
            {
                Dictionary<string, object> pairItemData = pairPaymentData["item"] as Dictionary<string, object>;
                // cash is never stored as its own reward. It is added onto the pcash reward and is
                // dropped when there is no pcash. For example, cash 100 with pcash 50 gives one
                // CASH item with count 150.
                int itemCash = 0;
                if (pairItemData.ContainsKey("cash") == true)
                {
                    itemCash = JsonUtil.GetIntValue(pairItemData, "cash");
                }
			if (pairItemData.ContainsKey("pcash") == true) {
				EventItemData EventItem = new EventItemData ();
				EventItem.eType = EventPackageItemType.CASH;
				EventItem.ItemCnt = JsonUtil.GetIntValue (pairItemData, "pcash");
				EventItem.ItemCnt += itemCash;
				paymentData.ListEventItemData.Add (EventItem);
			}
                // Each reward key that is present adds one EventItemData, in the fixed order of
                // these checks rather than the JSON key order.
                if (pairItemData.ContainsKey("gold") == true)
                {
                    EventItemData EventItem = new EventItemData();
                    EventItem.eType = EventPackageItemType.GOLD;
                    EventItem.ItemCnt = JsonUtil.GetIntValue(pairItemData, "gold");
			paymentData.ListEventItemData.Add (EventItem);
                  
                }
                if (pairItemData.ContainsKey("free_monster23") == true)
                {
                    EventItemData EventItem = new EventItemData();
                    EventItem.eType = EventPackageItemType.FREEMONSTER;
                    EventItem.ItemCnt = JsonUtil.GetIntValue(pairItemData, "free_monster23");
                    paymentData.ListEventItemData.Add(EventItem);
                  
                }
                if (pairItemData.ContainsKey("free_monster34") == true)
                {
                    EventItemData EventItem = new EventItemData();
                    EventItem.eType = EventPackageItemType.FREEMONSTER_PREMIUM;
                    EventItem.ItemCnt = JsonUtil.GetIntValue(pairItemData, "free_monster34");
                    paymentData.ListEventItemData.Add(EventItem);
                   
                }
                if (pairItemData.ContainsKey("free_dna23") == true)
                {
                    EventItemData EventItem = new EventItemData();
                    EventItem.eType = EventPackageItemType.FREEDNA2_3;
                    EventItem.ItemCnt = JsonUtil.GetIntValue(pairItemData, "free_dna23");
                    paymentData.ListEventItemData.Add(EventItem);
                   
                }
                if (pairItemData.ContainsKey("free_dna34") == true)
                {
                    EventItemData EventItem = new EventItemData();
                    EventItem.eType = EventPackageItemType.FREEDNA3_4;
                    EventItem.ItemCnt = JsonUtil.GetIntValue(pairItemData, "free_dna34");
                    paymentData.ListEventItemData.Add(EventItem);
                 
                }
                if (pairItemData.ContainsKey("costume") == true)
                {
                    EventItemData EventItem = new EventItemData();
                    EventItem.eType = EventPackageItemType.COSTUME;
                    // The costume value names an AssistType, and the count is fixed at 1.
                    EventItem.eAssistType = ConstData.ParseEnum<AssistType>(JsonUtil.GetStringValue(pairItemData, "costume"));
                    EventItem.ItemCnt = 1;
                    paymentData.ListEventItemData.Add(EventItem);
                }
            }

            //ios
            if ("ios" != viewType)
            {
                if (paymentData.Catergory == PaymentCategory.event1)
                {
                    Singleton<DataManager>.Instance.ListEventPayment.Add(paymentData);
                }
                else
                {
                    ListPaymentData.Add(paymentData);
                }

            }
        }

        //무료 충전 관련 훼이크 데이터
        PaymentData freeData = new PaymentData();
        // The entry is inserted at index 0, so it comes first in ListPayMent ahead of every parsed
        // product. Only Catergory, Cost and Icon are set, and all other fields keep PaymentData's
        // defaults.
        freeData.Catergory = PaymentCategory.Free;
        freeData.Cost = 2;
        freeData.Icon = "Dp1";

        ListPaymentData.Insert(0, freeData);
    }
}
