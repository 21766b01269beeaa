/*
 * Fills one leaderboard bonus row from an excel entry: the rank-range texts, the reward item slots
 * and a background tint that alternates by row index. Pressing a reward item opens an item
 * tooltip, and releasing it closes all tooltips.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardInfoSItem : MonoBehaviour
{
    public Image imgMain;
    public Text txtRankFrom;
    public Text txtRankTo;
    public List<ItemObject> gainItems = new List<ItemObject>();

    public Color colorOdd = Color.white;
    public Color colorEven = Color.white;

    public void init(XopLeaderboardBonusExcelEntity excel, int index)
    {
        txtRankFrom.text = getString(excel.fromRank);
        txtRankTo.text = getString(excel.toRank);

        // Every slot is hidden first, so slots left over from an earlier entry with more items
        // don't stay visible.
        foreach (var item in gainItems)
        {
            item.gameObject.SetActive(false);
        }
        
        int i = 0;
        foreach (var item in excel.gainItemList)
        {
            // Items beyond the slot count are skipped. With 3 slots and 5 items, only the first 3
            // items show.
            if (i < gainItems.Count)
            {
                gainItems[i].gameObject.SetActive(true);
                gainItems[i].setItem(item);
                gainItems[i].setCallback(null, onClick_ItemDown, onClick_ItemUp);
            }
            ++i;
        }

        // Index 3 gets colorOdd, and index 0 or 4 gets colorEven.
        if (index % 2 != 0)
        {
            imgMain.color = colorOdd;
        }
        else
        {
            imgMain.color = colorEven;
        }
    }

    string getString(int rank)
    {
        // A negative rank shows the localized text for the Leaderboard_Info_EveryOne key instead
        // of a number.
        if (rank < 0)
        {
            return PanelContentExcelManager.GetContentText("Leaderboard_Info_EveryOne");
        }

        return rank.ToString();
    }

    public void onClick_ItemDown(ItemObject itemObj)
    {
        RectTransform itemPosition = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;

        NewToolTip.instance.Show(itemPosition, content,
           new List<ToolTipSide>() { ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    public void onClick_ItemUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
}
