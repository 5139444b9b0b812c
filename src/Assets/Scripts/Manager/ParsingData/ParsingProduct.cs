/*
 * Builds DataManager's product level table from a JSON array using the same two-pass shift as the
 * MP generator loader. Raw rows are read into a temporary list, and then each copy takes the
 * required level, gold, cash and production time from the row before it. Example: source times 10,
 * 20, 30 become 0, 10, 20. iAddCost stays with its own row.
 */
using MiniJSON;

using System;
using System.Collections.Generic;
using UnityEngine;

public class ParsingProduct
{
    public ParsingProduct(string strContent)
    {
        List<ProductData> ProductDataList = Singleton<DataManager>.Instance.ListProduct;
        ProductDataList.Clear();
        strContent = strContent.Trim();

        // Raw rows are kept here so the shift can read each row's unmodified values after its copy
        // has been changed.
        List<ProductData> readList = new List<ProductData>();
        List<object> listProduct = Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < listProduct.Count; i++)
        {
            Dictionary<string, object> pairProductData = listProduct[i] as Dictionary<string, object>;
            ProductData product = new ProductData();
            if (pairProductData.ContainsKey("id") == true)
            {
                product.strId = JsonUtil.GetStringValue(pairProductData, "id");
            }
            if (pairProductData.ContainsKey("level") == true)
            {
                product.Id = JsonUtil.GetIntValue(pairProductData, "level");
            }
            if (pairProductData.ContainsKey("time") == true)
            {
                product.ProductTime = JsonUtil.GetIntValue(pairProductData, "time");
            }
            if (pairProductData.ContainsKey("gold") == true)
            {
                product.Gold = JsonUtil.GetIntValue(pairProductData, "gold");
            }
            if (pairProductData.ContainsKey("cash") == true)
            {
                product.Cash = JsonUtil.GetIntValue(pairProductData, "cash");
            }
            if (pairProductData.ContainsKey("user_level") == true)
            {
                product.RequireLv = JsonUtil.GetIntValue(pairProductData, "user_level");
            }
            if (pairProductData.ContainsKey("addcost") == true)
            {
                product.iAddCost = JsonUtil.GetIntValue(pairProductData, "addcost");
            }

            readList.Add(product);
        }

        int iCalcRqLv = 0;
        int iCalcGold = 0;
        int iCalcCash = 0;
        // This starts at 0, like the integer carries, so the first stored level has zero
        // production time as well as zero costs.
        float fCalcTime = 0f;

        for (int j = 0; j < readList.Count; j++)
        {
            ProductData oldData = readList[j];
            // CopyData keeps strId, Id and the other fields, and the shifted fields are written
            // over them just below.
            ProductData newData = oldData.CopyData();
            newData.RequireLv = iCalcRqLv;
            newData.Gold = iCalcGold;
            newData.Cash = iCalcCash;
            newData.ProductTime = fCalcTime;
            // iAddCost is taken from the same raw row and is not shifted like the other costs.
            newData.iAddCost = oldData.iAddCost;

            // Carrying from oldData makes the shift exactly one row. The last row's level, costs
            // and time do not end up on any stored entry.
            iCalcRqLv = oldData.RequireLv;
            iCalcGold = oldData.Gold;
            iCalcCash = oldData.Cash;
            fCalcTime = oldData.ProductTime;
            ProductDataList.Add(newData);
        }
    }
}
