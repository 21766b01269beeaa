/*
 * Shows a level-up summary with the player's level, energy, maximum energy and maximum hero level
 * before and after. Show stores an optional before/after pair and opens the animation popup.
 * showAfterAnimation sets the UI manager state to Done and fills the texts, either from the stored
 * pair or from DataManager's level queue, before this panel is shown. Hiding makes
 * UI_MainUIManager recheck the level and extend buttons and their reminders. Instance falls back
 * to UI_MainUIManager.tryGetInstance when Awake has not set it.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayerLevelUpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text playerLevelBefore;
    public Text energyBefore;
    public Text maxEnergyBefore;
    public Text heroMaxLevelBefore;

    public Text playerLevelAfter;
    public Text energyAfter;
    public Text maxEnergyAfter;
    public Text heroMaxLevelAfter;

    public GameObject teamUpAnimation;

    /// <summary>
    /// Holds the same queue object as DataManager.levelQueue, so clearing one clears the other.
    /// </summary>
    Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>> levelQueue;
    /// <summary>
    /// When this is null, showAfterAnimation reads the level queue instead.
    /// </summary>
    DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> m_levelData;
    private static UI_PlayerLevelUpPopUp m_instance;
    public static UI_PlayerLevelUpPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PlayerLevelUpPopUp>();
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

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
        PlayerLevelExpData startPlayerLevelExpData = null;
        PlayerLevelExpData endPlayerLevelExpData = null;

        if (DataManager.Instance.levelQueue != null)
        {
            levelQueue = DataManager.Instance.levelQueue;

            // Copies the queue so its first and last entries can be read by index without
            // dequeuing them.
            DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>[] copyLevelData = levelQueue.ToArray();
            for (int i = 0; i < copyLevelData.Length; i++)
            {
                //level up
                //frist
                if (i == 0)
                {
                    // Several queued level-ups collapse into one summary: with entries (3→4) and
                    // (4→5), the start is level 3.
                    startPlayerLevelExpData = copyLevelData[i].item1;
                }
                //end
                if (i == (copyLevelData.Length - 1))
                {
                    // With the same queue, the end is level 5, the second item of the last entry.
                    endPlayerLevelExpData = copyLevelData[i].item2;
                }
            }

            //經驗值先匯一次，玩家資訊需要在結算時後會往上升，只能在這計算
            int energy = 0;
            // With an empty queue both ends stay null, the texts are left unchanged, and only the
            // clear below runs.
            if (startPlayerLevelExpData != null && endPlayerLevelExpData != null)
            {
                // Adds energyWhenLvUp for every level gained, here levels 4 and 5, skipping the
                // start level.
                for (int i = startPlayerLevelExpData.level + 1; i <= endPlayerLevelExpData.level; i++)
                {
                    PlayerLevelExcelEntity playerLevelExcelEntity = PlayerLevelExcelManager.Instance.GetDataByID(i);
                    energy += playerLevelExcelEntity.energyWhenLvUp;
                }
            }

            if (startPlayerLevelExpData != null)
            {
                playerLevelBefore.text = string.Format(startPlayerLevelExpData.level.ToString());
                // Current energy already includes the level-up bonus, so the before value
                // subtracts it: current energy 50 and bonuses 10 + 10 display as 30.
                energyBefore.text = string.Format(Mathf.FloorToInt(DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy - energy).ToString());
                // The format "0" prints maximum energy with no decimals.
                maxEnergyBefore.text = string.Format(startPlayerLevelExpData.playerLevelData.maximumEnergy.ToString("0"));
                heroMaxLevelBefore.text = string.Format(startPlayerLevelExpData.playerLevelData.maximumHeroLevel.ToString());
            }

            if (endPlayerLevelExpData != null)
            {
                playerLevelAfter.text = string.Format(endPlayerLevelExpData.level.ToString());
                energyAfter.text = string.Format(Mathf.FloorToInt(DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy).ToString());
                maxEnergyAfter.text = string.Format(endPlayerLevelExpData.playerLevelData.maximumEnergy.ToString("0"));
                heroMaxLevelAfter.text = string.Format(endPlayerLevelExpData.playerLevelData.maximumHeroLevel.ToString());
            }
            // Emptying the shared queue keeps the same level-ups from being shown again.
            DataManager.Instance.levelQueue.Clear();
        }
    }

    //手動插入Level資訊
    private void renewDataFromInsert(DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> levelUpData)
    {
        if (levelUpData != null)
        {
            playerLevelBefore.text = string.Format(levelUpData.item1.level.ToString());
            energyBefore.text = string.Format(Mathf.FloorToInt(DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy).ToString());
            maxEnergyBefore.text = string.Format(levelUpData.item1.playerLevelData.maximumEnergy.ToString());
            heroMaxLevelBefore.text = string.Format(levelUpData.item1.playerLevelData.maximumHeroLevel.ToString());

            playerLevelAfter.text = string.Format(levelUpData.item2.level.ToString());
            int energy = 0;
            // The loop bounds come from playerLevelData.level here, not from level as in
            // RenewData; for levels 2 to 4 it adds the bonuses of levels 3 and 4.
            for (int i = levelUpData.item1.playerLevelData.level + 1; i <= levelUpData.item2.playerLevelData.level; i++)
            {
                PlayerLevelExcelEntity playerLevelExcelEntity = PlayerLevelExcelManager.Instance.GetDataByID(i);
                energy += playerLevelExcelEntity.energyWhenLvUp;
            }
            // Unlike RenewData, current energy is the before value and the bonus is added for the
            // after value: 30 plus bonuses 10 + 10 displays as 50.
            energyAfter.text = string.Format(Mathf.FloorToInt(DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy + energy).ToString());
            maxEnergyAfter.text = string.Format(levelUpData.item2.playerLevelData.maximumEnergy.ToString());
            heroMaxLevelAfter.text = string.Format(levelUpData.item2.playerLevelData.maximumHeroLevel.ToString());
        }
    }

    public void Show(DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> levelUpData = null)
    {
        // Whatever pair is passed in, or null, replaces the stored one and decides which path
        // showAfterAnimation takes.
        m_levelData = new DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>();
        m_levelData = levelUpData;
        UI_PlayerLevelUpAnimationPopUp.Instance.Show(true);
    }

    public void showAfterAnimation()
    {
        // The manager's state becomes Done before the texts are filled and the panel is shown.
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
        if (m_levelData != null)
        {
            renewDataFromInsert(m_levelData);
        }
        else
        {
            RenewData();
        }

        // The panel becomes visible only after its texts are set by one of the two paths.
        base.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    protected override void OnHide()
    {
        // Buttons and reminders are rechecked before the base hide runs.
        UI_MainUIManager.Instance.checkLevelButtonsAndReminder();
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
        //先用殘暴的方法關掉
        //但介面關閉後，其實都還是會呼叫一個這函數
        base.OnHide();
    }
}
