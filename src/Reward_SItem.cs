/*
 * Scroll-list row for one reward: its icon, its name from the excel data, and its quantity.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class Reward_SItem : ScrollViewSingleItem {

	public ItemObject itemObject;
	public Text ItemDescription;
	public Text ItemAmount;

	public void SetParameter(ItemDBEntity item)
	{
        // Assigning through the property makes the ItemObject run renew at once.
        itemObject.item = item;
        ItemDescription.text = item.excelData.getName;
        ItemAmount.text = item.quantity.ToString();
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
