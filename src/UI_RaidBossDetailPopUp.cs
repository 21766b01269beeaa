/*
 * Displays one raid boss: owner, name, level, picture, remaining HP, the player's damage status,
 * recent attack records and one action button whose text and availability follow the boss state.
 * Show stores the entity and renders it before the base panel opens. Update refreshes the escape
 * countdown every frame and re-renders once the boss is flagged as escaped. The action button
 * either opens team arrangement for a fight or sends a reward claim, after which this popup and
 * the raid boss list are redrawn.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_RaidBossDetailPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// 單例
    /// </summary>
    private static UI_RaidBossDetailPopUp m_instance;
    /// <summary>
    /// Resolved lazily through the main UI manager when no instance has registered itself in Awake;
    /// OnDestroy clears it so the next access resolves again.
    /// </summary>
    public static UI_RaidBossDetailPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RaidBossDetailPopUp>();
            }
            return m_instance;
        }
    }

    public GridLayoutGroup recordGrid;
    public Text ownerNameText;
    public Text bossNameText;
    public Text bossLevelText;
    public Text bossHpText;
    public BarControl bossHpBar;
    public Button goButton;
    public Text goButtonText;
    public Text restTimeText;
    public Text damageEnoughText;
    public Image bossPic;

    /// <summary>
    /// Format template for the countdown, loaded in UpdateBossData and filled by Update with hours,
    /// minutes and seconds.
    /// </summary>
    private string restTimeString = string.Empty;

    private RaidBossDBEntity mRaidBossData;

    void Awake()
    {
        m_instance = this;
    }
    void OnDestroy()
    {
        m_instance = null;
    }

    #region 開啟視窗

    /// <summary>
    /// 開啟此視窗
    /// </summary>
    /// <param name="raidBoss"></param>
    public void Show(RaidBossDBEntity raidBoss)
    {
        mRaidBossData = raidBoss;
        UpdateBossData();
        base.Show();
    }

    /// <summary>
    /// 開啟時所執行的方法
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    #endregion 開啟視窗

    private void UpdateBossData()
    {
        string content = PanelContentExcelManager.GetContentText("RaidBoss_DamageNotEnough");
        damageEnoughText.text = string.Format(content, mRaidBossData.ActivityExcel.minRewardDamage);

        restTimeString = PanelContentExcelManager.GetContentText("RaidBoss_RestTime");

        ownerNameText.text = mRaidBossData.playerName;
        bossNameText.text = mRaidBossData.getBossExcelData().getName;
        bossLevelText.text = "Lv." + mRaidBossData.level;
        bossPic.sprite = ImageLoader.LoadMonsterPic(mRaidBossData.getBossExcelData().picture);

        long maxHp = mRaidBossData.maxHp;
        // With maxHp 200,000 and damage 50,000 the text reads "150,000 / 200,000" and the bar is
        // set to 0.75.
        bossHpText.text = (maxHp - mRaidBossData.damage).ToString("#,##0") + " / " + maxHp.ToString("#,##0");
        bossHpBar.SetBarValue((float)(maxHp - mRaidBossData.damage) / (float)maxHp);

        string buttonText = string.Empty;
        bool isDamagedEnough = false;

        long totalDamage = 0;
        // Sums only the damage of records whose attacker is the local player.
        foreach (RaidBossRecordDBEntity record in mRaidBossData.recordList)
        {
            if (record.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
            {
                totalDamage += record.damage;
            }
        }
        // minRewardDamage acts as a percentage of max HP: with maxHp 1,000,000 and minRewardDamage
        // 5, the player needs at least 50,000 total damage.
        if (totalDamage >= mRaidBossData.maxHp * mRaidBossData.ActivityExcel.minRewardDamage * 0.01f)
        {
            isDamagedEnough = true;
        }

        // The not-enough-damage hint is hidden once the threshold is met or when the boss has
        // escaped.
        damageEnoughText.gameObject.SetActive(!isDamagedEnough && mRaidBossData.state != RaidBossDBEntity.RaidBossState.Escape);

        // Any state not listed leaves the button's interactable flag as it was and clears its
        // text.
        switch (mRaidBossData.state)
        {
            case RaidBossDBEntity.RaidBossState.Dead:
                if (mRaidBossData.isAbleToGetReward(DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) && isDamagedEnough)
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
            default:
                break;
        }

        goButtonText.text = buttonText;

        //紀錄
        MultiUIPanelBase.DestroyAllChildGameObject(recordGrid.gameObject);
        if (mRaidBossData.recordList != null)
        {
            // Sorts the entity's own list in place, newest attack first, so the capped rows below
            // keep the most recent records.
            mRaidBossData.recordList.Sort((RaidBossRecordDBEntity x, RaidBossRecordDBEntity y) =>
            {
                return -x.attackTime.CompareTo(y.attackTime);
            });

            int count = 0;
            foreach (RaidBossRecordDBEntity record in mRaidBossData.recordList)
            {
                RaidBossRecord_SItem item = UI_PrefabLoader.Load(PrefabName.RaidBossRecord_SItem, recordGrid.gameObject, GetType()).GetComponent<RaidBossRecord_SItem>();
                item.Init(record);

                count++;
                if (count >= GameDefinitions.Instance.MAXIMUM_RAIDBOSS_RECORD_IN_UI)
                {
                    break;
                }
            }
        }
    }

    public void GoToButton_OnClick()
    {
        // The boss key travels with the activity's stage so that the fight targets this boss.
        if (mRaidBossData.state == RaidBossDBEntity.RaidBossState.Encounting)
        {
            CampaignStageExcelEntity stage = mRaidBossData.ActivityExcel.stageExcel;
            NormalFightData fightData = new NormalFightData(stage.ID);
            fightData.bossKey = mRaidBossData.bossKey;
            UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
            UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, stage, fightData, null, null, -1, "Normal");
        }
        else if (mRaidBossData.state == RaidBossDBEntity.RaidBossState.Dead)
        {
            // Only claim eligibility is checked here; the damage threshold shows up in the
            // interactable state that UpdateBossData set on the button.
            if (mRaidBossData.isAbleToGetReward(DataManager.Instance.GetPlayerData.playerDBEntity.playerKey))
            {
                GetRaidBossReward_CR get_reward_cr = new GetRaidBossReward_CR(mRaidBossData, onResponseCallback);
                get_reward_cr.DoGOP_SendRequest();

                // Both views are redrawn right after sending, without waiting for the response;
                // the reward popup or error alert comes later through onResponseCallback.
                UpdateBossData();
                UI_RaidBossListPopUp.Instance.UpdateBossList();
            }
        }
    }

    private void onResponseCallback(GetRaidBossRewardResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            UI_GetItemPopUp.Instance.Show(response.rewardList, string.Empty);
        }
        else
        {
            // A failed claim shows its result code as a text alert for 1.5 seconds.
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        }
    }

    void Update()
    {
        // Runs its work only while the boss is being fought; in any other state the countdown text
        // is cleared every frame.
        if (mRaidBossData != null && mRaidBossData.state == RaidBossDBEntity.RaidBossState.Encounting)
        {
            if (mRaidBossData.isEscape)
            {
                // Applies the escape to the entity and re-renders the whole popup from its new
                // data.
                mRaidBossData.Escape();
                UpdateBossData();
            }
            else
            {
                TimeSpan restTime = mRaidBossData.escapeTime - DataManager.Instance.GetPlayerData.synchronizedNowTime;
                // Only the Hours, Minutes and Seconds components are used, so a span of 1 day 2
                // hours shows as 2 hours.
                restTimeText.text = string.Format(restTimeString, restTime.Hours, restTime.Minutes, restTime.Seconds);
            }
        }
        else
        {
            restTimeText.text = string.Empty;
        }
    }
}
