/*
 * Shows where an item can be obtained. Show stores the item, fills the item display and opens the
 * panel. When the panel shows, RenewData destroys every child under Content, sets the item's name,
 * and has Utility.fillItemComeFromData build the source entries under Content. The content is then
 * moved back to its origin and scrolling is halted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class UI_ItemDetailPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public ItemObject itemObject;

    public ScrollRect ScrollView;
    public GameObject Content;
    public Text itemName;
    public Text Title;

    private static UI_ItemDetailPopUp m_instance;
    private ItemDBEntity m_currentItem;
    /// <summary>
    /// Lookup from a clicked entry's index to its stage, used by QuestItem_OnClick. It is created
    /// in Initialize and emptied on each refresh.
    /// </summary>
    private Dictionary<int, CampaignStageExcelEntity> m_indexToStageDict;


    public static UI_ItemDetailPopUp Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemDetailPopUp>();

            return m_instance;
        }
    }

    public ItemDBEntity GetCurrentItemId
    {
        get
        {
            return m_currentItem;
        }
    }

    public override void Initialize()
    {
        m_indexToStageDict = new Dictionary<int, CampaignStageExcelEntity>();
        base.Initialize();
    }

    #region Unity Function
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    public void Show(ItemDBEntity item)
    {
        m_currentItem = item;
        itemObject.setItem(item);
        base.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
        // Runs after RenewData, so the rebuilt list appears at the reset position.
        resetGridPos();
        StopScrollView(ScrollView);
    }

    private void resetGridPos()
    {
        if (Content == null)
        {
            return;
        }

        RectTransform gridTransform = Content.GetComponent<RectTransform>();

        if (gridTransform != null)
        {
            gridTransform.anchoredPosition3D = Vector3.zero;
        }
    }

    public override void RenewData()
    {
        ClearContent();
        setScrollViewItems();
    }

    private void setScrollViewItems()
    {
        // With no item, ClearContent has still removed the old entries, but nothing new is built.
        if (m_currentItem == null)
        {
            return;
        }

        if (m_indexToStageDict.Count > 0)
        {
            m_indexToStageDict.Clear();
        }


        itemName.text = m_currentItem.excelData.getName;
        Utility.fillItemComeFromData(m_currentItem.excelData, Content, onClick_MaterialStage);
    }

    private CampaignStageExcelEntity getStageData(int index)
    {
        // An unknown index returns null, which QuestItem_OnClick treats as no stage to jump to.
        if (m_indexToStageDict.ContainsKey(index))
        {
            return m_indexToStageDict[index];
        }

        return null;
    }

    public void ClearContent()
    {
        if (Content == null || Content == null)
        {
            return;
        }

        if (Content.transform.childCount > 0)
        {
            // Children are collected into an array before any is destroyed, so the loop over child
            // indexes never runs while the child list is changing.
            GameObject[] tempCompareChilds = new GameObject[Content.transform.childCount];
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                GameObject _tempObject = Content.transform.GetChild(i).gameObject;
                tempCompareChilds[i] = _tempObject;
            }

            foreach (GameObject child in tempCompareChilds)
            {
                // Entries that are already gone compare equal to null under Unity's equality and
                // are skipped.
                if (child != null)
                {
                    UI_PrefabLoader.DestroyGameObject(child);
                }

            }
        }
    }

    public void PreviousButton_OnClick()
    {
        Hide(true);
    }

    public void QuestItem_OnClick(int index, GameObject item)
    {
        CampaignStageExcelEntity stageData = getStageData(index);
        if (stageData != null)
        {
            // Switches the main UI to the campaign hint for that stage.
            UI_MainUIManager.Instance.SwitchToHintCampaign(stageData);
        }
    }


    public void onClick_MaterialStage(EquipMaterialGetFromItem stageButton)
    {
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}
