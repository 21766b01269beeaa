/*
 * Leaves the chat rooms. SendRequest unregisters DataManager's SendChatMessageEvent handler before
 * sending, so chat events stop being handled at once, then sends with no actions and no callback.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class LeaveChatRoom_ClientRequest : ClientRequestBaseClass<LeaveChatRoomsResponse> {

    public LeaveChatRoom_ClientRequest()
	{

	}

	public void SendRequest()
	{
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<SendChatMessageEvent>(DataManager.recieveEventFromServerToUI);

		LeaveChatRoomsRequest request = new LeaveChatRoomsRequest(0);

		sendRequest(request, null, false, null);

	}

	protected override void receiveServerResponseCallBack(LeaveChatRoomsResponse response){
		base.receiveServerResponseCallBack(response);
	}

}
