/*
 * Shows the selected hero's attribute icon, star fill and name, reading the hero from
 * UI_HeroDetailPanel.Instance.CurrentHero each time the panel is shown or refreshed. A static
 * instance is set in Awake and cleared in OnDestroy, so other code can reach the live panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class UI_HeroDetailSubPanel_BigPicture : MultiUIPanelBase
{
    public Image HeroPicture;

    public Image HeroFrame;

    public Image AttributeTypeIcon;

    public Image Star;

    public Text Name;

    static UI_HeroDetailSubPanel_BigPicture m_instance;
    public static UI_HeroDetailSubPanel_BigPicture Instance
    {
        get
        {
            return m_instance;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        HeroDBEntity heroData = UI_HeroDetailPanel.Instance.CurrentHero;
        SetInformation(heroData);
    }

    public void SetInformation(HeroDBEntity hero)
    {
        if (hero == null)
        {
            return;
        }

        AttributeType attibuteType = hero.heroExcelEntity.heroType;
        if (AttributeTypeIcon != null)
        {
            Sprite newAttibuteIconSprite = ImageLoader.LoadHeroAttributeIcon(attibuteType);
            // If no icon loads for this attribute type, the previous sprite stays.
            if (newAttibuteIconSprite != null)
            {
                AttributeTypeIcon.sprite = newAttibuteIconSprite;
            }
        }

        if (Star != null)
        {
            // Each star adds a fifth of the fill, so a 3-star hero gives 0.6 and five stars fill
            // the image.
            Star.fillAmount = 0.2f * hero.star;
        }
        
        if (Name != null)
        {
            Name.text = hero.heroExcelEntity.getName;   
        }
    }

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
}
