/*
 * Rebuilds the guild contribution popup from player data each time it is shown. SetData picks one
 * merchant per merchant type: the entry with the highest guild-level requirement that the guild's
 * current level meets. It then instantiates one UI_GuildContributionSubpanel per chosen merchant
 * under the grid. The subpanels call SetData again after a purchase to redraw the whole list.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;

public class UI_GuildContributionDetailPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
  private static UI_GuildContributionDetailPopup m_instance;
  public UI_GuildContributionSubpanel subPanelPrefab;
  public Transform subPanelGrid;

  /// <summary>
  /// Returns the cached popup, or looks it up through UI_MainUIManager; Awake and OnDestroy keep
  /// the cache in step with the live object.
  /// </summary>
  public static UI_GuildContributionDetailPopup Instance
  {
    get
    {
      if ((Object) UI_GuildContributionDetailPopup.m_instance == (Object) null)
        UI_GuildContributionDetailPopup.m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildContributionDetailPopup>();
      return UI_GuildContributionDetailPopup.m_instance;
    }
  }

  private void Awake()
  {
    UI_GuildContributionDetailPopup.m_instance = this;
  }

  private void OnDestroy()
  {
    UI_GuildContributionDetailPopup.m_instance = null;
  }

  public void SetData()
  {
    // Removes the rows left by earlier calls, so repeated SetData calls never stack duplicate
    // subpanels.
    MultiUIPanelBase.DestroyAllChildGameObject(((Component) this.subPanelGrid).gameObject);
    Dictionary<string, GuildMerchantDBEntity> merchants = DataManager.Instance.GetPlayerData.guildMerchantList;
    int guildLevel = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildLevel;
    // Holds at most one merchant per type, which gives one row per type.
    Dictionary<GuildMerchantType, GuildMerchantDBEntity> merchantByType = new Dictionary<GuildMerchantType, GuildMerchantDBEntity>();
    using (Dictionary<string, GuildMerchantDBEntity>.ValueCollection.Enumerator enumerator = merchants.Values.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        GuildMerchantDBEntity current = enumerator.Current;
        // Entries with no excel data and guildShop merchants are never listed.
        if (current.excelEntity != null && current.excelEntity.merchantType != GuildMerchantType.guildShop)
        {
          // A type's first entry is kept only if the guild level meets its requirement. A later
          // entry replaces it only if its requirement is higher and still met; on equal
          // requirements the first entry seen stays. Example: at guild level 3 with requirements
          // 1, 5, 3 in that order, 1 is added, 5 is rejected, and 3 replaces 1.
          if (!merchantByType.ContainsKey(current.excelEntity.merchantType))
          {
            if (current.excelEntity.guildLevelConstraint <= guildLevel)
              merchantByType.Add(current.excelEntity.merchantType, current);
          }
          else if (current.excelEntity.guildLevelConstraint > merchantByType[current.excelEntity.merchantType].excelEntity.guildLevelConstraint && current.excelEntity.guildLevelConstraint <= guildLevel)
            merchantByType[current.excelEntity.merchantType] = current;
        }
      }
    }
    using (Dictionary<GuildMerchantType, GuildMerchantDBEntity>.ValueCollection.Enumerator enumerator = merchantByType.Values.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        GuildMerchantDBEntity current = enumerator.Current;
        UI_GuildContributionSubpanel guildContributionSubpanel = Object.Instantiate<UI_GuildContributionSubpanel>(this.subPanelPrefab);
        guildContributionSubpanel.Init(current);
        // SetParent keeps world scale by default, so the prefab's local scale is restored
        // afterwards.
        guildContributionSubpanel.transform.SetParent(this.subPanelGrid);
        guildContributionSubpanel.transform.localScale = this.subPanelPrefab.transform.localScale;
      }
    }
  }

  public override void Show(bool playAnimation)
  {
    // Data is filled in before base.Show, so the popup opens with current rows.
    this.SetData();
    base.Show(playAnimation);
  }

  protected override void OnShow()
  {
    base.OnShow();
  }

  public void BlackBackground_OnClick()
  {
    this.Hide(true);
  }
}
