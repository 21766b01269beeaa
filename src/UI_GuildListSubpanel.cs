/*
 * Holds the list of guild items on the join screen and drives the partial-info subpanel. Show
 * rebuilds the grid from the given guilds and selects the first one, or clears everything and
 * shows the no-guild text when the list is null or empty. The items it creates are kept so that
 * SelectItemByGuildData can highlight the item matching a guild key.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildListSubpanel : MultiUIPanelBase
{
    //Singleton Declaration
    private static UI_GuildListSubpanel m_instance;
    public static UI_GuildListSubpanel Instance { get { return m_instance; } }

    public GameObject guildGrid;

    public Text noGuildText;

    /// <summary>
    /// Holds the items built by the last Show, for SelectItemByGuildData.
    /// </summary>
    private List<GuildListItem> guildListItemList = new List<GuildListItem>();


    public void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Turns the object on directly, without calling the base Show.
    /// </summary>
    public void Show(List<GuildContainer> guildList)
    {
        if (guildList != null && guildList.Count > 0)
        {
            noGuildText.gameObject.SetActive(false);
            SetGuildList(guildList);
        }
        else
        {
            DestroyAllChildGameObject(guildGrid);
            this.guildListItemList = new List<GuildListItem>();
            // With no guilds, the partial-info panel is given null.
            UI_GuildPartialInfoSubPanel.Instance.Show(null);
            noGuildText.gameObject.SetActive(true);
            
        }
        this.gameObject.SetActive(true);
    }

 

    private void SetGuildList(List<GuildContainer> guildList)
    {
        DestroyAllChildGameObject(guildGrid);
        guildListItemList = new List<GuildListItem>();
        foreach (GuildContainer gc in guildList)
        {
            GameObject go = UI_PrefabLoader.Load(PrefabName.GuildListItem, guildGrid, this.GetType());
            GuildListItem gli = go.GetComponent<GuildListItem>();
            gli.init(gc, OnGuildItemClick);
            guildListItemList.Add(gli);
        }
        // Selects the first item; this is reached only through Show's count check, so the list
        // holds at least one item.
        OnGuildItemClick(this.guildListItemList[0]);
    }

    private void OnGuildItemClick(GuildListItem item)
    {
        if (item!=null)
        {
            UI_GuildPartialInfoSubPanel.Instance.Show(item.guild);
        }
        
    }

    public void SelectItemByGuildData(GuildContainer guildData)
    {
        foreach (GuildListItem gli in this.guildListItemList)
        {
            // Selects the item whose guild key matches and deselects all the others.
            gli.Select(gli.guild.guildData.guildKey == guildData.guildData.guildKey);
        }
    }

    
}
