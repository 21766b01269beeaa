/*
 * Shows the result of a hero's rank-up. Show builds two temporary heroes that copy id, exp and
 * star and differ only in rank, old and new, and draws them side by side. It then computes life
 * and fight power for each, floors them, and shows before, after and the difference. If a skill
 * unlocks exactly at the new rank, the skill panel shows its icon, name and level-1 description;
 * otherwise the panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class UI_HeroRankUpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_HeroRankUpPopUp m_instance;

    public HeroObject heroFrom;
    public HeroObject heroTo;

    /// <summary>
    /// Serializable so each group of four texts can be assigned in the inspector.
    /// </summary>
    [System.Serializable]
    public class RankUpAttributeText
    {
        public Text name;
        public Text attrFrom;
        public Text attrTo;
        public Text attrAdd;
    }

    public RankUpAttributeText lifeAttrText;
    public RankUpAttributeText battlePointAttrText;

    public GameObject skillPanel;
    public Image imgSkillPic;
    public Text imgSkillName;
    public Text imgSkillDesc;


    public static UI_HeroRankUpPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroRankUpPopUp>();
            }
            return m_instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void Show(HeroDBEntity hero, int beforeRank, int afterRank)
    {
        // The panel is shown first, and all the fields below are filled afterwards in this same
        // call.
        this.Show();

        // Only id, exp, rank and star are copied into each temporary hero, so the values shown are
        // computed from these fields and the player data.
        HeroDBEntity before = new HeroDBEntity()
        {
            heroId = hero.heroId,
            exp = hero.exp,

            rank = beforeRank,
            star = hero.star
        };
        HeroDBEntity after = new HeroDBEntity()
        {
            heroId = hero.heroId,
            exp = hero.exp,

            rank = afterRank,
            star = hero.star
        };

        heroFrom.setHero(before);
        heroTo.setHero(after);

        FightPowerExcelEntity lifeExcelEntity = FightPowerExcelManager.Instance.GetDataByID(AttributeType.Life);
        lifeAttrText.name.text = lifeExcelEntity.getName;

        // Values are floored before subtracting: 1200.7 and 1350.2 show as 1200 and 1350, with a
        // gain of 150.
        int before_life = Mathf.FloorToInt(before.getHeroAttributes(true, DataManager.Instance.GetPlayerData).attributes[AttributeType.Life].totalValue);
        int after_life = Mathf.FloorToInt(after.getHeroAttributes(true, DataManager.Instance.GetPlayerData).attributes[AttributeType.Life].totalValue);
        lifeAttrText.attrFrom.text = before_life.ToString();
        lifeAttrText.attrTo.text = after_life.ToString();
        // Format 0 prints the whole number; a drop shows with a minus sign.
        lifeAttrText.attrAdd.text = (after_life - before_life).ToString("0");


        battlePointAttrText.name.text = PanelContentExcelManager.GetContentText("HeroRank_BattlePoint");

        int before_battlePoint = Mathf.FloorToInt(before.getFightPower(DataManager.Instance.GetPlayerData, false));
        int after_battlePoint = Mathf.FloorToInt(after.getFightPower(DataManager.Instance.GetPlayerData, false));
        battlePointAttrText.attrFrom.text = before_battlePoint.ToString();
        battlePointAttrText.attrTo.text = after_battlePoint.ToString();
        battlePointAttrText.attrAdd.text = (after_battlePoint - before_battlePoint).ToString("0");

        HeroSkillDBEntity newSkill = null;
        // If several skills match the new rank, the last one returned wins.
        foreach (HeroSkillDBEntity skill in after.getAllSkills(DataManager.Instance.GetPlayerData))
        {
            if (skill.excelData.unlockRank == afterRank)
            {
                newSkill = skill;
            }
        }

        if (newSkill == null)
        {
            skillPanel.SetActive(false);
        }
        else
        {
            skillPanel.SetActive(true);

            // A fresh level-1 entity is built for display, so the icon, name and description are
            // those of skill level 1.
            newSkill = new HeroSkillDBEntity()
            {
                heroId = hero.heroId,
                skillId = newSkill.skillId,
                level = 1
            };

            imgSkillPic.sprite = ImageLoader.LoadSkillPicture(newSkill.excelData.skillIcon);
            imgSkillName.text = newSkill.excelData.getName;
            imgSkillDesc.text = newSkill.getDescription();
        }
    }

    override protected void OnShow()
    {
        base.OnShow();
    }

    public override void RenewData()
    {
        base.RenewData();

    }


    public void BlackBackground_OnClick()
    {
        this.Hide();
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
