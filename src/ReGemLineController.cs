/*
 * Draws UI lines between pairs of grid slots and keeps at most one line per unordered pair.
 * ReGemLine puts start and end markers on the slot middles and stretches a rotated line rect
 * between them, showing or hiding itself through CanvasGroup alpha. ReGemLineController is a
 * singleton whose create, delete and clear calls do nothing until init has run. Lines come from
 * gemLinePool, are tracked in currentAliveLines under a canonical slot order, and return to the
 * pool when deleted or cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;

public class ReGemLine : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    public RectTransform rectStart;
    public RectTransform rectEnd;
    public RectTransform rectLine;

    public void init()
    {
        setVisable(false);
    }

    public void setData(ReGemGridSlot slotFrom, ReGemGridSlot slotTo)
    {
        this.transform.localPosition = Vector3.zero;
        // Vector from slotTo to slotFrom, used both to rotate the line and for its length.
        Vector3 lineDirection = slotFrom.middlePosition - slotTo.middlePosition;

        rectStart.transform.position = slotFrom.middlePosition;
        rectEnd.transform.position = slotTo.middlePosition;
        rectLine.transform.position = (slotFrom.middlePosition + slotTo.middlePosition)/2;
        rectLine.localRotation = Quaternion.FromToRotation(Vector3.right, lineDirection);

        // Converts world length to local size using only the x scale, e.g. slots 200 world units
        // apart under a lossy scale of 2 give a width of 100.
        lineDirection *= 1 / this.transform.lossyScale.x;

        rectLine.sizeDelta = new Vector2(lineDirection.magnitude, rectLine.sizeDelta.y);
    }

    public void setVisable(bool isVisable)
    {
        canvasGroup.alpha = isVisable ? 1 : 0;
    }
}


public class ReGemLineController : MonoBehaviour
{
    public GemLinePool gemLinePool = new GemLinePool();
    private static ReGemLineController _instance;
    public static ReGemLineController Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private bool isInit = false;

    /// <summary>
    /// Key slot, then target slot, then the line joining them.
    /// </summary>
    private Dictionary<ReGemGridSlot, Dictionary<ReGemGridSlot, ReGemLine>> currentAliveLines
        = new Dictionary<ReGemGridSlot, Dictionary<ReGemGridSlot, ReGemLine>>();

    public void init()
    {
        isInit = true;
    }


    public bool createOneLine(ReGemGridSlot slotFrom, ReGemGridSlot slotTo)
    {
        if(isInit == false)
        {
            return false;
        }

        if(slotFrom == null || slotTo == null)
        {
            return false;
        }

        ReGemGridSlot keySlot = null;
        ReGemGridSlot targetSlot = null;

        // Canonical order: the slot with the larger realIndex_x is the key, ties going to the
        // larger or equal realIndex_y, e.g. (2,3) and (2,5) both map to key (2,5), target (2,3),
        // in either argument order.
        if(slotFrom.realIndex_x > slotTo.realIndex_x)
        {
            keySlot = slotFrom;
            targetSlot = slotTo;
        }
        else if(slotFrom.realIndex_x == slotTo.realIndex_x && slotFrom.realIndex_y >= slotTo.realIndex_y)
        {
            keySlot = slotFrom;
            targetSlot = slotTo;
        }
        else
        {
            keySlot = slotTo;
            targetSlot = slotFrom;
        }

        // A pair already drawn is refused and keeps its existing line.
        if(currentAliveLines.ContainsKey(keySlot) && currentAliveLines[keySlot].ContainsKey(targetSlot))
        {
            return false;
        }

        ReGemLine oneLine = fetchOneLine();

        oneLine.setData(keySlot, targetSlot);
        oneLine.setVisable(true);
        // Moves the new line last among its siblings so the UI draws it on top.
        oneLine.transform.SetAsLastSibling();

        if (currentAliveLines.ContainsKey(keySlot) == false)
        {
            currentAliveLines.Add(keySlot,new Dictionary<ReGemGridSlot, ReGemLine>());
        }

        currentAliveLines[keySlot][targetSlot] = oneLine;

        return true;

    }



    /// <summary>
    /// Returns true only when a tracked line was found, hidden and returned to the pool; the key's
    /// inner dictionary stays even when it becomes empty.
    /// </summary>
    public bool deleteOneLine(ReGemGridSlot slotFrom, ReGemGridSlot slotTo)
    {
        if(isInit == false)
        {
            return false;
        }

        if(slotFrom == null || slotTo == null)
        {
            return false;
        }

        ReGemGridSlot keySlot = null;
        ReGemGridSlot targetSlot = null;

        // Same canonical ordering as createOneLine, so either argument order finds the stored
        // line.
        if(slotFrom.realIndex_x > slotTo.realIndex_x)
        {
            keySlot = slotFrom;
            targetSlot = slotTo;
        }
        else if(slotFrom.realIndex_x == slotTo.realIndex_x && slotFrom.realIndex_y >= slotTo.realIndex_y)
        {
            keySlot = slotFrom;
            targetSlot = slotTo;
        }
        else
        {
            keySlot = slotTo;
            targetSlot = slotFrom;
        }

        ReGemLine oneLine = null;

        bool hasFetchLine = false;

        if(currentAliveLines.ContainsKey(keySlot) && currentAliveLines[keySlot].ContainsKey(targetSlot))
        {
            oneLine = currentAliveLines[keySlot][targetSlot];
            currentAliveLines[keySlot].Remove(targetSlot);
        }

        if(oneLine != null)
        {
            oneLine.setVisable(false);
            gemLinePool.destroyOneComponent(oneLine);
            hasFetchLine = true;
        }
        return hasFetchLine;
    }

    private ReGemLine fetchOneLine()
    {
        if(isInit == false)
        {
            return null;
        }
        return gemLinePool.getOneComponent();
        
    }

    /// <summary>
    /// Hides and pools every tracked line, then forgets them all.
    /// </summary>
    public void clearAllLines()
    {
        if (isInit == false)
            return;

        foreach (var dic in currentAliveLines)
        {
            foreach (var keyValue in dic.Value)
            {
                keyValue.Value.setVisable(false);
                gemLinePool.destroyOneComponent(keyValue.Value);
            }
        }
        currentAliveLines.Clear();
    }
}
