/*
 * Popup listing the personal rewards for one guild dungeon, sorted by the start of each reward's
 * wave range, and marking which of them the player's checkpoint has reached. Instance falls back
 * to UI_MainUIManager.tryGetInstance when no object has registered itself in Awake. Clicking the
 * dark background hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine.UI;

public class UI_GuildPersonRewardPopup : MultiUIPopUpPanel,IBlackGroundOnClick
{
    private static UI_GuildPersonRewardPopup m_instance;

    public static UI_GuildPersonRewardPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildPersonRewardPopup>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }
    private void OnDestroy()
    {
        m_instance = null;
    }

    public GameObject bonusGrid;

    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }




    public void Show(string dungeonId)
    {

        Init(dungeonId);
        base.Show(true);
    }

    /// <summary>
    /// Entries are drawn only when the player's guild container holds a record for this dungeon;
    /// otherwise the grid stays empty after clearing. If several records match, the last one wins.
    /// A reward counts as reached when its range starts at or below the checkpoint. For example,
    /// checkpoint 10 marks ranges starting at 1 and at 10, but not at 11.
    /// </summary>
    private void Init(string dungeonId)
    {
        DestroyAllChildGameObject(bonusGrid);
        List<GDPersonBonusExcelEntity> bonuses = GDPersonBonusExcelManager.Instance.getBonusListByDungeonId(dungeonId);

        bonuses.Sort((GDPersonBonusExcelEntity x, GDPersonBonusExcelEntity y) =>
        {
            return (x.waveRange.Start.CompareTo(y.waveRange.Start));
        });
        GuildDungeonPersonDBEntity selfDungeonData = null;
        foreach (var person in DataManager.Instance.GetPlayerData.guildContainer.guildPersonDungeons)
        {
            if (person.dungeonId == dungeonId) selfDungeonData = person;
        }

        if (selfDungeonData != null)
        {
            int checkpoint = selfDungeonData.checkPoint;

            foreach (var bonus in bonuses)
            {
                var obj = UI_PrefabLoader.Load(PrefabName.Guild_DungeonReward_SItem, bonusGrid, GetType()).GetComponent<Guild_DungeonReward_SItem>();
                obj.Init(bonus, bonus.waveRange.Start <= checkpoint);
            }
        }
       
        
    }


}
