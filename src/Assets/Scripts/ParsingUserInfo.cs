/*
 * Copies the user's profile and account state from a parsed server dictionary into the GameManager
 * singletons: ControlUser, ControlEtc, ControlGame, HelperData and GameManager's own fields. Every
 * key is optional. A present key overwrites its target, while a missing key leaves the earlier
 * value in place. The lists for advertise_completed, useHelper and costume are reset and refilled
 * only when their key is present.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParsingUserInfo
{
    public ParsingUserInfo(Dictionary<string, object> dict)
    {
        NetworkState status = NetworkState.None;
        ControlUserInfo control = GameManager.Instance.ControlUser;
        ControlEtc control_etc = GameManager.Instance.ControlEtc;
        GameData control_game = GameManager.Instance.ControlGame;

        if(dict.ContainsKey("status"))
        {
            int iStatus = JsonUtil.GetIntValue(dict, "status");
            status = (NetworkState)iStatus;
        }

        if(dict.ContainsKey("id"))
            GameManager.Instance.Id = JsonUtil.GetIntValue(dict, "id");

        if(dict.ContainsKey("accessToken"))
            control.AccessToken = JsonUtil.GetStringValue(dict, "accessToken");

        if(dict.ContainsKey("stage"))
        {
            int stage = JsonUtil.GetIntValue(dict, "stage");
            // The stage is stored first, and ViewStage is read afterwards in the tutorial check
            // below.
            control_game.SetStage(stage);

            // CompleteTutorialInGame is updated only when no nickname is needed and its current
            // value is not -1, so a value of -1 is never replaced here.
            if(!GameManager.Instance.IsNeedNickName && GameManager.Instance.CompleteTutorialInGame != -1)
            {
                GameManager.Instance.CompleteTutorialInGame = control_game.ViewStage;
            }

        }

        if(dict.ContainsKey("exp"))
            control.EXP = JsonUtil.GetIntValue(dict, "exp");

        if(dict.ContainsKey("level"))
        {
            control.LEVEL = JsonUtil.GetIntValue(dict, "level");
        }

        if(dict.ContainsKey("gold"))
            control.Gold = JsonUtil.GetIntValue(dict, "gold");

        if(dict.ContainsKey("diamond"))
            control.DP = JsonUtil.GetIntValue(dict, "diamond");

        if(dict.ContainsKey("heart"))
            control.HEART = JsonUtil.GetIntValue(dict, "heart");

        if(dict.ContainsKey("avail_advertise_gacha_date"))
        {
            D.log(dict["avail_advertise_gacha_date"]);
            GameManager.Instance.SetAdGachaTime(JsonUtil.GetStringValue(dict, "avail_advertise_gacha_date"));
        }
        if(dict.ContainsKey("avail_advertise_dna_date"))
        {
            GameManager.Instance.SetAdDnaTime(JsonUtil.GetStringValue(dict, "avail_advertise_dna_date"));
        }
        if(dict.ContainsKey("avail_advertise_cash_date"))
        {
            GameManager.Instance.SetAdCashTime(JsonUtil.GetStringValue(dict, "avail_advertise_cash_date"));
        }

        if(dict.ContainsKey("advertise_completed"))
        {
            // Completed-ad entries are copied over as the raw parsed objects, without conversion,
            // after the old list is emptied.
            GameManager.Instance.AdCompleteList.Clear();
            var list = JsonUtil.GetListValue(dict, "advertise_completed");
            for(int i = 0;i < list.Count;i++)
                GameManager.Instance.AdCompleteList.Add(list[i]);
        }

        if(dict.ContainsKey("server_time"))
        {
            GameManager.Instance.SetServerTime(JsonUtil.GetStringValue(dict, "server_time"));
            // LoginTime is taken from NowTime immediately after SetServerTime, and only when
            // server_time is present.
            GameManager.Instance.LoginTime = GameManager.Instance.NowTime;
        }

        if(dict.ContainsKey("energy"))
        {
            int Life = JsonUtil.GetIntValue(dict, "energy");
            control.Life = Life;
        }

        if(dict.ContainsKey("energy_regen_starts_at"))
        {
            // The energy regeneration start is read as a long rather than an int.
            long time = JsonUtil.GetLongValue(dict, "energy_regen_starts_at");
            control.EnergyRegenStart = time;
        }

        if(dict.ContainsKey("dna_inventory"))
        {
            GameManager.Instance.PurchaseDnaInventory = JsonUtil.GetIntValue(dict, "dna_inventory");
        }

        if(dict.ContainsKey("monster_inventory"))
        {
            GameManager.Instance.PurchaseMonsterInventory = JsonUtil.GetIntValue(dict, "monster_inventory");
        }

        if(dict.ContainsKey("quest_progress"))
        {
            GameManager.Instance.QuestId = JsonUtil.GetIntValue(dict, "quest_progress");
        }

        // The nickname is read with ToString, so any JSON value type is accepted; a null value
        // would throw NullReferenceException.
        if(dict.ContainsKey("nickname"))
            control.NAME = dict["nickname"].ToString();

        if(dict.ContainsKey("login_event_type"))
            GameManager.Instance.EventState = (DailyEventState)JsonUtil.GetIntValue(dict, "login_event_type");

        if(dict.ContainsKey("login_event_day"))
            GameManager.Instance.DailyEventCnt = JsonUtil.GetIntValue(dict, "login_event_day");

        if(dict.ContainsKey("free_monster23"))
            control.FreeMonster = JsonUtil.GetIntValue(dict, "free_monster23");
        if(dict.ContainsKey("free_monster34"))
            control.FreeMonsterPremium = JsonUtil.GetIntValue(dict, "free_monster34");
        if(dict.ContainsKey("free_dna23"))
            control.FreeDna23 = JsonUtil.GetIntValue(dict, "free_dna23");
        if(dict.ContainsKey("free_dna34"))
            control.FreeDna34 = JsonUtil.GetIntValue(dict, "free_dna34");

        // The rage count is stored in control.Usb.
        if(dict.ContainsKey("rage"))
            control.Usb = JsonUtil.GetIntValue(dict, "rage");

        if(dict.ContainsKey("pvp_streak"))
            control.PvpStraight = JsonUtil.GetIntValue(dict, "pvp_streak");


        if(dict.ContainsKey("pvp_lose"))
            control.PvpLose = JsonUtil.GetIntValue(dict, "pvp_lose");

        if(dict.ContainsKey("pvp_win"))
            control.PvpWin = JsonUtil.GetIntValue(dict, "pvp_win");

        if(dict.ContainsKey("pvp_score"))
            control.PvpRating = JsonUtil.GetIntValue(dict, "pvp_score");

        if(dict.ContainsKey("rage_regen_starts_at"))
        {
            long time = JsonUtil.GetLongValue(dict, "rage_regen_starts_at");
            // The rage regeneration start goes to GameManager.PvpRegenStart, not to ControlUser.
            GameManager.Instance.PvpRegenStart = time;
        }

        if(dict.ContainsKey("useHelper"))
        {
            int iHelper;
            HelperData helperdata = GameManager.Instance.ManagerHelper;
            // The helper set is reset before refilling, so it reflects only this response.
            helperdata.InitUseHelper();

            List<object> list_helper = JsonUtil.GetListValue(dict, "useHelper");
            for(int i = 0;i < list_helper.Count;i++)
            {
                // Each id is parsed from its text form; text that is not an integer throws
                // FormatException.
                iHelper = int.Parse(list_helper[i].ToString());

                // Duplicates are skipped, so [3,3,5] registers helpers 3 and 5 once each.
                if(!helperdata.IsContainUseHelper(iHelper))
                    helperdata.AddUseHelper(iHelper);
            }
        }

        if(dict.ContainsKey("costume"))
        {
            // Costume names are converted to AssistType and appended in order; the list is cleared
            // first, and duplicates are kept.
            control.ListHaveAssist.Clear();
            List<object> list_assist = JsonUtil.GetListValue(dict, "costume");

            for(int a = 0;a < list_assist.Count;a++)
            {
                AssistType assistType = ConstData.ParseEnum<AssistType>(list_assist[a].ToString());
                control.ListHaveAssist.Add(assistType);
            }
        }

        // The && short-circuits, so GetIntValue runs only when the key exists. These flags are
        // only ever set to true here; a 0 or a missing key leaves the earlier value.
        if(dict.ContainsKey("facebookConnect") && 0 < JsonUtil.GetIntValue(dict, "facebookConnect"))
        {
            control_etc.bFaceBookConnect = true;
        }

        if(dict.ContainsKey("facebookLike") && 0 < JsonUtil.GetIntValue(dict, "facebookLike"))
        {
            control_etc.bFaceBookLike = true;
        }

        if(dict.ContainsKey("facebookInvite"))
        {
            // The invite count is assigned directly, so 0 overwrites an earlier count.
            control_etc.CntFacebookInvite = JsonUtil.GetIntValue(dict, "facebookInvite");
        }

        if(dict.ContainsKey("bonusChapter"))
        {
            control_game.BonusChapter = JsonUtil.GetIntValue(dict, "bonusChapter");
        }
        if(dict.ContainsKey("tipDia"))
        {
            control.TipDia = JsonUtil.GetIntValue(dict, "tipDia");
        }
    }
}
