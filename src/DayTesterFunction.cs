/*
 * A click opens a yes/no popup. Confirming sends a date-change test request to the server and
 * returns to the starting scene. Cancelling only hides the popup.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using LitJson;
using Dorvimex.Core.DataStructures;

public class DayTesterFunction : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public void onClick()
    {
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, confirm, cancel, "確定後會將資料設定為前一日", string.Empty);
    }

    void confirm()
    {
        ServerOPTestRequest req = new ServerOPTestRequest(ServerOPTestRequest.ActionType.AddDate);
        DorvimexPhotonClientWrapper.Instance.SendRequest(req, false);
        // The scene change follows the send at once, with no wait for any reply.
        ChangeSceneHelper.gotoStartingScene();
    }

    void cancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }
}
