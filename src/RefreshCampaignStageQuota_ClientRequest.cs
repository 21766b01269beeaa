/*
 * Buys a refresh of a campaign stage's quota. DoGOP_SendRequest runs CheckCampaignStageGOP to read
 * the stage's quota record and sets refreshCount to its count plus one. It then runs
 * RefreshCampaignStageQuotaGOP with that count against the local player data. Only if that
 * succeeds does it send the request and renew the stage information panel. The response handler
 * logs an analytics event on success and calls handleResponseError otherwise.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex;
using Dorvimex.Game.Entity;

public class RefreshCampaignStageQuota_ClientRequest : ClientRequestBaseClass<RefreshCampaignStageQuotaResponse>
{
    private String id;

    public RefreshCampaignStageQuota_ClientRequest(String id)
    {
        this.id = id;
    }

    public void DoGOP_SendRequest()
    {
        int refreshCount = 0;
        //check
        CheckCampaignStageGOP checkGop = new CheckCampaignStageGOP(id, false, false, false);
        checkGop.execute(DataManager.Instance.GetPlayerData);
        //取得 refreshCount
        if(checkGop.quotaData != null)
        {
            // The next refresh number is one above the stored count; for example, a stage
            // refreshed twice sends 3. A missing quota record shows the check result and stops
            // before any refresh.
            refreshCount = checkGop.quotaData.refreshCount + 1;
        }
        else
        {
            showGOP_result(checkGop);
            return;
        }
        //check 並 execute 額度刷新參數 refreshCount
        RefreshCampaignStageQuotaGOP gop = new RefreshCampaignStageQuotaGOP(id, refreshCount);
        // The refresh is applied locally before the server replies, and the panel is renewed right
        // after sending without waiting for the reply.
        gop.execute(DataManager.Instance.GetPlayerData);
        
        //刷新方法gop傳回錯誤
        if (!gop.result.IsGeneralSuccsess())
        {
            showGOP_result(gop);
        }
        else
        {
            //request
            RefreshCampaignStageQuotaRequest request = new RefreshCampaignStageQuotaRequest(id, refreshCount);
            sendRequest(request, null, false, null);
            UI_StageInformationPanel.Instance.RenewData();

            
        }
    }

    protected override void receiveServerResponseCallBack(RefreshCampaignStageQuotaResponse response)
    {
        #region 流量分析
        if (response.resultCode.IsGeneralSuccsess())
        {
            // The event dimensions start from DataManager's dictionary and get four entries added.
            // Add throws if that dictionary already holds any of these keys.
            Dictionary<DimensionName, string> eventDimension = DataManager.Instance.GetDimensionDic();

            eventDimension.Add(DimensionName.EventLogic, PathName.DeleteItem.ToString());
            eventDimension.Add(DimensionName.ExcelId, response.afterQuotaData.stageExcel.ID);
            eventDimension.Add(DimensionName.ChapterId, response.afterQuotaData.stageExcel.chapterId.ToString());
            eventDimension.Add(DimensionName.ItemId, "Delete");

            Dictionary<MetricName, string> eventMetric = new Dictionary<MetricName, string>();

            // The metric is the paid diamonds negated; for example, 50 paid is logged as "-50".
            eventMetric.Add(MetricName.Value, (-1 * response.paidDiamond).ToString());

            GoogleAnalyticsV4.instance.LogEvent("RefreshStageQuota", "RefreshQuota", response.afterQuotaData.stageExcel.ID, response.afterQuotaData.quota, eventDimension, eventMetric);    
        }
        #endregion
        else
        {
            this.handleResponseError();
            return;
        }


    }
}
