/*
 * Confirms a shop purchase. Show stores the merchant item and the buy action, then shows the
 * panel. RenewData, run from the OnShow override, fills in the item's icon, name, owned count and
 * description, the quantity sold, the price item and the cost. Confirming calls the buy action
 * with the stored merchant item and hides; closing and clicking the background only hide. OnHide
 * drops the buy action, so a confirm with no new Show does not repeat the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class UI_ShopBuyItemPopPanel : MultiUIPopUpPanel, IBlackGroundOnClick {
	/// <summary>
	/// Receives the merchant item being bought when the player confirms.
	/// </summary>
	public delegate void BuyMerchantItemAction(MerchantItemDBEntity merchantItem);

    public ItemObject itemObj;
	public ItemObject priceObj;
	public Text ItemName;
	public Text OwningAmount;
	public Text ItemDescription;
	public Text BuyAmount;
    public Text Cost;

	//--------------------Static Area--------------------
	static private UI_ShopBuyItemPopPanel m_instance = null;

	/// <summary>
	/// When this is null, refreshItem returns early and the texts keep their previous values.
	/// </summary>
	private MerchantItemDBEntity	m_merchantItem;
	private BuyMerchantItemAction	m_buyItemAction;

	//--------------------Public Method Area--------------------
	public static UI_ShopBuyItemPopPanel Instance{
		get{
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ShopBuyItemPopPanel>();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Inits this instance.
	/// 給原生的Awake防呆用。
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
	}

	public void Show ( MerchantItemDBEntity merchantItem, BuyMerchantItemAction buyItemAction ){
		m_merchantItem = merchantItem;
		m_buyItemAction = buyItemAction;

		// Both fields are set before Show(true), so the refresh run from OnShow reads the new
		// item.
		Show (true);
        showUIByItemType();
	}

    //--------------------Private Method Area--------------------
    protected override void OnShow()
    {
        base.OnShow();

        RenewData();
    }
    protected override void OnHide()
    {
        base.OnHide();

        // The action is cleared only once the base panel is initialized.
        if(m_isInitialized) {
            m_buyItemAction = null;
        }
    }

	public override void RenewData (){
		base.RenewData ();

		refreshItem ();
	}

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	void Start () {
	}

	void Update () {
	}

	private void showUIByItemType()
	{
		if (m_merchantItem == null)	{
			return;
		}

        ItemDBEntity item = m_merchantItem.soldItem;
	}

	private void refreshItem () {
		if (m_merchantItem == null)	{
			return;
		}

        itemObj.setItem(m_merchantItem.soldItem);

        PlayerData playerData = DataManager.Instance.GetPlayerData;
		ItemDBEntity soldItem = m_merchantItem.soldItem;
		ItemType itemType = soldItem.excelData.itemType;

        string _itemName = soldItem.excelData.getName;
        // The owned count comes from player data when the panel refreshes, so it does not change
        // while the popup stays open.
        string _owningAmount = playerData.getItemQuantity(soldItem.itemId).ToString();
        string _itemDesc = soldItem.getDisplayString;
        // One purchase gives soldItemQuantity units for priceItemQuantity of the price item. For
        // example, 10 units for 50 shows BuyAmount "10" and Cost "50".
        string _buyAmount = m_merchantItem.soldItemQuantity.ToString();


        priceObj.setItem(m_merchantItem.priceItem);
        string _cost = m_merchantItem.priceItemQuantity.ToString();

		setParameter(
			_itemName, 
			_owningAmount, 
			_itemDesc, 
			_buyAmount,
            _cost);
	}

	private void setParameter(string _itemName, string _owningAmount, string _itemDesc, string _buyAmount, string _cost){
		ItemName.text           = _itemName;
		OwningAmount.text       = _owningAmount;
		ItemDescription.text    = _itemDesc;
		BuyAmount.text          = _buyAmount;
		Cost.text               = _cost;
	}

	public void ConfirmBuyItem_OnClick()
	{
		// After a hide clears the action, or when none was passed, confirming only closes the
		// panel.
		if(m_buyItemAction != null)
		{
			m_buyItemAction(m_merchantItem);
		}

		Hide();
	}

	//--------------------Callback Method Area--------------------
	public void CloseButton_OnClick(){
		Hide();
	}

	public void BlackBackground_OnClick()
	{
		Hide();
	}
}
