using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.DataStructures;

/// <summary>
/// The gem board: size_x by size_y ReGemGridSlots, made from ReGemController's slot prefab as
/// children of this object. A slot's local position is its bottom-left corner, (x, y) times
/// GEM_SLOT_WIDTH, so a local position maps back to its index by dividing by the width.
/// </summary>
public class ReGemGrid : MonoBehaviour
{
    public float GEM_SLOT_WIDTH = 100f;

    private ReGemGridSlot[,] _realGridSlots = new ReGemGridSlot[0, 0];
    public ReGemGridSlot[,] realGridSlots
    {
        get { return _realGridSlots; }
    }

    public int size_x
    {
        get { return _realGridSlots.GetLength(0); }
    }

    public int size_y
    {
        get { return _realGridSlots.GetLength(1); }
    }

    public RectTransform rectTransform
    {
        get { return GetComponent<RectTransform>(); }
    }

    public void init(int width, int height, RG_GravityDirection gravityDirection)
    {
        foreach (ReGemGridSlot oldSlot in _realGridSlots)
        {
            if (oldSlot != null)
            {
                Destroy(oldSlot.gameObject);
            }
        }
        _realGridSlots = new ReGemGridSlot[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                ReGemGridSlot slot = (ReGemGridSlot)Instantiate(ReGemController.Instance.prefab_GridSlot);
                slot.transform.SetParent(transform);
                slot.transform.localScale = Vector3.one;
                slot.transform.localPosition = new Vector3(x * GEM_SLOT_WIDTH, y * GEM_SLOT_WIDTH, 0f);
                slot.name = "Slot_" + x + "_" + y;
                _realGridSlots[x, y] = slot;
                slot.init(x, y);
            }
        }
        rectTransform.sizeDelta = new Vector2(width * GEM_SLOT_WIDTH, height * GEM_SLOT_WIDTH);
    }

    public DorvimexTuple<int, int> getIndexFromVector3(Vector3 localPosition)
    {
        return new DorvimexTuple<int, int>(Mathf.FloorToInt(localPosition.x / GEM_SLOT_WIDTH), Mathf.FloorToInt(localPosition.y / GEM_SLOT_WIDTH));
    }

    public ReGemGridSlot getGridSlotFromIndex(DorvimexTuple<int, int> index)
    {
        return getGridSlotFromIndex(index.item1, index.item2);
    }

    /// <summary>
    /// Null outside the board.
    /// </summary>
    public ReGemGridSlot getGridSlotFromIndex(int x, int y)
    {
        if (x < 0 || y < 0 || x >= size_x || y >= size_y)
        {
            return null;
        }
        return _realGridSlots[x, y];
    }

    /// <summary>
    /// The slot distance steps from slot toward direction, or null past the edge.
    /// </summary>
    public ReGemGridSlot getNextSlot(ReGemGridSlot slot, RG_GravityDirection direction, int distance)
    {
        if (slot == null)
        {
            return null;
        }
        Vector2 step = ReGemEnumFunction.getDirectionParsing((int)direction);
        return getGridSlotFromIndex(slot.realIndex_x + (int)step.x * distance, slot.realIndex_y + (int)step.y * distance);
    }

    /// <summary>
    /// Where new gems may come in under the current gravity: for each line along the gravity, the
    /// empty slots behind the last gem of that line, each paired with a start position outside the
    /// board on the side the gems fall from. The deeper a slot, the nearer its start position, so
    /// gems of a line keep their order while they fall.
    /// </summary>
    public List<DorvimexTuple<Vector3, ReGemGridSlot>> getAvalibleSpawnAndDropSlot()
    {
        List<DorvimexTuple<Vector3, ReGemGridSlot>> ret = new List<DorvimexTuple<Vector3, ReGemGridSlot>>();
        RG_GravityDirection gravity = ReGemController.Instance.gravityDirection;
        Vector2 fall = ReGemEnumFunction.getDirectionParsing((int)gravity);
        if (fall == Vector2.zero)
        {
            return ret;
        }
        bool alongX = fall.x != 0;
        int lineCount = alongX ? size_y : size_x;
        int lineLength = alongX ? size_x : size_y;
        for (int line = 0; line < lineCount; line++)
        {
            // Slots of the line ordered from the gravity end back to the side gems come from.
            List<ReGemGridSlot> slots = new List<ReGemGridSlot>();
            for (int i = 0; i < lineLength; i++)
            {
                int step = (fall.x > 0 || fall.y > 0) ? lineLength - 1 - i : i;
                ReGemGridSlot slot = alongX ? _realGridSlots[step, line] : _realGridSlots[line, step];
                if (slot.slotType != RG_GridSlotType.Blocking)
                {
                    slots.Add(slot);
                }
            }
            int firstEmpty = slots.Count;
            while (firstEmpty > 0 && slots[firstEmpty - 1].finalGem == null)
            {
                firstEmpty--;
            }
            if (firstEmpty == slots.Count)
            {
                continue;
            }
            Vector3 edge = slots[slots.Count - 1].transform.localPosition;
            Vector3 back = -(Vector3)fall * GEM_SLOT_WIDTH;
            for (int i = firstEmpty; i < slots.Count; i++)
            {
                Vector3 position = edge + back * (i - firstEmpty + 1);
                ret.Add(new DorvimexTuple<Vector3, ReGemGridSlot>(position, slots[i]));
            }
        }
        return ret;
    }
}
