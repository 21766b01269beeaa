/*
 * Refreshes the locally cached extra-stage campaign data after a brief-data request succeeds.
 * doGopSendRequest sends the request with the caller's callback. The overridden response handler
 * then drops every chapter whose episodeId is "ServerExtraStage", together with those chapters'
 * stages. Finally it absorbs the chapter and stage lists from the response.
 */
using System;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class GetXSBriefDatasClientRequest :
	ClientRequestBaseClass <GetXSBriefDatasResponse>
{
	public Action<GetXSBriefDatasResponse> callback;

	public GetXSBriefDatasClientRequest(Action<GetXSBriefDatasResponse> callback)
	{
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
        GetXSBriefDatasRequest request = new GetXSBriefDatasRequest(0);

		// The caller's callback goes straight to the base class's sendRequest; this class does not
		// call it itself.
		sendRequest(request, null, true, this.callback);
	}

    protected override void receiveServerResponseCallBack(GetXSBriefDatasResponse response)
    {
        // On a failed result code the cached chapters and stages stay untouched.
        if (response.resultCode.IsGeneralSuccsess())
        {
            // remove the old data
            var delIDList = CampaignChapterExcelManager.Instance.GetList
                .Where(excel => excel.episodeId == "ServerExtraStage").Select(excel=>
            {
                // Stage removal runs as a side effect inside Select, so ToList is what actually
                // executes it. Gathering the IDs first means no chapter is deleted while the Where
                // query is still reading the chapter list.
                CampaignStageExcelManager.Instance.removeAllDataByCID(excel.ID);
                return excel.ID;
            }).ToList();

            foreach (var id in delIDList)
                CampaignChapterExcelManager.Instance.DelDataByID(id);

            // absorb the new data
            CampaignChapterExcelManager.Instance.absorbAllData(response.chapterList);
            // Stages are absorbed after their chapters, mirroring the removal order above.
            CampaignStageExcelManager.Instance.absorbAllData(response.stageList);
        }
    }
}
