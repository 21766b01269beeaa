/*
 * Popup listing a guild dungeon's rewards. Show rebuilds both grids and then opens. The reward the
 * guild has already reached comes from the dungeon's checkpoint, and every bonus tier that starts
 * above that checkpoint is listed in ascending order of starting wave.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildDungeonRewardPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //Singleton Declaration
    private static UI_GuildDungeonRewardPopup m_instance;
    public static UI_GuildDungeonRewardPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildDungeonRewardPopup>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Shown instead of nowRewardObj when no bonus matches the current wave.
    /// </summary>
    public GameObject notGetRewardObj;
    public GameObject nowRewardObj;
    public GameObject nowRewardGrid;
    public GameObject bonusGrid;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }




    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }


    /// <summary>
    /// The content is built before opening, so it is in place when the popup appears.
    /// </summary>
    public void Show(string dungeonId)
    {
        Init(dungeonId);
        this.Show(true);
    }

    private void Init(string dungeonId)
    {
        // Both grids are emptied first, so repeated openings do not pile up items.
        DestroyAllChildGameObject(bonusGrid);
        DestroyAllChildGameObject(nowRewardGrid);
        List<GDBonusExcelEntity> bonusList = GDBonusExcelManager.Instance.getBonusListByDungeonId(dungeonId);
        // Sorts the bonus tiers by the first wave of their range, so upcoming tiers appear in wave
        // order.
        bonusList.Sort((x, y) =>
            x.waveRange.Start.CompareTo(y.waveRange.Start)
        );
        GuildDungeonDBEntity gd = null;
        // No break, so the last record with this dungeon id is used.
        foreach (GuildDungeonDBEntity gdd in DataManager.Instance.GetPlayerData.guildContainer.guildDungeons)
        {
            if (gdd.dungeonId == dungeonId)
                gd = gdd;
        }
        // Without a guild record, both grids stay empty and the two reward objects keep their
        // earlier active state.
        if (gd != null)
        {
            // The guild's checkpoint serves as the current wave.
            int nowWave = gd.checkPoint;
            GDBonusExcelEntity nowBonus = GDBonusExcelManager.Instance.getNowBonusByWave(dungeonId, nowWave);
            if (nowBonus != null)
            {
                notGetRewardObj.SetActive(false);
                nowRewardObj.SetActive(true);

                foreach (ItemDBEntity item in nowBonus.bonusItems)
                {
                    GameObject goN = UI_PrefabLoader.Load(PrefabName.RewardItem, nowRewardGrid, this.GetType());
                    RewardItem ri = goN.GetComponent<RewardItem>();
                    ri.SetParameter(item);
                }
            }
            else
            {
                notGetRewardObj.SetActive(true);
                nowRewardObj.SetActive(false);
            }

            foreach (GDBonusExcelEntity bonus in bonusList)
            {
                // Only tiers not yet reached are listed; with a checkpoint of 7 and tiers starting
                // at 1, 5, 10 and 20, the tiers starting at 10 and 20 appear.
                if (bonus.waveRange.Start > nowWave)
                {
                    GameObject goS = UI_PrefabLoader.Load(PrefabName.Guild_DungeonReward_SItem, bonusGrid, this.GetType());
                    Guild_DungeonReward_SItem gdrs = goS.GetComponent<Guild_DungeonReward_SItem>();
                    gdrs.Init(bonus, false);
                }
            }
        }

    }
}
