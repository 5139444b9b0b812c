/*
 * Replaces DataManager's product lock list with one ProductLockData per element of a JSON array.
 * Each entry has an index, required user level, gold and cash prices, and an added cost. Gold and
 * cash values of zero or below are replaced with fixed fallbacks. Entries are appended in source
 * order.
 */
using MiniJSON;

using System;
using System.Collections.Generic;
using UnityEngine;

public class ParsingProductPurchase
{
    public ParsingProductPurchase(string strContent)
    {
        List<ProductLockData> ProductLockList = Singleton<DataManager>.Instance.ListProductLock;
        ProductLockList.Clear();
        strContent = strContent.Trim();

        // The top level must be a JSON array of objects, or the as-cast gives null and the loop
        // throws.
        List<object> listProduct = Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < listProduct.Count; i++)
        {
            Dictionary<string, object> pairProductData = listProduct[i] as Dictionary<string, object>;
            ProductLockData product = new ProductLockData();
            if (pairProductData.ContainsKey("index") == true)
            {
                product.iIndex = JsonUtil.GetIntValue(pairProductData, "index");
            }
            if (pairProductData.ContainsKey("user_level") == true)
            {
                product.iLv = JsonUtil.GetIntValue(pairProductData, "user_level");
            }
            if (pairProductData.ContainsKey("gold") == true)
            {
                product.iGold = JsonUtil.GetIntValue(pairProductData, "gold");

                // A gold value of 0 or less becomes 5000. This only applies when the key exists; a
                // missing key leaves iGold at its default.
                if (0 >= product.iGold)
                {
                    product.iGold = 5000;
                }
            }
            if (pairProductData.ContainsKey("cash") == true)
            {
                product.iCash = JsonUtil.GetIntValue(pairProductData, "cash");

                // Likewise, cash of 0 or less becomes 300, but only when the cash key is present.
                if (0 >= product.iCash)
                {
                    product.iCash = 300;
                }
            }
            if (pairProductData.ContainsKey("addcost") == true)
            {
                product.iAddCost = JsonUtil.GetIntValue(pairProductData, "addcost");
            }
            ProductLockList.Add(product);
        }
    }
}
