/*
 * Pages through the child objects of a grid RectTransform and shows one item at a time. Swipes and
 * GoNextItem/GoPreviousItem put a move into a queue. Update runs at most one queued move per
 * frame, and only while no slide is running, so slides never overlap. A move updates the current
 * index and shows the target item. It then starts a coroutine on CoroutineRunner that slides Grid
 * by one cell plus spacing, and endOfMove hides both neighbours when the slide ends. An optional
 * lock index caps forward movement, and callbacks report index changes and reaching the lock.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ChangeViewGrid : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public enum LayoutType
    {
        LeftToRight,
        RightToLeft,
    }

    /// <summary>
    /// The slide step is distance / MoveSpeed, so this is the number of fixed-update steps per
    /// slide, not units per second. For example, with a cell width of 200, spacing of 10 and
    /// MoveSpeed 60, each step moves 3.5 units.
    /// </summary>
    public float MoveSpeed = 60f;
    public RectTransform Grid;
    public GridLayoutGroup GridLayout;
    public Action MovingAction;

    /// <summary>
    /// Read only by ResetGrid.
    /// </summary>
    public Vector2 ResetPosition = Vector2.zero;

    public int CurrentItemIndex {
        get {
            return m_itemIndex;
        }
    }

    public int HeadIndex {
        get {
            return 0;
        }
    }

    public int TailIndex {
        get {
            return m_dataList.Count - 1;
        }
    }

    /// <summary>
    /// Clamped at TailIndex, so at the last item it equals m_itemIndex, and moveNextAction treats
    /// that as "no move". With an empty list TailIndex is -1, so no forward move happens.
    /// </summary>
    private int m_nextItemIndex {
        get {
            if(m_itemIndex >= TailIndex) {
                return TailIndex;
            }
            return m_itemIndex + 1;
        }
    }

    /// <summary>
    /// Clamped at HeadIndex (0), so at the first item it equals m_itemIndex, and movePreviousAction
    /// does nothing.
    /// </summary>
    private int m_previousItemIndex {
        get {
            if(m_itemIndex <= HeadIndex) {
                return HeadIndex;
            }
            return m_itemIndex - 1;
        }
    }

    /// <summary>
    /// Fired when a forward move or MoveToIndex lands exactly on the lock index.
    /// </summary>
    public Action ReachLockIndexAction;

    public LayoutType Type;
    public UnityEvent customMoveNext;
    public UnityEvent customMovePrevious;

    /// <summary>
    /// Minimum horizontal pointer travel, in screen pixels, between down and up for a swipe to
    /// count.
    /// </summary>
    public float MinScrollPageThreshold = 40f;

    #region life cycle

    protected virtual void Awake() {

    }

    protected virtual void Start() {

    }

    /// <summary>
    /// Set for the duration of a slide coroutine. Update does not dequeue another move while it is
    /// true.
    /// </summary>
    public bool m_isRunning = false;

    protected virtual void Update() {
        // Queued moves wait until Initialize has run and the previous slide has finished.
        if(isInit && !m_isRunning && m_moveQueue.Count > 0) {
            Action move = m_moveQueue.Dequeue();
            move();
        }
    }

    /// <summary>
    /// A repeat call rebuilds the page list from Grid's current children and drops pending moves,
    /// but the first call appends to whatever insertObj already added and keeps queued moves.
    /// </summary>
    public virtual void Initialize() {
        if(isInit) {
            m_dataList = new List<GameObject>();
            m_moveQueue = new Queue<Action>();
        }
        Grid.anchoredPosition = Vector3.zero;
        if(Grid == null) {
            return;
        }

        // Child order becomes page order, so index i is the i-th child of Grid.
        for(int i = 0; i < Grid.transform.childCount; i++) {
            GameObject go = Grid.transform.GetChild(i).gameObject;
            if(go != null) {
                m_dataList.Add(go);
            }
        }
        isInit = true;
    }

    /// <summary>
    /// After a re-enable, drops moves queued while disabled. At the end of the frame it shows only
    /// the current item and disables GridLayout, so deactivated pages are not dropped from the
    /// layout and the active ones are not moved to new positions.
    /// </summary>
    protected virtual void OnEnable() {
        if(isInit) {
            CoroutineRunner.Instance.StartCoroutine(LateDisableItems());
            m_moveQueue = new Queue<Action>();
        }
    }
    #endregion
    public void resetDataList()
    {
        m_dataList = new List<GameObject>();
    }

    /// <summary>
    /// Inserting at the head shifts every index up by one, so m_itemIndex is increased to keep the
    /// same item current.
    /// </summary>
    public void insertObj(GameObject obj, bool isHead)
    {
        if(isHead)
        {
            m_dataList.Insert(0, obj);
            m_itemIndex++;
        }
        else
        {
            m_dataList.Add(obj);
        }
    }

    IEnumerator LateDisableItems() {
        yield return new WaitForEndOfFrame();
        for(int i = 0; i < m_dataList.Count; i++) {
            if(i != m_itemIndex) {
                if(m_dataList[i] != null) {
                    m_dataList[i].SetActive(false);
                }
            } else {
                if(m_dataList[i] != null) {
                    m_dataList[i].SetActive(true);
                }
            }
        }
        GridLayout.enabled = false;
    }

    /// <summary>
    /// Resets only the index and position. Item visibility is left as it was.
    /// </summary>
    public void ResetGrid() {
        if(Grid == null) {
            return;
        }
        m_itemIndex = 0;
        Grid.anchoredPosition3D = new Vector3(ResetPosition.x, ResetPosition.y, 0);
    }

    /// <summary>
    /// Runs from the queue. The index changes and onChangeIndexCallback fires before the slide
    /// starts, so listeners see the new index while the grid is still moving.
    /// </summary>
    protected virtual void moveNextAction() {
        if(m_nextItemIndex > m_itemIndex) {
            // A locked grid never advances past m_lockIndex. For example, with the lock at 2 and
            // the current index 2, the next index 3 is refused.
            if(m_isLockIndex) {
                if(m_nextItemIndex > m_lockIndex) {
                    return;
                }
            }

            if(m_nextItemIndex == m_lockIndex && ReachLockIndexAction != null) {
                ReachLockIndexAction();
            }

            // Hides the item before the current one. endOfMove hides the other neighbour once the
            // slide ends.
            if(m_previousItemIndex != m_itemIndex) {
                m_dataList[m_previousItemIndex].SetActive(false);
            }
            m_dataList[m_nextItemIndex].SetActive(true);
            m_itemIndex = m_nextItemIndex;

            if(onChangeIndexCallback != null) {
                onChangeIndexCallback(m_itemIndex);
            }
        } else {
            return;
        }
        // LeftToRight pages forward by lowering Grid's x (moveRight), and RightToLeft by raising
        // it (moveLeft).
        if(Type == LayoutType.LeftToRight) {
            CoroutineRunner.Instance.StartCoroutine(moveRight());
        } else if(Type == LayoutType.RightToLeft) {
            CoroutineRunner.Instance.StartCoroutine(moveLeft());
        }
        if(MovingAction != null) {
            MovingAction();
        }
    }

    /// <summary>
    /// Targets the current x minus (cellSize.x + spacing.x) and steps toward it once per fixed
    /// update. It snaps to the target when a step reaches or passes it, then clears m_isRunning so
    /// the queue can continue.
    /// </summary>
    IEnumerator moveRight() {
        if(GridLayout == null || Grid == null) {
            yield break;
        }
        Vector2 finalPos = Grid.anchoredPosition - new Vector2(GridLayout.cellSize.x, 0);
        finalPos = finalPos - new Vector2(GridLayout.spacing.x, 0);
        m_isRunning = true;
        float moveX = Mathf.Abs(finalPos.x - Grid.anchoredPosition.x) / MoveSpeed;
        while(Grid.anchoredPosition.x > finalPos.x) {
            Grid.anchoredPosition -= new Vector2(moveX, 0);
            if(Grid.anchoredPosition.x <= finalPos.x) {
                Grid.anchoredPosition3D = new Vector3(finalPos.x, finalPos.y, 0);
            }
            yield return new WaitForFixedUpdate();
        }
        m_isRunning = false;
        endOfMove();
        yield return null;
    }

    /// <summary>
    /// Mirror of moveNextAction. It has no lock check, because moving back can never pass the lock.
    /// </summary>
    protected virtual void movePreviousAction() {
        if(m_previousItemIndex < m_itemIndex) {
            if(m_nextItemIndex != m_itemIndex) {
                m_dataList[m_nextItemIndex].SetActive(false);
            }
            m_dataList[m_previousItemIndex].SetActive(true);
            m_itemIndex = m_previousItemIndex;

            if(onChangeIndexCallback != null) {
                onChangeIndexCallback(m_itemIndex);
            }
        } else {
            return;
        }

        if(Type == LayoutType.LeftToRight) {
            CoroutineRunner.Instance.StartCoroutine(moveLeft());
        } else if(Type == LayoutType.RightToLeft) {
            CoroutineRunner.Instance.StartCoroutine(moveRight());
        }

        if(MovingAction != null) {
            MovingAction();
        }
    }

    /// <summary>
    /// Targets the current x plus one cell and spacing. It otherwise matches moveRight, with the
    /// step direction reversed.
    /// </summary>
    IEnumerator moveLeft() {
        if(GridLayout == null || Grid == null) {
            yield break;
        }
        Vector2 finalPos = Grid.anchoredPosition + new Vector2(GridLayout.cellSize.x, 0);
        finalPos = finalPos + new Vector2(GridLayout.spacing.x, 0);
        float moveX = Mathf.Abs(finalPos.x - Grid.anchoredPosition.x) / MoveSpeed;
        m_isRunning = true;
        while(Grid.anchoredPosition.x < finalPos.x) {
            Grid.anchoredPosition += new Vector2(moveX, 0);
            if(Grid.anchoredPosition.x >= finalPos.x) {
                Grid.anchoredPosition3D = new Vector3(finalPos.x, finalPos.y, 0);
            }
            yield return new WaitForFixedUpdate();
        }
        m_isRunning = false;
        endOfMove();
        yield return null;
    }
   
    /// <summary>
    /// Only enqueues the move. It runs in a later Update, once the grid is initialized and idle.
    /// </summary>
    public virtual void GoNextItem() {
        m_moveQueue.Enqueue(moveNextAction);
    }

    public virtual void GoPreviousItem() {
        m_moveQueue.Enqueue(movePreviousAction);
    }

    /// <summary>
    /// Jumps without animation and keeps the current y. For example, index 2 with a cell width of
    /// 200 and spacing of 10 gives x = -420. Indices past the end, or past an active lock, are
    /// ignored.
    /// </summary>
    public void MoveToIndex(int index) {
        if(GridLayout == null || Grid == null) {
            return;
        }
        if(index < m_dataList.Count) {
            if(m_isLockIndex) {
                if(index > m_lockIndex) {
                    return;
                }
            }

            m_itemIndex = index;
            float moveX = m_itemIndex * (GridLayout.cellSize.x + GridLayout.spacing.x);
            moveX *= -1;
            Grid.anchoredPosition = new Vector2(moveX, Grid.anchoredPosition.y);
            if(MovingAction != null) {
                MovingAction();
            }

            if(m_itemIndex == m_lockIndex && ReachLockIndexAction != null) {
                ReachLockIndexAction();
            }
            if(onChangeIndexCallback != null) {
                onChangeIndexCallback(m_itemIndex);
            }
            m_dataList[CurrentItemIndex].SetActive(true);
        }
    }

    /// <summary>
    /// Hides the items just before and after the current one, when they exist, so after a slide
    /// only the current item stays active.
    /// </summary>
    public virtual void endOfMove() {
        int index = CurrentItemIndex - 1;
        if(index >= 0) {
            m_dataList[index].SetActive(false);
        }
        index = CurrentItemIndex + 1;
        if(index <= m_dataList.Count - 1) {
            m_dataList[index].SetActive(false);
        }
    }

    public Action<int> onChangeIndexCallback;

    private List<GameObject> m_dataList = new List<GameObject>();
    /// <summary>
    /// Stores the lock state that moveNextAction, MoveToIndex, IsReachLockIndex and the move
    /// callbacks read.
    /// </summary>
    public void SetLockIndex(bool isLimit, int index) {
        m_isLockIndex = isLimit;
        m_lockIndex = index;
    }

    public bool IsReachLockIndex() {
        if(!m_isLockIndex) {
            return false;
        }
        if(m_itemIndex == m_lockIndex) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Also returns true on an empty list, since TailIndex is then -1.
    /// </summary>
    public bool IsReachTail() {
        if(m_itemIndex >= TailIndex) {
            return true;
        }
        return false;
    }

    public bool IsReachHead() {
        if(m_itemIndex <= HeadIndex) {
            return true;
        }
        return false;
    }

    private int m_itemIndex = 0;
    private Queue<Action> m_moveQueue = new Queue<Action>();
    private bool m_isLockIndex = false;
    private int m_lockIndex = 999;
    /// <summary>
    /// Written on pointer down and compared on pointer up to find the swipe direction.
    /// </summary>
    private Vector2 m_pointDownPos = new Vector2();
    private bool isInit = false;

    public void OnPointerDown(PointerEventData eventData) {
        m_pointDownPos = eventData.position;
    }

    /// <summary>
    /// Direction comes from the x distance between pointer down and pointer up. A rightward drag of
    /// at least MinScrollPageThreshold goes back, a leftward one goes forward, and shorter drags do
    /// nothing. When a custom event has listeners set in the inspector, it replaces the built-in
    /// move.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        // For example, down at x = 500 and up at x = 450 gives -50. That passes a threshold of 40
        // and pages forward.
        float moveX = eventData.position.x - m_pointDownPos.x;
        if (moveX > 0 && Mathf.Abs(moveX) >= MinScrollPageThreshold)
        {
            if (customMovePrevious == null || customMovePrevious.GetPersistentEventCount() == 0)
            {
                GoPreviousItem();
            }
            else
            {
                customMovePrevious.Invoke();
            }
        }
        else if (moveX < 0 && Mathf.Abs(moveX) >= MinScrollPageThreshold)
        {
            if (customMoveNext == null || customMoveNext.GetPersistentEventCount() == 0)
            {
                GoNextItem();
            }
            else
            {
                customMoveNext.Invoke();
            }
        }
    }
}
