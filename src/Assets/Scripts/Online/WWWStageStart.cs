/*
 * Tells the server a stage is starting: POSTs to the path built from the stage in m_sGameData,
 * sending the current deck as JSON plus the selected deck, costume and game type as form fields.
 */
using UnityEngine;
using System;

public class WWWStartStage : WWWObject {

    public string HelperId = string.Empty;
    public string PvpEnemyId = string.Empty;
    public WWWStartStage() : base(){}

    public override void OnStartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/game/stages/" + m_sGameData.SendStage.ToString() + "/start";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);

        WWWForm bodyform = new WWWForm();
        bodyform.AddField("deck", new JsonDeck().ToJson());
        bodyform.AddField("selected_deck", Singleton<GameManager>.Instance.SelectDeck);
        bodyform.AddField("selected_costume", Singleton<GameManager>.Instance.SelectAssist.ToString());
        bodyform.AddField("gametype", m_sGameData.GameType.ToString());

        // helper_id is sent only when a helper was chosen; an empty id leaves the field out.
        if(false == string.IsNullOrEmpty(HelperId))
        {
            bodyform.AddField("helper_id", HelperId);
        }
        GameData newGame=  Singleton<GameManager>.Instance.ControlGame;
        request.SetFields(bodyform);
        request.Send();
    }
}
