/*
 * Spins a roulette once on the server and mirrors the outcome in the local player data. The
 * roulette record is stored whenever the response carries one, while item changes and mission
 * counts are applied only on success. The base receive handling is not called from the override.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class BuyOneRoulette_ClientRequest : ClientRequestBaseClass<BuyOneRouletteResponse>
{
    public string rouletteId = string.Empty;
    public int xopId;
    public bool isPayAlternative;
    System.Action<BuyOneRouletteResponse> callback;

    public BuyOneRoulette_ClientRequest(string rouletteId, int xopId, bool isPayAlternative, System.Action<BuyOneRouletteResponse> callback)
    {
        this.rouletteId = rouletteId;
        this.xopId = xopId;
        this.isPayAlternative = isPayAlternative;
        this.callback = callback;
    }

    public void doGopSendRequest()
    {
        BuyOneRouletteRequest br = new BuyOneRouletteRequest(rouletteId, xopId, isPayAlternative);
        // No action list is passed, so the callback is the only hook given to sendRequest.
        sendRequest(br, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(BuyOneRouletteResponse response)
    {
        // The record is keyed by the ids inside the returned record, not by the ids this request
        // was built with. A roulette id not yet present gets a new inner dictionary first.
        if (response.updateRouletteData != null)
        {
            PlayerData player = DataManager.Instance.GetPlayerData;
            if (!player.rouletteDictionary.ContainsKey(response.updateRouletteData.rouletteId))
            {
                player.rouletteDictionary.Add(response.updateRouletteData.rouletteId, new Dictionary<int, RouletteDBEntity>());
            }
            player.rouletteDictionary[response.updateRouletteData.rouletteId][response.updateRouletteData.xopId] = response.updateRouletteData;
        }

        if (response.result.IsGeneralSuccsess())
        {
            if (response.costItem != null)
            {
                // The cost and gained items are applied locally with the server's item ids and
                // quantities. Either may be null, and is then skipped.
                DeleteItemGOP gop = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity);
                gop.execute(DataManager.Instance.GetPlayerData);
            }

            if (response.gainitem != null)
            {
                GainItemGOP gop = new GainItemGOP(response.gainitem.itemId, response.gainitem.quantity, 0);
                gop.execute(DataManager.Instance.GetPlayerData);
            }


            if (response.isSpecialDraw)
            {
                // A special draw adds one step to the target-item mission, on top of the one spin
                // counted below.
                DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.RouteleeTargetItem, 1, string.Empty);

            }


            DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.RouteleeCount, 1, string.Empty);
        }
    }
}
