/*
 * Uses a consumable item on the player. A local GOP validates and applies the use first, and only
 * on success is the request sent with the caller's loading flag and callback. On the reply the
 * base handler runs first. A successful reply then grants each returned item through a
 * GainItemGOP; a failed one shows its result code and goes to the error handler.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

/// <summary>
/// 使用消耗性物品 request
/// 生命值、能量
/// </summary>
public class ConsumeItemToPlayer_ClientRequest : ClientRequestBaseClass<ConsumeItemToPlayerResponse>
{
    // GOP 參數
    private int itemId = 0;
    private int quantity = 0;
    private bool showLoading = false;
    private System.Action<ConsumeItemToPlayerResponse> callback;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 使用消耗性物品 request
    /// </summary>
    public ConsumeItemToPlayer_ClientRequest( int itemId, int quantity, bool showLoading, System.Action<ConsumeItemToPlayerResponse> callback )
	{
        this.itemId = itemId;
        this.quantity = quantity;
        this.showLoading = showLoading;
        this.callback = callback;
    }

    #region GOP Get 消耗性物品
    /// <summary>
    /// GOP Get 消耗性物品
    /// </summary>
    public void doGopSendRequest()
    {
        // GOP
        ConsumeItemToPlayerGOP gop = new ConsumeItemToPlayerGOP( itemId, quantity );
        gop.execute( DataManager.Instance.GetPlayerData );
        if( !gop.result.IsGeneralSuccsess() )
		{
			showGOP_result( gop );
            return;
		}

        ConsumeItemToPlayerRequest request = new ConsumeItemToPlayerRequest(itemId, quantity);
        // An empty action list fills the slot that comes before the loading flag and callback in
        // this overload.
        sendRequest(request, new List<System.Action>(), showLoading, callback);
    }

    protected override void receiveServerResponseCallBack(ConsumeItemToPlayerResponse response)
    {
        // The base handler runs before the success check, so it also receives failed replies.
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess() == true)
		{
            // Each returned item is added to local data by its own GOP, and those GOP results are
            // not checked.
            foreach (ItemDBEntity item in response.getItems)
            {
				GainItemGOP gop = new GainItemGOP(item.itemId, item.quantity);
				gop.execute(DataManager.Instance.GetPlayerData);
            }
        }
		else {

            showGOPResultCode(response.result);
			handleResponseError();
         }
    }
    #endregion
}
