/*
 * Shows a popup for using several units of one inventory item. Show(item) stores the item, and
 * when the popup shows, RenewData reads how many the player owns, fills the labels and resets the
 * chosen amount. The plus, minus and max buttons keep m_currentUseAmount between 1 and the owned
 * count. ConfirmToUseOnClick sends a consume request; its callback shows the rewards or a result
 * alert, refreshes the item list and resource panel, opens the level-up popup if levels are
 * queued, and then hides this popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class UI_ItemUseMultiPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	/// <summary>
	/// Starting amount after each RenewData and the lowest value the minus button allows.
	/// </summary>
	private const int c_DEFAULT_USE_MIN_AMOUNT = 1;
	public Text ItemName;
	public Text ItemQuantity;
	public Text UseNowAmount;
	public ItemObject itemObj;

	private static UI_ItemUseMultiPopUp m_instance;
	private ItemDBEntity m_currentItem;
	private int m_currentUseAmount;
	private int m_maxUseAmount;

	/// <summary>
	/// Awake normally sets the cached instance. If it is still null, the main UI manager is asked
	/// for one, and OnDestroy clears it so the next access looks it up again.
	/// </summary>
	public static UI_ItemUseMultiPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemUseMultiPopUp>();
			}
			return m_instance;
		}
	}

	public ItemDBEntity GetCurrentItemId
	{
		get { return m_currentItem; }
	}

	void Awake()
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

	public void Show(ItemDBEntity item)
	{
		m_currentItem = item;
		Show();
	}

	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	protected override void OnHide()
	{
		base.OnHide();
	}

	public override void RenewData()
	{
		itemObj.setItem(m_currentItem);
		if (m_currentItem != null)
		{
			string name = m_currentItem.excelData.getName;
			int quantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);			
			// The use limit equals the owned count, so with 5 owned the amount can range from 1 to
			// 5.
			int useMaxAmount = quantity;

			SetParameter(name, quantity, useMaxAmount);

			// Reset on every refresh so an amount picked for an earlier item does not carry over.
			m_currentUseAmount = c_DEFAULT_USE_MIN_AMOUNT;
			m_maxUseAmount = useMaxAmount;

			SetUseAmount(m_currentUseAmount);
		}
	}

	public void SetParameter(string _itemName, int _itemQuantity, int _useMaxAmount)
	{
		if (ItemName != null)
		{
			ItemName.text = _itemName;
		}

		if (ItemQuantity != null)
		{
			ItemQuantity.text = _itemQuantity.ToString();
		}

		if (UseNowAmount != null)
		{
			UseNowAmount.text = c_DEFAULT_USE_MIN_AMOUNT.ToString() + "/ " + _useMaxAmount.ToString();
		}
	}

	public void AddUseAmount_OnClick()
	{
		m_currentUseAmount++;

		// Clamps to the limit: at 5 of 5, another click gives 6, which is set back to 5. The minus
		// button likewise turns 0 back into 1.
		if (m_currentUseAmount > m_maxUseAmount)
		{
			m_currentUseAmount = m_maxUseAmount;
		}

		SetUseAmount(m_currentUseAmount);
	}

	public void MinusUseAmount_OnClick()
	{ 
		m_currentUseAmount--;

		if (m_currentUseAmount < c_DEFAULT_USE_MIN_AMOUNT)
		{
			m_currentUseAmount = c_DEFAULT_USE_MIN_AMOUNT;
		}

		SetUseAmount(m_currentUseAmount);
	}

	public void MaxUseAmount()
	{
		m_currentUseAmount = m_maxUseAmount;
		SetUseAmount(m_currentUseAmount);
	}

	/// <summary>
	/// Sends the selected amount, and the popup stays open until the callback runs.
	/// </summary>
	public void ConfirmToUseOnClick()
	{
		int itemId = m_currentItem.itemId;
		int itemAmount = m_currentUseAmount;
		ConsumeItemToPlayer_ClientRequest request = new ConsumeItemToPlayer_ClientRequest(itemId, itemAmount, true, onConsumeItemToGachaCallback);
		request.doGopSendRequest();
	}

	void onConsumeItemToGachaCallback(ConsumeItemToPlayerResponse response)
	{
		string title = PanelContentExcelManager.GetContentText("GetRewardTitle");
		// A non-empty item list in the response opens the reward popup under a localized title;
		// otherwise only the result code is shown for 1.5 seconds.
		if (response.getItems != null && response.getItems.Count > 0)
		{
			UI_ConfirmOnlyPopUp.Instance.Show(title, response.getItems);
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result, 1.5f);
		}

		UI_ItemListPanel.Instance.RenewData();
        UI_MainUIManager.Instance.RenewResourcesPanelAction();

		// Queued player level-ups are shown only after the item list and resource panels have been
		// refreshed, and this popup hides last.
		if (DataManager.Instance.levelQueue != null && DataManager.Instance.levelQueue.Count > 0)
		{
			UI_PlayerLevelUpPopUp.Instance.Show(null);
		}

		this.Hide();
	}

	public void PreviousButton_OnClick()
	{
		this.Hide();
	}

	public void SetUseAmount(int amount)
	{

		if (UseNowAmount!=null || UseNowAmount != null)
		{
			UseNowAmount.text = m_currentUseAmount.ToString();
		}
	}


	public void BlackBackground_OnClick()
	{
		Hide();
	}
}
