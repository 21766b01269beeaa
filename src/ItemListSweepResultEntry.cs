/*
 * Holds the items one sweep result row will show, along with the base wait time and scroll flag.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;

public class ItemListSweepResultEntry : SweepResultEntry
{
    public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

    public ItemListSweepResultEntry(List<ItemDBEntity> itemList, float time = 0f, bool isChangePosition = true) : base(time, isChangePosition)
    {
        this.itemList = itemList;
    }
}
