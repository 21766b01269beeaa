/*
 * A Unity UI cell that shows one hero in a team arrangement panel: portrait, frame, level, star
 * sprite, element icon, awakening marker and fight power. Callers pass a hero entity to the public
 * SetInformation, which loads the sprites and forwards them to private overloads that fill the
 * widgets. The show type toggles an extra panel and, for FarQuest, updates the health bar, which
 * tints a hero with zero health using the panel singleton's colour. A click hands this item to the
 * callback set through setCallback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class TeamArrangePanel_SItem : MonoBehaviour
{
	

	public Image HeroPic;
	public Image Frame;
	public Text Level;

	public Image Star;

	/// <summary>
	/// Stays -1 until SetInformation receives a non-null hero.
	/// </summary>
	public int heroId = -1;


    public enum ShowType
	{
		Common=0,
		FarQuest,
	}

	public Image SelectHint;
	public Image SelectMask;

	public Text IsDeadText;
	public Image HP_bar;
	public Image HP_back;

	public GameObject FarQuestPanel;

    public Image elementType;



    public Text fightPowerText;

    public Image awakenSign;

    public Material blingMaterial;
    public Material rainbowMaterial;



	public Action<TeamArrangePanel_SItem> callback;

	private ShowType m_type;


	/// <summary>
	/// Without fight data, health is taken as full (100) and mana as 0, so a FarQuest cell shows a
	/// living hero.
	/// </summary>
	void SetInformation(Sprite _heroPic, Sprite _frame, string _level, int _star, ShowType _type, Sprite element, HeroRarity rarity)
	{
        SetInformation(_heroPic, _frame, _level, _star, _type, 100f, 0f,element, rarity);
	}

	void SetInformation(Sprite _heroPic, Sprite _frame, string _level, int _star, ShowType _type, float _hpPercentage, float _manaPercentage, Sprite element, HeroRarity rarity)
	{
		if(HeroPic!=null)
		{
			HeroPic.sprite = _heroPic;
            // The component is added only once; later calls reuse the existing one.
            if (HeroPic.gameObject.GetComponent<VertIndexAsUV1>() == null)
            {
                HeroPic.gameObject.AddComponent<VertIndexAsUV1>();
            }
            // N and R clear the material, while SR and UR get the bling or rainbow material; any
            // other rarity keeps whatever material was set before.
            switch (rarity)
            {
                case HeroRarity.N:
                case HeroRarity.R:
                    HeroPic.material = null;
                    break;
                case HeroRarity.SR:
                    HeroPic.material = blingMaterial;
                    break;
                case HeroRarity.UR:
                    HeroPic.material = rainbowMaterial;
                    break;
            }

        }
		if (Frame != null)
		{
			Frame.sprite=_frame;
		}
		if (Level != null)
		{
            // Single-digit levels get an extra space so they line up with two-digit ones: 5 gives
            // "Lv.  5" and 12 gives "Lv. 12". The level must parse as an integer, or Convert
            // throws.
            if (Convert.ToInt32(_level) < 10)
            {
                Level.text = "Lv.  " + _level;
            }
            else
            {
                Level.text = "Lv. " + _level;
            }
		}
		if (Star !=null)
		{
			Star.sprite = ImageLoader.LoadHeroStar (_star, false);
		}

		m_type = _type;
		ModifyUIByType (m_type);

        if (m_type == ShowType.FarQuest)
        {
            UpdateHP_Bar(_hpPercentage);
            UpdateMana_Bar(_manaPercentage);
        }

        elementType.sprite = element;
    }



    public void SetInformation(HeroDBEntity hero, ShowType showType, SingleHeroFightData singleFightData = null)
    {
        if (hero != null)
        {
            heroId = hero.heroId;

            Sprite heroIcon = null;
            Sprite heroFrame = null;

			string _heroIcon = hero.rankEntity.heroIcon;
			string _heroPic = hero.rankDataEntity.framePic;
			ImageLoader.LoadHeroIconAndFrame(_heroIcon,_heroPic,out heroIcon,out heroFrame);

            Sprite heroAttributeIcon = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);

            if (awakenSign != null)
            {
                // The marker fills by thirds and shifts 9 units left per tier: tier 1 gives a fill
                // of 0.33 at x = 18, and tier 3 gives a full fill at x = 0.
                awakenSign.fillAmount = (float)hero.awakenTier / 3f;
                awakenSign.gameObject.transform.localPosition = new Vector3(18 - 9 * (hero.awakenTier - 1), awakenSign.gameObject.transform.localPosition.y, awakenSign.gameObject.transform.localPosition.z);
            }


            if (fightPowerText != null)
            {
                fightPowerText.text = Mathf.RoundToInt((float)hero.getFightPower(DataManager.Instance.GetPlayerData, false)).ToString();
            }


            // Fight data, when given, supplies the health and mana percentages; otherwise the
            // shorter overload uses its defaults.
            if (singleFightData != null)
            {
                SetInformation(heroIcon, heroFrame, hero.levelData.level.ToString(), hero.star, showType, singleFightData.lifePercentage, singleFightData.manaPercentage, heroAttributeIcon, hero.heroExcelEntity.heroRarity);
            }
            else
            {
                SetInformation(heroIcon, heroFrame, hero.levelData.level.ToString(), hero.star, showType, heroAttributeIcon, hero.heroExcelEntity.heroRarity);
            }
        }
    }


    /// <summary>
    /// Calling this with no argument clears the callback, so OnClick then does nothing.
    /// </summary>
    public void setCallback(Action<TeamArrangePanel_SItem> callback = null)
    {
        this.callback = callback;
    }


	public void OnClick()
	{
		if(callback!=null)
		{
			callback (this);
		}
	}

	public void ModifyUIByType(ShowType type)
	{
		// Without a FarQuest panel, the show type has no visible effect.
		if (FarQuestPanel == null) 
		{
			return;
		}

		switch (type) 
		{
		case ShowType.Common:
			FarQuestPanel.SetActive (false);
			break;
		case ShowType.FarQuest:
			FarQuestPanel.SetActive (true);
			break;
		}
	}

	public void ChangeHeroPicAndFrameColor(Color color)
	{
		if (HeroPic != null) 
		{
			HeroPic.color = color;
		}
		if (Frame != null) 
		{
			Frame.color = color;
		}
	}

	public void ActiveSelectHint(bool isActive)
	{
		if (SelectHint == null) 
		{
			return;
		}

		SelectHint.gameObject.SetActive (isActive);

		// The mask is toggled only when the hint exists, because the method returns early without
		// one.
		if (SelectMask == null) 
		{
			return;
		}

		SelectMask.gameObject.SetActive (isActive);
	}



	public void UpdateHP_Bar(float hpPercentage)
	{
		if (HP_bar == null) 
		{
			return;
		}

		// Input is on a 0 to 100 scale: 45 gives a fill of 0.45, and values outside that range are
		// clamped.
		HP_bar.fillAmount = Mathf.Clamp01 (hpPercentage / 100f);

		bool haveHp = false;

		// Zero or negative health counts as dead: the portrait and frame take the panel's dead
		// colour, the dead label shows, and both bars hide. Any positive value restores white and
		// shows the bars again.
		if (hpPercentage <= 0f) 
		{
			haveHp = false;
			ChangeHeroPicAndFrameColor (UI_TeamArrangePanel.Instance.HeroIsDeadColor);
		} 
		else 
		{
			haveHp = true;
			ChangeHeroPicAndFrameColor (Color.white);
		}

		IsDeadText.gameObject.SetActive (!haveHp);
		HP_bar.gameObject.SetActive (haveHp);
		HP_back.gameObject.SetActive (haveHp);
	}

	public void UpdateMana_Bar(float manaPercentage)
	{

	}
}
