/*
 * Confirms a hero enchant with a keep flag, first locally through ConfirmEnchantGOP and then on
 * the server. A local failure shows an alert and sends nothing; a server failure reloads all data.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class HeroConfirmEnchant_ClientRequest : ClientRequestBaseClass<ConfirmEnchantResponse>
{
    private int m_heroId;
    private int m_enchantId;
    private bool m_isKeep;
    private Action<ConfirmEnchantResponse> callback;


    public HeroConfirmEnchant_ClientRequest(int heroId, int enchantId, bool isKeep , Action<ConfirmEnchantResponse> callback = null)
    {
        m_heroId = heroId;
        m_enchantId = enchantId;
        m_isKeep = isKeep;
        this.callback = callback;
    }

    public void DoGOp_SendRequest()
    {
        Dorvimex.Game.Entity.ConfirmEnchantGOP GOP_confirmEnchant = new Dorvimex.Game.Entity.ConfirmEnchantGOP(m_heroId, m_enchantId, m_isKeep);
        Dorvimex.Game.Utilities.GameOPResultCode result = GOP_confirmEnchant.execute(DataManager.Instance.GetPlayerData);

        // The request is sent only after the local change succeeds, so the local data is already
        // changed before the server answers.
        if (result.IsGeneralSuccsess())
        {
            ConfirmEnchantRequest request = new ConfirmEnchantRequest(m_heroId, m_enchantId, m_isKeep);
            this.sendRequest(request, null, true , callback);
        }
        else
        {
            TextAlertSystem.Instance.Show(result);
        }
    }

    protected override void receiveServerResponseCallBack(ConfirmEnchantResponse response)
    {
        // On failure the typed callback is still in the base's action list alongside the reload.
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
