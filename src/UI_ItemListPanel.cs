/*
 * Item list screen that forwards Initialize, Show and RenewData to its list subpanel, and also to
 * the item detail subpanel when one is assigned. Show fills the four tab labels with localized
 * text. OnShow and RenewData hide or refresh the detail view and update a reminder object that is
 * visible only while the player holds a player consumable.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class UI_ItemListPanel : MultiUIPanelBase
{
	public UI_ItemListSubPanel_ItemDetail itemDetalSubPanel;

	#region top tabId prepare
	public Text tagAll;
	public Text tagEquipment;
	public Text tagSoulGem;
	public Text tagConsumption;
	#endregion

	public GameObject playerConsumableReminder;



	private static UI_ItemListPanel m_instance;

	public UI_ItemListSubPanel subPanel;

	/// <summary>
	/// Falls back to asking UI_MainUIManager when Awake has not set the instance or OnDestroy has
	/// cleared it.
	/// </summary>
	public static UI_ItemListPanel Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemListPanel>();
			}
			return m_instance;
		}
	}

	public override void Initialize()
	{
		base.Initialize();

		subPanel.Initialize();

		if (itemDetalSubPanel != null || itemDetalSubPanel != null)
		{
			itemDetalSubPanel.Initialize();
		}
	}

	public override void Show(bool playAnimation = false)
	{
		base.Show(playAnimation);

		tagAll.text = PanelContentExcelManager.GetContentText("Item_TagAll");
		tagEquipment.text = PanelContentExcelManager.GetContentText("Item_TagEquipment");
		tagSoulGem.text = PanelContentExcelManager.GetContentText("Item_TagSoulGem");
		tagConsumption.text = PanelContentExcelManager.GetContentText("Item_TagConsumption");

		subPanel.Show(true);
	}

	protected override void OnShow()
	{
		base.OnShow();

		// Each time the panel opens, the detail view starts hidden.
		if (itemDetalSubPanel != null || itemDetalSubPanel != null)
		{
			itemDetalSubPanel.Hide(true);
		}
		checkPlayerConsumableReminder();
	}

	/// <summary>
	/// Stops at the first item that has excel data, PlayerConsumable type and a positive quantity;
	/// with no such item, including an empty inventory, the reminder is hidden.
	/// </summary>
	private void checkPlayerConsumableReminder()
	{
		bool ifHasOneConsumable = false;
		foreach (KeyValuePair<int, ItemDBEntity> pair in DataManager.Instance.GetPlayerData.itemDictionary)
		{
			if (pair.Value.excelData != null && pair.Value.excelData.itemType == ItemType.PlayerConsumable && pair.Value.quantity > 0)
			{
				ifHasOneConsumable = true;
				break;
			}
		}

		playerConsumableReminder.SetActive(ifHasOneConsumable);
	}


	public override void RenewData()
	{
		base.RenewData ();
		subPanel.RenewData();

		if (itemDetalSubPanel != null || itemDetalSubPanel != null)
		{
			itemDetalSubPanel.RenewData();
		}

		checkPlayerConsumableReminder();
	}

	/// <summary>
	/// item is used only when showing; the method does nothing when no detail subpanel is assigned.
	/// </summary>
	public void ShowItemDetailPanel(ItemDBEntity item, bool isShow)
	{
		if (itemDetalSubPanel == null || itemDetalSubPanel == null)
		{
			return;
		}

		if (isShow)
		{
			itemDetalSubPanel.Show(item);
		}
		else
		{
			itemDetalSubPanel.Hide(true);
		}


	}



	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		// Clearing the field lets Instance look the panel up again after this one is destroyed.
		m_instance = null;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

}
