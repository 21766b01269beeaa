/*
 * Lists the campaign stages where the current item drops, under a header with the item's name,
 * picture and frame. Show(item) stores the item and shows the panel, and OnShow runs RenewData,
 * which resets the grid position, destroys the old entries, fills the header and rebuilds the
 * stage list, then runs resetGridPos. Stages that cannot be replayed are left out, and each
 * remaining entry is drawn white when the stage check on the player's data succeeds and gray when
 * it fails. Clicking an entry switches the main UI to that stage through m_stageDict. The back
 * button steps the shared CombineAndGetFrom panel back one item and passes OverHeadAction, which
 * hides that whole sub-panel.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Equipment_PopUpSubPanel_GetFromPanel : MultiUIPanelBase
{
    //Singleton
    private static UI_Equipment_PopUpSubPanel_GetFromPanel m_instance;
    public static UI_Equipment_PopUpSubPanel_GetFromPanel Instance { get { return m_instance; } }

    //Inspector Variables
    public Text ItemName;
    public Image ItemPicture;
    public Image ItemFrame;

    public ScrollRect QuestScrollView;
    public GameObject Grid;
    /// <summary>
    /// The getter looks up the RectTransform on Grid on every read, so Grid must be assigned before
    /// this property is read.
    /// </summary>
    public RectTransform GridRectTransform
    {
        get
        {
            return Grid.GetComponent<RectTransform>();
        }
        set
        {
            RectTransform rect = Grid.GetComponent<RectTransform>();
            if (rect != null)
            {
                rect = value;
            }
        }
    }


    //Private Variables
    private ItemDBEntity m_currentItem;
    public ItemDBEntity CurrentItem { get { return m_currentItem; } }
    /// <summary>
    /// Keys are positions in the item's drop-stage list, not positions in the grid. Example: for [A
    /// (CannotReplay), B], only B gets an entry, with index 1, and the dictionary holds {1: B}.
    /// </summary>
    private Dictionary<int, CampaignStageExcelEntity> m_stageDict;

    enum Parameter
    {
        ItemDBEntity_item,
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();

        m_stageDict = new Dictionary<int, CampaignStageExcelEntity>();
    }

    public void Show(ItemDBEntity item)
    {
        m_currentItem = item;
        Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
        resetGridPos();
    }

    /// <summary>
    /// Any scrolling still in motion is stopped when the panel hides.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();

        if (QuestScrollView != null)
            StopScrollView(QuestScrollView);
    }

    public override void RenewData()
    {
        base.RenewData();

        // The grid is moved back to its origin before old entries are destroyed and new ones are
        // added.
        if (GridRectTransform != null)
            GridRectTransform.anchoredPosition = Vector3.zero;

        clearGrid();


        string _itemName = m_currentItem.excelData.getName;
        Sprite _itemPicture;
        Sprite _itemFrame;
        string itempicName = m_currentItem.excelData.itemPic;
        string frameName = m_currentItem.excelData.rankExcelEntity.rankPic;
        ImageLoader.LoadItemPicAandFrame(itempicName, frameName, out _itemPicture, out _itemFrame);
        SetParameter(_itemName, _itemPicture, _itemFrame);

        setStageList();
    }

    private void clearGrid()
    {
        if (Grid == null)
            return;

        DestroyAllChildGameObject(Grid);
    }

    public void SetParameter(string _itemName, Sprite _itemPicture, Sprite _itemFrame)
    {
        if (ItemName != null || ItemName != null)
        {
            ItemName.text = _itemName;
        }

        if (ItemPicture != null || ItemPicture != null)
        {
            if (_itemPicture != null)
                ItemPicture.sprite = _itemPicture;
        }

        if (ItemFrame != null && _itemFrame != null)
        {
            ItemFrame.sprite = _itemFrame;
        }
    }

    private void ClearStageDict()
    {
        if (m_stageDict.Count > 0)
        {
            m_stageDict.Clear();
        }
    }

    private void setStageList()
    {
        // Read fresh on every renew, so the list always matches the current item.
        List<CampaignStageExcelEntity> stageList = m_currentItem.excelData.getDropStageList;

        ClearStageDict();

        for (int i = 0; i < stageList.Count; i++)
        {
            CampaignStageExcelEntity stage = stageList[i];

            // Non-replayable stages get neither a grid entry nor a dictionary key, which leaves
            // gaps in the keys.
            if (stage.campaignReplayAbleType == CampaignReplayAbleType.CannotReplay)
                continue;

            if (!m_stageDict.ContainsKey(i))
            {
                m_stageDict.Add(i, stage);
            }


            GameObject subObj = UI_PrefabLoader.Load(PrefabName.Equipment_PopUpSubPanel_GetFromSubPanel_SItem, Grid, this.GetType());
            Equipment_PopUpPanel_GetFromSubPanel_SItem sItem = subObj.GetComponent<Equipment_PopUpPanel_GetFromSubPanel_SItem>();
            // The entry keeps the list index i, the same key used in m_stageDict, and returns it
            // to Stage_OnClick.
            sItem.InitializeSItem(i, Stage_OnClick);

            Sprite stageIcon = ImageLoader.LoadStagePic(stage.icon);
            string instName = stage.getChapterExcelEntity.getName;
            string stgName = stage.getName;
            sItem.SetInformation(stageIcon, instName, stgName);

            // Only general success of the result is used: success draws the icon white and any
            // failure code draws it gray. The entry stays clickable in both cases.
            CheckCampaignStageGOP GOP = new CheckCampaignStageGOP(stage.ID, false, false, false);
            GOP.execute(DataManager.Instance.GetPlayerData);
            if (GOP.result.IsGeneralSuccsess())
            {
                sItem.StageIcon.color = Color.white;
            }
            else
                sItem.StageIcon.color = Color.gray;
        }
    }

    /// <summary>
    /// Runs after RenewData in OnShow; it zeroes the anchored position again and, if Grid carries a
    /// ScrollRect, clears its velocity.
    /// </summary>
    private void resetGridPos()
    {
        if (Grid == null)
            return;

        RectTransform rect = GridRectTransform;
        if (rect != null)
            rect.anchoredPosition = Vector2.zero;

        ScrollRect srollRect = Grid.GetComponent<ScrollRect>();
        if (srollRect != null)
            srollRect.velocity = Vector2.zero;
    }

    //Hint Area Click
    /// <summary>
    /// grid click
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    public void Stage_OnClick(int index, GameObject item)
    {
        // An index with no entry, such as one from a skipped stage, does nothing.
        if (m_stageDict.ContainsKey(index))
        {
            CampaignStageExcelEntity stageEntity = m_stageDict[index];
            UI_MainUIManager.Instance.SwitchToHintCampaign(stageEntity);
        }
    }

    //Button Area

    public void BackButton_OnClick()
    {
        // OverHeadAction is handed to MoveBackOneItem, which hides the combine/get-from sub-panel
        // through the equipment popup.
        UI_Equipment_PopUpSubPanel_CombineAndGetFrom.instance.MoveBackOneItem(OverHeadAction);
    }

    private void OverHeadAction()
    {
        UI_EquipmentPopUp.Instance.HideSubPanel_CombineAndGetFrom();
    }

}
