/*
 * Shows a before-and-after comparison for a hero star upgrade. Show opens the panel and builds two
 * new hero entities that copy the hero's id, exp and rank but carry the old and new star counts.
 * It hands both entities to the two hero displays and to every row in attributeList. Awake caches
 * the instance and OnDestroy clears it; otherwise the instance is fetched from the UI manager on
 * first access. Clicking the dim background hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class UI_HeroStarUpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public HeroObject heroFrom;
    public HeroObject heroTo;
    public List<UI_StarUpAttribute> attributeList = new List<UI_StarUpAttribute>();

    private static UI_HeroStarUpPopUp m_instance;

    public static UI_HeroStarUpPopUp Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroStarUpPopUp>();

            return m_instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void Show(HeroDBEntity hero, int beforeStar, int afterStar)
    {
        Show(true);
        // The passed hero is left unchanged, so the star count is the only difference between the
        // two sides.
        HeroDBEntity heroBefore = new HeroDBEntity() { heroId = hero.heroId, exp = hero.exp, rank = hero.rank, star = beforeStar };
        HeroDBEntity heroAfter = new HeroDBEntity() { heroId = hero.heroId, exp = hero.exp, rank = hero.rank, star = afterStar };
        heroFrom.setHero(heroBefore);
        heroTo.setHero(heroAfter);

        foreach (var item in attributeList)
        {
            item.setData(heroBefore, heroAfter);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public override void RenewData()
    {
        base.RenewData();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    [Serializable]
    public class RankUpAttributeText
    {
        public Text name;
        public Text attrFrom;
        public Text attrTo;
    }

    #region Unity Function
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
