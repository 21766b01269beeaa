/*
 * Shows one day of a payment event. setData stores the event, the day entry, the player record and
 * an optional click callback, then calls refresh. refresh writes the day label, shows a mark once
 * the player's day count reaches this day, and shows this day's first bonus item. Clicking the
 * item or the whole entry fires the same callback with this instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class XOperationPayment_SItem : MonoBehaviour
{
    public System.Action<XOperationPayment_SItem> onClickCallback;

    public Image imgMark;                 // 圖示。
    public Text txtDayCount;              // 文字說明。
    public ItemObject itemObject;         // bonus item.

    public XOperationBase baseData;
    public XOperation_Payment paymentData;
    public XOperation_Payment_Record recordData;

    /// <summary>
    /// 設定資料。
    /// </summary>
    /// <param name="baseData"></param>
    /// <param name="paymentData"></param>
    /// <param name="recordData"></param>
    /// <param name="onClickCallback"></param>
    public void setData(XOperationBase baseData, XOperation_Payment paymentData, XOperation_Payment_Record recordData, System.Action<XOperationPayment_SItem> onClickCallback = null)
    {
        this.baseData = baseData;
        this.paymentData = paymentData;
        this.recordData = recordData;
        this.onClickCallback = onClickCallback;

        refresh();
    }

    /// <summary>
    /// 更新資料。
    /// </summary>
    public void refresh()
    {
        // The localized text is used as a format string with dayCount as {0}.
        txtDayCount.text = string.Format(PanelContentExcelManager.GetContentText("XO_Payment_DayX"), paymentData.dayCount);
        // The mark shows once the day is reached. With currentDays 3, a day-3 entry shows it and a
        // day-4 entry hides it.
        if (recordData.currentDays >= paymentData.dayCount)
        {
            imgMark.gameObject.SetActive(true);
        }
        else
            imgMark.gameObject.SetActive(false);

        // Only the first bonus item is shown. An entry with no bonus items hides the item slot.
        if (paymentData != null && paymentData.bonusItems != null && paymentData.bonusItems.Count > 0)
        {
            itemObject.gameObject.SetActive(true);
            itemObject.setItem(paymentData.bonusItems[0]);
            itemObject.setDisplayParameter(true, true, true, true);
            // Item clicks are routed to onClick_Whole, so tapping the icon behaves like tapping
            // the whole entry.
            itemObject.setCallback(onClick_Item, null, null);
        }
        else
        {
            itemObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 點到Bonus物品。
    /// </summary>
    /// <param name="item"></param>
    public void onClick_Item(ItemObject item)
    {
        onClick_Whole();
    }

    /// <summary>
    /// 點到整個按鈕。
    /// </summary>
    public void onClick_Whole()
    {
        if (onClickCallback != null)
            onClickCallback(this);
    }
}
