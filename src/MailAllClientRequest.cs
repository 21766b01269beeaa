/*
 * Sends a mail with a title and body to the guild in one server request. Successful replies go to
 * the base handler. Failed replies return without calling the base or error handler.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class MailAllClientRequest : ClientRequestBaseClass<GuildMailAllResponse>
{
    string mailTitle;
    string mailContent;
    List<Action> actionList;
    Action<GuildMailAllResponse> callback;

    public MailAllClientRequest(string mail,string content, List<Action> ac, Action<GuildMailAllResponse> callback = null)
    {
        // The constructor's mail parameter is the title, and content is the body.
        mailTitle = mail;
        mailContent = content;
        actionList = ac;
        this.callback = callback;
    }

    public void doSendRequest()
    {
        GuildMailAllRequest request = new GuildMailAllRequest(mailTitle,mailContent);
        sendRequest(request, actionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(GuildMailAllResponse response)
    {

        if (response.resultCode.IsGeneralSuccsess())
        {
            
            base.receiveServerResponseCallBack(response);
           
        }
        else
        {
            return;

        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
