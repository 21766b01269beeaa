/*
 * Shows a countdown to the player's next gift reset, recomputed every frame once SetData has
 * received a non-null record. The target is the date part of nextUpdateTime, so the count runs to
 * midnight at the start of that day, measured against the synchronized now time in player data.
 * With a day or more left it shows days and hours in the working color. Under a day it shows
 * HH:mm:ss and switches to the near-end color below two hours. Once the target has passed it shows
 * the text named by m_EndString.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;
using System;
using Dorvimex.Core.DataStructures;

public class MilkGiftTimer : MonoBehaviour
{
    private const float NEAR_END_HOURS = 2;

    public Text txtTime;

    private bool isInit = false;

    public Color colorWorking;

    public Color colorWorkingNearEnd;

    public Color colorAlreadyEnd;

    private string m_EndString = "MilkGift_ResetOnLogin";

    private DateTime finalTime;

    public void SetData(MilkGiftPersonalRecordDBEntity personalRecord)
    {
        if (personalRecord != null)
        {
            finalTime = personalRecord.nextUpdateTime.Date;

            setText();
            isInit = true;
        }
        else
        {
            // A null record stops the per-frame refresh but leaves the last text on screen.
            isInit = false;
        }
    }

    public void setEndString(string s)
    {
        m_EndString = s;
    }

    void Update()
    {
        if (isInit)
        {
            setText();
        }
    }

    private void setText()
    {
        var now = DataManager.Instance.GetPlayerData.synchronizedNowTime;

        if (finalTime > now)
        {
            var dateSpan = finalTime.Subtract(now);

            if (dateSpan.Days > 0)
            {
                txtTime.color = colorWorking;
                txtTime.text = string.Format(PanelContentExcelManager.GetContentText("MilkGift_Time_DH"), dateSpan.Days, dateSpan.Hours);
            }
            else
            {
                var newstr = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(dateSpan);
                txtTime.text = string.Format(PanelContentExcelManager.GetContentText("MilkGift_Time_HMS"), newstr);

                // Hours is the hour part of a span under one day, so 1:30:00 left gives Hours 1,
                // which is below 2 and takes the near-end color, while 2:05:00 keeps the working
                // color.
                if (dateSpan.Hours < NEAR_END_HOURS)
                {
                    txtTime.color = colorWorkingNearEnd;
                }
                else
                {
                    txtTime.color = colorWorking;
                }
            }
        }
        else
        {
            txtTime.color = colorAlreadyEnd;
            txtTime.text = PanelContentExcelManager.GetContentText(m_EndString);
        }
    }
}
