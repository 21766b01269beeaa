/*
 * Fills the star-up comparison panel for the hero held by UI_LevelUpPopUp. It shows icon, frame,
 * star fill, level and five attributes for the hero now, the same for a fake hero with one star
 * fewer, and a row of per-attribute differences. Attribute values come from the star entity's
 * levelAttribute table. The differences come from
 * UI_Utility.CalculatingHeroStarData_AttributeDifference, called with the fake hero first and the
 * current hero second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_LevelUpSubPopUp_HeroStarUp : MultiUIPanelBase
{
	#region Enum
	public static UI_LevelUpSubPopUp_HeroStarUp Instance
	{
		get
		{
			return m_instance;
		}
	}
	#endregion

	private static UI_LevelUpSubPopUp_HeroStarUp m_instance;

	public Image HeroPicture_before;
	public Image HeroFrame_before;
	public Image HeroStar_before;
	public Text HeroLevel_before;

	public Image HeroPicture_after;
	public Image HeroFrame_after;
	public Image HeroStar_after;
	public Text HeroLevel_after;

	public Text Health_before;
	public Text PhysicalAttack_before;
	public Text PhysicalArmor_before;
	public Text MagicAttack_before;
	public Text MagicArmor_before;
	public Text Health_after;
	public Text PhysicalAttack_after;
	public Text PhysicalArmor_after;
	public Text MagicAttack_after;
	public Text MagicArmor_after;

	public Text Health_value;
	public Text PhysicalAttack_value;
	public Text PhysicalArmor_value;
	public Text MagicAttack_value;
	public Text MagicArmor_value;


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
		//Table HeroPicture_after is Set
		Sprite HeroSprite;
		Sprite FrameSprite;
		string spriteName = hero.rankEntity.heroIcon;
		string frameName = hero.rankDataEntity.framePic;
		ImageLoader.LoadHeroIconAndFrame(spriteName, frameName, out HeroSprite, out FrameSprite);
		if (HeroPicture_after != null)
			HeroPicture_after.sprite = HeroSprite;

		if (HeroFrame_after != null)
			HeroFrame_after.sprite = FrameSprite;

		if (HeroStar_after != null)
		{
			// Fill is the star count divided by 7, so 5 stars give about 0.714.
			float fill = (float)hero.star / 7f;
			HeroStar_after.fillAmount = fill;
		}

		if (HeroLevel_after != null)
		{
			string strLevel = hero.levelData.level.ToString();
			HeroLevel_after.text = strLevel;
		}

		//Table after attribute
		if (Health_after != null)
		{
			float value = getHeroAttributeValue(hero, AttributeType.Life);
			Health_after.text = value.ToString();

		}
		if (PhysicalAttack_after != null)
		{
			float value = getHeroAttributeValue(hero, AttributeType.PhysicalAttack);
			PhysicalAttack_after.text = value.ToString();

		}
		if (PhysicalArmor_after != null)
		{
			float value = getHeroAttributeValue(hero, AttributeType.PhysicalArmor);
			PhysicalArmor_after.text = value.ToString();

		}
		if (MagicAttack_after != null)
		{
			float value = getHeroAttributeValue(hero, AttributeType.MagicAttack);
			MagicAttack_after.text = value.ToString();

		}
		if (MagicArmor_after != null)
		{
			float value = getHeroAttributeValue(hero, AttributeType.MagicArmor);
			MagicArmor_after.text = value.ToString();
		}

		//Table before effect
		int heroId = m_hero.heroId;
		int level = m_hero.levelData.level;
		int rank = m_hero.rank;
		// Star 0 becomes -1, so the method returns with only the after side filled. Star 1 still
		// builds a fake hero at star 0.
		int star = m_hero.star - 1;

		if (star < 0)
		{
			star = 0;
			return;
		}
		// The fake hero keeps the current id, level and rank, so the before level always matches
		// the after level.
		HeroDBEntity before_hero = UI_Utility.CreateFakeHero(heroId, level, rank, star);

		//set Before Img
		HeroSprite = null;
		FrameSprite = null;
		spriteName = before_hero.rankEntity.heroIcon;
		frameName = before_hero.rankDataEntity.framePic;
		ImageLoader.LoadHeroIconAndFrame(spriteName, frameName, out HeroSprite, out FrameSprite);
		if (HeroPicture_before != null)
			HeroPicture_before.sprite = HeroSprite;

		if (HeroFrame_before != null)
			HeroFrame_before.sprite = FrameSprite;

		if (HeroStar_before != null)
		{
			float fill = (float)before_hero.star / 7f;
			HeroStar_before.fillAmount = fill;
		}

		if (HeroLevel_before != null)
		{
			string strLevel = before_hero.levelData.level.ToString();
			HeroLevel_before.text = strLevel;
		}


		if (Health_before != null)
		{
			float value = getHeroAttributeValue(before_hero, AttributeType.Life);
			Health_before.text = value.ToString();
		}
		if (PhysicalAttack_before != null)
		{
			float value = getHeroAttributeValue(before_hero, AttributeType.PhysicalAttack);
			PhysicalAttack_before.text = value.ToString();
		}
		if (PhysicalArmor_before != null)
		{
			float value = getHeroAttributeValue(before_hero, AttributeType.PhysicalArmor);
			PhysicalArmor_before.text = value.ToString();
		}
		if (MagicAttack_before != null)
		{
			float value = getHeroAttributeValue(before_hero, AttributeType.MagicAttack);
			MagicAttack_before.text = value.ToString();
		}
		if (MagicArmor_before != null)
		{
			float value = getHeroAttributeValue(before_hero, AttributeType.MagicArmor);
			MagicArmor_before.text = value.ToString();
		}

		Dictionary<AttributeType, float> attrDiff;
		UI_Utility.CalculatingHeroStarData_AttributeDifference(before_hero, hero, out attrDiff);
		// An empty difference map returns early and leaves the value labels with whatever text
		// they had before.
		if (attrDiff.Count == 0)
			return;

		AttributeType type = AttributeType.None;
		if (Health_value != null)
		{
			type = AttributeType.Life;
			float outValue = 0;
			// An attribute missing from the difference map shows as 0.
			if (attrDiff.ContainsKey(type))
				outValue = attrDiff[type];

			Health_value.text = outValue.ToString();
		}
		if (PhysicalAttack_value != null)
		{
			type = AttributeType.PhysicalAttack;
			float outValue = 0;
			if (attrDiff.ContainsKey(type))
				outValue = attrDiff[type];

			PhysicalAttack_value.text = outValue.ToString();
		}
		if (PhysicalArmor_value != null)
		{
			type = AttributeType.PhysicalArmor;
			float outValue = 0;
			if (attrDiff.ContainsKey(type))
				outValue = attrDiff[type];

			PhysicalArmor_value.text = outValue.ToString();
		}
		if (MagicAttack_value != null)
		{
			type = AttributeType.MagicAttack;
			float outValue = 0;
			if (attrDiff.ContainsKey(type))
				outValue = attrDiff[type];

			MagicAttack_value.text = outValue.ToString();
		}
		if (MagicArmor_value != null)
		{
			type = AttributeType.MagicArmor;
			float outValue = 0;
			if (attrDiff.ContainsKey(type))
				outValue = attrDiff[type];

			MagicArmor_value.text = outValue.ToString();
		}
	}

	/// <summary>
	/// Looks the attribute up in the hero's star-entity levelAttribute table and returns 0 when it
	/// is absent. A stat the table lacks therefore shows as 0 instead of failing on the dictionary
	/// lookup.
	/// </summary>
	private float getHeroAttributeValue(HeroDBEntity hero, AttributeType attributeType)
	{
		Dictionary<AttributeType, float> attributes = hero.starEntity.levelAttribute;
		if (attributes.ContainsKey(attributeType))
		{
			return attributes[attributeType];
		}

		return 0;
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
