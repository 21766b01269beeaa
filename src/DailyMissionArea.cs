/*
 * Drives the daily-mission tile on the main page, whose state comes from the player's mission
 * record for the final daily bonus id. renew picks one of three states. With no record, the tile
 * shows "not active" and the all-finished background. With a finished record, it shows the
 * all-finished look and a countdown to the next refresh event. With an unfinished record, it shows
 * a progress bar and a full or not-full background. renew stores the countdown target in
 * countdownEvent, and Update redraws the countdown text every frame while that field is non-null.
 * onClick opens the daily bonus page, or shows a level alert while that subsystem is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Core.DataStructures;

public class DailyMissionArea : MonoBehaviour {

    public Text txtContent;

    public GameObject areaBar;

    public Image imgBarValue;
    public Text txtBarValue;

    public Image imgBG;
    public Sprite sprNotFull;
    public Sprite sprFull;
    public Sprite sprAllFinish;

    /// <summary>
    /// Countdown target used by Update: item1 is the time counted down to. renew sets it only in
    /// the finished state and sets it to null in the other two, which stops the per-frame
    /// countdown.
    /// </summary>
    public DorvimexTuple<DateTime, string> countdownEvent;
    public Text txtTimeCountdown;

    public void renew() {
        if (DataManager.Instance.GetPlayerData.missionController.recordTable
            .ContainsKey(Dorvimex.Game.Utilities.GameDefinitions.Instance.FINAL_DAILY_BONUS_NORMAL_ID)) {
            Dorvimex.Game.Entity.MissionRecordDBEntity record
                = DataManager.Instance.GetPlayerData.missionController.recordTable[Dorvimex.Game.Utilities.GameDefinitions.Instance.FINAL_DAILY_BONUS_NORMAL_ID];


            if (record.isFinished) {
                txtContent.text = PanelContentExcelManager.GetContentText("Main_DailyMission_Finished");
                areaBar.SetActive(false);
                txtTimeCountdown.gameObject.SetActive(true);

                imgBG.sprite = this.sprAllFinish;

                DateTime curNowTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
                countdownEvent = null;
                // Takes the first event of the player-function refresh rule between the
                // synchronized now and DateTime.MaxValue as the countdown target.
                Dorvimex.Game.Utilities.GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE
                    .getFirstEvent(curNowTime, DateTime.MaxValue, out countdownEvent);

            } else {
                txtContent.text = PanelContentExcelManager.GetContentText("Main_DailyMission_Normal");
                // item1 is the current progress and item2 the required amount, as shown by the bar
                // text.
                DorvimexTuple<int, int> schedule
                    = record.getCurrentProgress(DataManager.Instance.GetPlayerData);
                setBarValue(schedule.item1, schedule.item2);
                areaBar.SetActive(true);
                txtTimeCountdown.gameObject.SetActive(false);

                // A goal that is met or passed counts as full; for example 5/5 and 6/5 both get
                // sprFull, while 4/5 gets sprNotFull.
                if (schedule.item1 >= schedule.item2) {
                    imgBG.sprite = this.sprFull;
                }
                else {
                    imgBG.sprite = this.sprNotFull;
                }

                countdownEvent = null;

            }
        } else {
            txtContent.text = PanelContentExcelManager.GetContentText("Main_DailyMission_NotActive");
            areaBar.SetActive(false);
            txtTimeCountdown.gameObject.SetActive(false);

            imgBG.sprite = this.sprAllFinish;

            countdownEvent = null;
        }
    }

    /// <summary>
    /// A max of zero or below is treated as 1 so the division cannot fail. Clamp01 keeps the fill
    /// between 0 and 1, but the text shows the raw values: 7 of 5 gives fill 1.0 and "7 / 5", and 3
    /// of 0 gives fill 1.0 and "3 / 1".
    /// </summary>
    public void setBarValue(int current, int max) {
        if (max <= 0)
            max = 1;

        float percentage = (float)current / (float)max;
        imgBarValue.fillAmount = Mathf.Clamp01(percentage);
        txtBarValue.text = current + " / " + max;
    }

    public void onClick() {
        Dorvimex.Game.Utilities.SubSystemType sst = Dorvimex.Game.Utilities.SubSystemType.DailyMissionPage;
        Dorvimex.Game.Entity.LevelConstraintExcelEntity ex = Dorvimex.Game.Entity.LevelConstraintExcelManager.Instance.GetDataByID(sst.ToString());

        if (!DataManager.Instance.GetPlayerData.isSubSystemAvalible(sst)) {
            // With no level-constraint entry for the page, the alert still shows, but with an
            // empty name and required level 0.
            string subSystemName = (ex != null) ? ex.getName : string.Empty;
            int requireLevel = (ex != null) ? ex.levelRequire : 0;

            TextAlertSystem.Instance.Show(
                Dorvimex.Game.Utilities.GameOPResultCode.SubSystem_PlayerLevelIsNotEnough,
                1.5f,
                subSystemName,
                requireLevel.ToString()
            );

        }
        else {
            UI_MainPagePanel.Instance.OnClickDailyBonus();
        }
    }

    // Update is called once per frame
    public void Update() {
        if (this.countdownEvent != null) {
            DateTime curNowTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
            // Recomputed every frame from the synchronized now, so the text tracks server time
            // rather than the local clock.
            TimeSpan countdownSpan = this.countdownEvent.item1.Subtract(curNowTime);
            string result = string.Format(PanelContentExcelManager.GetContentText("DailyButton_TimeCountdown"),
                    TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(countdownSpan)
                );

            this.txtTimeCountdown.text = result;

        }
    }
}
