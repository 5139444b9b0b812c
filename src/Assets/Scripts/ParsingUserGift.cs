/*
 * Rebuilds the gift list on GameManager.Instance.ControlUser from a parsed server dictionary. When
 * the "gift" key is present, the list is emptied and each array entry becomes one GiftInfo, which
 * is appended. Each GiftInfo gets an id, a message, an expiry time, and a type and count taken
 * from a nested "gift" object. When "gift" is absent, the existing list is left exactly as it was.
 */
using System.Collections.Generic;
using System;

public class ParsingUserGift
{
    public ParsingUserGift(Dictionary<string, object> dict)
    {
        if(dict.ContainsKey("gift"))
        {
            ControlUserInfo control = GameManager.Instance.ControlUser;
            // Clearing before parsing makes the list mirror this response only; stale gifts from
            // an earlier call are dropped.
            control.ListGift.Clear();

            List<object> gift = (List<object>)dict["gift"];

            for(int i = 0;i < gift.Count;i++)
            {
                // Each array element must be a JSON object; the as cast yields null otherwise, and
                // the ContainsKey call below would then throw.
                Dictionary<string, object> tmp = gift[i] as Dictionary<string, object>;

                GiftInfo GiftInfo = new GiftInfo();

                if(tmp.ContainsKey("id"))
                    GiftInfo.iId = JsonUtil.GetIntValue(tmp, "id");

                if(tmp.ContainsKey("message"))
                    GiftInfo.strMessage = JsonUtil.GetStringValue(tmp, "message");
                if(tmp.ContainsKey("expire"))
                    GiftInfo.CompleteDateTime = DateTime.Parse(JsonUtil.GetStringValue(tmp, "expire"));

                if(tmp.ContainsKey("gift")) // 타입 파싱
                {
                    // The type keys are tested in a fixed order, and each match overwrites eType,
                    // so when several are present the last one tested wins: {"gold":5,"heart":2}
                    // ends as Heart with count 2.
                    Dictionary<string, object> gift_type = tmp["gift"] as Dictionary<string, object>;

                    if(gift_type.ContainsKey("gold"))
                    {
                        GiftInfo.eType = GiftType.Gold;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "gold");
                    }

                    if(gift_type.ContainsKey("cash"))
                    {
                        GiftInfo.eType = GiftType.Dp;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "cash");
                    }

                    // Unlike the other keys, pcash adds to iCnt instead of replacing it, so
                    // {"cash":10,"pcash":5} gives a Dp gift with count 15.
                    if(gift_type.ContainsKey("pcash"))
                    {
                        GiftInfo.eType = GiftType.Dp;
                        GiftInfo.iCnt += JsonUtil.GetIntValue(gift_type, "pcash");
                    }

                    if(gift_type.ContainsKey("heart"))
                    {
                        GiftInfo.eType = GiftType.Heart;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "heart");
                    }

                    if(gift_type.ContainsKey("energy"))
                    {
                        GiftInfo.eType = GiftType.Energy;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "energy");
                    }

                    if(gift_type.ContainsKey("free_dna23"))
                    {
                        GiftInfo.eType = GiftType.FreeDna23;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "free_dna23");
                    }

                    if(gift_type.ContainsKey("free_dna34"))
                    {
                        GiftInfo.eType = GiftType.FreeDna34;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "free_dna34");
                    }

                    if(gift_type.ContainsKey("free_monster23"))
                    {
                        GiftInfo.eType = GiftType.FreeMonster;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "free_monster23");
                    }

                    if(gift_type.ContainsKey("free_monster34"))
                    {
                        GiftInfo.eType = GiftType.FreeMonster_Premium;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "free_monster34");
                    }

                    if(gift_type.ContainsKey("rage"))
                    {
                        GiftInfo.eType = GiftType.Rage;
                        GiftInfo.iCnt = JsonUtil.GetIntValue(gift_type, "rage");
                    }

                    // A monster gift always counts as 1, whatever value the key holds.
                    if(gift_type.ContainsKey("monster"))
                    {
                        GiftInfo.eType = GiftType.Monster;
                        GiftInfo.iCnt = 1;
                    }
                }
                // The GiftInfo is added even without a nested "gift" object, keeping its default
                // type and count.
                control.ListGift.Add(GiftInfo);
            }
        }
    }
}
