using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;

/// <summary>
/// One gem on the board, pooled by GemPool. Its look and rules come from gemFunction; its life is
/// a state machine: Disappear (pooled, hidden) -> Creating -> Falling <-> Idle <-> Selected ->
/// Destroying -> Disappear. Entering Disappear hands the gem back through the callback given to
/// init. Every state change is also passed to gemFunction.functionFromGemContainerSM and, as a
/// trigger of the state's name, to the animator.
/// </summary>
public class ReGemContainer : MonoBehaviour
{
    public Image imgGem;
    public Image imgSkill;
    public Image imgMask;
    public Text txtState;
    public Animator animator;
    public GameObject deadMask;
    public Text txtBonus;
    public float CREATING_TIME = 0.2f;

    public StateMachineController<RG_GemState, RG_GemTransition> stateMachine = new StateMachineController<RG_GemState, RG_GemTransition>();
    public ReGemFuncBase gemFunction;
    public ReGemGridSlot finalGemSlot;
    public DorvimexTuple<int, int> currentGemIndex = new DorvimexTuple<int, int>(0, 0);
    public float currentMovementSpeed = 0f;

    /// <summary>
    /// Set by gem functions that destroy the gem on their own (time rocks, buff destroys);
    /// specialDestroyTime counts the seconds it has spent in Destroying since.
    /// </summary>
    public bool isSpecialDestroy = false;
    public float specialDestroyTime = 0f;

    private Action<ReGemContainer> onDestroyToDisappear;
    private List<GemBuffEffect> buffTargets = new List<GemBuffEffect>();
    private float bonus = 1f;

    public RG_GemState currentState
    {
        get { return stateMachine.currentState; }
    }

    public void init(Action<ReGemContainer> onDestroyToDisappear)
    {
        this.onDestroyToDisappear = onDestroyToDisappear;
        isSpecialDestroy = false;
        specialDestroyTime = 0f;
        currentMovementSpeed = 0f;
        gameObject.SetActive(true);

        stateMachine.init(onStateTransit);
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Disappear, null, SM_Disappear_EnterState));
        stateMachine.addState(new StateMachineTimeState<RG_GemState>(RG_GemState.Creating, CREATING_TIME, SM_Creating_TimeExit));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Falling));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Idle, null, SM_Idle_EnterState));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Selected));
        stateMachine.addState(new StateMachineState<RG_GemState>(RG_GemState.Destroying, SM_Destroying_SyncUpdate, SM_Destroying_EnterState));

        stateMachine.addTransition(RG_GemTransition.Disappear_To_Creating, new StateMachineTransition<RG_GemState>(RG_GemState.Disappear, RG_GemState.Creating));
        stateMachine.addTransition(RG_GemTransition.Creating_To_Falling, new StateMachineTransition<RG_GemState>(RG_GemState.Creating, RG_GemState.Falling));
        stateMachine.addTransition(RG_GemTransition.Falling_To_Idle, new StateMachineTransition<RG_GemState>(RG_GemState.Falling, RG_GemState.Idle));
        stateMachine.addTransition(RG_GemTransition.Idle_To_Falling, new StateMachineTransition<RG_GemState>(RG_GemState.Idle, RG_GemState.Falling));
        stateMachine.addTransition(RG_GemTransition.Idle_To_Selected, new StateMachineTransition<RG_GemState>(RG_GemState.Idle, RG_GemState.Selected));
        stateMachine.addTransition(RG_GemTransition.Selected_To_Idle, new StateMachineTransition<RG_GemState>(RG_GemState.Selected, RG_GemState.Idle));
        stateMachine.addTransition(RG_GemTransition.IdleSelected_To_Destroying, new StateMachineTransition<RG_GemState>(RG_GemState.Idle, RG_GemState.Destroying));
        stateMachine.addTransition(RG_GemTransition.IdleSelected_To_Destroying, new StateMachineTransition<RG_GemState>(RG_GemState.Selected, RG_GemState.Destroying));
        stateMachine.addTransition(RG_GemTransition.Detroying_To_Disappear, new StateMachineTransition<RG_GemState>(RG_GemState.Destroying, RG_GemState.Disappear));

        stateMachine.setIsWorking(true, RG_GemState.Disappear);
    }

    public void syncUpdate(float deltaTime)
    {
        stateMachine.syncUpdate(deltaTime);
        if (gemFunction != null && currentState != RG_GemState.Disappear)
        {
            gemFunction.syncUpdate(deltaTime);
        }
    }

    private void onStateTransit(bool isEnterState, RG_GemState state)
    {
        if (isEnterState && animator != null && animator.isActiveAndEnabled)
        {
            animator.SetTrigger(state.ToString());
        }
        if (gemFunction != null)
        {
            gemFunction.functionFromGemContainerSM(isEnterState, state);
        }
    }

    public void SM_Idle_EnterState(RG_GemState state)
    {
        currentMovementSpeed = 0f;
    }

    public void SM_Disappear_EnterState(RG_GemState state)
    {
        buffTargets.Clear();
        gameObject.SetActive(false);
        if (onDestroyToDisappear != null)
        {
            onDestroyToDisappear(this);
        }
    }

    private void SM_Creating_TimeExit(RG_GemState state)
    {
        stateMachine.invokeTransition(RG_GemTransition.Creating_To_Falling);
    }

    private void SM_Destroying_EnterState(RG_GemState state)
    {
        specialDestroyTime = 0f;
    }

    private void SM_Destroying_SyncUpdate(RG_GemState state, float deltaTime)
    {
        specialDestroyTime += deltaTime;
    }

    public void setPic()
    {
        if (gemFunction != null)
        {
            gemFunction.setPic();
        }
    }

    public void setDeadMask(bool isDead)
    {
        if (deadMask != null)
        {
            deadMask.SetActive(isDead);
        }
    }

    /// <summary>
    /// The bonus is the damage ratio of the gem's hero; it is shown only when it differs from 1.
    /// </summary>
    public void SetBonus(float bonus)
    {
        this.bonus = bonus;
        if (txtBonus != null)
        {
            txtBonus.gameObject.SetActive(bonus != 1f);
            txtBonus.text = "x" + bonus.ToString("F1");
        }
    }

    /// <summary>
    /// Holds a slot that the gems behind it must stop at: every gem on the board but the ones being
    /// destroyed.
    /// </summary>
    public bool isCountAsTargeting()
    {
        return currentState != RG_GemState.Disappear && currentState != RG_GemState.Destroying;
    }

    /// <summary>
    /// Owns a slot of its line: every gem on the board, until it has disappeared.
    /// </summary>
    public bool isCountAsMoving()
    {
        return currentState != RG_GemState.Disappear;
    }

    public bool isConnectAble(ReGemConnectLine line)
    {
        return gemFunction != null && gemFunction.isConnectAble(line);
    }

    public List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> getSlotsIfSelectThisGem(ReGemConnectLine line, ReGemGrid gemGrid)
    {
        return gemFunction.getSlotsIfSelectThisGem(line, gemGrid);
    }

    public bool onGemArrival(ReGemGrid gemGrid)
    {
        return gemFunction == null || gemFunction.onGemArrival(gemGrid);
    }

    /// <summary>
    /// The number of gems in the line this gem is selected in.
    /// </summary>
    public void setOtherSelect(int selectCount)
    {
        if (animator != null && animator.isActiveAndEnabled)
        {
            animator.SetInteger("selectCount", selectCount);
        }
    }

    /// <summary>
    /// The gems of the line being drawn are turned first (isInLine true) while still Selected; the
    /// pass over the whole board then skips them.
    /// </summary>
    public void onEnterFever(bool isInLine)
    {
        if (!isOnBoard(isInLine))
        {
            return;
        }
        gemFunction.onEnterFever();
    }

    public void onExitFever(bool isInLine)
    {
        if (!isOnBoard(isInLine))
        {
            return;
        }
        gemFunction.onExitFever();
    }

    private bool isOnBoard(bool isInLine)
    {
        if (gemFunction == null || currentState == RG_GemState.Disappear || currentState == RG_GemState.Destroying)
        {
            return false;
        }
        return isInLine || currentState != RG_GemState.Selected;
    }

    /// <summary>
    /// Marks this gem as a target of the buff when the buff picks it.
    /// </summary>
    public void onBuffEffect(GemBuffEffect buffEffect)
    {
        if (gemFunction != null && isCountAsTargeting() && gemFunction.isEffectByBuff(buffEffect) && !buffTargets.Contains(buffEffect))
        {
            buffTargets.Add(buffEffect);
        }
    }

    /// <summary>
    /// Lets a buff that marked this gem take effect on it.
    /// </summary>
    public void onBuffRealEffect(GemBuffEffect buffEffect)
    {
        if (buffTargets.Remove(buffEffect) && gemFunction != null && isCountAsTargeting())
        {
            gemFunction.onBuffRealEffect(buffEffect);
        }
    }

    public void resetBuff()
    {
        buffTargets.Clear();
    }
}
