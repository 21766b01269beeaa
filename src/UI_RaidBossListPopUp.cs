/*
 * Lists raid bosses fetched from the server, ordered by urgency and filtered by a tab-selected
 * show type that persists in PlayerPrefs. Show sends the list request and opens the panel, and the
 * response handler stores the list and forces a redraw for the saved type. SwitchShowType changes
 * the filter and redraws only on a change. UpdateBossList rebuilds the grid from the stored list,
 * and the raid boss detail popup also calls it after a reward claim.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_RaidBossListPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// 單例
    /// </summary>
    private static UI_RaidBossListPopUp m_instance;
    public static UI_RaidBossListPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RaidBossListPopUp>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The values 0 to 3 are what SwitchShowType derives from the tab id.
    /// </summary>
    public enum ShowType
    {
        All,
        New,
        Joined,
        Finished
    }
    private ShowType mShowType;

    /// <summary>
    /// 標頭
    /// </summary>
    public List<GameObject> tabActiveObjList = new List<GameObject>();
    /// <summary>
    /// bossList的grid
    /// </summary>
    public GridLayoutGroup bossGrid;

    public GameObject noBossGO;

    List<RaidBossDBEntity> raidBossList = new List<RaidBossDBEntity>();

    void Awake()
    {
        m_instance = this;
        // Restores the last chosen show type and falls back to All when none was saved.
        mShowType = (ShowType)PlayerPrefs.GetInt("RaidBossShowType", (int)ShowType.All);
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    #region 開啟視窗

    public override void Show(bool playAnimation = true)
    {
        // The list arrives through OnGetRaidBossList, which redraws the grid for the saved show
        // type.
        GetRaidBossList();
        base.Show(playAnimation);
    }


    /// <summary>
    /// 開啟時所執行的方法
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
    }

    #endregion 開啟視窗

    #region 關閉視窗

    /// <summary>
    /// 關閉時所執行的方法
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    #endregion 關閉視窗

    #region 與Server的互動

    private void GetRaidBossList()
    {
        GetRaidBossListClientRequest request = new GetRaidBossListClientRequest(OnGetRaidBossList);
        request.doSendRequest();
    }

    public void OnGetRaidBossList(GetRaidBossListResponse response)
    {
        // On failure the stored list and the grid are left unchanged.
        if (response.resultCode.IsGeneralSuccsess())
        {
            raidBossList = response.raidBossList;
            SwitchShowType((int)mShowType, true);
        }
    }

    public void SwitchShowType(int typeId, bool forceUpdate)
    {
        // The id is reduced modulo 4 onto the four show types, so 5 selects New; the redraw is
        // skipped when that type is already active unless forceUpdate is set.
        if ((int)mShowType != typeId % 4 || forceUpdate)
        {
            mShowType = (ShowType)(typeId % 4);
            PlayerPrefs.SetInt("RaidBossShowType", (int)mShowType);
            for (int i = 0; i < tabActiveObjList.Count; i++)
            {
                // Each tab object's active flag comes from comparing its index with the raw
                // typeId.
                tabActiveObjList[i].SetActive(i == typeId);
            }

            UpdateBossList();
        }
    }
    /// <summary>
    /// Single-argument overload suited to UI button events; it never forces a redraw.
    /// </summary>
    public void SwitchShowType(int typeId)
    {
        SwitchShowType(typeId, false);
    }

    public void UpdateBossList()
    {
        MultiUIPanelBase.DestroyAllChildGameObject(bossGrid.gameObject);

        int playerKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey;
        // Orders bosses in three groups: those being fought, then those whose reward this player
        // can claim, then the rest; within a group the latest encounterTime comes first.
        raidBossList.Sort((RaidBossDBEntity x, RaidBossDBEntity y) =>
        {
            //進行中最上面
            if (x.state == RaidBossDBEntity.RaidBossState.Encounting)
            {
                if (y.state != RaidBossDBEntity.RaidBossState.Encounting)
                    return -1;
                return -x.encounterTime.CompareTo(y.encounterTime);
            }
            else if (y.state == RaidBossDBEntity.RaidBossState.Encounting)
            {
                return 1;
            }
            else if (x.isAbleToGetReward(playerKey))
            {
                if (!y.isAbleToGetReward(playerKey))
                    return -1;
                return -x.encounterTime.CompareTo(y.encounterTime);
            }
            else if (y.isAbleToGetReward(playerKey))
            {
                return 1;
            }
            return -x.encounterTime.CompareTo(y.encounterTime);
        });

        bool hasDisplay = false;
        int count = 0;
        foreach (RaidBossDBEntity b in raidBossList)
        {
            bool showThisBoss = true;
            switch (mShowType)
            {
                case ShowType.All:
                    showThisBoss = true;
                    break;
                // Finished covers only Dead bosses, not escaped ones.
                case ShowType.Finished:
                    showThisBoss = b.state == RaidBossDBEntity.RaidBossState.Dead;
                    break;
                case ShowType.Joined:
                    // Joined means still being fought and attacked at least once by this player;
                    // New below is the same state with no attack by this player.
                    showThisBoss = b.state == RaidBossDBEntity.RaidBossState.Encounting && b.recordList.Exists((RaidBossRecordDBEntity r) =>
                    {
                        return r.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey;
                    });
                    break;
                case ShowType.New:
                    showThisBoss = b.state == RaidBossDBEntity.RaidBossState.Encounting && !b.recordList.Exists((RaidBossRecordDBEntity r) =>
                    {
                        return r.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey;
                    });
                    break;
                default:
                    break;
            }
            if (showThisBoss)
            {
                RaidBoss_SItem item = UI_PrefabLoader.Load(PrefabName.RaidBoss_SItem, bossGrid.gameObject, GetType()).GetComponent<RaidBoss_SItem>();
                item.Init(b);
                hasDisplay = true;
                count++;
                // Only displayed bosses count toward the maximum, so filtered-out entries never
                // use up a slot.
                if (count >= GameDefinitions.Instance.MAXIMUM_RAIDBOSS_IN_UI)
                {
                    break;
                }
            }
        }

        // The empty-state object shows when no boss passed the filter.
        noBossGO.SetActive(!hasDisplay);
    }
    #endregion 與Server的互動
}
