/*
 * Pop-up that offers a single or a multiple gacha purchase. Show stores the calling sub panel and
 * both gacha entries, sets either their normal or their alternative prices, and loads the chest
 * named by the single entry. Each buy button hides the pop-up and passes its entry to the sub
 * panel's buyGacha.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class UI_MutipleBuyChestPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public ItemObject oneCost;

	public ItemObject manyCost;

	public Transform chestArea;

	private GameObject chestObject;

	public Text txtTitle;

	private static UI_MutipleBuyChestPopUp m_instance;

	private GachaExcelEntity one;

	private GachaExcelEntity many;

	private UI_GachaNewSubPanel subPanel;

	public static UI_MutipleBuyChestPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_MutipleBuyChestPopUp>();
			}
			return m_instance;
		}
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	public void Show(UI_GachaNewSubPanel subPanel, GachaExcelEntity one, GachaExcelEntity many, bool isPayalternative)
	{
		this.subPanel = subPanel;
		this.one = one;
		this.many = many;
		if (isPayalternative)
		{
			oneCost.setItem(one.alternativePrice);
			manyCost.setItem(many.alternativePrice);
		}
		else
		{
			oneCost.setItem(one.gachaPrice);
			manyCost.setItem(many.gachaPrice);
		}
		oneCost.SetQuantityTextRedIfNotEnough();
		manyCost.SetQuantityTextRedIfNotEnough();
		if (chestArea != null)
		{
			// The previous chest is destroyed first, so repeated Show calls keep only one chest.
			if (chestObject != null)
			{
				UnityEngine.Object.Destroy(chestObject);
			}
			chestObject = UI_PrefabLoader.Load(one.chestObjectName, chestArea.gameObject, GetType());
			// The hero is set only on chests that have an EventGachaChest component and whose
			// entry has a mapped hero.
			if (chestObject.GetComponent<EventGachaChest>() != null && one.mappingHero != null)
			{
				chestObject.GetComponent<EventGachaChest>().SetHero(one.mappingHero);
			}
		}
		txtTitle.text = one.getName;
		Show(true);
	}

	public void BlackBackground_OnClick()
	{
		Hide(true);
	}

	/// <summary>
	/// Requires an earlier Show call, because subPanel and the entries are set only there.
	/// </summary>
	public void OnOneButtonClick()
	{
		Hide(true);
		subPanel.buyGacha(one, false);
	}

	public void OnManyButtonClick()
	{
		Hide(true);
		subPanel.buyGacha(many, true);
	}
}
