/*
 * Buys from a gacha in two steps. A local check on the player data first decides whether the
 * purchase is allowed and how it is paid, and only then is the buy request sent to the server. The
 * response updates the shared static fields, the mission counter and the per-gacha time records in
 * the player data before the base handling runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class BuyGachaClientRequest : ClientRequestBaseClass<BuyGachaResponse>
{
    string gachaID;
    int xopId;
    BuyGachaAllowType Buytype;
    List<System.Action> actionList;
    public static List<ItemDBEntity> itemList;
    public static GetAllDataResponse allDataRes;
    public static System.Action<GetAllDataResponse> responseAction;
    public static BuyGachaResponse res;
    bool isPayAlternative;
    System.Action<BuyGachaResponse> callback;

    public BuyGachaClientRequest(string id, int xopId, BuyGachaAllowType type, List<System.Action> ac, bool isPayAlternative, System.Action<BuyGachaResponse> callback = null)
    {
        gachaID = id;
        this.xopId = xopId;
        Buytype = type;
        actionList = ac;
        this.isPayAlternative = isPayAlternative;
        this.callback = callback;
    }

    public void doGopSendRequest()
    {
        CheckGachaModeGOP gop = new CheckGachaModeGOP(gachaID, xopId);
        gop.execute(DataManager.Instance.GetPlayerData);
        // When the local check fails, its result is shown and no request goes out.
        if (gop.result.IsGeneralSuccsess())
        {
            // The allow type from the local check replaces the one given to the constructor, so
            // the constructor's value never reaches the server.
            Buytype = gop.allowType;
            BuyGachaRequest br = new BuyGachaRequest(gachaID, xopId, Buytype, isPayAlternative);
            sendRequest(br, actionList, true, callback);
        }
        else
        {
            showGOP_result(gop);
            return;
        }
    }

    protected override void receiveServerResponseCallBack(BuyGachaResponse response)
    {
        // Stored before the result is checked, so it also holds failed responses.
        res = response;
        if (response.result.IsGeneralSuccsess())
        {
            itemList = response.getItems;
            if (DataManager.Instance.GetPlayerData != null)
            {
                // Counts one mission step per item received, so a ten-item pull adds 10.
                DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.GachaCount, response.getItems.Count, string.Empty);
            }
        }
        // The gacha time record is written whatever the result. The inner dictionary keyed by
        // xopId is created the first time a gacha id is seen.
        if (!DataManager.Instance.GetPlayerData.gachaDictionary.ContainsKey(response.updateGachaData.gachaId))
        {
            DataManager.Instance.GetPlayerData.gachaDictionary.Add(response.updateGachaData.gachaId, new Dictionary<int, GachaTimeDBEntity>());
        }
        DataManager.Instance.GetPlayerData.gachaDictionary[response.updateGachaData.gachaId][response.updateGachaData.xopId] = response.updateGachaData;
        base.receiveServerResponseCallBack(response);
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
