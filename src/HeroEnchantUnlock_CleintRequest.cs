/*
 * Unlocks an enchant for a hero. The unlock is applied locally and sent to the server only if it
 * succeeds, and the hero returned by the server replaces the local hero entry.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class HeroEnchantUnlock_CleintRequest : ClientRequestBaseClass<HeroEnchantUnlockResponse>
{
    private int m_heroId;
    private int m_enchantId;
    

    public HeroEnchantUnlock_CleintRequest(int heroId, int enchantId)
    {
        m_heroId = heroId;
        m_enchantId = enchantId;
    }

    /// <summary>
    /// The success action is passed per call rather than held by the instance; it is placed in the
    /// action list.
    /// </summary>
    public void DoGOp_SendRequest(Action enchantUnlockSuccess)
    {
        Dorvimex.Game.Entity.HeroEnchantUnlockGop GOP_heroUnlockEnchant = new Dorvimex.Game.Entity.HeroEnchantUnlockGop(m_heroId, m_enchantId);

        GOP_heroUnlockEnchant.execute(DataManager.Instance.GetPlayerData);
        if (!GOP_heroUnlockEnchant.result.IsGeneralSuccsess())
        {
            showGOP_result(GOP_heroUnlockEnchant);
        }
        else
        {
            // Only the hero id is sent; the enchant id is used just for the local GOP.
            HeroEnchantUnlockRequest heroEnchantRequest = new HeroEnchantUnlockRequest(m_heroId);
            List<Action> listActions = new List<Action>();
            listActions.Add(enchantUnlockSuccess);
            // showLoadingPage is false here, and no typed callback is given.
            sendRequest(heroEnchantRequest, listActions, false);
        }
    }

    protected override void receiveServerResponseCallBack(HeroEnchantUnlockResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // The server's hero overwrites the locally changed one, so the server's version is
            // what remains.
            DataManager.Instance.GetPlayerData.heroDictionary[response.hero.heroId] = response.hero;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            handleResponseError();
            return;
        }
    }
}
