/*
 * Saves an edited guild record, including its announcement, by sending the whole GuildDBEntity to
 * the server. On success the local guild record is replaced by the server's copy. On failure the
 * shared error handler runs and nothing local changes.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

public class EditGuildAnnounceClientRequest : ClientRequestBaseClass<EditGuildInfoResponse>
{

    List<Action> actionList;
    GuildDBEntity guildData;
    Action<EditGuildInfoResponse> callback;

    public EditGuildAnnounceClientRequest(GuildDBEntity data, List<Action> ac, Action<EditGuildInfoResponse> callback = null)
    {
        actionList = ac;
        guildData = data;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        EditGuildInfoRequest fr = new EditGuildInfoRequest(guildData);
        sendRequest(fr, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(EditGuildInfoResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // The local record is replaced by the server's returned record, not by the edited
            // object passed in, so local state matches what the server sent back.
            DataManager.Instance.GetPlayerData.guildContainer.guildData = response.guildData;
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            handleResponseError();
            return;
        }
    }

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
	
	}
}
