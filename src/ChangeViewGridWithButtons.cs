/*
 * Adds next/previous buttons and move hooks to the paging grid. UpdateButtons runs after
 * Initialize, after each enqueue and after each executed move. It hides the previous button at the
 * head, and hides the next button at the tail or the lock index. The begin hook fires with the
 * direction each time a queued move runs, even when that move turns out to do nothing. The end
 * hook fires after the neighbours are hidden at the end of a slide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChangeViewGridWithButtons : ChangeViewGrid {

    public GameObject NextButton;
    public GameObject PreviousButton;
    Action<bool> m_beginMove;
    Action m_endOfMove;

    #region override life cycle

    public override void Initialize() {
        base.Initialize();
        UpdateButtons();
    }

    protected override void moveNextAction() {
        if(m_beginMove != null) {
            m_beginMove(true);
        }
        base.moveNextAction();
        UpdateButtons();
    }

    protected override void movePreviousAction() {
        if(m_beginMove != null) {
            m_beginMove(false);
        }
        base.movePreviousAction();
        UpdateButtons();
    }

    /// <summary>
    /// The move has only been queued here, so the buttons still reflect the old index. The refresh
    /// in moveNextAction updates them once Update runs the move.
    /// </summary>
    public override void GoNextItem() {
        base.GoNextItem();
        UpdateButtons();
    }

    public override void GoPreviousItem() {
        base.GoPreviousItem();
        UpdateButtons();
    }
    #endregion

    #region buttons
    /// <summary>
    /// Shows both buttons first, then hides them by state. It does nothing unless both buttons are
    /// assigned.
    /// </summary>
    public void UpdateButtons() {
        if(NextButton == null || PreviousButton == null) {
            return;
        }

        PreviousButton.SetActive(true);
        NextButton.SetActive(true);
        bool isHead = IsReachHead();
        if (isHead) {
            PreviousButton.SetActive(false);
        }

        bool isTail = IsReachTail();
        if (isTail) {
            NextButton.SetActive(false);
        }

        bool isLockTail = IsReachLockIndex();
        if (isLockTail) {
            NextButton.SetActive(false);
        }
    }
    #endregion

    #region public

    public override void endOfMove() {
        base.endOfMove();
        if(m_endOfMove != null) {
            m_endOfMove();
        }
    }

    public void setEndofMove(Action func) {
        m_endOfMove = func;
    }

    public void beginMove(bool isForward) {
        if(m_beginMove != null) {
            m_beginMove(isForward);
        }
    }

    /// <summary>
    /// Stores the callback used by moveNextAction, movePreviousAction and beginMove.
    /// </summary>
    public void setBebingMove(Action<bool> func) {
        m_beginMove = func;
    }
    #endregion

    #region Life Cycle
    protected override void Awake() {

    }

    protected override void Start() {

    }

    protected override void Update() {
        base.Update();
    }
    #endregion

}
