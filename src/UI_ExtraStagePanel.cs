/*
 * Lists the extra-campaign chapters that are currently open as tappable grid items and sends a tap
 * on to the stage chooser. Showing the panel clears the grid and asks the server for the player's
 * XO_OperationBase data. The response handler reads XOperationBaseManager and spawns an
 * ExtraChapter_SItem for each ExtraCampaign operation in Working or Display status whose target
 * chapter exists in the chapter table, passing onClick_SItem as its callback. If no such chapter
 * exists, it shows an alert and returns to the previous screen.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chapter entry in the grid. It holds the chapter row and the operation that opened it, and
/// passes itself to the callback when tapped.
/// </summary>
public class ExtraChapter_SItem: MonoBehaviour
{
    public CampaignChapterExcelEntity data;
    public XOperationBase xop;
    public Text txtName;
    public Text txtDesc;
    public Image imgPic;
    public UI_XOperation_Timer timer;
    public Action<ExtraChapter_SItem> onClickCallback;

    private DorvimexTuple<DateTime, string> nextClose;
    public DorvimexTuple<DateTime, string> firstCloseEvent;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// The timer receives the operation, and the chapter row supplies the name, description and
    /// picture.
    /// </summary>
    public void setData(XOperationBase xop, CampaignChapterExcelEntity data)
    {
        this.data = data;
        this.xop = xop;

        txtName.text = data.getName;
        txtDesc.text = data.getDescription;
        imgPic.sprite = ImageLoader.LoadOtherPic(data.picture);
        timer.setData(xop);
    }

    public void setCallback(Action<ExtraChapter_SItem> onClickCallback)
    {
        this.onClickCallback = onClickCallback;
    }
    
    /// <summary>
    /// A tap does nothing unless a callback has been registered.
    /// </summary>
    public void onClick_Whole()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
/// <summary>
/// The stage counterpart of ExtraChapter_SItem: it shows a stage's name, description and icon and
/// reports taps the same way.
/// </summary>
public class ExtraStage_SItem: MonoBehaviour
{
    public CampaignStageExcelEntity data;
    public Text txtName;
    public Text txtDesc;
    public Image imgPic;
    public Action<ExtraStage_SItem> onClickCallback;

    public void setData(CampaignStageExcelEntity data)
    {
        this.data = data;
        txtName.text = data.getName;
        txtDesc.text = data.getDescription;
        imgPic.sprite = ImageLoader.LoadStagePic(data.icon);
    }

    public void setCallback(Action<ExtraStage_SItem> onClickCallback)
    {
        this.onClickCallback = onClickCallback;
    }

    public void onClick_Whole()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
    
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

public class UI_ExtraStagePanel : MultiUIPanelBase
{
    private static UI_ExtraStagePanel m_instance;

    public static UI_ExtraStagePanel Instance {
        get {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ExtraStagePanel>();
            return m_instance;
        }
    }

    public GridLayoutGroup grid;

    private void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override UIWidgetConfig CreateConfig()
    {
        return base.CreateConfig();
    }

    protected override void OnShow()
    {
        base.OnShow();

        loadData();
    }

    public void loadData()
    {
        // Clearing first keeps entries from an earlier show from piling up once the response adds
        // new ones.
        DestroyAllChildGameObject(grid.gameObject);

        HashSet<PlayerDataType> types = new HashSet<PlayerDataType>()
        {
            PlayerDataType.XO_OperationBase,
        };
        // The request is asynchronous, so items are built in onHandleGetXDataClientResponse, not
        // here.
        GetXDataClientRequest request = new GetXDataClientRequest(types, this.onHandleGetXDataClientResponse);
        request.doGopSendRequest();
    }

    private void onHandleGetXDataClientResponse(GetXDataResponse response)
    {
        // Stays true until at least one chapter item is created; if it is still true after the
        // loop, the alert and back navigation run.
        bool bHasExtraStage = true;
        // The response argument is not read; the operations come from XOperationBaseManager.
        foreach (var operation in XOperationBaseManager.Instance.GetList)
        {
            if (operation.opeationType == XOpeartionType.ExtraCampaign)
            {
                // Status comes from the player's synchronized time, so operations that are running
                // and ones only on display both get an entry.
                var status = operation.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
                if (status == XOperationStatus.Working || status == XOperationStatus.Display)
                {
                    if (operation.campaignExtend != null)
                    {
                        var ce = CampaignChapterExcelManager.Instance.GetDataByID(operation.campaignExtend.targetChapter);
                        if (ce != null)
                        {
                            // The prefab is loaded by the component's type name, so its prefab
                            // name must be ExtraChapter_SItem.
                            var sitem = UI_PrefabLoader.Load(typeof(ExtraChapter_SItem).ToString(), grid.gameObject, this.GetType());
                            var cs = sitem.GetComponent<ExtraChapter_SItem>();
                            cs.setData(operation, ce);
                            cs.setCallback(onClick_SItem);
                            bHasExtraStage = false;
                        }
                    }
                }
            }
        }

        if (bHasExtraStage)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.NoExtraStageOpen, 1.5f);
            UI_MainUIManager.Instance.GoBackPreviousConfig();
        }
    }

    public void onClick_SItem(ExtraChapter_SItem sitem)
    {
        // The chapter check runs against local player data. Only a general success opens the stage
        // chooser for that chapter and operation; any other result code is shown as a 1.5 second
        // alert.
        var opCheck = new CheckCampaignChapterGOP(sitem.data.ID);
        var checkRet = opCheck.execute(DataManager.Instance.GetPlayerData);
        if (checkRet.IsGeneralSuccsess())
        {
            UI_ExtraStage_ChooseStagePopup.Instance.Show(sitem.data, sitem.xop);
        }
        else
        {
            TextAlertSystem.Instance.Show(checkRet, 1.5f);
        }
    }
}
