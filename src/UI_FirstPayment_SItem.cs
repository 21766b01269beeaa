using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// One reward slot of the first-payment popup: the payment it takes and the items it gives. Item
/// slots beyond the reward count stay hidden, and rewards beyond the slot count are not shown.
/// </summary>
public class UI_FirstPayment_SItem : MonoBehaviour
{
    public Text txtTargetValue;
    public List<ItemObject> itemGainItem = new List<ItemObject>();

    public void setData(AccumPaymentSubExcelEntity subExcel)
    {
        if (txtTargetValue != null)
        {
            txtTargetValue.text = subExcel.totalPayment.ToString();
        }

        foreach (ItemObject itemObj in itemGainItem)
        {
            itemObj.gameObject.SetActive(false);
        }

        int showItemCount = 0;
        foreach (ItemDBEntity itemInfo in subExcel.gainItemList)
        {
            if (showItemCount < itemGainItem.Count)
            {
                itemGainItem[showItemCount].gameObject.SetActive(true);
                itemGainItem[showItemCount].setItem(itemInfo);
            }
            showItemCount++;
        }
    }
}
