/*
 * Row for one raid boss. Init fills the owner, the boss name, level, picture and HP bar, the
 * attack counts and the state of the action button. Update counts down to the boss's escape time
 * every frame, and when the boss is flagged as escaped it marks it and re-runs Init. The button
 * either opens team arrangement to fight, or sends a reward request whose response callback
 * refreshes the row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using System;
using System.Linq;

public class RaidBoss_SItem : ScrollViewSingleItem
{

    public Text ownerNameText;
    public Text bossNameText;
    public Text bossLevelText;
    public Text bossHpText;
    public BarControl bossHpBar;
    public Text attackCountText;
    public Button goButton;
    public Text goButtonText;
    public Text restTimeText;
    public Text damageEnoughText;
    public Image bossPic;

    private RaidBossDBEntity mRaidBossData;
    private string restTimeString = string.Empty;

    public void Init(RaidBossDBEntity raidBossData)
    {
        string tempContentString = PanelContentExcelManager.GetContentText("RaidBoss_DamageNotEnough");
        damageEnoughText.text = string.Format(tempContentString, raidBossData.ActivityExcel.minRewardDamage);
        restTimeString = PanelContentExcelManager.GetContentText("RaidBoss_RestTime");
        mRaidBossData = raidBossData;
        ownerNameText.text = raidBossData.playerName;
        bossNameText.text = raidBossData.getBossExcelData().getName;
        bossLevelText.text = "Lv." + raidBossData.level;
        bossPic.sprite = ImageLoader.LoadMonsterPic(raidBossData.getBossExcelData().picture);

        #region hp bar and hp text
        long maxHp = raidBossData.maxHp;

        // Remaining HP is maxHp minus damage. For example, 10000 max HP with 2500 damage shows
        // "7,500 / 10,000" and fills the bar to 0.75. The cast to float comes before the division
        // so the result is not truncated to 0.
        bossHpText.text = (maxHp - raidBossData.damage).ToString("#,##0") + " / " + maxHp.ToString("#,##0");
        bossHpBar.SetBarValue((float)(maxHp - raidBossData.damage) / maxHp);
        #endregion

        #region attack count text and single attack dmg count
        // A single pass over recordList counts every attack, counts distinct attackers by
        // attackerKey, and sums the damage dealt by the local player.
        int attackerCount = 0;
        int attackCount = 0;
        List<int> attackerKeyListTable = new List<int>();
        bool isEarnedThisReward = false;
        long thisAttackerSingleDmg = 0;
        foreach (var r in raidBossData.recordList)
        {
            attackCount++;
            if (!attackerKeyListTable.Contains(r.attackerKey))
            {
                attackerKeyListTable.Add(r.attackerKey);
                attackerCount++;
            }

            if (r.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
            {
                thisAttackerSingleDmg += r.damage;
            }
        }
        // minRewardDamage is treated as a percentage of max HP. With 10000 max HP and a value of
        // 5, the player needs at least 500 total damage.
        if (thisAttackerSingleDmg >= raidBossData.maxHp * raidBossData.ActivityExcel.minRewardDamage * 0.01f)
        {
            isEarnedThisReward = true;
        }

        // The "damage not enough" notice is shown only while the threshold is unmet and the boss
        // has not escaped.
        damageEnoughText.gameObject.SetActive(!isEarnedThisReward && (raidBossData.state != RaidBossDBEntity.RaidBossState.Escape));

        // The format arguments are the number of distinct attackers first, then the total number
        // of attacks.
        attackCountText.text = string.Format(PanelContentExcelManager.GetContentText("RaidBoss_AttackCount"), attackerCount, attackCount);
        #endregion

        #region Button functionality
        string buttonText = string.Empty;

        // States not listed here leave the button's interactable setting unchanged and give it
        // empty text.
        switch (raidBossData.state)
        {
            case RaidBossDBEntity.RaidBossState.Dead:
                // Find returns the player's first record. The reward button is enabled only if
                // that record exists, is flagged as able to get the reward, and the damage
                // threshold was met.
                var myRecord = raidBossData.recordList.Find(r => r.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey);
                if (myRecord != null && myRecord.isAbleToGetReward && (isEarnedThisReward == true))
                {
                    goButton.interactable = true;
                    buttonText = PanelContentExcelManager.GetContentText("RaidBoss_Reward");
                }
                else
                {
                    goButton.interactable = false;
                    buttonText = PanelContentExcelManager.GetContentText("RaidBoss_Dead");
                }

                break;
            case RaidBossDBEntity.RaidBossState.Encounting:
                goButton.interactable = true;
                buttonText = PanelContentExcelManager.GetContentText("RaidBoss_Challenge");
                break;
            case RaidBossDBEntity.RaidBossState.Escape:
                goButton.interactable = false;
                buttonText = PanelContentExcelManager.GetContentText("RaidBoss_Escape");
                break;
        }

        goButtonText.text = buttonText;
        #endregion
    }

    /// <summary>
    /// Runs every frame. While the boss is being encountered, it either handles the escape or
    /// refreshes the countdown; in every other state it clears the countdown text.
    /// </summary>
    void Update()
    {
        if (mRaidBossData != null && mRaidBossData.state == RaidBossDBEntity.RaidBossState.Encounting)
        {
            if (mRaidBossData.isEscape)
            {
                mRaidBossData.Escape();
                Init(mRaidBossData);
            }
            else
            {
                TimeSpan restTime = mRaidBossData.escapeTime - DataManager.Instance.GetPlayerData.synchronizedNowTime;

                // Only the hours, minutes and seconds parts of the TimeSpan are shown, so 1 day 2
                // hours remaining displays as 2 hours.
                restTimeText.text = string.Format(restTimeString, restTime.Hours, restTime.Minutes, restTime.Seconds);
            }
        }
        else
        {
            restTimeText.text = string.Empty;
        }
    }

    /// <summary>
    /// While the boss is being encountered, this opens team arrangement with the stage and a fight
    /// data object carrying the bossKey. For a dead boss whose reward this player can claim, it
    /// sends the reward request instead.
    /// </summary>
    public void GoToButton_OnClick()
    {
        if (mRaidBossData.state == RaidBossDBEntity.RaidBossState.Encounting)
        {
            var stageData = mRaidBossData.ActivityExcel.stageExcel;

            var raidBossFightData = new NormalFightData(stageData.ID);
            raidBossFightData.bossKey = mRaidBossData.bossKey;

            UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, stageData, raidBossFightData);
        }
        else if (mRaidBossData.state == RaidBossDBEntity.RaidBossState.Dead && mRaidBossData.isAbleToGetReward(DataManager.Instance.GetPlayerData.playerDBEntity.playerKey))
        {
            GetRaidBossReward_CR request = new GetRaidBossReward_CR(mRaidBossData, onResponseCallback);

            request.DoGOP_SendRequest();

            var rewardList = request.gop.fullRewardList;
        }
    }

    /// <summary>
    /// On success, the row is rebuilt, the rewards are shown in a popup, and the item and extend
    /// reminders are checked again. On failure, the result code is shown as an alert for 1.5
    /// seconds.
    /// </summary>
    private void onResponseCallback(Dorvimex.Game.Photon.Operations.GetRaidBossRewardResponse response)
    {
        if(response.resultCode.IsGeneralSuccsess())
        {
            Init(mRaidBossData);

            UI_GetItemPopUp.Instance.Show(response.rewardList);

            NewContentReminder.Instance.checkItemListReminder();

			NewContentReminder.Instance.checkExtendList();

        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        }
    }

    /// <summary>
    /// Does nothing until Init has set the boss data.
    /// </summary>
    public void OnShowDetailButtonClick()
    {
        if (mRaidBossData != null)
        {
            UI_RaidBossDetailPopUp.Instance.Show(mRaidBossData);
        }
    }
}
