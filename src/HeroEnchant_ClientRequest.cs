/*
 * Sends a hero enchant request with a boost flag straight to the server, with no local GOP step. A
 * non-success response reloads all data, and the optional callback is given to the base as the
 * typed callback.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class HeroEnchant_ClientRequest : ClientRequestBaseClass<HeroEnchantResponse>
{
    private int m_heroId;
    private int m_enchantId;
    private bool m_isBoost;
    private Action<HeroEnchantResponse> callback;


    public HeroEnchant_ClientRequest(int heroId, int enchantId, bool isBoost , Action<HeroEnchantResponse> callback = null)
    {
        m_heroId = heroId;
        m_enchantId = enchantId;
        m_isBoost = isBoost;
        this.callback = callback;
    }

    public void DoGOp_SendRequest()
    {
        HeroEnchantRequest request = new HeroEnchantRequest(m_heroId, m_enchantId, m_isBoost);
        List<Action> actionList = new List<Action>();
        actionList.Add(null);

        sendRequest(request, actionList, true , callback);
    }

    /// <summary>
    /// The shown code makes no local player-data change for either outcome apart from the reload on
    /// failure.
    /// </summary>
    protected override void receiveServerResponseCallBack(HeroEnchantResponse response)
    {
        if (response.result.IsGeneralSuccsess())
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
