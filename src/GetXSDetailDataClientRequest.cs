/*
 * Fetches the full data of one extra stage by its id and replaces that stage in the local stage
 * cache on success. The id given to the constructor is the one sent by doGopSendRequest.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class GetXSDetailDataClientRequest :
	ClientRequestBaseClass <GetXSDetailDataResponse>
{
	public Action<GetXSDetailDataResponse> callback;
    public string id;

	public GetXSDetailDataClientRequest(string id, Action<GetXSDetailDataResponse> callback)
	{
        this.id = id;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
        GetXSDetailDataRequest request = new GetXSDetailDataRequest(this.id);

		sendRequest(request, null, true, this.callback);
	}

    protected override void receiveServerResponseCallBack(GetXSDetailDataResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // Item drops are filled in before the stage is stored, so the cached entry already
            // carries them.
            response.stage.fillItemDrop();
            
            // The old entry is matched by chapter and stage id, then the new one is added under
            // the stage's own ID. On a failed result code nothing changes.
            CampaignStageExcelManager.Instance.removeDataByCSID(response.stage.chapterId, response.stage.stageId);
            CampaignStageExcelManager.Instance.AddDataByID(response.stage, response.stage.ID);
        }
    }
}
