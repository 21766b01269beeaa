/*
 * Countdown label for an operation. setData picks a DateTimeJudger: the operation's own judger,
 * or, for player-constrained operations that are working, the one from the first time-related
 * constraint. With a judger, Update reads the status at the synchronized time every frame,
 * refetches the next close or open event when the status changes, and writes a countdown, no-end
 * or ended text with its colour. The label and its back image are shown only when Update decides
 * so.
 */
using System;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngine;
using UnityEngine.UI;

public class UI_XOperation_Timer : MonoBehaviour {

    public Image imgBack;
    public Text txtTime;

    public XOperationBase data;

    public DateTimeJudger workingTimeJudger;

    XOperationStatus prevStatus;
    DorvimexTuple<DateTime, string> nextCloseEvent;
    DorvimexTuple<DateTime, string> nextOpenEvent;

    public Color colorWorking = new Color();
    public Color colorWorkingNearEnd = new Color();
    public Color colorNotStart = new Color();
    public Color colorAlreadyEnd = new Color();

    public void setData(XOperationBase data) {
        this.data = data;
        // Cleared first so a judger from an earlier operation is not kept when the new one yields
        // none.
        workingTimeJudger = null;

        if (data.isPlayerConstraint)
        {
            XOperationStatus status = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);

            if (status == XOperationStatus.Working)
            {
                bool haveTime = false;
                // Only the first constraint with isTimeIssue is used; the loop stops there.
                foreach (ConstraintExcelEntity constraint in data.constraintList)
                {
                    if (constraint.isTimeIssue)
                    {
                        haveTime = true;
                        workingTimeJudger = constraint.getDateTimeJudger(DataManager.Instance.GetPlayerData);
                        break;
                    }
                }
                // A working operation with no time constraint gets the no-end text here, but
                // without a judger Update hides the label every frame.
                if (haveTime == false)//無時間或時間日期無效
                {
                    txtTime.text = PanelContentExcelManager.GetContentText("XO_NotEndTime");
                    txtTime.color = colorWorking;
                }
            }
            else if (status == XOperationStatus.Display)
            {
                txtTime.color = colorAlreadyEnd;
                txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
            }
            else if (status == XOperationStatus.NotDisplay || status == XOperationStatus.NotEnable)
            {
                txtTime.color = colorAlreadyEnd;
                txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
            }
        }
        else
        {
            workingTimeJudger = data.workingTimeJudger;
        }


        // Resetting to NotEnable makes the first Working or Display status seen by Update differ
        // from it, so a fresh event is fetched.
        prevStatus = XOperationStatus.NotEnable;
    }

    void Update() {
        bool needToClose = false;
        // The status logic runs only with a judger; otherwise needToClose stays false and both
        // objects are hidden below.
        if (data != null && (workingTimeJudger != null || data.isPlayerConstraint == false) ) {
            if (workingTimeJudger != null) {
                DateTime now = DataManager.Instance.GetPlayerData.synchronizedNowTime;   
                XOperationStatus status = data.getOperationStatus(now, DataManager.Instance.GetPlayerData);//判断玩家是否工作

                if (status == XOperationStatus.Working) {
                    // While the operation is working, the label shows only if the operation's
                    // isDisplayTime is set.
                    needToClose = data.isDisplayTime;
                    if (prevStatus != status) {
                        nextCloseEvent = workingTimeJudger.getNextCloseEvent(now);
                    }

                    // A "Close" event gives a countdown. With 1 day 3 hours left, Days is 1 and
                    // TotalDays is 1.125, so colorWorking is used; with 20 hours left, Days is 0
                    // and the near-end colour is used.
                    if (nextCloseEvent != null && nextCloseEvent.item2 == "Close") {
                        TimeSpan leftTime = nextCloseEvent.item1.Subtract(now);
                        string day = leftTime.Days.ToString();
                        string timeString = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(leftTime);
                        txtTime.text = string.Format(PanelContentExcelManager.GetContentText("XO_EndAfterTime"), day, timeString);//设置剩余时间显示文本

                        if (leftTime.TotalDays > 1)
                            txtTime.color = colorWorking;//设置剩余时间显示颜色
                        else
                            txtTime.color = colorWorkingNearEnd;
                    }
                    else {
                        txtTime.text = PanelContentExcelManager.GetContentText("XO_NotEndTime");
                        txtTime.color = colorWorking;
                    }
                }
                else if (status == XOperationStatus.Display) {
                    needToClose = data.isDisplayTime;
                    txtTime.text = string.Empty;

                    if (prevStatus != status) {
                        // This reads the judger chosen in setData.
                        nextOpenEvent = workingTimeJudger.getNextOpenEvent(now);
                    }

                    // An upcoming "Open" event counts down to the start in colorNotStart;
                    // otherwise the operation is shown as ended.
                    if (nextOpenEvent != null && nextOpenEvent.item2 == "Open") {
                        TimeSpan leftTime = nextOpenEvent.item1.Subtract(now);
                        string day = leftTime.Days.ToString();
                        string timeString = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(leftTime);

                        txtTime.color = colorNotStart;
                        txtTime.text = string.Format(PanelContentExcelManager.GetContentText("XO_StartAfterTime"), day, timeString);
                    }
                    else {
                        txtTime.color = colorAlreadyEnd;
                        txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
                    }

                    // If the operation does not display time, the Display state is still shown,
                    // but with the ended text.
                    if (needToClose == false) {
                        needToClose = true;

                        txtTime.color = colorAlreadyEnd;
                        txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
                    }

                }
                else {
                    // Any other status always shows the ended text.
                    needToClose = true;

                    txtTime.color = colorAlreadyEnd;
                    txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
                }

                // Storing the status lets later frames reuse the cached event while the status
                // stays the same.
                prevStatus = status;
            }
        }

        // needToClose decides visibility here: true shows the back image and the label.
        if (imgBack != null)
            imgBack.gameObject.SetActive(needToClose);

        if (txtTime != null)
            txtTime.gameObject.SetActive(needToClose);
    }
}
