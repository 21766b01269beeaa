/*
 * Converts between two-digit direction codes, vectors and gravity directions.
 */
using System;
using UnityEngine;

public static class ReGemEnumFunction
{
    public static Vector2 getDirectionParsing(int direction)
    {
        // Tens digit is x+2, units digit is y+2: 32 gives (1,0). Codes of 10 or less yield the
        // zero vector.
        if (direction > 10)
        {
            int tempY = direction % 10 - 2;
            int tempX = direction / 10 - 2;
            return new Vector2(tempX, tempY);
        }
        return new Vector2(0, 0);
    }

    public static Vector2 getDirectionParsing(this RG_GravityDirection direction)
    {
        return getDirectionParsing((int)direction);
    }

    public static RG_GravityDirection getDirection(this Vector3 vector)
    {
        if (vector.x == 0 && vector.y == 0)
        {
            return RG_GravityDirection.Middle;
        }
        // The larger axis wins, and a tie goes vertical: (1,1) returns Up.
        if (Mathf.Abs(vector.x) > Mathf.Abs(vector.y))
        {
            if (vector.x > 0)
            {
                return RG_GravityDirection.Right;
            }
            return RG_GravityDirection.Left;
        }
        else
        {
            if (vector.y > 0)
            {
                return RG_GravityDirection.Up;
            }
            return RG_GravityDirection.Down;
        }
    }

    public static RG_GemDirection getGemSlotDirection(ReGemGridSlot slotFrom, ReGemGridSlot slotTo)
    {
        int diffX = slotTo.realIndex_x - slotFrom.realIndex_x;
        int diffY = slotTo.realIndex_y - slotFrom.realIndex_y;
        // Encodes the slot offset the same way: moving from x 3 to x 2 gives 12. Codes that are
        // not enum members return NotNeighbor.
        int index = (diffX + 2) * 10 + diffY + 2;
        if (Enum.IsDefined(typeof(RG_GemDirection), index))
        {
            return (RG_GemDirection)index;
        }
        return RG_GemDirection.NotNeighbor;
    }
}
