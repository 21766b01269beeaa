/*
 * Renders one guardian chest group as a list entry and keeps its charge timer running. init reads
 * the group's config and the player's chest table, resolves the current and next sub level, and
 * then picks one of three display states; each setAs method toggles the same areas and records the
 * state in sitemType. While the entry shows a charge count or a countdown, Update re-runs the
 * timer every frame, which adds charges to dbData as intervals elapse. Clicks reach the owner
 * through the callback passed to init.
 */
using Dorvimex;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuardianChestSItem : MonoBehaviour {
    [Header("公用展示")]
    public Image imgBackground;
    public Text txtGroupName;
    public Text txtSubName;
    public Image imgMainChest;
    public ItemObject itemMainDisplay;

    [Header("有可用数量区域。")]
    public GameObject areaHasCharge;
    public Text txtChargeCount;

    [Header("没有可用数量区域。")]
    public GameObject areaNoCharge;
    public Text txtNCTime;

    [Header("没有解锁区域。")]
    public GameObject areaNotUnlock;
    public Image imgMainStar;
    public Text imgMainStarCount;

    [Header("结晶获取条件")]
    public GameObject areaConstraint;
    public Text txtConstraintMain;
    public Image imgConstraintIcon;
    public Text txtConstraintCount;

    [Header("配表。")]
    public Sprite spriteNoCharge;
    public Sprite spriteHasCharge;
    public Color colorChestNotUnlock = Color.black;
    public Color colorChestNoCharge = Color.grey;
    public Color colorChestHasCharge = Color.white;

    public GuardianChestSItemType sitemType;
    public GuardianChestGroupExcelEntity groupExcel;
    /// <summary>
    /// Assigned only in init when the chest table holds this group, and read only by the
    /// HasCharge/NoCharge paths, which init reaches only after assigning it.
    /// </summary>
    public GuardianChestDBEntity dbData;
    public GuardianChestSubExcelEntity currentSub;
    public GuardianChestSubExcelEntity nextSub;

    public Action<GuardianChestSItem> onClickCallback;

    public void init(GuardianChestGroupExcelEntity groupExcel, Action<GuardianChestSItem> onClickCallback) {
        this.onClickCallback = onClickCallback;
        this.groupExcel = groupExcel;
        this.sitemType = GuardianChestSItemType.NotActive;

        txtGroupName.text = groupExcel.getName;
        itemMainDisplay.setItem(new ItemDBEntity(groupExcel.displayItemId, 0, 0));

        // currentSub and nextSub must be resolved before any setAs method runs, since all three
        // read them.
        groupExcel.getCurrentAndNextSubExcel(DataManager.Instance.GetPlayerData, out currentSub, out nextSub);

        // The entry is locked in three cases: no chest table, no record for this group, or a
        // record without a current sub level. With a record and a level, a positive currentCount
        // chooses the charged display over the empty one.
        if (DataManager.Instance.GetPlayerData.guardianChestTable == null) {
            setAsNotUnlock();
        }
        else if (DataManager.Instance.GetPlayerData.guardianChestTable.ContainsKey(groupExcel.groupId)) {
            dbData = DataManager.Instance.GetPlayerData.guardianChestTable[groupExcel.groupId];

            if(currentSub == null) {
                setAsNotUnlock();
            }
            else {
                if (dbData.currentCount > 0) {
                    setAsHasCharge();
                }
                else {
                    setAsNoCharge();
                }
            }
        }
        else {
            setAsNotUnlock();
        }
    }

    void setAsNotUnlock() {
        sitemType = GuardianChestSItemType.NotUnlock;

        areaHasCharge.SetActive(false);
        areaNoCharge.SetActive(false);
        areaNotUnlock.SetActive(true);
        areaConstraint.SetActive(false);

        itemMainDisplay.gameObject.SetActive(false);

        imgBackground.sprite = spriteNoCharge;
        imgMainChest.color = colorChestNotUnlock;

        txtSubName.text = string.Empty;

        // The star shows nextSub.requireCount; with no next level, both the star and its number
        // are cleared.
        if (nextSub == null) {
            imgMainStar.gameObject.SetActive(false);
            imgMainStarCount.text = string.Empty;
        }
        else {
            imgMainStar.gameObject.SetActive(true);
            imgMainStarCount.text = nextSub.requireCount.ToString();
        }
    }

    void setAsHasCharge() {
        sitemType = GuardianChestSItemType.HasCharge;

        areaHasCharge.SetActive(true);
        areaNoCharge.SetActive(false);
        areaNotUnlock.SetActive(false);

        itemMainDisplay.gameObject.SetActive(true);

        imgBackground.sprite = spriteHasCharge;
        imgMainChest.color = colorChestHasCharge;

        txtSubName.text = "Lv." + currentSub.subId;

        if(nextSub == null) {
            areaConstraint.SetActive(false);
        }
        else {
            areaConstraint.SetActive(true);
            txtConstraintCount.text = nextSub.requireCount.ToString();
        }

        // The maximum comes from the player's current VIP level data, so the label reads e.g. "2 /
        // 5".
        int currentCount = dbData.currentCount;
        int maxCount = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount;
        txtChargeCount.text = currentCount + " / " + maxCount;
    }

    void setAsNoCharge() {
        sitemType = GuardianChestSItemType.NoCharge;

        areaHasCharge.SetActive(false);
        areaNoCharge.SetActive(true);
        areaNotUnlock.SetActive(false);

        itemMainDisplay.gameObject.SetActive(true);

        imgBackground.sprite = spriteNoCharge;
        imgMainChest.color = colorChestNoCharge;

        txtSubName.text = "Lv." + currentSub.subId;

        if (nextSub == null) {
            areaConstraint.SetActive(false);
        }
        else {
            areaConstraint.SetActive(true);
            txtConstraintCount.text = nextSub.requireCount.ToString();
        }

        updateNoChargeTime();
    }

    void updateNoChargeTime() {
        // The next charge is due one VIP-adjusted interval after previousChargeTime, measured
        // against the player data's synchronized current time.
        var timeSpan = groupExcel.getTimeSpanAffectByVIP(DataManager.Instance.GetPlayerData);
        var nextTime = dbData.previousChargeTime.Add(timeSpan);
        var diff = nextTime.Subtract(DataManager.Instance.GetPlayerData.synchronizedNowTime);

        if (diff.TotalSeconds > 0) {
            txtNCTime.text = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(diff);
        }
        else {
            // previousChargeTime advances by exactly one interval, not to now, so leftover time
            // carries over. With a 1 h interval, previous 10:00 and now 12:30, one frame adds a
            // charge and sets 11:00, the next adds another and sets 12:00, and the third shows
            // 00:30:00. At the cap, the count stays put but the time still advances.
            dbData.currentCount += 1;
            dbData.currentCount = Mathf.Clamp(dbData.currentCount, 0, DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount);
            dbData.previousChargeTime = nextTime;

            setAsHasCharge();
        }
    }

    /// <summary>
    /// Both charged and empty entries keep the timer running, so charges accumulate up to the
    /// maximum while the entry is active.
    /// </summary>
    void Update() {
        if(sitemType == GuardianChestSItemType.NoCharge) {
            updateNoChargeTime();
        }
        else if(sitemType == GuardianChestSItemType.HasCharge) {
            updateNoChargeTime();
        }
    }


    /// <summary>
    /// Does nothing when init was given no callback.
    /// </summary>
    public void OnClick() {
        if(onClickCallback != null) {
            onClickCallback(this);
        }
    }

    public enum GuardianChestSItemType {
        NotActive,
        NotUnlock,
        HasCharge,
        NoCharge
    }
}
