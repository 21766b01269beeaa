/*
 * An abstract UI component that pages through a list of GameObjects by showing them in three
 * reused slots, Previous, Center and Next, inside one layout object, Item, which it moves with a
 * velocity built from pointer drags. Start collects Data from the children of DataPool, fills the
 * slots through SetData, which subclasses override, and can fix anchors and pivots. The pointer
 * handlers drive a three-state machine, and Update moves Item each frame by that velocity. Update
 * clamps movement at the ends, shifts the current index one cell at a time and refills the slots,
 * and after release settles onto a whole cell. MoveToNextItem and MoveToPreviousItem jump one item
 * directly and raise callbacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// All movement is measured against Item.cellSize, so one cell of offset on the scroll axis equals
/// one item of index.
/// </summary>
public abstract class ItemScrollView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
	/// <summary>
	/// SetItemData appends the pool's children here without clearing the list, so entries assigned
	/// beforehand stay in front of them.
	/// </summary>
	public List<GameObject> Data;
	public ScrollType Type;
	/// <summary>
	/// The transform of this layout is what moves; its cellSize on the scroll axis sets the step
	/// size and every snap threshold.
	/// </summary>
	public GridLayoutGroup Item;
    private int m_defaultIndex = 0;
	/// <summary>
	/// The setter moves the current index as well and refills the slots at once, with no range
	/// check; SetData returns early for an index outside 0..Count-1.
	/// </summary>
	public int DefaultIndex {
		get {
			return m_defaultIndex;
		}
		set {
            m_defaultIndex = value;
            m_itemIndex = value;
			setContent ();
        }
	}

    /// <summary>
    /// This is the index shown in Center, and every slot refill and clamp is computed from it.
    /// </summary>
    private int m_itemIndex;
    public int CurrentIndex
    {
        get
        {
            return m_itemIndex;
        }
    }

    /// <summary>
    /// Clamped to the last index, so at the end it equals the current index; for example, with 3
    /// items and index 2 it returns 2.
    /// </summary>
    public int NextIndex
    {
        get
        {
            if(m_itemIndex + 1 >= Data.Count )
            {
                return Data.Count - 1;
            }
            return m_itemIndex + 1;
        }
    }

    /// <summary>
    /// Clamped to 0, so at the first item it equals the current index.
    /// </summary>
    public int PreviousIndex
    {
        get
        {
            if(m_itemIndex - 1 < 0)
            {
                return 0;
            }

            return m_itemIndex - 1; 
        }
    }

	/// <summary>
	/// While the pointer is down, speeds at or below this are zeroed, so a finger that has stopped
	/// also stops the content.
	/// </summary>
	protected static float s_draggingVelocityThreshold = 5f; //Item 開始 絕對速度
    /// <summary>
    /// After release, the settling logic in Update waits until speed falls to half a cell on the
    /// scroll axis; for example, a cell width of 200 gives 100.
    /// </summary>
    protected float s_endDragVelocityThreshold {
        get
        {
            if (Type == ScrollType.Horizontal)
            {
                return Item.cellSize.x / 2;//Item 位置 寬度的一半
        }
        else 
            return Item.cellSize.y / 2;
    }
}

	/// <summary>
	/// Scales both how much each drag delta adds to the velocity and how fast UpdateSpeed removes
	/// it.
	/// </summary>
	protected static float s_draggingMultiplier =5f;
	/// <summary>
	/// Once the offset is within this many local units of its target, settling ends by placing Item
	/// exactly on the target.
	/// </summary>
	protected static float s_dragFinishThreshold = 5f; // Item 抬起之後 最終位置

    /// <summary>
    /// In Stop, Update does nothing; pointer down sets Dragging and pointer up sets EndDrag.
    /// </summary>
    private enum DragState
    {
        Stop = 0,
        Dragging,
        EndDrag
    }

    private DragState m_state = DragState.Stop;
    /// <summary>
    /// Only the component on the axis chosen by Type is read or changed.
    /// </summary>
    private Vector2 m_velocity = new Vector2(0,0);
    public float ScrollSensitivity = 1f;
    /// <summary>
    /// Update's settling projection divides by this value, so it must be nonzero.
    /// </summary>
    public float DecelerationRate = 1f;

	/// <summary>
	/// Previous and Next are hidden when the pool holds a single item.
	/// </summary>
	public GameObject Previous;
	public GameObject Center;
	public GameObject Next;
    /// <summary>
    /// When set, the view starts on the last item instead of index 0.
    /// </summary>
    public bool isDataInvert;
    /// <summary>
    /// Reverses the order in which the pool's children are added to Data.
    /// </summary>
    public bool isScrollInvert;
    /// <summary>
    /// These fire only from MoveToPreviousItem and MoveToNextItem, not when a drag settles on a new
    /// item.
    /// </summary>
    public Action OnPrevious;
    public Action OnNext;
	public GameObject DataPool;

    /// <summary>
    /// When true, Start rewrites the anchors and pivots of this object and of Item.
    /// </summary>
    private bool lockAnchor;
    /// <summary>
    /// Set only when DataPool has exactly one child; it turns setContent into a no-op and hides the
    /// outer slots.
    /// </summary>
    private bool ifOnlyOneData;

    void	Awake	()	{	
	}
	/// <summary>
	/// Data has to be collected before anchors are set; an override of Start must call this base
	/// method for the view to fill.
	/// </summary>
	protected virtual void Start () {
		
		dataInit ();
		lockAnchorSetting ();
	}

	/// <summary>
	/// Applies fixed anchors and pivots for the chosen axis; any other Type leaves both
	/// RectTransforms as they are.
	/// </summary>
	protected void lockAnchorSetting () {
		if (lockAnchor) {
			var me = this.gameObject.GetComponent<RectTransform> ();
			RectTransform item = Item.GetComponent<RectTransform> ();
			if (Type == ScrollType.Horizontal) {
				me.anchorMax = new Vector2 (1, 0.5f);
				me.anchorMin = new Vector2 (1, 0.5f);
				me.pivot = new Vector2 (0, 1);
				item.anchorMax = new Vector2 (0, 0.5f);
				item.anchorMin = new Vector2 (0, 0.5f);
				item.pivot = new Vector2 (1, 0.5f);
			} else if (Type == ScrollType.Vertical) {
				me.anchorMax = new Vector2 (0.5f, 1);
				me.anchorMin = new Vector2 (0.5f, 1);
				me.pivot = new Vector2 (0.5f, 1);
				item.anchorMax = new Vector2 (0.5f, 1);
				item.anchorMin = new Vector2 (0.5f, 1);
				item.pivot = new Vector2 (0.5f, 0f);
			}
		}
	}

	/// <summary>
	/// Collects Data, picks the starting index, fills the slots, and then shows or hides the outer
	/// slots.
	/// </summary>
	protected void dataInit () {
		SetItemData ();
        if (isDataInvert)
        {
            // This runs before setContent so that Center shows the last item on the first fill.
            m_itemIndex = Data.Count - 1;
        }
        setContent();
        // With one item, setContent returned early, so Center is filled here instead.
        handleOne_or_TwoData();

        if (ifOnlyOneData)
        {
            Previous.gameObject.SetActive(false);
            Center.gameObject.SetActive(true);
            Next.gameObject.SetActive(false);
        }
        else
        {
            Previous.gameObject.SetActive(true);
            Center.gameObject.SetActive(true);
            Next.gameObject.SetActive(true);
        }
    }

    private void handleOne_or_TwoData()
    {
        if (ifOnlyOneData)
        {
            SetData(m_itemIndex, Center);
        }
    }

    /// <summary>
    /// Subclasses override this to put Data[index] into the given slot; the base body has no effect
    /// and returns early for an index outside 0..Count-1.
    /// </summary>
    public virtual void	SetData	(int index, GameObject item) {
		if (index < 0 || index > Data.Count - 1) {
			return;
		}
	}

	/// <summary>
	/// Refills all three slots around m_itemIndex and is called after every change of index.
	/// </summary>
	protected void setContent () {
        if (ifOnlyOneData) return;

        if (checkHead(PreviousIndex))
        {
        }
        else
        {
            SetData(PreviousIndex, Previous);
        }
        SetData(m_itemIndex, Center);
        if (checkTail(NextIndex))
        {
        }
        else
        {
            SetData(NextIndex, Next);
        }
	}

	/// <summary>
	/// At the first or last item, clamps nowPos back to 0 when it would move past the end, and
	/// returns true so Update skips its wrap loops; for example, with a cell width of 200 at the
	/// first item, a horizontal nowPos of 30 gives posSum -70, which is above -100, so nowPos
	/// becomes 0.
	/// </summary>
	private bool reachBorder (ref float nowPos) {
		// In vertical mode, negative y is blocked at the first item and positive y at the last,
		// matching the direction of the wrap loops in Update.
		if (Type == ScrollType.Vertical) {
			if (checkHead (m_itemIndex - 1)) {
				float posSum = nowPos + Item.cellSize.y / 2;
                float item_Y_border = Item.cellSize.y / 2;

                if (posSum < (item_Y_border))
                {
                    float overDistance = Mathf.Abs(posSum - (item_Y_border));

                    nowPos += overDistance;
                    return true;
                }
			} else if (checkTail (m_itemIndex + 1)) {
				float posSum = nowPos + Item.cellSize.y / 2 - Item.cellSize.y;
                float item_Y_border = -1 * Item.cellSize.y / 2;
                if (posSum > item_Y_border)
                {
                    float overDistance = Mathf.Abs(posSum - item_Y_border);

                    nowPos -= overDistance;
                    return true;
                }
			}
		} else if (Type == ScrollType.Horizontal) {
			// In horizontal mode, positive x, which leads to the previous item, is blocked at the
			// first item, and negative x at the last.
			if (checkHead (m_itemIndex - 1)) {
				float posSum = nowPos - Item.cellSize.x /2 ;
				float item_Y_border = -1 * Item.cellSize.x /2 ;

				if (posSum > (item_Y_border)) {
					float overDistance = Mathf.Abs (posSum - (item_Y_border));

					nowPos -= overDistance;
                    return true;
                }
			} else if (checkTail (m_itemIndex + 1)) {
				float posSum = nowPos + Item.cellSize.x / 2;
				float item_Y_border = 1 * Item.cellSize.x / 2;
				if (posSum < item_Y_border) {
					float overDistance = Mathf.Abs (posSum - item_Y_border);

					nowPos += overDistance;
                    return true;

                }
			}
		}
        return false;
	}

	/// <summary>
	/// True when the index lies before the first item.
	/// </summary>
	private bool checkHead (int i) {
		if (i < 0 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when the index lies past the last item.
	/// </summary>
	private bool checkTail (int i) {
		if (i > Data.Count-1 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Appends each child of DataPool to Data and then hides the pool; the children keep their
	/// parent, and with no pool Data and ifOnlyOneData stay as they are.
	/// </summary>
	private void SetItemData () {
        if (DataPool == null)
        {
            return;
        }

		if (isScrollInvert) {
			for (int i = DataPool.transform.childCount - 1 ; i > -1	; i--) {
				Data.Add (DataPool.transform.GetChild (i).gameObject);
			}
		} else {
			for (int i = 0; i < DataPool.transform.childCount; i++) {
				Data.Add (DataPool.transform.GetChild (i).gameObject);
			}
		}

        // The pool's own child count is used here, so items already in Data before this call do
        // not count.
        if(DataPool.transform.childCount == 1)
        {
            ifOnlyOneData = true;
        }
		DataPool.gameObject.SetActive (false);
	}

    /// <summary>
    /// Decays velocity by v times dt times DecelerationRate times 5 each frame; with dt 0.016 and a
    /// rate of 1, the speed drops to 0.92 of its value. Both states use the same formula.
    /// </summary>
    private void UpdateSpeed()
    {
        if (Type == ScrollType.Horizontal)
        {
            float val = 0;
            if (m_state == DragState.Dragging)
            {
                val = -m_velocity.x * Time.deltaTime * DecelerationRate * s_draggingMultiplier;
            }
            else if (m_state == DragState.EndDrag)
            {
                val = -m_velocity.x * Time.deltaTime * DecelerationRate * s_draggingMultiplier;
            }
            m_velocity.x += val;
        }
        else
        {
            float val = 0;
            if (m_state == DragState.Dragging)
            {
                val = -m_velocity.y * Time.deltaTime * DecelerationRate * s_draggingMultiplier;
            }
            else if (m_state == DragState.EndDrag)
            {
                val = -m_velocity.y * Time.deltaTime * DecelerationRate * s_draggingMultiplier;
            }
            m_velocity.y += val;
        }
    }

    private void Update()
    {
        // Nothing moves until a pointer goes down, and returning to Stop halts all motion.
        if (m_state == DragState.Stop) return;


        Vector3 pos = new Vector3(0, 0, Item.transform.localPosition.z);
        if (Type == ScrollType.Horizontal)
        {
            pos.y = Item.transform.localPosition.y;
            pos.x = Item.transform.localPosition.x + m_velocity.x * Time.deltaTime;
            // When the position was clamped at an end, no index change can happen this frame.
            if (reachBorder(ref pos.x))
            {
            }
            else
            {
                // Each full cell moved right steps back one item and re-centres by one width; the
                // loop handles fast frames. For example, with a width of 200, x=450 runs twice and
                // leaves x=50.
                while (pos.x >= Item.cellSize.x)
                {
                    pos.x = pos.x - Item.cellSize.x;
                    m_itemIndex = PreviousIndex;
                    setContent();
                }

                // Each full cell moved left steps forward one item.
                while (pos.x <= -Item.cellSize.x)
                {
                    pos.x = pos.x + Item.cellSize.x;
                    m_itemIndex = NextIndex;
                    setContent();
                }
            }
            Item.transform.localPosition = new Vector3(pos.x, pos.y, 0);

            if (m_state == DragState.Dragging)
            {
                if (Mathf.Abs(m_velocity.x) <= s_draggingVelocityThreshold)
                {
                    m_velocity.x = 0;
                }
                else
                {
                    UpdateSpeed();
                }
            }
            else if (m_state == DragState.EndDrag)
            {
                // Settling starts only once the release speed is at or below half a cell.
                if (Mathf.Abs(m_velocity.x) <= s_endDragVelocityThreshold)
                {
                    // Projects where the offset would come to rest, v/rate/2 + x; for example,
                    // with a width of 200, x=70 and v=80 at rate 1, total is 110, which lies
                    // between 100 and 200, so Item settles onto the previous item.
                    float total = (m_velocity.x / DecelerationRate) / 2 + Item.transform.localPosition.x;
                    if (total > Item.cellSize.x / 2 && total < Item.cellSize.x)
                    {
                        // When Item is close to a full cell, it snaps to 0, commits the new index
                        // and stops.
                        if (Item.cellSize.x - Item.transform.localPosition.x < s_dragFinishThreshold)
                        {
                            Item.transform.localPosition = new Vector3(0, Item.transform.localPosition.y, Item.transform.localPosition.z);
                            m_itemIndex = PreviousIndex;

                            setContent();

                            m_velocity.x = 0;
                            m_state = DragState.Stop;
                        }
                        else
                        {
                            // This velocity makes v/rate/2 equal the remaining distance, so the
                            // projected rest point lands exactly on the cell edge.
                            m_velocity.x = (Item.cellSize.x - Item.transform.localPosition.x) * DecelerationRate * 2;
                        }
                    }
                    else if (total < -Item.cellSize.x / 2 && total > -Item.cellSize.x)
                    {
                        if (Item.transform.localPosition.x + Item.cellSize.x < s_dragFinishThreshold)
                        {
                            Item.transform.localPosition = new Vector3(0, Item.transform.localPosition.y, Item.transform.localPosition.z);
                            m_itemIndex = NextIndex;

                            setContent();


                            m_velocity.x = 0;
                            m_state = DragState.Stop;
                        }
                        else
                        {
                            m_velocity.x = (-Item.cellSize.x - Item.transform.localPosition.x) * DecelerationRate * 2;
                        }
                    }
                    else if (total > -Item.cellSize.x / 2 && total < Item.cellSize.x / 2)
                    {
                        if (Mathf.Abs(Item.transform.localPosition.x) < s_dragFinishThreshold)
                        {
                            Item.transform.localPosition = new Vector3(0, Item.transform.localPosition.y, Item.transform.localPosition.z);
                            m_velocity.x = 0;
                            m_state = DragState.Stop;

                        }
                        else
                        {
                            m_velocity.x = (-Item.transform.localPosition.x) * DecelerationRate * 2;
                        }

                    }
                    else
                    {
                        // A projection beyond one cell just keeps decaying until a later frame
                        // brings it into range.
                        UpdateSpeed();
                    }
                }
                else
                {
                    UpdateSpeed();
                }

            }


        }
        else if (Type == ScrollType.Vertical)
        {
            pos.x = Item.transform.localPosition.x;
            pos.y = Item.transform.localPosition.y + m_velocity.y * Time.deltaTime;
            if (reachBorder(ref pos.y))
            {
            }
            else
            {
                // In vertical mode, positive y leads to the next item, the opposite of horizontal
                // mode.
                while (pos.y >= Item.cellSize.y)
                {
                    pos.y = pos.y - Item.cellSize.y;
                    m_itemIndex = NextIndex;

                    setContent();
                }

                while (pos.y <= -Item.cellSize.y)
                {
                    pos.y = pos.y + Item.cellSize.y;
                    m_itemIndex = PreviousIndex;
                    setContent();
                }
            }
            Item.transform.localPosition = new Vector3(pos.x, pos.y, 0);

            if (m_state == DragState.Dragging)
            {
                if (Mathf.Abs(m_velocity.y) <= s_draggingVelocityThreshold)
                {
                    m_velocity.y = 0;
                }
                else
                {
                    UpdateSpeed();
                }
            }
            else if (m_state == DragState.EndDrag)
            {
                if (Mathf.Abs(m_velocity.y) <= s_endDragVelocityThreshold)
                {
                    // Same projection as the horizontal case, but a positive y offset settles onto
                    // the next item here, as the wrap loops above treat positive y as next.
                    float total = (m_velocity.y / DecelerationRate) / 2 + Item.transform.localPosition.y;
                    if (total > Item.cellSize.y / 2 && total < Item.cellSize.y)
                    {
                        if (Item.cellSize.y - Item.transform.localPosition.y < s_dragFinishThreshold)
                        {
                            Item.transform.localPosition = new Vector3(Item.transform.localPosition.x, 0, Item.transform.localPosition.z);
                            m_itemIndex = NextIndex;

                            setContent();


                            m_velocity.y = 0;
                            m_state = DragState.Stop;

                        }
                        else
                        {
                            m_velocity.y = (Item.cellSize.y - Item.transform.localPosition.y) * DecelerationRate * 2;
                        }
                    }
                    else if (total < -Item.cellSize.y / 2 && total > -Item.cellSize.y)
                    {
                        if (Item.transform.localPosition.y + Item.cellSize.y < s_dragFinishThreshold)
                        {
                            Item.transform.localPosition = new Vector3(Item.transform.localPosition.x, 0, Item.transform.localPosition.z);
                            m_itemIndex = PreviousIndex;

                            setContent();


                            m_velocity.y = 0;
                            m_state = DragState.Stop;
                        }
                        else
                        {
                            m_velocity.y = (-Item.cellSize.y - Item.transform.localPosition.y) * DecelerationRate * 2;
                        }
                    }
                    else if (total > -Item.cellSize.y / 2 && total < Item.cellSize.y / 2)
                    {
                        if (Mathf.Abs(Item.transform.localPosition.y) < s_dragFinishThreshold)
                        {
                            Item.transform.localPosition = new Vector3(Item.transform.localPosition.x, 0, Item.transform.localPosition.z);
                            m_velocity.y = 0;
                        }
                        else
                        {
                            m_velocity.y = -Item.transform.localPosition.y * DecelerationRate * 2;
                        }

                    }
                    else
                    {
                        UpdateSpeed();
                    }
                }
                else
                {
                    UpdateSpeed();
                }

            }
        }
    }

    //速度
	public void OnDrag (PointerEventData ev) {
		// Each drag event adds to the velocity instead of setting the position; for example, a
		// delta of 4 with sensitivity 1 adds 20.
		if (Type == ScrollType.Horizontal) {
			m_velocity.x += ev.delta.x * ScrollSensitivity * s_draggingMultiplier;
        }
        else if (Type == ScrollType.Vertical)
        {
            m_velocity.y += ev.delta.y * ScrollSensitivity * s_draggingMultiplier;
        }
    }

    public void OnPointerDown(PointerEventData ev)
    {
        // Velocity is not reset here, so any motion left from before keeps going and decays while
        // dragging.
        m_state = DragState.Dragging;//觸碰到
    }

    public void OnPointerUp(PointerEventData ev)
    {
        // Hands control to the settling branch in Update.
        m_state = DragState.EndDrag;//抬起來
    }

    public int GetIndex()
    {
        return CurrentIndex;
    }
   
	/// <summary>
	/// Steps forward with clamping, refills, resets the axis offset and clears the velocity, and
	/// leaves m_state as it was. OnNext still fires at the last item, where the index stays the
	/// same.
	/// </summary>
	public void MoveToNextItem() {
		m_itemIndex = NextIndex;

		setContent ();
		if (Type == ScrollType.Horizontal) {
			Item.transform.localPosition = new Vector3 (0, Item.transform.localPosition.y, Item.transform.localPosition.z);
		} else if (Type == ScrollType.Vertical) {
			Item.transform.localPosition = new Vector3 (Item.transform.localPosition.x, 0, Item.transform.localPosition.z);
		}
		m_velocity = new Vector2 (0, 0);

        if (OnNext != null)
        {
            OnNext();
        }
	}

	/// <summary>
	/// The mirror of MoveToNextItem; OnPrevious still fires at index 0.
	/// </summary>
	public void MoveToPreviousItem() {

		m_itemIndex = PreviousIndex;

		setContent ();
		if (Type == ScrollType.Horizontal) {

			Item.transform.localPosition = new Vector3 (0, Item.transform.localPosition.y, Item.transform.localPosition.z);
		} else if (Type == ScrollType.Vertical) {

			Item.transform.localPosition = new Vector3 (Item.transform.localPosition.x, 0, Item.transform.localPosition.z);
		}
		m_velocity = new Vector2 (0, 0);

        if (OnPrevious != null)
        {
            OnPrevious();
        }
    }

}
