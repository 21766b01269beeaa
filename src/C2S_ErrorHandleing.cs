/*
 * Reloads all player data. ReloadAllData re-registers the login handlers and sends a
 * GetAllDataRequest. The response handler then recomputes the derived data and runs the static
 * callback, which must be set before the response arrives.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public static class C2S_ErrorHandleing
{
    public static System.Action callback = null;

    public static void ReloadAllData()
    {
        DataManager.Instance.registerServerLoginFunctions();
        // Unregistering before registering stops repeated ReloadAllData calls from stacking
        // subscriptions of this handler, provided unregister removes an existing one.
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<GetAllDataResponse>(HandleGetAllResponseEvents);
        DorvimexPhotonClientWrapper.Instance.registerCallback<GetAllDataResponse>(HandleGetAllResponseEvents);
        GetAllDataRequest request = new GetAllDataRequest(null);
        DorvimexPhotonClientWrapper.Instance.SendRequest(request);
    }

    private static void HandleGetAllResponseEvents(GetAllDataResponse response)
    {
        DataManager.Instance.recomputeAllAfterGetDataFromServer();

        if (callback != null) {
            callback.Invoke();
        }
    }
}
