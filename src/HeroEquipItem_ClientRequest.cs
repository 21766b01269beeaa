/*
 * Equips an item into one slot of a hero. The local GOP validates and applies the equip first, and
 * a failed result is shown and stops the send. The request carries a one-entry position list and
 * the optional success action. The reply goes to the base handler on success and to the error
 * handler otherwise.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class HeroEquipItem_ClientRequest : ClientRequestBaseClass<HeroEquipItemResponse> {
    #region >>> Member variables

    private HeroDBEntity m_hero = null;
    private System.Action m_equipSuccessAction = null;

    #endregion
    public HeroEquipItem_ClientRequest( HeroDBEntity  _hero, System.Action _equipSuccessAction)
    {
        m_hero = _hero;
        m_equipSuccessAction = _equipSuccessAction;
    }

	public void DoGop_AndSenRequest( ItemDBEntity equipItem, int  equipPos)
	{
        // A null hero or item returns without any message.
        if (m_hero == null || equipItem == null)
            return;

		HeroGetEquipGOP gop = new HeroGetEquipGOP( m_hero.heroId, equipPos );
		gop.execute(DataManager.Instance.GetPlayerData);

		if( !gop.result.IsGeneralSuccsess() )
		{
			showGOP_result( gop );
			return;
		}

        List<int> positionList = new List<int>();
        // The position reported by the GOP is sent, not the argument itself.
        positionList.Add(gop.equipPos);

        List<System.Action> actionList = new List<System.Action>();
        // A null success action is left out, so the list may be empty.
        if (m_equipSuccessAction != null)
            actionList.Add(m_equipSuccessAction);

        HeroEquipItemRequest request = new HeroEquipItemRequest(m_hero.heroId, positionList);
        sendRequest(request, actionList);
	}


	protected override void receiveServerResponseCallBack( HeroEquipItemResponse response )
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
