/*
 * Displays one hero as a compact icon and forwards clicks and pointer presses to caller-supplied
 * callbacks. Assigning hero, directly or through setHero, redraws the icon via renew. renew either
 * clears the images for a missing hero or loads frame, portrait, element, level, stars, rarity
 * material and awaken sign. replaceByPrefab swaps an existing instance for a prefab copy at the
 * same place in the hierarchy, carrying over hero, display flags, callbacks and name.
 */
using UnityEngine;
using UnityEngine.UI;
using EventSystems = UnityEngine.EventSystems;

using System.Collections.Generic;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class HeroObject : MonoBehaviour, EventSystems.IPointerDownHandler, EventSystems.IPointerUpHandler
{
	public Image imgBack;
	public Image imgPic;
	public Image imgFrame;
	public Image imgStar;

    public Image elementType;

	public Text level;

    public Image awakenSign;

    public Material blingMaterial, rainbowMaterial;

	HeroDBEntity _hero;
	/// <summary>英雄資料</summary>
	public HeroDBEntity hero
	{
		get
		{
			return _hero;
		}
		// The setter redraws at once, so every assignment, including null, updates the visuals.
		set
		{
			_hero = value;
			renew();
		}
	}

	System.Action<HeroObject> onClick;
	System.Action<HeroObject> onPointerDown;
	System.Action<HeroObject> onPointerUp;

	List<Image> starImgList = new List<Image>();

	bool isInit = false;

	/// <summary>
	/// Copies everything from the old object into the loaded prefab before destroying the old one
	/// with DestroyImmediate, so the old object is gone within the same frame. A null input returns
	/// null and loads nothing.
	/// </summary>
	public static HeroObject replaceByPrefab(HeroObject heroObj)
	{
		if (heroObj == null)
		{
			return null;
		}

		GameObject heroObjPrefab = UI_PrefabLoader.Load(PrefabName.HeroObject);
		HeroObject ret = heroObjPrefab.GetComponent<HeroObject>();
        ret.GetComponent<RectTransform>().anchorMax = new Vector2(.5f, .5f);
        ret.GetComponent<RectTransform>().anchorMin = new Vector2(.5f, .5f);
		ret.transform.SetParent(heroObj.transform.parent);
		// The same sibling index keeps its draw and layout order among siblings.
		ret.transform.SetSiblingIndex(heroObj.transform.GetSiblingIndex());
		ret.transform.localScale = heroObj.transform.localScale;
		ret.transform.localPosition = heroObj.transform.localPosition;
		ret.setHero(heroObj.hero);
		ret.setDisplayParameter(heroObj.showBack, heroObj.showItem, heroObj.showFrame, heroObj.showQuantity);
		ret.setCallback(heroObj.onClick, heroObj.onPointerDown,heroObj.onPointerUp);
        ret.name = heroObj.name;
		GameObject.DestroyImmediate(heroObj.gameObject);
		return ret;
	}

	public void setHero(HeroDBEntity hero)
	{
		this.hero = hero;
	}

	bool showBack = true;
	bool showItem = true;
	bool showFrame = true;
	bool showQuantity = true;
	void setDisplayParameter(bool showBack = true, bool showItem = true, bool showFrame = true, bool showQuantity = true)
	{
		this.showBack = showBack;
		this.showItem = showItem;
		this.showFrame = showFrame;
		this.showQuantity = showQuantity;
		renew();
	}

	public void setCallback( System.Action<HeroObject> onClick = null, System.Action<HeroObject> onPointerDown = null, System.Action<HeroObject> onPointerUp = null )
	{
		this.onClick = onClick;
		this.onPointerDown = onPointerDown;
        this.onPointerUp = onPointerUp;
	}

	void init()
	{
		if (isInit)
		{
			return;
		}
		isInit = true;
	}

	/// <summary>
	/// A null hero, or one without table data, clears portrait, frame, element and level. imgBack
	/// and imgStar are null-checked; the other images must be assigned.
	/// </summary>
	public void renew()
	{
		init();

		if (hero == null || hero.heroExcelEntity == null)
		{
			if (imgBack != null)
			{
				imgBack.sprite = null;
			}
			imgPic.sprite = null;
			imgFrame.sprite = null;
            elementType.sprite = null;
			level.text = string.Empty;
		}
		else
		{
			if (imgBack != null)
			{
				// Back and frame both use the rank's frame picture.
				imgBack.sprite = ImageLoader.LoadHeroFrame(hero.rankDataEntity.framePic);
			}
			imgPic.sprite = ImageLoader.LoadHeroIcon(hero.rankEntity.heroIcon);
			imgFrame.sprite = ImageLoader.LoadHeroFrame(hero.rankDataEntity.framePic);
            elementType.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);

			// Single-digit levels get two spaces so the digits line up: level 5 prints "Lv.  5",
			// level 12 prints "Lv. 12".
			if (hero.levelData.level < 10)
			{
				level.text = "Lv.  " + hero.levelData.level.ToString();
			}
			else
			{
				level.text = "Lv. " + hero.levelData.level.ToString();
			}

            if (imgStar != null)
            {
                imgStar.sprite = ImageLoader.LoadHeroStar(hero.star, false);                             // 星數
            }

            // Added once per portrait object, before the rarity material is set.
            if (imgPic.gameObject.GetComponent<VertIndexAsUV1>() == null)
            {
                imgPic.gameObject.AddComponent<VertIndexAsUV1>();
            }

            switch (hero.heroExcelEntity.heroRarity)
            {
                case HeroRarity.N:
                case HeroRarity.R:
                    imgPic.material = null;
                    break;
                case HeroRarity.SR:
                    imgPic.material = blingMaterial;
                    break;
                case HeroRarity.UR:
                    imgPic.material = rainbowMaterial;
                    break;
            }

            if (awakenSign != null)
            {
                // Fill is the tier out of three, and x steps left 9 per tier: tier 1 at 18, tier 2
                // at 9, tier 3 at 0.
                awakenSign.fillAmount = hero.awakenTier / 3f;
                awakenSign.gameObject.transform.localPosition = new Vector3(18 - 9 * (hero.awakenTier - 1), awakenSign.gameObject.transform.localPosition.y, awakenSign.gameObject.transform.localPosition.z);
            }
		}
	}

	/// <summary>
	/// Public entry for a button hook; it does nothing if no click callback was set.
	/// </summary>
	public void OnClick()
	{
		if (onClick != null)
		{
			onClick(this);
		}
	}
		
	/// <summary>
	/// Explicit interface implementations that the Unity event system calls on press and release;
	/// each runs its callback only when one is set.
	/// </summary>
	void EventSystems.IPointerDownHandler.OnPointerDown(EventSystems.PointerEventData eventData)
	{
		if (onPointerDown != null)
		{
			onPointerDown(this);
		}
	}

    void EventSystems.IPointerUpHandler.OnPointerUp(EventSystems.PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp(this);
        }
    }
}
