/*
 * Fetches the full player data from the server and installs it as the current player data once the
 * response arrives.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using System;


public class GetAllDataClientRequest : ClientRequestBaseClass<GetAllDataResponse>
{

    Action<GetAllDataResponse> callback;
    public GetAllDataClientRequest(Action<GetAllDataResponse> callback)
    {
        this.callback = callback;
    }

    public void doGopSendRequest()
    {
        GetAllDataRequest fr = new GetAllDataRequest(null);
        sendRequest(fr, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(GetAllDataResponse response)
    {
        // The override only replaces the player data and does not call the base receive handling.
        DataManager.Instance.setPlayerData(response.playerData);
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
