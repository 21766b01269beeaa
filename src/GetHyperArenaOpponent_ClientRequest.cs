/*
 * Fetches hyper arena opponents. On success it applies a once-a-day talent grant locally and then
 * replaces the player record with the server's copy. The daily check compares the synchronized
 * current time with the stored hyper arena refresh time. When more than one day has passed, the
 * talent item's quantity grows by ten per player level and is capped at a hundred per level, and a
 * popup shows the amount actually gained. A failure only shows its result code.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex;
using UnityEngine;

public class GetHyperArenaOpponent_ClientRequest : ClientRequestBaseClass<GetHyperArenaOpponentResponse>
{
    private Action<GetHyperArenaOpponentResponse> m_callback;

    public GetHyperArenaOpponent_ClientRequest(Action<GetHyperArenaOpponentResponse> callback)
    {
        this.m_callback = callback;
    }
    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        GetHyperArenaOpponentRequest request = new GetHyperArenaOpponentRequest(0);
        List<Action> actionList = new List<Action>();

        this.sendRequest(request, actionList, true, m_callback);
    }

    protected override void receiveServerResponseCallBack(GetHyperArenaOpponentResponse response)
    {
        base.receiveServerResponseCallBack(response);
        if (response.result.IsGeneralSuccsess())
        {
            //每天給石頭
            if (DataManager.Instance.GetPlayerData.synchronizedNowTime - DataManager.Instance.GetPlayerData.playerDBEntity.hyperArenaRefreshTime
                > new System.TimeSpan(1, 0, 0, 0))
            {
                // The quantity before the grant is kept so that the real gain can be worked out if
                // the cap cuts it down.
                int oldTalentCount = DataManager.Instance.GetPlayerData.itemDictionary[Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_TALENT_ID].quantity;
                int gainTalentCount = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level * 10;
                DataManager.Instance.GetPlayerData.itemDictionary[Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_TALENT_ID].quantity +=
                    DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level * 10;
                // Example at level 5: the gain is 50 and the cap is 500. Holding 480 gives 530,
                // which is clamped to 500, so the recorded gain becomes 500 - 480 = 20. The talent
                // item must already be in the dictionary, because it is read through the indexer.
                if (DataManager.Instance.GetPlayerData.itemDictionary[Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_TALENT_ID].quantity >
                    DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level * 100)
                {
                    DataManager.Instance.GetPlayerData.itemDictionary[Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_TALENT_ID].quantity =
                        DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level * 100;
                    gainTalentCount = DataManager.Instance.GetPlayerData.itemDictionary[Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_TALENT_ID].quantity - oldTalentCount;
                }

                // If the stock was already above the cap, the clamp lowers it and the gain comes
                // out zero or negative, so no popup is shown. For example, at level 5 holding 520
                // gives 570, clamped to 500, for a gain of -20.
                if (gainTalentCount > 0)
                {
                    UI_SummitPVPPanel.Instance.setGetDailyPopup(gainTalentCount);
                }

            }

            // The record is replaced only after the daily check, because that check reads the old
            // refresh time and level from the record being replaced.
            DataManager.Instance.GetPlayerData.playerDBEntity = response.playerDBEntity;
        }
        else
        {
            this.showGOPResultCode(response.result);
        }
    }
}
