/*
 * Base view for one sweep result row. setData stores the entry and the popup's done callback. show
 * waits the entry's time and then fires that callback, and setPosition stacks the row in the grid.
 * Subclasses override setData or show to add their own content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SweepResultEntry_Item : MonoBehaviour
{
    public SweepResultEntry entry;

    private System.Action<SweepResultEntry_Item> doneCallback;

    private float waitingTime;

    public virtual void setData(SweepResultEntry entry, System.Action<SweepResultEntry_Item> doneCallback)
    {
        this.entry = entry;

        this.doneCallback = doneCallback;

        waitingTime = entry.waitingTime;
    }

    public virtual void show()
    {
        StartCoroutine(waitTimeAndCallback());
    }

    public IEnumerator waitTimeAndCallback()
    {
        yield return new WaitForSeconds(waitingTime);
        invokeCallback();
    }

    public virtual void invokeCallback()
    {
        if(doneCallback != null)
        {
            doneCallback(this);
        }
    }

    /// <summary>
    /// Places the row at yPos and returns the y for the next row: yPos 0 with height 80 returns
    /// -80.
    /// </summary>
    public float setPosition(float yPos)
    {
        var itemRect = this.gameObject.GetComponent<RectTransform>();
        float itemRectHeight = itemRect.rect.height;

        Vector3 position = this.transform.localPosition;
        position.y = yPos;
        this.transform.localPosition = position;

        yPos = yPos + (itemRectHeight * -1);
        return yPos;
    }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
