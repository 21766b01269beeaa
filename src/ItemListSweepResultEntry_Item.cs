/*
 * Shows one item-list sweep row. setData sizes the row, its background and the grid to fit the
 * item count. show then spawns one item icon per entry, pausing between icons, and tells the popup
 * the row is done. Each icon opens an item tooltip on press and closes all tooltips on release.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class ItemListSweepResultEntry_Item : SweepResultEntry_Item
{
    public RectTransform rect;
    public RectTransform background;

    public GridLayoutGroup grid;

    private Queue<ItemDBEntity> itemQueue = new Queue<ItemDBEntity>();

    public override void setData(SweepResultEntry entry, System.Action<SweepResultEntry_Item> doneCallback)
    {
        base.setData(entry, doneCallback);
        ItemListSweepResultEntry itemEntry = (ItemListSweepResultEntry)entry;

        int itemCount = itemEntry.itemList.Count;
        // Rows round up: 7 items with constraintCount 4 give 2 rows, and an empty list gives 0
        // rows.
        int rowCount = Mathf.CeilToInt((float)itemCount / grid.constraintCount);

        // Spacing is counted above, between and below the rows: 2 rows of 100 with spacing 10 give
        // 200 + 30 = 230.
        float newRectHeight = (rowCount * grid.cellSize.y) + (grid.spacing.y * (rowCount + 1));

        rect.sizeDelta = new Vector2(rect.sizeDelta.x, newRectHeight);

        background.sizeDelta = new Vector2(background.sizeDelta.x, newRectHeight);

        RectTransform gridRect = grid.GetComponent<RectTransform>();
        gridRect.sizeDelta = new Vector2(gridRect.sizeDelta.x, newRectHeight);
    }

    public override void show()
    {
        StartCoroutine(showItems());
    }

    public IEnumerator showItems()
    {
        ItemListSweepResultEntry itemEntry = (ItemListSweepResultEntry)entry;

        // Removes icons left from earlier use so the grid holds only this entry's items.
        MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);

        foreach (ItemDBEntity item in itemEntry.itemList)
        {
            GameObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, grid.gameObject, GetType());

            ItemObject itemObject = itemObj.GetComponent<ItemObject>();

            itemObject.setDisplayParameter(true, true, true, true);

            itemObject.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);

            itemObject.setItem(item);
            // Runs after each icon, so n items take n + 1 waits once the final pause below is
            // added.
            yield return new WaitForSeconds(itemEntry.waitingTime);
        }

        yield return new WaitForSeconds(itemEntry.waitingTime);
        // Tells the popup to load its next entry; with an empty list this comes after the single
        // final wait.
        invokeCallback();
    }

    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform itemRect = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();

        content.item = itemObj.item;

        NewToolTip.instance.Show(itemRect, content, new List<ToolTipSide>()
        {
            ToolTipSide.Top,
            ToolTipSide.Right,
            ToolTipSide.Left,
            ToolTipSide.CenterOfRect,
            ToolTipSide.CenterOfScreen
        });
    }

    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
}
