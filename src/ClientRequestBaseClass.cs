/*
 * Generic base for typed server requests. sendRequest registers recieveServerResponse with the
 * Photon wrapper, sends the request, and opens a loading unit holding the caller's actions plus a
 * forwarder. recieveServerResponse runs the subclass hook, stores the response and ends the
 * loading unit. The forwarder unregisters the handler and passes the stored response to the
 * optional typed callback. Subclasses build a request, call sendRequest and override
 * receiveServerResponseCallBack for local updates and error handling.
 */
using Dorvimex.Game.Client.LoadingSystem;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class ClientRequestBaseClass<ResponseClass> where ResponseClass : ResponseBase
{

    private Action<ResponseClass> withDataCallback;
    /// <summary>
    /// Last response received. It is set after the subclass hook runs and is read by
    /// actionForWithDataCallback.
    /// </summary>
    private ResponseClass response;
    /// <summary>
    /// Handle from the loading system, used to end the loading unit started for this request.
    /// </summary>
    private int unitCode;
    

    public ClientRequestBaseClass() { }

    public string Name { get { return GetType().FullName; } }

    #region Basic Send Logic

    protected virtual void errorAction(GetAllDataResponse response) { }
    

    protected virtual void showGOP_result(Dorvimex.Game.Entity.GameOPBase GOP)
    {
        if (GOP == null) return;
        showGOPResultCode(GOP.result);
    }

    protected virtual void showGOPResultCode(GameOPResultCode resultCode)
    {
        TextAlertSystem.Instance.Show(resultCode);
    }
    
    

    protected virtual void sendRequest(Dorvimex.Core.Photon.Operations.RequestBase Request, List<System.Action> ResponseActionList = null , bool showLoadingPage = false , Action<ResponseClass> withDataCallback = null)
    {
        if (Request == null) return;

        //註冊接收COllBack
        bool checkCallbackWasUsed = DorvimexPhotonClientWrapper.Instance.checkCallExist<ResponseClass>();
        // The handler stays registered until actionForWithDataCallback unregisters it.
        DorvimexPhotonClientWrapper.Instance.registerCallback<ResponseClass>(recieveServerResponse , false);
        // 確認最終接收response callback有沒有加入
        if (ResponseActionList == null ) ResponseActionList = new List<Action>();
        
        // When the caller supplies a list, that list object itself gains this forwarder.
        ResponseActionList.Add( actionForWithDataCallback );

        // !! actionForWithDataCallback 要包進ResponseList裡面

        //發送Request 而且不Handle callback
        DorvimexPhotonClientWrapper.Instance.SendRequest(Request);
        this.withDataCallback = withDataCallback;
        unitCode = ClientLoadingSystem.Instance.startUnitLoading_Request(showLoadingPage , Request, ResponseActionList );

    }

    protected void recieveServerResponse(ResponseClass response)
    {
        receiveServerResponseCallBack(response);
        this.response = response;
        ClientLoadingSystem.Instance.endUnitLoading(unitCode);
    }

    /// <summary>
    /// Empty by default, so overrides that call base gain nothing from it and may place that call
    /// anywhere.
    /// </summary>
    protected virtual void receiveServerResponseCallBack(ResponseClass response) {
        //暫時不處理
    }

    /// <summary>
    /// Reloads all data through UIHandleError, passing errorAction, which is empty unless
    /// overridden.
    /// </summary>
    protected virtual void handleResponseError()
    {
        UIHandleError.ReloadAllData(errorAction);
    }
    #endregion

    #region Action
    public void actionForWithDataCallback()
    {
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<ResponseClass>( recieveServerResponse );
        if ( withDataCallback != null ) { withDataCallback( response ); }
    }
    #endregion
}
