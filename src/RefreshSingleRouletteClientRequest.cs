/*
 * Refreshes a single roulette on the server, manually or not, and mirrors the result locally. The
 * returned roulette record is stored whenever present, and on success any item the refresh cost is
 * removed from the player's items. The base receive handling is not called from the override.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// 輪盤更新讀取用
/// </summary>
public class RefreshSingleRouletteClientRequest : ClientRequestBaseClass<RefreshSingleRouletteResponse>
{
    public string rouletteId = string.Empty;
    public int xopId;
    public bool isManualRefresh;
    System.Action<RefreshSingleRouletteResponse> callback;

    public RefreshSingleRouletteClientRequest(string rouletteId, int xopId, bool isManualRefresh, System.Action<RefreshSingleRouletteResponse> callback)
    {
        this.rouletteId = rouletteId;
        this.xopId = xopId;
        this.isManualRefresh = isManualRefresh;
        this.callback = callback;
    }

    public void doGopSendRequest()
    {
        RefreshSingleRouletteRequest br = new RefreshSingleRouletteRequest(rouletteId, xopId, isManualRefresh);
        // No action list is passed, so the callback is the only hook given to sendRequest.
        sendRequest(br, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(RefreshSingleRouletteResponse response)
    {
        if (response.updateRouletteData != null)
        {
            PlayerData player = DataManager.Instance.GetPlayerData;
            // The record is keyed by the ids on the response itself. A roulette id seen for the
            // first time gets an empty inner dictionary before the entry is set.
            if (!player.rouletteDictionary.ContainsKey(response.rouletteId))
            {
                player.rouletteDictionary.Add(response.rouletteId, new Dictionary<int, RouletteDBEntity>());
            }
            player.rouletteDictionary[response.rouletteId][response.xopId] = response.updateRouletteData;
        }

        // The storage above happens even for failed results. Only the item deduction waits for
        // success, and it is skipped when deleteItem is null.
        if (response.result.IsGeneralSuccsess())
        {
            if (response.deleteItem != null)
            {
                DeleteItemGOP gop = new DeleteItemGOP(response.deleteItem.itemId, response.deleteItem.quantity);
                gop.execute(DataManager.Instance.GetPlayerData);
            }
        }
    }
}
