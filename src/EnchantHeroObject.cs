/*
 * Shows one hero card in the enchant panel, with fight power and a lock mask. init counts how many
 * of the hero's enchant unlock conditions are met. A click then passes the hero and this card's
 * index to UI_EnchantPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class EnchantHeroObject : MonoBehaviour {

	public RealHeroObject heroObject;
	public Text fightPower;
	public Text lockConditionText;
	public Image frame;
	public GameObject unlockMask;

	private HeroDBEntity hero;
	private int index;
	private int unlockAmount;

	public void init(int heroId, int selectIndex)
	{
		LocalizationText.replaceAllTextUnderGameObject(gameObject);
		index = selectIndex;
		unlockAmount = 0;
		// Unlock conditions come from the entry keyed by the hero id plus "_0", e.g. hero 12 reads
		// "12_0".
		HeroEnchantExcelEntity ex = HeroEnchantExcelManager.Instance.GetDataByID(heroId + "_0");
		for(int i = 0; i < ex.unlock.Count; i++)
		{
			if(ex.unlock[i].isUnlock(DataManager.Instance.GetPlayerData.heroDictionary[heroId], DataManager.Instance.GetPlayerData))
			{
				unlockAmount++;
			}
		}

		frame.gameObject.SetActive(false);
		unlockMask.SetActive(false);

		hero = DataManager.Instance.GetPlayerData.heroDictionary[heroId];
		heroObject.setData(hero);
		heroObject.setCallback(onClickSelectHero);
		fightPower.text = hero.getFightPower(DataManager.Instance.GetPlayerData,false).ToString();

		// The mask shows met/total, e.g. "2/3", only while some condition is still unmet.
		if(unlockAmount < ex.unlock.Count)
		{
			unlockMask.SetActive(true);
			lockConditionText.text = unlockAmount.ToString() + "/" + ex.unlock.Count.ToString();
		}
	}

	public void onClickSelectHero(RealHeroObject realheroObj)
	{
		// Re-reads the hero from the player's dictionary so the panel gets the entry currently
		// stored there.
		hero = DataManager.Instance.GetPlayerData.heroDictionary[hero.heroId];
		UI_EnchantPanel.Instance.setHero(hero, index);
	}
	
	public HeroDBEntity getHero()
	{
		return hero;
	}
}
