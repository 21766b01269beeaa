/*
 * Shows the guardian chest popup. On show, it writes the player's total campaign stars into a text
 * field and binds each preset list item to a chest group, using ids 1, 2, 3 and so on in list
 * order. Clicking an item first checks the claim against local player data and sends a request
 * only when that check succeeds. The response callback finds the item by group id and rebinds it;
 * on success it also shows the gained items and refreshes resources. Hiding re-runs the
 * new-content reminder checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_GuardianChestPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Cached singleton: set in Awake, cleared in OnDestroy, and fetched from the main UI manager
    /// when read while null.
    /// </summary>
    private static UI_GuardianChestPopup m_instance;

    public Text txtTotalStars;
    public List<GuardianChestSItem> sitemList = new List<GuardianChestSItem>();

    public static UI_GuardianChestPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuardianChestPopup>();
            }
            return m_instance;
        }
    }

    public void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void BlackBackground_OnClick()
    {
        this.Hide();
    }


    override protected void OnShow()
    {
        base.OnShow();

        MissionRecordDBEntity record = new MissionRecordDBEntity();
        // Asks a fresh mission record for TotalCampaignStar progress against the player data; only
        // item1 is displayed, as the current star count.
        DorvimexTuple<int, int> totalStars = record.getCurrentProgress(DataManager.Instance.GetPlayerData,
                                                            MissionRequireType.TotalCampaignStar,
                                                            new List<string>() { }, 1000);
        txtTotalStars.text = totalStars.item1.ToString();
        // Group ids follow list positions, so the first item gets group 1 and the second group 2.
        // An id with no group row leaves that item unbound but still advances the counter: with
        // three items and no group 2, the third item still gets group 3.
        int groupId = 1;
        foreach (GuardianChestSItem sitem in sitemList)
        {
            GuardianChestGroupExcelEntity group = DataWithIDManager<GuardianChestGroupExcelEntity, int>.Instance.GetDataByID(groupId);
            if (group != null)
            {
                sitem.init(group, onClick_SItem);
            }
            groupId += 1;
        }
    }
    override protected void OnHide()
    {
        base.OnHide();

        // Re-evaluates the reminders on close, so any chest claimed here shows up in them.
        NewContentReminder.Instance.checkDailyMission();
        NewContentReminder.Instance.checkMission();
        NewContentReminder.Instance.checkGuardianChest();
        NewContentReminder.Instance.checkItemListReminder();
    }

    public void onClick_SItem(GuardianChestSItem sitem)
    {
        // Both the group row and the current sub entry are needed to build the request; if either
        // is missing, a not-found alert is shown instead.
        if (sitem.groupExcel != null && sitem.currentSub != null)
        {
            AquireGuardianChestGOP opt = new AquireGuardianChestGOP(sitem.groupExcel.groupId,
                                                                     sitem.currentSub.subId);
            // The operation's own check runs on local player data first, so a claim that would
            // fail is reported through an alert and no request is sent.
            GameOPResultCode resultCode = opt.check(DataManager.Instance.GetPlayerData);
            if (resultCode.IsGeneralSuccsess())
            {
                AquireGuardianChest_ClientRequest quest = new AquireGuardianChest_ClientRequest(sitem.groupExcel.groupId,
                                                                                                 sitem.currentSub.subId,
                                                                                                 this.onCallback_AquireGuardianChest);
                quest.DoGOP_SendRequest(false);
            }
            else
            {
                TextAlertSystem.Instance.Show(resultCode);
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.GChest_DBNotFound);
        }
    }

    public void onCallback_AquireGuardianChest(AquireGuardianChestResponse response)
    {
        GuardianChestSItem sitem = null;

        // Takes the first list item whose group id matches the response; if none matches, the
        // response is ignored.
        foreach (GuardianChestSItem s in sitemList)
        {
            if (s.groupExcel.groupId == response.groupId)
            {
                sitem = s;
                break;
            }
        }

        if (sitem != null)
        {
            // Rebinds the item whether or not the claim succeeded, so it redraws from the current
            // player data.
            sitem.init(sitem.groupExcel, onClick_SItem);

            if (response.resultCode.IsGeneralSuccsess())
            {
                string contentText = PanelContentExcelManager.GetContentText("GuardianChest_GetItemDisplay");
                // Fills the template's placeholders 0, 1 and 2 with the group name, the sub id and
                // the gain count.
                contentText = string.Format(contentText, sitem.groupExcel.getName, response.subId, response.gainCount);
                UI_GetItemPopUp.Instance.Show(response.itemList, contentText);
                UI_MainUIManager.Instance.RenewResourcesPanelAction();
            }
        }
    }
}
