/*
 * Fills the rank-up comparison panel for the hero held by UI_LevelUpPopUp. The after side uses the
 * hero itself. The before side uses a fake hero built by UI_Utility with the same id, level and
 * star but one rank lower. Its health is taken from UI_HeroDetailPanel's stored beforeHeroHp
 * instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_LevelUpSubPopUp_HeroRankUp : MultiUIPanelBase
{
	#region Enum
	public static UI_LevelUpSubPopUp_HeroRankUp Instance
	{
		get
		{
			return m_instance;
		}
	}
	#endregion

	private static UI_LevelUpSubPopUp_HeroRankUp m_instance;

	public Image HeroPicture_before;
	public Image HeroFrame_before;

	public Text Health_before;
	public Text BattlePoint_before;

	public Image HeroPicture_after;
	public Image HeroFrame_after;
	public Text Health_after;
	public Text BattlePoint_after;

	public Image SkillPicture;
	public Text SkillName;
	public Text SkillDescription;
	#region Value
	private HeroDBEntity m_hero;
	#endregion

	#region Method
	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	protected override void OnHide()
	{
		base.OnHide();
		m_hero = null;
	}

	public override void RenewData()
	{
		base.RenewData();

		HeroDBEntity hero;
		UI_LevelUpPopUp.Instance.GetShowData(out hero);
		// A null hero keeps the one stored earlier during this showing; OnHide clears it.
		if (hero != null)
		{
			m_hero = hero;
		}

		setParameter();
	}

	private void setParameter()
	{

		if (m_hero == null)
			return;

		HeroDBEntity hero = m_hero;
		Sprite HeroSprite;
		Sprite FrameSprite;
		string spriteName = hero.rankEntity.heroIcon;
		string frameName = hero.rankDataEntity.framePic;
		ImageLoader.LoadHeroIconAndFrame(spriteName, frameName, out HeroSprite, out FrameSprite);
		if (HeroPicture_after != null)
			HeroPicture_after.sprite = HeroSprite;

		if (HeroFrame_after != null)
			HeroFrame_after.sprite = FrameSprite;

		if (Health_after != null)
		{
			var heroHp = hero.getHeroAttributes().getSingleAttr(AttributeType.Life);
			// Base life is cast to int, so 1234.9 shows as 1234.
			string value = ((int)heroHp.baseValue).ToString();
			Health_after.text = value;
		}

		if (BattlePoint_after != null)
		{
			BattlePoint_after.text = hero.getFightPower(DataManager.Instance.GetPlayerData, false).ToString();
		}



		int heroId = m_hero.heroId;
		int level = m_hero.levelData.level;
		int rank = m_hero.rank - 1;

		// At rank 1 the previous rank is 0, so the method stops and the before widgets keep their
		// old content. Rank 3 builds a fake hero at rank 2.
		if (rank <= 0)
		{
			rank = 0;
			return;
		}
		int star = m_hero.star;
		HeroDBEntity before_hero = UI_Utility.CreateFakeHero(heroId, level, rank, star);
		// If no fake hero can be built, the before side also stays unchanged.
		if (before_hero == null)
			return;

		HeroSprite = null;
		FrameSprite = null;
		spriteName = before_hero.rankEntity.heroIcon;
		frameName = before_hero.rankDataEntity.framePic;
		ImageLoader.LoadHeroIconAndFrame(spriteName, frameName, out HeroSprite, out FrameSprite);
		if (HeroPicture_before != null)
			HeroPicture_before.sprite = HeroSprite;

		if (HeroFrame_before != null)
			HeroFrame_before.sprite = FrameSprite;
		if (Health_before != null)
		{
			// Before health comes from the detail panel, not from the fake hero.
			var heroHp = UI_HeroDetailPanel.Instance.beforeHeroHp;
			string value = ((int)heroHp.baseValue).ToString();
			Health_before.text = value;
		}
		if (BattlePoint_before != null)
		{
			BattlePoint_before.text = before_hero.getFightPower(DataManager.Instance.GetPlayerData, false).ToString();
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
