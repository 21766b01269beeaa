/*
 * Shows the recipe for combining one item: its name, picture, frame, gold cost, a connector-line
 * sprite picked by how many materials it needs, and a grid with one entry per material showing
 * owned and needed counts. Show(item) stores the item and shows the panel, and OnShow then calls
 * RenewData, which fills the header and rebuilds the grid. Clicking a material entry looks up its
 * grid index in m_itemDict and pushes that material onto the shared CombineAndGetFrom panel. The
 * combine button sends a request for one combine, and combineAction redraws this panel, steps that
 * shared panel back one item and refreshes the popup buttons and the hero detail panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_Equipment_PopUpSubPanel_CombinePanel : MultiUIPanelBase
{
    //singleton
    private static UI_Equipment_PopUpSubPanel_CombinePanel m_instance;
    public static UI_Equipment_PopUpSubPanel_CombinePanel Instance { get { return m_instance; } }



    //Inspector Variables
    public Text ItemName;
    public Image ItemPicture;
    public Image ItemFrame;
    public GameObject MaterialPool;//grid
    public Text CombineCost;
    public Image LinkLine;



    //Private Variables
    private ItemDBEntity m_currentItem;
    public ItemDBEntity CurrentItem { get { return m_currentItem; } }
    /// <summary>
    /// Maps a grid index to the material shown at that index; setMaterialPool fills it and
    /// MaterialItem_OnClick reads it. It is created in Initialize, so Initialize must run before
    /// the first RenewData.
    /// </summary>
    private Dictionary<int, ItemDBEntity> m_itemDict;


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

        m_itemDict = new Dictionary<int, ItemDBEntity>();

    }

    /// <summary>
    /// The item is stored before Show(true) because showing leads to OnShow and RenewData, which
    /// read m_currentItem and need it to be non-null.
    /// </summary>
    public void Show(ItemDBEntity item)
    {
        m_currentItem = item;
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
        string _itemName = m_currentItem.excelData.getName;
        Sprite _itemPicture;
        Sprite _itemFrame;
        string itempicName = m_currentItem.excelData.itemPic;
        string frameName = m_currentItem.excelData.rankExcelEntity.rankPic;
        ImageLoader.LoadItemPicAandFrame(itempicName, frameName, out _itemPicture, out _itemFrame);
        string _combineCost = m_currentItem.excelData.combineGoldPrice.ToString();
        // Chosen by material count, so it is loaded here rather than read from the item's own
        // data.
        Sprite _linkLine = loadLinkLinePic();
        SetParameter(_itemName, _itemPicture, _itemFrame, _combineCost, _linkLine);

        setMaterialPool();
    }

    /// <summary>
    /// A widget is only written when the widget is assigned and, for sprites, the new sprite is
    /// non-null; a null sprite leaves the previous sprite in place.
    /// </summary>
    public void SetParameter(string _itemName, Sprite _itemPicture, Sprite _itemFrame, string _combineCost, Sprite _linkLine)
    {
        if (ItemName != null)
        {
            ItemName.text = _itemName;
        }

        if (ItemFrame != null && _itemFrame != null)
        {
            ItemFrame.sprite = _itemFrame;
        }

        if (ItemPicture != null && _itemPicture != null)
        {
            ItemPicture.sprite = _itemPicture;
        }

        if (CombineCost != null)
        {
            CombineCost.text = _combineCost;
        }

        if (LinkLine != null && _linkLine != null)
        {
            LinkLine.sprite = _linkLine;
        }
    }

    /// <summary>
    /// Example: an item whose recipe lists 3 materials gets the ThreeLine picture. A count of 0 or
    /// more than 4 returns null, and SetParameter then keeps whatever LinkLine showed before.
    /// </summary>
    private Sprite loadLinkLinePic()
    {
        Sprite ret = null;
        switch (m_currentItem.excelData.combineMatrialsItemList.Count)
        {
            case 1:
                ret = ImageLoader.LoadOtherPic(LinkLinePicName.OneLine.ToString());
                break;
            case 2:
                ret = ImageLoader.LoadOtherPic(LinkLinePicName.TwoLine.ToString());
                break;
            case 3:
                ret = ImageLoader.LoadOtherPic(LinkLinePicName.ThreeLine.ToString());
                break;
            case 4:
                ret = ImageLoader.LoadOtherPic(LinkLinePicName.FourLine.ToString());
                break;
            default:
                break;
        }

        return ret;
    }

    private void ClearItemDict()
    {
        if (m_itemDict.Count > 0)
        {
            m_itemDict.Clear();
        }
    }


    //Grid Area
    private void setMaterialPool()
    {
        if (MaterialPool == null || MaterialPool == null)
        {
            return;
        }

        // Both are cleared before rebuilding so dictionary keys match the new entries 0..n-1;
        // without ClearItemDict a second refresh would throw on the duplicate key from
        // Dictionary.Add.
        ClearMaterialPool();
        ClearItemDict();



        List<ItemDBEntity> itemList = m_currentItem.excelData.combineMatrialsItemList;
        int itemLenth = itemList.Count;


        for (int i = 0; i < itemLenth; i++)
        {
            PlayerData playerDate = DataManager.Instance.GetPlayerData;
            ItemDBEntity item = itemList[i];
            // The index is recorded even if the prefab below fails to load, so the keys follow the
            // recipe list and not the created entries.
            m_itemDict.Add(i, item);


            GameObject subObj = UI_PrefabLoader.Load(PrefabName.Equipment_PopUpSubPanel_CombineSubPanel_SItem, MaterialPool, this.GetType());
            if (subObj != null)
            {

                Equipment_PopUpPanel_CombineSubPanel_SItem sItem = subObj.GetComponent<Equipment_PopUpPanel_CombineSubPanel_SItem>();
                // The entry keeps index i and hands it back to MaterialItem_OnClick, where it is
                // the key into m_itemDict.
                sItem.InitializeSItem(i, MaterialItem_OnClick);

                Sprite itempicture;
                Sprite itemframe;
                string itempicName = item.excelData.itemPic;
                string frameName = item.excelData.rankExcelEntity.rankPic;
                ImageLoader.LoadItemPicAandFrame(itempicName, frameName, out itempicture, out itemframe);

                string txthave, txtneed;
                int itemQuantity = playerDate.getItemQuantity(item.itemId);
                txthave = itemQuantity.ToString();
                // The needed amount comes from the recipe's combineMaterials keyed by material id.
                // Example: a material mapped to 3 while the player owns 1 shows have "1" and need
                // "3".
                txtneed = m_currentItem.excelData.combineMaterials[item.itemId].ToString();

                sItem.SetInformation(itempicture, itemframe, txthave, txtneed);
            }
        }
    }

    public void ClearMaterialPool()
    {

        if (MaterialPool == null || MaterialPool == null)
        {
            return;
        }

        // Children are collected into an array before any is destroyed, so destroying does not
        // disturb the GetChild indices being read.
        int childCount = MaterialPool.transform.childCount;
        if (childCount > 0)
        {
            GameObject[] children = new GameObject[childCount];
            for (int i = 0; i < childCount; i++)
            {
                GameObject child = MaterialPool.transform.GetChild(i).gameObject;
                children[i] = child;
            }

            foreach (GameObject child in children)
            {
                UI_PrefabLoader.DestroyGameObject(child);
            }
        }
    }

    /// <summary>
    /// grid click
    /// </summary>
    /// <param name="index"></param>
    /// <param name="itemObj"></param>
    public void MaterialItem_OnClick(int index, GameObject itemObj)
    {
        // Indices missing from the dictionary are ignored, so a click from an entry left over from
        // an earlier build does nothing.
        if (m_itemDict.ContainsKey(index))
        {
            ItemDBEntity item = m_itemDict[index];
            UI_Equipment_PopUpSubPanel_CombineAndGetFrom.instance.AddToItemListAndShow(item);
        }
    }


    //Button Area
    public void CombineButton_OnClick()
    {
        int itemId = m_currentItem.itemId;
        // Asks for one combine of the current item; combineAction and the main UI's resources
        // refresh are handed to the request as its actions.
        CombineItem_ClientRequest requset = new CombineItem_ClientRequest(itemId, 1, combineAction, UI_MainUIManager.Instance.RenewResourcesPanelAction);
        requset.DoGop_AndSendRequest();
    }

    /// <summary>
    /// RenewData runs first so the header and the owned counts reflect the combine, then the shared
    /// panel steps back one item, then the popup buttons and the hero's equipment view are
    /// refreshed.
    /// </summary>
    private void combineAction()
    {
        RenewData();
        UI_Equipment_PopUpSubPanel_CombineAndGetFrom.instance.MoveBackOneItem(OverHeadAction);

        UI_EquipmentPopUp.Instance.BottomButtonRefresh();
        UI_HeroDetailPanel.Instance.EquipAction();

    }

    private void OverHeadAction()
    {

    }
}
