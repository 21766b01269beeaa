/*
 * Fills in the current and next rank of the hero shown by UI_HeroDetailPanel whenever the panel is
 * shown or RenewData is called. The next rank is displayed only when the rank table has an entry
 * for the current rank plus one.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_HeroDetailSubPanel_EquipPreview : MultiUIPanelBase
{
    public Text NowRank;

    public Text NextRank;
    
    public override void Initialize()
    {
        base.Initialize();
    }

	// Use this for initialization
    void Awake()
    {
	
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

	// Use this for initialization
    void Start()
    {
	
    }
	
	// Update is called once per frame
    void Update()
    {
	
    }

    public void SetInformation(HeroDBEntity hero)
    {
        if (hero == null)
        {
            return;
        }

        if (NowRank != null || NowRank != null)
        {
            NowRank.text = hero.rank.ToString();
        }

        // For a rank-4 hero this looks up rank 5 of the same hero id.
        int nextRank = hero.rank + 1;
        // A null entry means the hero has no next rank, so NextRank is cleared.
        HeroRankExcelEntity nextEquipExcelHero =
            HeroRankExcelManager.Instance.getHeroRankEntity(hero.heroId, nextRank);
        
        if (nextEquipExcelHero != null)
        {
            if(NextRank != null || NextRank != null)
                NextRank.text = nextRank.ToString();   

            // Builds a separate HeroDBEntity with the same id at the next rank; the displayed hero
            // is not modified.
            HeroDBEntity nextEquipHero = new HeroDBEntity();
            nextEquipHero.heroId = hero.heroId;
            nextEquipHero.rank = nextRank;
        }
        else if (NextRank != null)
        {
            // Clearing keeps a previous hero's next rank from staying on screen.
            NextRank.text = string.Empty;
        }
    }

    private void EquipAction()
    {
        
    }
}
