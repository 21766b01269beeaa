/*
 * Sweeps a campaign stage a given number of times, optionally using a ticket, and grants the
 * results locally. On success every item in each result's drop list and sweep list is granted
 * through GainItemGOP, and then the base handling runs. A failed reply returns without granting
 * anything or running the base handling.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex;

public class SweepCampaignStage_ClientRequest : ClientRequestBaseClass<SweepCampaignResponse>
{

	private String m_id;
	private Boolean m_isUsingTicket;
	private int m_sweepCount;
    private Action<SweepCampaignResponse> callback;

	public SweepCampaignStage_ClientRequest(String id, Boolean isUsingTicket, int sweepCount, Action<SweepCampaignResponse> callback)
	{
		this.m_id = id;
		this.m_isUsingTicket = isUsingTicket;
		this.m_sweepCount = sweepCount;
		this.callback = callback;
	}

	public void DoGOP_SendRequest(){
		SweepCampaignRequest request = new SweepCampaignRequest(m_id, m_isUsingTicket, m_sweepCount);

       // A new empty action list is passed along with the caller's callback.
       this.sendRequest(request, new List<Action>(),true, callback);

	}

	protected override void receiveServerResponseCallBack(SweepCampaignResponse response)
	{
		if(response.resultCode.IsGeneralSuccsess()){
			int goldCount = 0;

			List<DropAndSweepItemList> displayItemList = UtilitiesFunctions.getDisplayItemList(response.realItems, DataManager.Instance.GetPlayerData);

			// Each entry of realItems carries both a drop list and a sweep list, and both lists
			// are granted.
			foreach(var realItem in response.realItems){
				foreach(ItemDBEntity item in realItem.dropItemList){
					if(item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID){
						goldCount = goldCount + item.quantity;
					}

					// Items are granted one entry at a time by id, quantity and quantityPoint, so
					// two entries of 100 gold each give two grants of 100 rather than one of 200.
					GainItemGOP gainGop = new GainItemGOP(item.itemId, item.quantity, item.quantityPoint);
					gainGop.execute(DataManager.Instance.GetPlayerData);
				}

				foreach(ItemDBEntity item in realItem.sweepItemList){
					if(item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID){
						goldCount = goldCount + item.quantity;
					}
					GainItemGOP gainGop = new GainItemGOP(item.itemId, item.quantity, item.quantityPoint);
					gainGop.execute(DataManager.Instance.GetPlayerData);
				}
			}



			base.receiveServerResponseCallBack(response);
		}else{
			return;
		}

	}

    

}
