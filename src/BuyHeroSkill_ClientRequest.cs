/*
 * Buys one more skill point. A local GOP checks the purchase against player data first, and only
 * if it passes is the same purchase number sent to the server. A successful reply goes to the base
 * handler; a failed one goes to the error handler.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// 買技能點 Request
/// </summary>
public class BuyHeroSkill_ClientRequest : ClientRequestBaseClass<BuySkillPointResponse>
{

    public BuyHeroSkill_ClientRequest() { }

    #region 買技能點
    public void DoGop_SendRequest()
    {
        // The purchase number is the count bought so far plus one, e.g. 3 earlier buys give 4.
        int buyCount = DataManager.Instance.GetPlayerData.playerDBEntity.skillPointBuyCount + 1;

        BuySkillPointGOP gop = new BuySkillPointGOP(buyCount);
        gop.execute(DataManager.Instance.GetPlayerData);

		if( !gop.result.IsGeneralSuccsess() )
		{
			showGOP_result( gop );
			return;
		}

        BuySkillPointRequest request = new BuySkillPointRequest(buyCount);
        sendRequest(request);
    }

    protected override void receiveServerResponseCallBack(BuySkillPointResponse response)
    {
		if( response.result.IsGeneralSuccsess() == true )
		{
            base.receiveServerResponseCallBack(response);
		}
		else
		{
			handleResponseError();
			return;
		}
    }
    #endregion
}
