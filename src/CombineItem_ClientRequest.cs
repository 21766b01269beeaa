/*
 * Combines a quantity of one item. A GOP first applies the combine to local player data. On
 * success the two optional callbacks run and a request with the same item and quantity goes to the
 * server. A failed local result is shown and nothing is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class CombineItem_ClientRequest : ClientRequestBaseClass<CombineItemsResponse>
{
    // for GOP CombineItems
    private int m_itemId = 0;
    private int m_quantity = 0;

    private System.Action m_combineSuccessAction = null;
    private System.Action m_renewResourcePanelAction = null;

    public CombineItem_ClientRequest(int _itemId, int _quantity, System.Action combineSuccessAction, System.Action renewResourcePanelAction)
	{
        m_itemId = _itemId;
        m_quantity = _quantity;
        m_combineSuccessAction = combineSuccessAction;
        m_renewResourcePanelAction = renewResourcePanelAction;
    }

	public void DoGop_AndSendRequest()
    {
        CombineItemGOP gop = new CombineItemGOP( m_itemId, m_quantity );
        gop.execute( DataManager.Instance.GetPlayerData );
        if( !gop.result.IsGeneralSuccsess() )
		{
			showGOP_result( gop );
			return;
		}

		// Both callbacks run as soon as the local GOP succeeds, before any server reply, and each
		// is skipped when null.
		if( m_combineSuccessAction != null )
        	m_combineSuccessAction();
        if (m_renewResourcePanelAction != null)
            m_renewResourcePanelAction();

    	// The request takes a list, and here it always holds exactly one entry with the same id
    	// and quantity the GOP used.
    	ItemDBEntity item = new ItemDBEntity(m_itemId, m_quantity);
		List<ItemDBEntity> items = new List<ItemDBEntity>();
		items.Add(item);

		CombineItemsRequest request = new CombineItemsRequest( items );
        sendRequest(request);
    }

    protected override void receiveServerResponseCallBack(CombineItemsResponse response)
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
