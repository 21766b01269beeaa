/*
 * Lists the available servers and saves the player's choice. OnShow points the header item at the
 * saved server id. On its first call it replaces the grid's children with one item per server data
 * entry. A click on any item saves that server's id, or -1 for an item with no server, and returns
 * to the main start panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

public class SUI_ServerSelectionPanel : MultiUIPanelBase
{
    public SUItem_Server SUItem_Prefab;
    public SUItem_Server originServerItem;
    public RectTransform serverListGrid;

    private bool isFirstLoad = true;

    protected override void OnShow()
    {
        base.OnShow();
        ServerDataExcelEntity currentSelectServer = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(DataManager.Instance.clientCacheData.serverId);
        originServerItem.server = currentSelectServer;
        // Removing before adding keeps exactly one subscription, however often OnShow runs.
        originServerItem.onClickCallback -= onServerClick;
        originServerItem.onClickCallback += onServerClick;

        // The list is built once per panel instance, so later changes to the server data are not
        // shown.
        if (isFirstLoad)
        {
            isFirstLoad = false;
            List<Transform> destroyItemCache = new List<Transform>();
            for (int i = 0; i < serverListGrid.transform.childCount; i++)
            {
                destroyItemCache.Add(serverListGrid.transform.GetChild(i));
            }
            // Destroy only takes effect at the end of the frame, so detaching first empties the
            // grid now and the new items aren't mixed with the old ones.
            serverListGrid.transform.DetachChildren();
            foreach (Transform destroyItem in destroyItemCache)
            {
                Destroy(destroyItem.gameObject);
            }

            foreach (ServerDataExcelEntity e in DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetList)
            {
                GameObject newItem = GameObject.Instantiate(SUItem_Prefab.gameObject) as GameObject;
                newItem.transform.parent = serverListGrid.transform;
                SUItem_Server newSUIItem = newItem.GetComponent<SUItem_Server>();
                newSUIItem.server = e;
                newSUIItem.onClickCallback += onServerClick;
            }
        }
    }

    public void onServerClick(SUItem_Server serverItem)
    {
        // An item whose lookup found no server stores -1, which makes the online buttons in
        // SUI_ModeSelectionPanel do nothing.
        if (serverItem.server != null)
        {
            DataManager.Instance.clientCacheData.serverId = serverItem.server.serverId;
        }
        else
        {
            DataManager.Instance.clientCacheData.serverId = -1;
        }
        // The choice is saved before the panel switch, so the main panel reads the new id.
        DataManager.Instance.saveClientCacheData();
        StartingSceneController.Instance.switchPanels(PanelName.StartMain, false);
    }

}
