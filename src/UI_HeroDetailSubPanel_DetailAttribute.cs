/*
 * Lists the current hero's description and its nonzero attributes as alternately colored rows, and
 * toggles the player-control or guild-member controls by the detail panel's show type. RenewData
 * looks the hero up again in player data by id, so the rows reflect the stored hero rather than
 * the detail panel's copy.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_HeroDetailSubPanel_DetailAttribute : MultiUIPanelBase
{
    public Text CharacterInfo;

    public GameObject PlayerControlPanel;

    public GameObject GuildMemberPanel;

    public GridLayoutGroup grid;

    public Color oddColor = Color.white;

    public Color evenColor = Color.cyan;

    protected override void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        int heroId = UI_HeroDetailPanel.Instance.CurrentHero.heroId;
        HeroDBEntity newHero = DataManager.Instance.GetPlayerData.getOneHero(heroId);
        SetInformation(newHero);

        modifyUIByShowType();
    }

    private void modifyUIByShowType()
    {
        if (PlayerControlPanel == null)
        {
            return;
        }

        var showType = UI_HeroDetailPanel.Instance.UIShowType;
        // Show types other than these two leave both panels as they were.
        switch (showType)
        {
            case UI_HeroDetailPanel.ShowType.PlayerControl:
                PlayerControlPanel.SetActive(true);
                GuildMemberPanel.SetActive(false);
                break;
            case UI_HeroDetailPanel.ShowType.GuildMember:
                PlayerControlPanel.SetActive(false);
                GuildMemberPanel.SetActive(true);
                break;
        }
    }

    public void SetInformation(HeroDBEntity hero)
    {
        if (hero == null)
        {
            return;
        }
        CharacterInfo.text = hero.heroExcelEntity.getDescription; 

        // Old rows are destroyed first, so repeated refreshes don't stack duplicate rows.
        DestroyAllChildGameObject(grid.gameObject);

        HeroTotalAttribute attributes =
            hero.getHeroAttributes(true, DataManager.Instance.GetPlayerData);

        bool swichColor = true;
        foreach (var attribute in attributes.attributes)
        {
            // A row appears only if either value floors to nonzero. Base 0.4 and add 0.7 both
            // floor to 0 and are skipped, while -0.5 floors to -1 and is shown.
            if (Mathf.FloorToInt(attribute.Value.baseValue) != 0 ||
                Mathf.FloorToInt(attribute.Value.addValue) != 0)
            {
                GameObject newObject = UI_PrefabLoader.Load(PrefabName.AttributeObject, grid.gameObject, GetType());
                AttributeObject attributeObject = newObject.GetComponent<AttributeObject>();
                // The color flips only when a row is added, so the first shown row is oddColor and
                // the second evenColor, regardless of skipped attributes.
                Color rowColor = swichColor ? oddColor : evenColor;
                attributeObject.setData(attribute.Value, rowColor);
                swichColor = !swichColor; 
            }
        }
    }

	// Use this for initialization
    void Awake()
    {
	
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
