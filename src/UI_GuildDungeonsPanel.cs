/*
 * Lists the guild's dungeons as clickable items and opens the detail popup for the one clicked. On
 * each click it pairs that guild dungeon record with the player's personal record for the same
 * dungeon id. Show and Hide switch the object on and off directly instead of going through the
 * base class.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_GuildDungeonsPanel : MultiUIPanelBase
{
    //Singleton Declaration
    private static UI_GuildDungeonsPanel m_instance;
    /// <summary>
    /// Set only by Awake, so it stays null until the panel object has awoken.
    /// </summary>
    public static UI_GuildDungeonsPanel Instance { get { return m_instance; } }

    public GameObject dungeonGrid;

    public void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Rebuilds the list every time before turning the object on.
    /// </summary>
    public override void Show(bool playAnimation)
    {
        SetDungeonData();
        this.gameObject.SetActive(true);
    }

    public override void Hide(bool playAnimation)
    {
        this.gameObject.SetActive(false);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }
    public override void Initialize()
    {
        base.Initialize();
    }

    public void SetDungeonData()
    {
        // Old items are removed first, then one item is added per guild dungeon, in list order.
        DestroyAllChildGameObject(dungeonGrid);
        List<GuildDungeonDBEntity> gdList = DataManager.Instance.GetPlayerData.guildContainer.guildDungeons;


        foreach (GuildDungeonDBEntity gdd in gdList)
        {
            GameObject go = UI_PrefabLoader.Load(PrefabName.GuildDungeonPanel_SItem, dungeonGrid, this.GetType());
            GuildDungeonPanel_SItem dungeon = go.GetComponent<GuildDungeonPanel_SItem>();
            dungeon.SetParameter(gdd, OnGuildDungeonClick);
        }
    }

    public void OnGuildDungeonClick(GuildDungeonPanel_SItem dungeonItem)
    {
        GuildDungeonDBEntity gdd = dungeonItem.dungeon;
        GuildDungeonPersonDBEntity gdp = null;
        List<GuildDungeonPersonDBEntity> gdpList = DataManager.Instance.GetPlayerData.guildContainer.guildPersonDungeons;
        foreach (GuildDungeonPersonDBEntity gd in gdpList)
        {
            // No break, so the last matching personal record wins; if none matches, it stays null
            // and the detail popup shows no personal progress.
            if (gd.dungeonId == gdd.dungeonId)
                gdp = gd;
        }
        UI_GuildDungeonsDetailPopup.Instance.Show(gdd,gdp);
    }
}
