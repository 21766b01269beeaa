/*
 * Looks up localized UI strings in the "ContentText" category and falls back to the lookup key
 * itself. It also formats an elapsed time as days, hours or minutes, using localized format
 * strings fetched the same way.
 */
using System;
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;


public static class PanelContentExcelManager
{
    public static string s_contentCategory = "ContentText";

    /// <summary>
    /// 取得本地語系字串 (若沒有找到則返回原字串)
    /// </summary>
    /// <param name="str">ContentText.xls欄位的i18n參數</param>
    /// <returns></returns>
    public static string GetContentText(string str)
    {
        if (Localizer.IsInitialized)
        {
            string localizeWord = Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_contentCategory, str, true);

            //沒有對應的i18n代換，直接回傳原字串
            if (localizeWord == null || localizeWord == string.Empty)
            {
                return str;
            }

            return localizeWord;
        }
        return str;
    }

    /// <summary>
    /// Picks the largest whole unit of ref_dt minus dt. For example, 1 day 3 hours uses the day
    /// format with 1, and 0 days 2 hours 40 minutes uses the hour format with 2. A negative span
    /// fails both checks and falls through to the minute branch.
    /// </summary>
    public static string getLatestTimeString(DateTime dt, DateTime ref_dt)
    {
        string str = string.Empty;
        TimeSpan timeSpan = ref_dt - dt;

        if (timeSpan.Days > 0)
        {
            str = GetContentText("Guild_Mfun_Day");
            str = string.Format(str, timeSpan.Days);
        }
        else if (timeSpan.Hours > 0)
        {
            str = GetContentText("Guild_Mfun_Hour");
            str = string.Format(str, timeSpan.Hours);
        }
        else
        {
            str = GetContentText("Guild_Mfun_Minute");
            str = string.Format(str, timeSpan.Minutes);
        }

        return str;
    }

}
