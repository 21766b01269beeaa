/*
 * Fills the player level-up panel from the current player data only. The after side shows the
 * current level, the floored energy, and the level table's maximum energy and hero level cap. The
 * before side shows the same values for the previous level, with energy worked out by subtracting
 * the level-up energy grants.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;

public class UI_LevelUpSubPopUp_PlayerLevelUp : MultiUIPanelBase
{
	#region Enum
	public static UI_LevelUpSubPopUp_PlayerLevelUp Instance
	{
		get
		{
			return m_instance;
		}
	}
	#endregion

	private static UI_LevelUpSubPopUp_PlayerLevelUp m_instance;

	public Text PlayerLevel_before;
	public Text PlayerEnergy_before;
	public Text PlayerMaxEnergy_before;
	public Text HeroMaxLevel_before;


	public Text PlayerLevel_after;
	public Text PlayerEnergy_after;
	public Text PlayerMaxEnergy_after;
	public Text HeroMaxLevel_after;
	#region Method
	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	public override void RenewData()
	{
		base.RenewData();
		setParameter();
	}

	private void setParameter()
	{
		//NOW
		PlayerData data = DataManager.Instance.GetPlayerData;
		int level = data.playerDBEntity.levelData.level;
		PlayerLevelExcelEntity excelData = UI_Utility.GetPlayerExcelData(level);
		// Floored, so 37.6 energy shows as 37.
		int energy = Mathf.FloorToInt(data.playerDBEntity.currentEnergy);

		if (PlayerLevel_after != null)
		{
			PlayerLevel_after.text = level.ToString();
		}

		if (PlayerEnergy_after != null)
		{
			PlayerEnergy_after.text = energy.ToString();
		}

		if (PlayerMaxEnergy_after != null)
		{
			PlayerMaxEnergy_after.text = excelData.maximumEnergy.ToString();
		}

		if (HeroMaxLevel_after != null)
		{
			HeroMaxLevel_after.text = excelData.maximumHeroLevel.ToString();
		}


		//BEFORE
		int before_level = level - 1;
		// Level 0 would give -1, which is clamped to 0; in that case the energy loop below adds
		// nothing.
		if (before_level < 0)
			before_level = 0;

		PlayerLevelExcelEntity before_excelData = UI_Utility.GetPlayerExcelData(before_level);
		// If the previous level has no table row, the before labels keep their old text.
		if (before_excelData == null)
			return;

		if (PlayerLevel_before != null)
		{
			PlayerLevel_before.text = before_level.ToString();
		}

		if (PlayerEnergy_before != null)
		{
			int SubEnergy = 0;
			// Sums energyWhenLvUp for each level above before_level up to the current one. At
			// level 10 with 37 energy and a level-10 grant of 20, the before energy shown is 17.
			for (int i = before_level + 1; i <= level; i++)
			{
				PlayerLevelExcelEntity cData = PlayerLevelExcelManager.Instance.GetDataByID(i);
				SubEnergy += cData.energyWhenLvUp;
			}
			int before_energy = energy - SubEnergy;
			PlayerEnergy_before.text = before_energy.ToString();
		}

		if (PlayerMaxEnergy_before != null)
		{
			PlayerMaxEnergy_before.text = before_excelData.maximumEnergy.ToString();
		}

		if (HeroMaxLevel_before != null)
		{
			HeroMaxLevel_before.text = before_excelData.maximumHeroLevel.ToString();
		}
	}

	#endregion

	#region unity life
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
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
	#endregion
}
