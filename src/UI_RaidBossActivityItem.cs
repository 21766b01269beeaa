/*
 * A list entry for a raid boss activity, showing its background image and a time text that is
 * recomputed every frame while the entry is active and enabled. Assigning activity re-renders the
 * text at once. init also stores a callback, which onClick calls with this item.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System;

public class UI_RaidBossActivityItem : MonoBehaviour {
    RaidBossActivityExcelEntity _activity;
    Action<UI_RaidBossActivityItem> callback;

    public Image background;
    public Text txtActivityTime;

    public RaidBossActivityExcelEntity activity {
        set {
            _activity = value;
            renew();
        }
        get {
            return _activity;
        }
    }

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        if (this.isActiveAndEnabled) {
            renewTime();
        }
    }

    public void init(RaidBossActivityExcelEntity activity, Action<UI_RaidBossActivityItem> callback) {
        this.activity = activity;
        this.callback = callback;
        background.sprite = ImageLoader.LoadOtherPic(activity.backgroundImage);
    }

    public void renew() {
        renewTime();
    }

    /// <summary>
    /// The text is filled only when the activity time has exactly two events, "Open" first and
    /// "Close" second. Any other layout leaves it empty. While now lies between them, more than one
    /// day left shows whole days and less shows hours:minutes. For example, 1 day 3 h left gives
    /// "1", and 3 h 5 min left gives "03:05".
    /// </summary>
    public void renewTime() {
        if(activity == null) {
            txtActivityTime.text = string.Empty;
        } else {
            string content = string.Empty;
            if (activity.functionTime.eventList.Count == 2) {
                Dorvimex.Game.Entity.DateTimeEvent openEvent = activity.functionTime.eventList[0];
                Dorvimex.Game.Entity.DateTimeEvent closeEvent = activity.functionTime.eventList[1];
                if (openEvent.dataString == "Open" && closeEvent.dataString == "Close") {
                    DateTime now = DataManager.Instance.GetPlayerData.synchronizedNowTime;

                    if (openEvent.startTime < now && closeEvent.startTime > now) {
                        TimeSpan span = closeEvent.startTime.Subtract(now);
                        if (span.TotalDays > 1) {
                            content = PanelContentExcelManager.GetContentText("MerActivity_MoreThanOneDay");
                            content = string.Format(content, span.Days.ToString());
                        } else {
                            content = PanelContentExcelManager.GetContentText("MerActivity_LessThanOneDay");
                            content = string.Format(content, span.Hours.ToString("00") + ":" + span.Minutes.ToString("00"));
                        }
                    } else if (openEvent.startTime > now) {
                        content = PanelContentExcelManager.GetContentText("MerActivity_NotStart");
                    } else {
                        content = PanelContentExcelManager.GetContentText("MerActivity_IsOver");
                    }
                }
            }
            txtActivityTime.text = content;
        }
    }

    
    public void onClick() {
        if(callback != null) {
            callback(this);
        }
    }
}
