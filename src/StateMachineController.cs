/*
 * A generic state machine keyed by state values of type T and trigger values of type U.
 * StateMachineState holds the enter, exit and update callbacks for one state, and
 * StateMachineTimeState adds a countdown. StateMachineTransition describes one from-to edge with
 * an optional action. addTransition rejects edges whose states were not added first.
 * invokeTransition only queues a trigger, and each queued trigger runs in the next working
 * syncUpdate before the current state's update.
 */
using System;
using System.Collections.Generic;

public class StateMachineController<T, U>
{
    public static bool showLog = false;

    /// <summary>
    /// 當轉換State時.
    /// </summary>
    public Action<bool, T> stateTransitFunc;

    /// <summary>
    /// 有没有工作.
    /// </summary>
    private bool isWorking = false;

    /// <summary>
    /// 所有的狀態.
    /// </summary>
    public Dictionary<T, StateMachineState<T>> stateTable = new Dictionary<T, StateMachineState<T>>();

    /// <summary>
    /// StateType
    /// TransitType
    /// 有哪些转换.
    /// </summary>
    public Dictionary<U, Dictionary<T, StateMachineTransition<T>>> transitionTable = new Dictionary<U, Dictionary<T, StateMachineTransition<T>>>();

    /// <summary>
    /// 准备变化的队列.
    /// </summary>
    public Queue<U> transitionQueue = new Queue<U>();
    /// <summary>
    /// syncUpdate looks this value up in stateTable, and default(T) need not be a registered state.
    /// setIsWorking with a registered target is what sets it.
    /// </summary>
    private T _currentState = default(T);
    /// <summary>
    /// 现在的State.
    /// </summary>
    public T currentState
    {
        get { return _currentState; }
    }

    /// <summary>
    /// init wipes states, transitions and queued triggers and stops the machine, so everything must
    /// be added again afterwards.
    /// </summary>
    public void init(Action<bool, T> stateTransitFunc = null)
    {
        this.stateTransitFunc = stateTransitFunc;
        //清空所有设定.
        stateTable.Clear();
        transitionTable.Clear();
        transitionQueue.Clear();
        //不工作状态
        isWorking = false;
        _currentState = default(T);

    }

    /// <summary>
    /// 是否處在工作狀態.
    /// </summary>
    /// <param name="isWorking"></param>
    /// <param name="targetState"></param>
    public void setIsWorking(bool isWorking, T targetState)
    {
        // An unregistered target leaves the current state unchanged but still sets the working
        // flag. Neither enterState nor exitState is called here.
        if (stateTable.ContainsKey(targetState))
        { _currentState = targetState; }
        this.isWorking = isWorking;
    }

    /// <summary>
    /// 是否處在工作狀態.
    /// </summary>
    /// <param name="isWorking"></param>
    public void setIsWorking(bool isWorking)
    {
        this.isWorking = isWorking;
    }

    /// <summary>
    /// 與遊戲畫面同步的更新.
    /// </summary>
    /// <param name="deltaTime"></param>
    public void syncUpdate(float deltaTime)
    {
        if (isWorking)
        {
            // Every queued trigger is applied in order before the state update, so several can
            // chain in one frame. Triggers queued by callbacks during this loop also run now, and
            // triggers that do not fit the state reached by then are discarded.
            while (transitionQueue.Count > 0) { realInvokeTransition(transitionQueue.Dequeue()); }
            stateTable[currentState].syncUpdate(deltaTime);
        }
    }

    /// <summary>
    /// 轉換至某state.
    /// </summary>
    public void invokeTransition(U transition)
    {
        // Unknown triggers are dropped at once. Known ones are queued even while the machine is
        // not working and wait there until it works again or clearAllTrasition is called.
        if (transitionTable.ContainsKey(transition))
        {
            transitionQueue.Enqueue(transition);
        }
    }

    /// <summary>
    /// 實際的Transition操作(一次性).
    /// </summary>
    /// <param name="transition"></param>
    private void realInvokeTransition(U transition)
    {
        //1.Transition Exist?
        if (!transitionTable.ContainsKey(transition))
        {
            DebugLog("SM-Error: Transition [" + transition.ToString() + "] not exist.");
            return;
        }
        //2.can try to invoke transition? exist table path for states of transition
        if (!transitionTable[transition].ContainsKey(currentState))
        {
            DebugLog("SM-Error: Transition [" + transition.ToString() + "] cannot move from state[" + currentState.ToString() + "]");
            return;
        }
        //3.的確可以執行
        StateMachineTransition<T> stateTransition = transitionTable[transition][currentState];
        if (stateTransitFunc != null)
        {
            // stateTransitFunc is called with false and the old state before that state exits, and
            // with true and the new state before the new state's enter callback.
            stateTransitFunc.Invoke(false, currentState);
        }
        //3.1 exit current state
        stateTable[currentState].exitState();
        //3.2 change state - and doing somethings
        stateTransition.invokeAction();
        //3.21 Change status
        _currentState = stateTransition.stateTo;
        if (stateTransitFunc != null)
        {
            stateTransitFunc.Invoke(true, currentState);
        }
        //3.22 transition to 3.3
        stateTable[currentState].enterState();
    }

    /// <summary>
    /// 添加一个State.
    /// </summary>
    public bool addState(StateMachineState<T> s)
    {
        // A duplicate state value is rejected with false, and the first registration is kept.
        if (stateTable.ContainsKey(s.state))
        { return false; }
        stateTable.Add(s.state, s);
        return true;
    }

    /// <summary>
    /// 增加事件監聽.
    /// </summary>
    public bool addTransition(U triggerType, StateMachineTransition<T> transition)
    {
        // Each trigger maps to at most one edge per source state. An edge is rejected with false
        // when either endpoint is unregistered or its source is already bound to this trigger.
        if (!stateTable.ContainsKey(transition.stateFrom))
        { return false; }
        if (!stateTable.ContainsKey(transition.stateTo))
        { return false; }
        if (transitionTable.ContainsKey(triggerType) && transitionTable[triggerType].ContainsKey(transition.stateFrom))
        { return false; }
        //1.初始化.
        if (!transitionTable.ContainsKey(triggerType))
        {
            transitionTable.Add(triggerType, new Dictionary<T, StateMachineTransition<T>>());
        }
        //2.初始化2
        if (!transitionTable[triggerType].ContainsKey(transition.stateFrom))
        {
            transitionTable[triggerType].Add(transition.stateFrom, transition);
        }
        return true;
    }

    /// <summary>
    /// 從每一個已有的State加上同一個轉換.
    /// </summary>
    /// <param name="triggerType"></param>
    /// <param name="transition"></param>
    public void addFromAnyStateTransition(U triggerType, StateMachineTransition<T> transition)
    {
        foreach (var pair in this.stateTable)
        {
            // Only states present at call time get the edge, including its own target state.
            // Sources already bound to this trigger keep their old edge, because addTransition's
            // result is ignored.
            StateMachineTransition<T> newTransition = new StateMachineTransition<T>(pair.Key, transition.stateTo, transition.action);
            addTransition(triggerType, newTransition);
        }
    }

    /// <summary>
    /// 清除transitionQueue
    /// </summary>
    public void clearAllTrasition()
    {
        transitionQueue.Clear();
    }

    private void DebugLog(string str)
    {
        if (showLog)
        {
        }
    }
}

public class StateMachineState<T>
{
    /// <summary>
    /// 此state.
    /// </summary>
    protected T _state = default(T);
    public T state
    {
        get { return _state; }
    }

    /// <summary>
    /// 每次更新.
    /// </summary>
    public Action<T, float> onSyncUpdate;
    /// <summary>
    /// 进入state.
    /// </summary>
    public Action<T> onEnterState;
    /// <summary>
    /// 离开state.
    /// </summary>
    public Action<T> onExitState;

    /// <summary>
    /// All callbacks are optional, and a null one is skipped when its event occurs.
    /// </summary>
    public StateMachineState(T state, Action<T, float> onSyncUpdate = null, Action<T> onEnterState = null, Action<T> onExitState = null)
    {
        this._state = state;
        this.onSyncUpdate = onSyncUpdate;
        this.onEnterState = onEnterState;
        this.onExitState = onExitState;
    }

    public virtual void enterState()
    {
        if (onEnterState != null)
        { onEnterState.Invoke(state); }
    }

    public virtual void exitState()
    {
        if (onExitState != null)
        { onExitState.Invoke(state); }
    }

    public virtual void syncUpdate(float deltaTime)
    {
        if (onSyncUpdate != null)
        { onSyncUpdate.Invoke(state, deltaTime); }
    }
}

public class StateMachineTimeState<T> : StateMachineState<T>
{

    /// <summary>
    /// 來自什麼時間.
    /// </summary>
    private float initTimer;
    /// <summary>
    /// 現在時間.
    /// </summary>
    public float timer;
    /// <summary>
    /// 時間到要做甚麼.
    /// </summary>
    public Action<T> timeExitFunction;

    public StateMachineTimeState(T state, float initTimer, Action<T> timeExitFunction = null, Action<T, float> onSyncUpdate = null, Action<T> onEnterState = null, Action<T> onExitState = null) : base(state, onSyncUpdate, onEnterState, onExitState)
    {
        // initTimer is kept so that each entry can restart the countdown from it.
        this.initTimer = initTimer;
        this.timer = initTimer;
        this.timeExitFunction = timeExitFunction;
    }

    /// <summary>
    /// 時間歸零到進入狀態.
    /// </summary>
    public override void enterState()
    {
        timer = initTimer;
        base.enterState();
    }

    /// <summary>
    /// 每次更新.
    /// </summary>
    /// <param name="deltaTime"></param>
    public override void syncUpdate(float deltaTime)
    {
        // Once the timer reaches zero, timeExitFunction fires on every update until the state is
        // left, since the timer resets only on entry. With initTimer 1 and 0.4 second steps, it
        // first fires on the third update at -0.2. A transition queued from it applies at the
        // start of the next machine update, and it runs before onSyncUpdate.
        timer -= deltaTime;
        if (timer <= 0.0f && timeExitFunction != null)
        {
            timeExitFunction(state);
        }
        base.syncUpdate(deltaTime);
    }

}

public class StateMachineTransition<T>
{
    /// <summary>
    /// 從哪來.
    /// </summary>
    protected T _stateFrom = default(T);
    public T stateFrom
    {
        get { return _stateFrom; }
    }

    /// <summary>
    /// 到哪去.
    /// </summary>
    protected T _stateTo = default(T);
    public T stateTo
    {
        get { return _stateTo; }
    }

    /// <summary>
    /// 發生變化會做...
    /// </summary>
    public Action<T, T> action = null;
    public StateMachineTransition(T stateFrom, T stateTo, Action<T, T> action = null)
    {
        this._stateFrom = stateFrom;
        this._stateTo = stateTo;
        this.action = action;
    }

    public void invokeAction()
    {
        if (action != null)
        {
            // The action receives the edge's stored endpoints rather than the live machine state.
            action.Invoke(stateFrom, stateTo);
        }
    }
}
