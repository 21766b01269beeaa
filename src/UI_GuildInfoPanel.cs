/*
 * Shows the guild's announcement and its diary, grouped by day. SetInfoData does the work and Show
 * only turns the object on, so the data is filled only when SetInfoData is called. The diary is
 * sorted newest first, and a date header is added each time the calendar day changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_GuildInfoPanel : MultiUIPanelBase
{
    //Singleton Declaration
    private static UI_GuildInfoPanel m_instance;
    public static UI_GuildInfoPanel Instance { get { return m_instance; } }

    /// <summary>
    /// Every label in this list gets the same announcement text.
    /// </summary>
    public List<Text> announceText = new List<Text>();

    public GameObject diaryGrid;

    public void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Show(bool playAnimation)
    {
        this.gameObject.SetActive(true);
    }

    public override void Hide(bool playAnimation)
    {
        this.gameObject.SetActive(false);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }
    public override void Initialize()
    {
        base.Initialize();
    }

    public void SetInfoData()
    {
        GuildContainer gInfo = DataManager.Instance.GetPlayerData.guildContainer;

        announceText.ForEach(obj => {
            obj.text = gInfo.guildData.guildAnnounce;
        });

        // Old diary rows are removed before the rebuild.
        DestroyAllChildGameObject(diaryGrid);

        if (gInfo.guildDiaryList != null)
        {
            // Starts at DateTime's default value, so the first entry gets a header unless its date
            // is that default.
            DateTime timeFlag = new DateTime();
            // Sorts the container's own list in place; multiplying by -1 puts the newest entries
            // first.
            gInfo.guildDiaryList.Sort((x, y)=>
                x.diaryTime.CompareTo(y.diaryTime) * -1
            );

            foreach (GuildDiaryDBEntity diary in gInfo.guildDiaryList)
            {
                // Drops the time of day, so entries from the same day compare as equal.
                DateTime diaryTime = new DateTime(diary.diaryTime.Year, diary.diaryTime.Month, diary.diaryTime.Day);
                GameObject goD;
                // With entries at 14:00 and 09:00 on the 5th and at 20:00 on the 4th, the grid
                // gets a header, two rows, a header and one row.
                if (diaryTime != timeFlag)
                {
                    timeFlag = diaryTime;
                    goD = UI_PrefabLoader.Load(PrefabName.Guild_Diary_SItem, diaryGrid, this.GetType());
                    Guild_Diary_SItem gd = goD.GetComponent<Guild_Diary_SItem>();

                    string timeFlagText = PanelContentExcelManager.GetContentText("Guild_Diary_Day");
                    // The content text is a format string that receives the month and then the
                    // day.
                    timeFlagText = string.Format(timeFlagText, timeFlag.Month, timeFlag.Day);

                    gd.Init(timeFlagText);
                   
                }
                goD = UI_PrefabLoader.Load(PrefabName.Guild_Diary_SItem, diaryGrid, this.GetType());
                Guild_Diary_SItem gd2 = goD.GetComponent<Guild_Diary_SItem>();
                gd2.Init(diary);

                
            }
        }
    }
}
