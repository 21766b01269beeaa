/*
 * Shows the icon of the item the current shop merchant charges for a refresh, and how many of that
 * item the player holds. The merchant comes from UI_ShopPanel.Instance. Showing the panel runs
 * OnShow, then RenewData, then setParameterByType, which works out the sprite and the amount text
 * and passes both to setParameter to write into the widgets. The static instance is set in Awake
 * and cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_ShopResourecePanel : MultiUIPanelBase
{
	public Image ResourcePicture;
	public Text ResourceAmount;
	/// <summary>
	/// Set only by Awake, with no lazy lookup, so Instance is null before Awake runs and after the
	/// panel is destroyed.
	/// </summary>
	static UI_ShopResourecePanel m_instance;
	static public UI_ShopResourecePanel Instance
	{
		get { return m_instance; }
	}
	#region Override Function
	public override void Show(bool playAnimation = false)
	{
		base.Show(playAnimation);
	}

	protected override void OnShow()
	{
		base.OnShow();
		this.RenewData();
	}

	public override void RenewData()
	{
		base.RenewData();
		setParameterByType();
	}
	#endregion

	private void setParameterByType()
	{
		var playerData = DataManager.Instance.GetPlayerData;

		Sprite _resourcePicture = null;
		string _resourceAmount = string.Empty;

		// With no merchant, the sprite stays null and the text stays empty, so the widgets are
		// blanked rather than left stale.
		MerchantDBEntity _merchant = UI_ShopPanel.Instance.GetMerchant();
		if (_merchant != null)
		{
			Sprite _itemPicture = null;
			Sprite _itemFrame = null;
			string _pictureName = string.Empty;
			// With no refresh-cost item or no excel data, an empty picture name is still passed to
			// the loader. The loaded frame is discarded.
			if (_merchant.getRefreshCostItem != null && _merchant.getRefreshCostItem.excelData != null)
			{
				_pictureName = _merchant.getRefreshCostItem.excelData.itemPic;
			}
			ImageLoader.LoadItemPicAandFrame(_pictureName, string.Empty, out _itemPicture, out _itemFrame);
			_resourcePicture = _itemPicture;
		}

		// The item id is read only when a merchant with a refresh-cost item exists.
		if (_merchant != null && _merchant.getRefreshCostItem != null)
		{
			int _resourceId = _merchant.getRefreshCostItem.itemId;
			int itemQty = playerData.getItemQuantity(_resourceId);

			_resourceAmount = itemQty.ToString();
		}

		setParameter(_resourcePicture, _resourceAmount);
	}

	private void setParameter(UnityEngine.Sprite _resourcePicture, string _resourceAmount)
	{
		// Each widget is checked for null, so the panel still works when either reference is
		// unassigned.
		if (ResourcePicture != null)
		{
			ResourcePicture.sprite = _resourcePicture;
		}

		if (ResourceAmount != null)
		{
			ResourceAmount.text = _resourceAmount;
		}
	}

	#region MonoBehaviour
	void Awake()
    {
		m_instance = this;
	}

    private void OnDestroy()
    {
		m_instance = null;
    }

    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
	#endregion
}
