/*
 * Shows a pop-up with a title and either a grid of reward item icons or a grid of text lines. Each
 * Show overload picks the content type, copies the caller's list into a fresh one and calls
 * Show(true). OnShow then calls RenewData, which rebuilds only the grid for the current type and
 * sets the title. The item overload can also store an action that runs on close. That action runs
 * from the close path or from OnHide, whichever reaches it first, and is cleared right after it
 * runs, so it runs at most once.
 */
#region

using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

#endregion

public class UI_ConfirmOnlyPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text Title;

    public GameObject ItemGrid;

    public GameObject TextGrid;

    /// <summary>
    /// Chooses which grid RenewData rebuilds.
    /// </summary>
    public enum ContentType
    {
        ItemIcon,
        Text
    }

    private static UI_ConfirmOnlyPopUp m_instance;

    private ContentType m_type;

    private List<ItemDBEntity> m_itemList = new List<ItemDBEntity>();

    private List<string> m_textList = new List<string>();

    private string m_title = string.Empty;

    /// <summary>
    /// Set only by the item overload of Show, and cleared after it runs.
    /// </summary>
    private Action m_targetAction;

    Queue<QueueContent> m_showQueue = new Queue<QueueContent>();

    public static UI_ConfirmOnlyPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ConfirmOnlyPopUp>();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// When the panel is already initialized, the lists and the queue are replaced with empty ones
    /// before base.Initialize. On the first call, the field initializers have already created them.
    /// </summary>
    public override void Initialize()
    {
        if(m_isInitialized)
        {
            m_itemList = new List<ItemDBEntity>();
            m_textList = new List<string>();
            m_showQueue = new Queue<QueueContent>();
        }

        base.Initialize();
    }

    public void Show(string title, List<ItemDBEntity> itemList, Action targetAction = null)
    {
        m_type = ContentType.ItemIcon;

        m_title = title;
        setItemList(itemList);

        m_targetAction = targetAction;

        Show(true);
    }

    /// <summary>
    /// Leaves m_targetAction as it was, so an action stored by an earlier item pop-up that has not
    /// run yet is still pending.
    /// </summary>
    public void Show(string title, List<string> textList)
    {
        m_type = ContentType.Text;

        m_title = title;
        setTextList(textList);

        Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        
        switch (m_type)
        {
            case ContentType.ItemIcon:
                setItemToGrid();
                break;
            case ContentType.Text:
                setTextToGrid();
                break;
        }

        SetParameter(m_title);
    }

    public void SetParameter(string _title)
    {
        if (Title != null)
        {
            Title.text = _title;
        }
    }

    /// <summary>
    /// Returns early when no grid is assigned. Otherwise it destroys the old children and loads one
    /// TextOnlySItem per string. Each item gets its list index, so three strings give items 0, 1
    /// and 2. A load that returns null skips that string, but the later items keep their own list
    /// positions.
    /// </summary>
    private void setTextToGrid()
    {
        if (TextGrid == null)
        {
            return;
        }

        MultiUIPanelBase.DestroyAllChildGameObject(TextGrid);

        for (var i = 0; i < m_textList.Count; i++)
        {
            var item = UI_PrefabLoader.Load(PrefabName.TextOnlySItem, TextGrid, GetType());

            if (item != null)
            {
                var targetText = m_textList[i];

                var sItem = item.GetComponent<TextOnly_SItem>();
                sItem.InitializeSItem(i, Text_OnClick);

                sItem.SetParameter(targetText);
            }
        }
    }

    /// <summary>
    /// Works the same way as setTextToGrid, but builds Reward_SItem entries from m_itemList.
    /// </summary>
    private void setItemToGrid()
    {
        if (ItemGrid == null)
        {
            return;
        }

        MultiUIPanelBase.DestroyAllChildGameObject(ItemGrid);

        for (var i = 0; i < m_itemList.Count; i++)
        {
            var item = UI_PrefabLoader.Load(PrefabName.Reward_SItem, ItemGrid, GetType());

            if (item != null)
            {
                var sItem = item.GetComponent<Reward_SItem>();
                sItem.InitializeSItem(i, Item_OnClick);

                var itemData = m_itemList[i];
                sItem.SetParameter(itemData);
            }
        }
    }

    /// <summary>
    /// Assigns a new list rather than clearing the old one in place.
    /// </summary>
    private void clearItemList()
    {
        m_itemList = new List<ItemDBEntity>();
    }

    private void clearTextList()
    {
        m_textList = new List<string>();
    }

    /// <summary>
    /// Copies the elements into a new list, so later changes to the caller's list do not change
    /// what the pop-up shows. A null or empty input leaves the list empty.
    /// </summary>
    private void setItemList(List<ItemDBEntity> itemList)
    {
        clearItemList();

        if (itemList == null || itemList.Count <= 0)
        {
            return;
        }

        for (var i = 0; i < itemList.Count; i++)
        {
            var data = itemList[i];

            m_itemList.Add(data);
        }
    }

    private void setTextList(List<string> textList)
    {
        clearTextList();

        if (textList == null || textList.Count <= 0)
        {
            return;
        }

        for (var i = 0; i < textList.Count; i++)
        {
            var data = textList[i];

            m_textList.Add(data);
        }
    }

    public void Item_OnClick(int index, GameObject item)
    {

    }

    public void Text_OnClick(int index, GameObject item)
    {

    }

    /// <summary>
    /// Hides first, then runs the stored action and sets it to null. If OnHide has already run it,
    /// the null check skips it here.
    /// </summary>
    void hideAction()
    {
        Hide(true);

        // And action
        if (m_targetAction != null)
        {
            m_targetAction();
            m_targetAction = null;
        }
    }

    public void Confirm_OnClick()
    {
        hideAction();
    }

    public void BlackBackground_OnClick()
    {
        hideAction();
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }


    /// <summary>
    /// Runs the pending action on any hide, not only on a confirm or background click, and then
    /// clears it.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();

        if (m_targetAction != null)
        {
            m_targetAction();
            m_targetAction = null;
        }
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Holds a title and content pair, both empty strings by default.
    /// </summary>
    class QueueContent
    {
        public string Title = string.Empty;
        public string Content = string.Empty;

        public QueueContent(string _title, string _content)
        {
            Title = _title;
            Content = _content;
        }
    }
}
