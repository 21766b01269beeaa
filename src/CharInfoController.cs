/*
 * One slot in the swap panel that shows a unit's icon, HP and death mask. It forwards clicks to
 * ChangeCharPanelController and plays Idle or Select animations as its state changes.
 */
using UnityEngine;
using UnityEngine.UI;


public class CharInfoController : MonoBehaviour {

    public enum State
    {
        Idle,
        Select
    }

    public Image charImage;
    public BarControl hpBar;
    public Animator animator;
    public GameObject dieMask;

    private State mState;
    public State nowState
    {
        get
        {
            return mState;
        }
        set
        {
            // The trigger fires only on a real change, so setting the same state twice plays
            // nothing.
            if (mState != value)
            {
                mState = value;
                switch (value)
                {
                    case State.Idle:
                        animator.SetTrigger("Idle");
                        break;
                    case State.Select:
                        animator.SetTrigger("Select");
                        break;
                }

            }
        }

    }

    private BattleUnitController nowUnit;
    public BattleUnitController Unit { get { return nowUnit; } }
    private bool m_isBench;
    public bool IsBench { get { return m_isBench; } }

    public void RenewData(BattleUnitController unit, bool isBench)
    {
        // Writing the field directly resets the state without firing the Idle trigger.
        mState = State.Idle;
        m_isBench = isBench;
        nowUnit = unit;
        hpBar.SetBarValue(unit.Unit.HP_Rate);
        charImage.sprite = ImageLoader.LoadHeroIcon("heroIcon_" + unit.Unit.Data.m_id);
        dieMask.SetActive(unit.IsDead);

    }

    public void OnButtonClick()
    {
        ChangeCharPanelController.Instance.OnCharClick(this);
    }
}
