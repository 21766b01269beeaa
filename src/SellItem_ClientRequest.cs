/*
 * Sells a quantity of one item. The local GOP applies the sale first, and on failure its result is
 * shown and nothing else happens. On success the two optional callbacks run, then a request is
 * sent with a single entry of the same id and quantity. A successful reply goes to the base
 * handler and a failed one to the error handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// 出售物品
/// 暫時一次一組
/// </summary>
public class SellItem_ClientRequest : ClientRequestBaseClass<SellItemsResponse>
{
    // for GOP SellItems
    private int m_itemId = 0;
    private int m_quantity = 0;

    private System.Action m_sellSuccessAction = null;
    private System.Action m_renewResourcePanelAction = null;

    public SellItem_ClientRequest(int _itemId, int _quantity, System.Action sellSuccessAction, System.Action renewResourcePanelAction)
	{
        m_itemId = _itemId;
        m_quantity = _quantity;
        m_sellSuccessAction = sellSuccessAction;
        m_renewResourcePanelAction = renewResourcePanelAction;
    }

    public void DoGop_AndSendRequest()
    {
        SellItemGOP gop = new SellItemGOP( m_itemId, m_quantity );
        gop.execute( DataManager.Instance.GetPlayerData );
        if( !gop.result.IsGeneralSuccsess() )
		{
			showGOP_result( gop );
			return;
		}

		// Both callbacks run before any server reply and are skipped when null.
		if( m_sellSuccessAction != null )
        	m_sellSuccessAction();
        if (m_renewResourcePanelAction != null)
            m_renewResourcePanelAction();

    	List<ItemDBEntity> items = new List<ItemDBEntity>();
    	ItemDBEntity item = new ItemDBEntity(m_itemId, m_quantity);
    	items.Add( item );

        SellItemsRequest request = new SellItemsRequest( items );
        sendRequest(request);
    }

    protected override void receiveServerResponseCallBack(SellItemsResponse response)
    {
		if (response.result.IsGeneralSuccsess() == true)
		{
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			handleResponseError();
			return;
		}
    }
}
