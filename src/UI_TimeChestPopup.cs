/*
 * Pop-up that shows how long a time chest can be bought. Show fills the TimeChestContent text with
 * the entry's buyableTime in whole minutes and opens the panel, and a background tap hides it.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_TimeChestPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text contentText;
    private static UI_TimeChestPopUp m_instance;
    public static UI_TimeChestPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                // 取得唯一實體
                var tCandidate = UI_MainUIManager.Instance.tryGetInstance<UI_TimeChestPopUp>();
                if (tCandidate != null)
                {
                    m_instance = tCandidate;
                }
            }
            return m_instance;
        }
    }
    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(ExceptionExchangeDBEntity dbData)
    {
        string content = PanelContentExcelManager.GetContentText("TimeChestContent");
        // TotalMinutes is rounded to the nearest integer, so 90.6 minutes shows as 91.
        // Mathf.RoundToInt rounds halves to the even number, so 2.5 shows as 2.
        contentText.text = string.Format(content, Mathf.RoundToInt((float)dbData.excelData.buyableTime.TotalMinutes));
        Show();
    }


        
    public void BlackBackground_OnClick()
    {
       this.Hide();
    }
}
