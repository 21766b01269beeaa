/*
 * Drives one card in a gacha result reveal. init fills the sprite lookup tables from the inspector
 * lists on first use and resets the card to face-down. It then picks the back, fly-in light, ring
 * and cube sprites by hero rarity for hero soul gems and full heroes, or by item rank for other
 * items. setItem then fills the card face and name and wires the tooltip callbacks, so call init
 * before setItem. SetTag sets the label and the duplicate marker independently.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// One inspector-set sprite group for a hero rarity; init indexes these by rarity in heroPicTable.
/// </summary>
[System.Serializable]
public class GachaSItemPicGroupByHero
{
	public HeroRarity rarity;
	public Sprite backPic;
	public Sprite flyLight;
	public Sprite lightRing;
	public Sprite lightCube;
}

/// <summary>
/// One inspector-set sprite group for an item rank; init indexes these by rank in itemPicTable.
/// </summary>
[System.Serializable]
public class GachaSItemPicGroupByItem
{
	public int itemRank;
	public Sprite backPic;
	public Sprite flyLight;
	public Sprite lightRing;
	public Sprite lightCube;
}

public class GachaResultSItem : ToolTipSItem
{
	//Inspector 變數
	public List<GachaSItemPicGroupByHero> heroPics = new List<GachaSItemPicGroupByHero>();
	public List<GachaSItemPicGroupByItem> itemPics = new List<GachaSItemPicGroupByItem>();
	public ItemObject itemObject;
	public Image cardBack;
	public Image cardImage;
	public Text name;
	public GameObject flayin;
	public GameObject card;
	public Image flyinLight;
	public Image lightFrame;
	public Image lightCube;
	public Image itemBack;

	public Image tagBack;
	public Text tagText;
	public Image tagDuplicate;
	public Text duplicateText;
  
	//動畫觸發狀態
	public enum TagType
    {
    	None = 0,
    	New,
    	Summon,
    	StarUp,
    	FullHero,
    }

	public string state = "Done";

	private ItemDBEntity m_Item;
	//屬性
	public ItemDBEntity getItem
	{
		get
		{
			return this.m_Item;
		}
	}

	/// <summary>
	/// These are built from heroPics and itemPics by init; Dictionary.Add throws if two inspector
	/// entries share a rarity or a rank.
	/// </summary>
	private Dictionary<HeroRarity, GachaSItemPicGroupByHero> heroPicTable = new Dictionary<HeroRarity, GachaSItemPicGroupByHero>();
	private Dictionary<int, GachaSItemPicGroupByItem> itemPicTable = new Dictionary<int, GachaSItemPicGroupByItem>();

	public void init(ItemDBEntity item)
	{
		// The tables are filled only while empty, so later init calls reuse the first build and
		// ignore later changes to the inspector lists.
		if(this.heroPicTable.Count == 0)
		{
			foreach(GachaSItemPicGroupByHero picGroup in this.heroPics)
			{
				this.heroPicTable.Add(picGroup.rarity, picGroup);
			}
		}

		if(this.itemPicTable.Count == 0)
		{
			foreach(GachaSItemPicGroupByItem picGroup in this.itemPics)
			{
				this.itemPicTable.Add(picGroup.itemRank, picGroup);
			}
		}
     
		// Resets to face-down: no tag or duplicate marker, fly-in and card hidden, back and item
		// frame shown, face image hidden.
		SetTag(TagType.None, false);
		this.flayin.SetActive(false);
		this.card.SetActive(false);
		this.cardBack.gameObject.SetActive(true);
		this.itemObject.imgItemFrame.gameObject.SetActive(true);
		this.cardImage.gameObject.SetActive(false);

		// For a soul gem, the hero id is the base value of its ItemHeroSoulGem attribute, and that
		// hero's rarity selects the sprite group; a rarity with no group makes the dictionary
		// indexer throw.
		if(item.excelData.itemType == ItemType.HeroSoulGem)
		{
			ItemAttribute heroAttribute = item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem];
			int heroId = heroAttribute.baseValue;
			HeroExcelEntity heroData = HeroExcelManager.Instance.GetDataByID(heroId);
			var picGroup = this.heroPicTable[heroData.heroRarity];

			this.cardBack.sprite = picGroup.backPic;
			this.flyinLight.sprite = picGroup.flyLight;
			this.lightFrame.sprite = picGroup.lightRing;
			this.lightCube.sprite = picGroup.lightCube;
		}
		else if(item.excelData.itemType == ItemType.FullHero)
		{
			ItemAttribute heroAttribute = item.excelData.itemAttributes[AttributeType.ItemHero];
			int heroId = heroAttribute.baseValue;
			HeroExcelEntity heroData = HeroExcelManager.Instance.GetDataByID(heroId);
			var picGroup = this.heroPicTable[heroData.heroRarity];

			this.cardBack.sprite = picGroup.backPic;
			this.flyinLight.sprite = picGroup.flyLight;
			this.lightFrame.sprite = picGroup.lightRing;
			this.lightCube.sprite = picGroup.lightCube;
		}
		else
		{
			// Every other item type is looked up by itemRank, and a rank missing from itemPics
			// throws.
			var picGroup = this.itemPicTable[item.excelData.itemRank];

			this.cardBack.sprite = picGroup.backPic;
			this.flyinLight.sprite = picGroup.flyLight;
			this.lightFrame.sprite = picGroup.lightRing;
			this.lightCube.sprite = picGroup.lightCube;
		}

		this.itemObject.setItem(item);
		this.itemBack.sprite = ImageLoader.LoadItemPic("Back");
	}

	/// <summary>
	/// Fills the card face. It reads item.excelData without a null check and replaces the press and
	/// release callbacks on the item object.
	/// </summary>
	public void setItem(ItemDBEntity item)
	{
		this.itemObject.setItem(item);
		this.cardImage.sprite = ImageLoader.LoadItemPic(item.excelData.itemPic);
		this.name.text = item.excelData.getName;
		this.itemObject.setCallback(null, OnDown_Item, OnUp_Item);
	}


	/// <summary>
	/// None only hides the tag background and leaves the old tagText in place; the other cases set
	/// the text (a literal for New, localized keys otherwise) and show it.
	/// </summary>
	public void SetTag(TagType tagType, bool isDuplicate)
	{
		switch (tagType)
		{
			case TagType.None:
			this.tagBack.gameObject.SetActive(false);
			break;
			case TagType.New:
			this.tagText.text = "NEW!";
			this.tagBack.gameObject.SetActive(true);
			break;
			case TagType.StarUp:
			this.tagText.text = PanelContentExcelManager.GetContentText("GachaResult_AbleToEvo");
			this.tagBack.gameObject.SetActive(true);
			break;
			case TagType.Summon:
			this.tagText.text = PanelContentExcelManager.GetContentText("GachaResult_AbleToSummon");
			this.tagBack.gameObject.SetActive(true);
			break;
			case TagType.FullHero:
			this.tagText.text = PanelContentExcelManager.GetContentText("GachaResult_FullHero");
			this.tagBack.gameObject.SetActive(true);
			break;
		}

		// The duplicate marker is independent of the tag type, and its localized text is reset on
		// every call, even when the marker is hidden.
		this.tagDuplicate.gameObject.SetActive(isDuplicate);
		this.duplicateText.text = PanelContentExcelManager.GetContentText("GachaResult_DuplicateHero");
	}

	/// <summary>
	/// Same tooltip behaviour as the pop-up panel item: open the item tooltip on press, close all
	/// on release.
	/// </summary>
	private void OnDown_Item(ItemObject itemObj)
	{
		ItemDBEntity itemDB = itemObj.item;
		RectTransform tObj = itemObj.GetComponent<RectTransform>();

		NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = itemDB;
		NewToolTip.instance.Show(tObj, content, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Bottom, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen});
	}
	private void OnUp_Item(ItemObject obj)
	{
		NewToolTip.instance.closeAll();
	}
}
