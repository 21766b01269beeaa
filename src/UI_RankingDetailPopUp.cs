/*
 * Shows a ranked player's arena profile: name, level, icon, attack wins, guild, and the defending
 * team's heroes with their summed fight power. Show stores the data and opens the panel, and
 * OnShow renders it through RenewData, so the data must be set before the panel is shown.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class UI_RankingDetailPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text name;
    public Text level;
    public Image icon;
    public Text winTimes;
    public Text teamPower;
    public GameObject[] heroList;
    public Text guild;

    private static UI_RankingDetailPopUp m_instance;
    /// <summary>
    /// Returns only the instance registered in Awake, so it stays null until this component has
    /// woken.
    /// </summary>
    public static UI_RankingDetailPopUp Instance
    {
        get
        {
            return m_instance;
        }
    }
    private PlayerArenaData m_data;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
        int i = 0;
        int p = 0;
        this.name.text = m_data.nickName;
        this.level.text = m_data.levelData.level.ToString();
        this.icon.sprite = ImageLoader.LoadPlayerIcon(m_data.picName);
        this.winTimes.text = m_data.arenaAttackWinCount.ToString();
        this.guild.text = m_data.guildName;

        // Fills hero slots in team order and adds up each hero's fight power; with 3 defenders and
        // 5 slots, slots 0 to 2 are shown and slots 3 and 4 are hidden.
        foreach (var h in m_data.arenaDefendTeam)
        {
            this.heroList[i].SetActive(true);
            this.heroList[i].GetComponent<RankHero>().init(h.Key.rankEntity.heroIcon, h.Key.rankDataEntity.framePic);
            p += h.Key.getFightPower(DataManager.Instance.GetPlayerData);
            i++;
        }
        for (; i < this.heroList.Length; i++)
        {
            this.heroList[i].SetActive(false);
        }
        this.teamPower.text = p.ToString();

    }

    public void Show(PlayerArenaData data)
    {
        m_data = data;
        base.Show();
    }



    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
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
