/*
 * Renders one hero card in the hero list and reports whether it needs a reminder badge. setHero
 * uses the player's owned hero record, or a local placeholder for heroes not owned. It fills the
 * icons, level, name and stars, then shows soul gem progress toward first summon and toward the
 * next star, plus experience progress. In display mode, owned heroes get equipment-status and
 * star-up checks, and unowned heroes are flagged when they can be summoned. Outside display mode,
 * the card uses the item-use layout and never shows a reminder.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class HeroListPanel_SItem : ScrollViewSingleItem
{
	/// <summary>
	/// Selects which panels setSItemByHeroState shows: owned hero, unowned hero, or item-use
	/// layout.
	/// </summary>
	public enum HeroState : int
	{
		Summoned = 0,
		NotSummoned,
		UsingItem,
	}

	//Hero List Data 恒久的 (與 key 綁定，絕對不能修改)
	public HeroExcelEntity heroExcel;

	//Inspector 變數
	public Image HeroPic;
	public Image Frame;
	public Image HeroAttribute;
	public Text Level;
	public GameObject LevelBackground;
	public Text Name;
	public Image Star;
	public GridLayoutGroup starLayout;
	public GameObject Equipments;
	public GameObject SummonedPanel;
	public GameObject SoulChip;
	public Image SoulChipBar;
	public Text txtSoulChipAmount;
	public Text txtExpAmount;
	public GameObject UsingItemPanel;

	public Image ExpBar;

	public GameObject reminder;
    public Image elementType;
    public Text evoSoulChip;
    public Image evoBar;
    public Text unsummonHeroName;

    public bool setHero(HeroExcelEntity heroExcel, bool displayMode = true)
	{
		this.heroExcel = heroExcel;

		HeroDBEntity heroData = null;
		bool hasReminder = false;
		bool isSummoned = false;

		if(DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroExcel.id))
		{
			heroData = DataManager.Instance.GetPlayerData.heroDictionary[heroExcel.id];
			isSummoned = true;
		}
		else
		{
			// The placeholder is not added to the player's hero dictionary; it only supplies rank
			// 1, zero exp and the starting star count for display.
			var h= new HeroDBEntity();
			h.heroId = heroExcel.id;
			h.rank = 1;
            h.exp = 0;
            h.star = heroExcel.startingStar;
			heroData = h;
			isSummoned = false;
		}

		//HeroPic
		this.HeroPic.sprite = ImageLoader.LoadHeroIcon(heroData.rankEntity.heroIcon);

		//Frame benefit 機制(解開封印)
        this.Frame.sprite = ImageLoader.LoadHeroFrame(heroData.rankDataEntity.framePic);

		//HeroAttribute
		this.HeroAttribute.sprite = ImageLoader.LoadHeroAttributeIcon(heroData.heroExcelEntity.heroType);

		//屬性
		this.elementType.sprite = ImageLoader.LoadHeroAttributeIcon(heroData.heroExcelEntity.elementType);

		//Level
		this.Level.text = heroData.levelData.level.ToString();

		//Name
		this.Name.text = heroData.heroExcelEntity.getName;

		//Star
		this.Star.fillAmount = 0.14285715f * heroData.star;

		// The fill set above is the star count times 0.14285715, so 3 stars give about 0.43. This
		// loop then shows one star child per star, counting from the first child.
		for(int i=0; i < this.starLayout.transform.childCount; i++)
		{
			this.starLayout.transform.GetChild(i).gameObject.SetActive(i < heroData.star);
		}

		Vector2 starCellSize = starLayout.cellSize;
		float cellWidth = starCellSize.x;
		float starRectWidth = starLayout.GetComponent<RectTransform>().sizeDelta.x;

		float willUsingWidth = cellWidth * heroData.star;

		// Spacing is set only for two or more stars. For example, a cell width of 40, a rect width
		// of 150 and 4 stars give (150 - 160) / 3 ≈ -3.33. Mathf.Min keeps the spacing at zero or
		// below, so stars only overlap to fit and never spread apart; with one star, the earlier
		// spacing is kept.
		if(heroData.star > 1)
		{
			float useableSpace = starRectWidth - willUsingWidth;
			float newSpacing = useableSpace / (heroData.star - 1);    //4-1 = 3個空格
			this.starLayout.spacing = new Vector2(Mathf.Min(0, newSpacing), 0);
		}


		//靈魂水晶
		int ownerSoulGemAmount = DataManager.Instance.GetPlayerData.getItemQuantity(heroExcel.soulGemItemId);
		int summonHeroNeededSoulGemAmount = heroData.getHeroFirstSummonSoulGemAmount();
		var soulGemPercent = (float)ownerSoulGemAmount / (float)heroData.getHeroFirstSummonSoulGemAmount();
		SoulChipBar.fillAmount = soulGemPercent;
        unsummonHeroName.text = heroData.heroExcelEntity.getName;


		// Once the owned gems reach the requirement, the text becomes the localized summonable
		// text; otherwise it reads owned/needed, for example 30 owned of 50 shows "30/50" with a
		// fill of 0.6.
		if(ownerSoulGemAmount >= summonHeroNeededSoulGemAmount)
		{
			this.txtSoulChipAmount.text = PanelContentExcelManager.GetContentText("HeroList_AbleToSummon");
		}
		else
		{
			this.txtSoulChipAmount.text = ownerSoulGemAmount.ToString() + "/" + summonHeroNeededSoulGemAmount.ToString();
		}

		//evo靈魂水晶
		int owner_evoSoul = DataManager.Instance.GetPlayerData.getItemQuantity(heroExcel.soulGemItemId);
		int need_evoSoul = HeroStarPriceExcelManager.Instance.GetDataByID(heroData.star).addStarPrice;
		var evoSoulPercent = (float)owner_evoSoul / (float)need_evoSoul;
		evoBar.fillAmount = evoSoulPercent;

		if(owner_evoSoul >= need_evoSoul)
		{
			this.evoSoulChip.text = PanelContentExcelManager.GetContentText("HeroList_AbleToEvo");
		}
		else
		{
			this.evoSoulChip.text = owner_evoSoul.ToString() + "/" + need_evoSoul.ToString();
		}


		//升級經驗值
		if (isSummoned == true)
		{
			// Experience is updated only for owned heroes; unowned cards keep whatever text and
			// fill they had before. The bar is full when there is no next level or when the
			// player's hero-level cap is reached. Otherwise the fill is clamped, so 120 of 200
			// shows 0.6.
			if (heroData.levelData.hasNextLevel == false)
			{
				txtExpAmount.text = PanelContentExcelManager.GetContentText("HeroList_MaxLevel");
				ExpBar.fillAmount = 1;
			}
			else if (heroData.levelData.level >= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.playerLevelData.maximumHeroLevel)
			{
				txtExpAmount.text = PanelContentExcelManager.GetContentText("HeroList_MaxLevelByPlayer");
				ExpBar.fillAmount = 1;
			}
			else
			{
				int currentExp = heroData.levelData.currentExp;
				int nextLevelExp = heroData.levelData.nextLevelExp;

				ExpBar.fillAmount = Mathf.Clamp01((float)currentExp / (float)nextLevelExp);
				txtExpAmount.text = currentExp.ToString() + "/" + nextLevelExp.ToString();
			}
		}

        //Reminder
		if(displayMode == true)
		{
			if (isSummoned == true)
			{
			   List<HeroListPanel_SItem_SingleEq.EquipStatus> eqStatus = new List<HeroListPanel_SItem_SingleEq.EquipStatus>();

			   var heroEqSItems = this.Equipments.GetComponentsInChildren<HeroListPanel_SItem_SingleEq>(true);

					// Equipment entries are paired, in order, with the slot items found under
					// Equipments; entries beyond the number of slot items are skipped.
					int i = 0;
					foreach (var kV in heroData.equipItemDict)
					{
						if(i < heroEqSItems.Length)
						{
							var heroEqSItem = heroEqSItems[i];
							var status = heroEqSItem.setItem(heroData, kV.Key, kV.Value);
							eqStatus.Add(status);
						}

						i++;
					}

					if(eqStatus.Contains(HeroListPanel_SItem_SingleEq.EquipStatus.Green))
					{
						hasReminder = true;
					}
					else
					{
						// Reached only when no slot is Green. TrueForAll is true for an empty
						// list, so a hero whose slots all report Equip, or who has no listed
						// slots, also gets a reminder.
						bool isAllEquip = eqStatus.TrueForAll((obj) =>
						{
							return obj == HeroListPanel_SItem_SingleEq.EquipStatus.Equip;
						});

						if(isAllEquip)
						{
							hasReminder = true;
						}
					}

				   
				// A successful star-up check also raises the reminder.
				HeroStarUpGOP gop = new HeroStarUpGOP(heroExcel.id);
				GameOPResultCode res = gop.checkStarUp(DataManager.Instance.GetPlayerData);
				if (res.IsGeneralSuccsess())
				{
					hasReminder = true;
				}
				  
			}

		}

		if(displayMode == true)
		{
			if (isSummoned == true)
			{
				setSItemByHeroState(HeroState.Summoned, Color.white);
			}
			else
			{
				// An unowned hero is flagged once the player holds enough soul gems for the first
				// summon.
				if (ownerSoulGemAmount >= heroData.getHeroFirstSummonSoulGemAmount())
				{
					hasReminder = true;
				}
				setSItemByHeroState(HeroState.NotSummoned, Color.white);
			}
		}
		else
		{
			// The item-use layout always clears the reminder, whatever the earlier checks found.
			setSItemByHeroState(HeroState.UsingItem, Color.white);
			hasReminder = false;
		}

		//這裡放target flash
		this.reminder.SetActive(hasReminder);

		// The return value matches the badge state, so the caller can count or collect heroes that
		// need attention.
		return hasReminder;

	}

	/// <summary>
	/// Each state turns on a different mix of hero picture material, level display, summoned panel,
	/// soul gem panel and item-use panel.
	/// </summary>
	private void setSItemByHeroState(HeroState heroState, Color noSummonColor)
	{
		if(heroState == HeroState.Summoned)
		{
			changeHeroPicMaterial(MaterialName.GreyScaleMat_Normal);

			this.Level.gameObject.SetActive(true);
			this.LevelBackground.gameObject.SetActive(true);

			this.SummonedPanel.gameObject.SetActive(true);

			this.SoulChip.gameObject.SetActive(false);
			this.UsingItemPanel.gameObject.SetActive(false);
		}
		else if(heroState == HeroState.NotSummoned)
		{
			changeHeroPicMaterial(MaterialName.GreyScaleMat_GreyScale);

			this.Level.gameObject.SetActive(false);
		  	this.LevelBackground.gameObject.SetActive(false);

			this.SummonedPanel.gameObject.SetActive(false);

			this.SoulChip.gameObject.SetActive(true);
			this.UsingItemPanel.gameObject.SetActive(false);
		}
		else if(heroState == HeroState.UsingItem)
		{
			changeHeroPicMaterial(MaterialName.GreyScaleMat_Normal);

			this.Level.gameObject.SetActive(true);
			this.LevelBackground.gameObject.SetActive(true);

			this.SummonedPanel.gameObject.SetActive(false);

			this.SoulChip.gameObject.SetActive(false);
			this.UsingItemPanel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Updates the level text and exp bar directly, skipping whichever reference is not assigned.
	/// </summary>
	public void RenewLevelAndExpBar(string _level, float _expFillAmount)
	{
		if(this.Level != null)
		{
			this.Level.text = _level;
		}

		if (this.ExpBar != null)
		{
			this.ExpBar.fillAmount = _expFillAmount;
		}
	}

	/// <summary>
	/// Does nothing when HeroPic is not assigned; otherwise swaps the picture's material, for
	/// example to the greyscale material for unowned heroes.
	/// </summary>
	private void changeHeroPicMaterial(MaterialName matName)
	{
		if (this.HeroPic == null)
		{
			return;
		}

		Material mat = ImageLoader.LoadMaterial(matName);
		this.HeroPic.material = mat;
	}

	private void changeHeroPicColor(Color color)
	{
		if (this.HeroPic != null)
		{
			this.HeroPic.color = Color.white;
		}
	}

	public void setReminder(bool isActive)
	{
		if (isActive == true)
		{
			this.reminder.SetActive(true);
		}
		else
		{
			this.reminder.SetActive(false);
		}
	}
}
