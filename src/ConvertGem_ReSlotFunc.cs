/*
 * Gives each gem that sits in the slot a clone of a configured function. It keeps the gem's
 * previous function in storeTable, keyed by gem, so that function can be put back when the gem
 * leaves if isConvertBackAtLeave is set. onGemEnter records the old function and converts the gem,
 * and onGemLeave restores it and forgets the gem. recheckFunction rebuilds the table so it holds
 * at most the slot's current gem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 將GEM轉換一個ReGemFunction跟顔色，離開時歸回原類..
/// </summary>
public class ConvertGem_ReSlotFunc : ReGridSlotFuncBase
{
    /// <summary>
    /// 紀錄上一個GemFunc是哪個
    /// </summary>
    Dictionary<ReGemContainer, ReGemFuncBase> storeTable = new Dictionary<ReGemContainer, ReGemFuncBase>();
    /// <summary>
    /// 將格中GEM轉換成的功能.
    /// </summary>
    private ReGemFuncBase newGemFunc;
    /// <summary>
    /// 在離開時有沒有把功能換回來的效果.
    /// </summary>
    private bool isConvertBackAtLeave;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="newGemFunc"></param>
    /// <param name="isConvertBackAtLeave"></param>
    public ConvertGem_ReSlotFunc(ReGemGridSlot slot, ReGemFuncBase newGemFunc, bool isConvertBackAtLeave) : base(slot)
    {
        gridSlotType = RG_GridSlotFuncType.ConvertGem_ReSlotFunc;
        this.newGemFunc = newGemFunc;
        this.isConvertBackAtLeave = isConvertBackAtLeave;
    }

    public override void recheckFunction()
    {
        if (slot != null)
        {
            bool hasGem = false;
            KeyValuePair<ReGemContainer, ReGemFuncBase> pair = new KeyValuePair<ReGemContainer, ReGemFuncBase>();
            if (slot.finalGem != null)
            {
                // A gem that is already recorded keeps its stored original, so its converted
                // function is never saved as the one to restore.
                if (storeTable.ContainsKey(slot.finalGem))
                {
                    pair = new KeyValuePair<ReGemContainer, ReGemFuncBase>(slot.finalGem, storeTable[slot.finalGem]);
                }
                else
                {
                    pair = new KeyValuePair<ReGemContainer, ReGemFuncBase>(slot.finalGem, slot.finalGem.gemFunction);
                }
                hasGem = true;
            }
            // Entries for gems no longer in the slot are dropped here, and their functions are not
            // restored.
            storeTable.Clear();
            if (hasGem)
            {
                storeTable.Add(pair.Key, pair.Value);
                slot.finalGem.gemFunction = newGemFunc.clone(slot.finalGem);
                slot.finalGem.setPic();
            }
        }
    }

    public override void onGemEnter(ReGemContainer gem)
    {
        // The indexer overwrites rather than throws when the same gem enters twice, so the stored
        // original becomes whatever function the gem has at that moment.
        storeTable[gem] = gem.gemFunction;
        gem.gemFunction = newGemFunc.clone(gem);
        gem.setPic();
    }

    public override void onGemLeave(ReGemContainer gem)
    {
        if (!storeTable.ContainsKey(gem))
        {
            return;
        }
        if (isConvertBackAtLeave)
        {
            gem.gemFunction = storeTable[gem];
            gem.setPic();
        }
        storeTable.Remove(gem);
    }

}
