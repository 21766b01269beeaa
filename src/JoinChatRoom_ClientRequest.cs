/*
 * Joins the chat rooms and loads their messages into the shared chat data. When asked to skip,
 * SendRequest runs the join action directly. Otherwise it sends the request with that action in
 * the action list and no callback. On reply, every ChatMessageType gets either the queue the reply
 * holds for it or null. Channels missing from the reply are therefore cleared rather than keeping
 * old messages, and the base handling runs only after all queues are set.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class JoinChatRoom_ClientRequest : ClientRequestBaseClass<JoinChatRoomsResponse>{

	private Action m_joinChatRoomAction;
	public JoinChatRoom_ClientRequest (Action _joinChatRoomAction) : base(){
		m_joinChatRoomAction = _joinChatRoomAction;
	}

	public void SendRequest(bool skipSendRequestDoAction = false){
        if (skipSendRequestDoAction)
        {
            if (m_joinChatRoomAction != null)
            {
                m_joinChatRoomAction.Invoke();
            }
        }
        else
        {
            JoinChatRoomsRequest request = new JoinChatRoomsRequest(0);
            List<Action> actionList = new List<Action>();

            actionList.Add(m_joinChatRoomAction);

            sendRequest(request, actionList, false, null);
        }

	}

	protected override void receiveServerResponseCallBack(JoinChatRoomsResponse response){
		ChatData chatData = DataManager.Instance.chatData;
		
		foreach (ChatMessageType messageChannel in Enum.GetValues(typeof(ChatMessageType))) {
			if (response.chatMessages.ContainsKey(messageChannel)) {
				chatData.setChatMessageQueue(response.chatMessages[messageChannel].queue, messageChannel);
			} else {
				chatData.setChatMessageQueue(null, messageChannel);
			}
		}
		base.receiveServerResponseCallBack (response);
	}

}
