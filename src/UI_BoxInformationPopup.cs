/*
 * Shows a popup that lists a set of item entities as a grid of reward items. Show(list) stores the
 * list and opens the panel, and OnShow then calls RenewData, which clears the grid and loads one
 * Reward_SItem prefab per entry. The static Instance is set in Awake and cleared in OnDestroy;
 * when it is null, it is looked up through the main UI manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_BoxInformationPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    #region Public Fields

    public GameObject Grid;

    #endregion

    #region Public Properties

    public static UI_BoxInformationPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_BoxInformationPopup>();
            }
            return m_instance;
        }
    }

    #endregion

    #region Public Methods

    public override void Initialize()
    {
        base.Initialize();
    }

    public void Show(List<ItemDBEntity> itemList)
    {
        m_itemList = itemList;
        Show();
    }

    protected override void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        MultiUIPanelBase.DestroyAllChildGameObject(Grid);

        // If Show(list) was never called, this starts from the empty list and leaves the grid
        // empty. A null list passed to Show would fail here on Count.
        for (int i = 0; i < m_itemList.Count; i++)
        {
            GameObject SItemPrefab = UI_PrefabLoader.Load(PrefabName.Reward_SItem, Grid, this.GetType());

            Reward_SItem mSItem = SItemPrefab.GetComponent<Reward_SItem>();
            if (mSItem != null)
            {
                // The loop index is passed so that a click reports the item's position in
                // m_itemList. Item_OnClick ignores it.
                mSItem.InitializeSItem(i, Item_OnClick);
                ItemDBEntity rewardItem = m_itemList[i];
                mSItem.SetParameter(rewardItem);
            }
        }
    }

    

    public void Item_OnClick(int index, GameObject item)
    {
        //Do nth
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    #endregion

    #region Unity Methods

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    void Start()
    {
        //Do nth
    }

    void Update()
    {
        //Do nth
    }

    #endregion

    #region Private Fields

    private static UI_BoxInformationPopup m_instance;


    private List<ItemDBEntity> m_itemList = new List<ItemDBEntity>();
    #endregion
}
