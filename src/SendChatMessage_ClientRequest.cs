/*
 * Sends a chat message to the server. On a successful reply, the message's item cost is deducted
 * locally and the server-wide chat count is updated from the response.
 */
using Dorvimex.Game.Photon.Operations;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class SendChatMessage_ClientRequest : ClientRequestBaseClass<SendChatMessageResponse>
{
    private ChatMessage m_chatMessage;
    public Action m_callback;
    /// <summary>
    /// Static, so it holds the most recent response from any instance, failed ones included.
    /// </summary>
    public static SendChatMessageResponse response;

    public SendChatMessage_ClientRequest(ChatMessage chatMessage , Action callback = null ) 
    {
        this.m_chatMessage = chatMessage;
        this.m_callback = callback;
    }

    public void SendRequest()
    {
        List<System.Action> actionList = new List<System.Action>();
        // A null callback is left out, so the list then holds only the base forwarder.
        if (m_callback != null)
        {
            actionList.Add(m_callback);
        }
        SendChatMessageRequest request = new SendChatMessageRequest(m_chatMessage);
        // Uses the defaults: no loading page and no typed callback.
        sendRequest(request, actionList);
    }

    protected override void receiveServerResponseCallBack(SendChatMessageResponse response)
    {
        base.receiveServerResponseCallBack(response);
        SendChatMessage_ClientRequest.response = response;
        if (response.result.IsGeneralSuccsess())
        {
            // The item and amount charged come from the response; the delete result is not
            // checked.
            DeleteItemGOP deleteItemGOP = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity);
            deleteItemGOP.execute(DataManager.Instance.GetPlayerData);
            DataManager.Instance.GetPlayerData.playerDBEntity.serverWideChatTimes = response.afterServerWideCount;
        }
    }

}
