/*
 * Shows an arena opponent's profile and defence team from a PlayerArenaData. setData stores the
 * data and redraws at once, and OnShow redraws again. RenewData either fills the fields or, when
 * no data is set, blanks every text, the icon and each hero slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class UI_OpponentInfoPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_OpponentInfoPopUp m_instance;
    private PlayerArenaData _arenaData;

    public Image playerIcon;
    public Text level;
    public Text name;
    public Text rank;
    public Text winGames;
    public Text power;
    public Text comeFrom; // always EMPTY

    public List<TeamArrangePanel_SItem> heroes = new List<TeamArrangePanel_SItem>();

    public static UI_OpponentInfoPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_OpponentInfoPopUp>();
            }
            return m_instance;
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

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
        if (_arenaData == null)
        {
            playerIcon.sprite = null;
            level.text = string.Empty;
            name.text = string.Empty;
            rank.text = string.Empty;
            power.text = string.Empty;
            winGames.text = string.Empty;
            comeFrom.text = string.Empty;

            for (int i = 0; i < heroes.Count; i++)
            {
                heroes[i].SetInformation(null, TeamArrangePanel_SItem.ShowType.Common, null);
            }
        }
        else
        {
            Sprite icon = ImageLoader.LoadPlayerIcon(_arenaData.picName);

            playerIcon.sprite = icon;
            level.text = _arenaData.levelData.level.ToString();
            name.text = _arenaData.nickName;
            rank.text = "TODO";
            float basicPower = 0;

            // update hero detail
            int index = 0;
            // Defence heroes fill the slots in the dictionary's key order. Their fight power is
            // summed using the local player's data.
            foreach (HeroDBEntity hero in _arenaData.arenaDefendTeam.Keys)
            {
                heroes[index].SetInformation(hero, TeamArrangePanel_SItem.ShowType.Common);
                heroes[index].ActiveSelectHint(false);
                basicPower += hero.getFightPower(DataManager.Instance.GetPlayerData);
                index++;
            }

            // Continues from the first unused slot. For example, three heroes and five slots clear
            // slots 3 and 4.
            for (; index < heroes.Count; index++)
            {
                heroes[index].SetInformation(null, TeamArrangePanel_SItem.ShowType.Common, null);
            }

            // Shown with no decimals, so 1520.4 appears as 1520.
            power.text = basicPower.ToString("0");
            winGames.text = string.Empty;
            comeFrom.text = string.Empty;
        }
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
        // Tapping the backdrop closes the popup with animation.
        Hide(true);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setData(PlayerArenaData arenaData)
    {
        // Redraws immediately, so the fields update even when the popup is already open.
        _arenaData = arenaData;
        RenewData();
    }
}
