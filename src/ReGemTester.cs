/*
 * Drives the gem board controller by hand for testing. Number keys 1 to 3 request state-machine
 * transitions or a layout change, each only in certain states, key 4 toggles the time scale, and
 * every frame the current state name is written to a text label. The public onClick methods
 * initialise the controller without a battle link, queue special gems, toggle pause, falling and
 * fever states, switch gravity, swap a slot's function, mark a character, and turn board buffs on
 * and off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新版 宝石系统的测试类
/// </summary>
public class ReGemTester : MonoBehaviour
{
    public Text currentState;//状态文字
    /// <summary>
    /// Each buff field holds the applied instance while its effect is on and is null while off, so
    /// its onClick method works as a toggle.
    /// </summary>
    private GemBuff_Fog_Base fogBuff;//迷雾
    private GemBuff_PeriodGems rockBuff;//石头
    private GemBuff_ChangeDirection dirBuff;//底部方向
    private GemBuff_Confusion_Colored Color;//颜色位置
    private GemBuff_Confusion_NoColored noColor;//不同颜色位置
    /// <summary>
    /// Grid size passed to changeSetting whenever the layout is switched.
    /// </summary>
    public int width = 7;//宽度
    public int height = 2;//高度
    public void Update()
    {
        // GetKeyUp reports a release once, and the else chain handles at most one key per frame,
        // checked in the order 1, 2, 3, 4.
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Working)
            {

            }
            else if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Fever)
            {
                // Key 1 only takes fever back to working; in the other states it does nothing.
                ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.Fever_To_Working);
            }
            else if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.WaitingFalling)
            {

            }
        }
        else
            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Working)
                {
                    // Key 2 enters fever from either working or waiting to fall, using the same
                    // transition for both.
                    ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever);
                }
                else
                    if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Fever)
                    {

                    }
                    else
                        if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.WaitingFalling)
                        {
                            ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever);
                        }
            }
            else
                if (Input.GetKeyUp(KeyCode.Alpha3))
                {
                    if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Working)
                    {
                        // Key 3 switches the layout only while working.
                        onClick_ChangeSetting();//切换模式
                    }
                    else
                        if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Fever)
                        {

                        }
                        else
                            if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.WaitingFalling)
                            {

                            }
                }
                else
                    if (Input.GetKeyUp(KeyCode.Alpha4))
                    {
                        // Flips between paused and normal speed; any nonzero scale, e.g. 0.5,
                        // counts as running and becomes 0.
                        Time.timeScale = Time.timeScale != 0 ? 0 : 1;
                    }
        if (ReGemController.Instance != null)
        {
            // Updated every frame after the key handling, so the label follows the state machine
            // without a separate event.
            currentState.text = ReGemController.Instance.stateMachine.currentState.ToString();//显示当前状态机
        }
    }
    /// <summary>
    /// 初始化，不接入战斗系统，走空的
    /// </summary>
    public void onClick_Init()
    {
        // An empty battle bridge lets the board run with no battle system attached.
        ReGemController.Instance.init(new RG_Empty_GemToBattleBridge(), null, null, false);
    }
    /// <summary>
    /// 产生一个奥义大炸弹
    /// </summary>
    public void onClick_AddOneUltimate()
    {
        // With int bounds the upper limit is excluded, so r is 0, 1 or 2.
        int r = Random.Range(0, 3);
        // Special gems are added to the supplier's preset queue rather than placed on the board
        // directly.
        ReGemController.Instance.gemSupplier.presetGemGenerator.Enqueue(new Ultimate_ReGemFunc(null,r));
    }
    /// <summary>
    /// 产出一个彩虹
    /// </summary>
    public void onClick_AddOneRainbow()
    {
        ReGemController.Instance.gemSupplier.presetGemGenerator.Enqueue(new Rainbow_ReGemFunc(null));
    }
    /// <summary>
    /// 产出一个点击石
    /// </summary>
    public void onClick_AddOneClickRock()
    {
        ReGemController.Instance.gemSupplier.presetGemGenerator.Enqueue(new ClickRock_ReGemFunc(null, 5));
    }
    /// <summary>
    /// 产出一个时间石
    /// </summary>
    public void onClick_AddOneTimeRock()
    {
        ReGemController.Instance.gemSupplier.presetGemGenerator.Enqueue(new TimeRock_ReGemFunc(null, 5));
    }
    //暂停或继续运行
    public void onClick_Controller_WorkingOrPause()
    {
        // Transitions are requested only after the controller reports it is initialised, and only
        // from working or paused; other states are left alone.
        if (ReGemController.Instance.isInit)
        {
            if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Working)
            {
                ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.Working_To_Pause);
            }
            else
                if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Pause)
                {
                    ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.Pause_To_Working);
                }
        }
    }
    //状态机等待掉落或工作
    public void onClick_Controller_WorkingOrWaitFalling()
    {
        // Toggles between working and waiting to fall, again only once initialised.
        if (ReGemController.Instance.isInit)
        {
            if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Working)
            {
                ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.Working_To_WaitingFalling);
            }
            else
                if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.WaitingFalling)
                {
                    ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.WaitingFalling_To_Working);
                }
        }
    }
    /// <summary>
    /// 切换游戏模式，button触发
    /// </summary>
    public void onClick_ChangeSetting()
    {

        // Alternates gravity between right and up with the same width and height; any other
        // direction is left unchanged.
        if (ReGemController.Instance.gravityDirection == RG_GravityDirection.Right)
        {
            ReGemController.Instance.changeSetting(width, height, RG_GravityDirection.Up);
        }
        else
        {
            if (ReGemController.Instance.gravityDirection == RG_GravityDirection.Up)
            {
                ReGemController.Instance.changeSetting(width, height, RG_GravityDirection.Right);
            }
        }
    }

    /// <summary>
    /// 手动将某一个格子变为彩虹
    /// </summary>
    public void onClick_ConvertToRainbow()
    {
        // Always acts on the slot at index (1, 1), and a null result skips the change.
        ReGemGridSlot re = ReGemController.Instance.gemGrid.getGridSlotFromIndex(1, 1);
        if (re != null)
        {
            // 如果原来是彩虹，则去掉，如果该不是彩虹则替换彩虹
            if (re.slotFunction.gridSlotType == RG_GridSlotFuncType.Normal_ReSlotFunc)
            {
                ReGridSlotFuncBase sf = new ConvertGem_ReSlotFunc(re, new Rainbow_ReGemFunc(null), true);
                re.setSlotFunction(sf);
            }
            else
            {
                re.setSlotFunction(new Normal_ReSlotFunc(re));
            }
        }
    }
    //进入或退出fever模式
    public void onClick_Controller_WorkingOrFever()
    {
        // Toggles fever only from working or fever, and only once initialised.
        if (ReGemController.Instance.isInit)
        {
            if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Working)
            {
                ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever);
            }
            else
                if (ReGemController.Instance.stateMachine.currentState == RG_ControllerState.Fever)
                {
                    ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.Fever_To_Working);
                }
        }
    }

    /// <summary>
    /// 随机让一个人死亡，审查死亡人头像变化
    /// </summary>
    public void onClick_MakeSomeoneDie()
    {
        // Int Range excludes the upper bound, so n is a valid index from 0 to the team size minus
        // one.
        int n = Random.Range(0, Dorvimex.Game.Utilities.GameDefinitions.Instance.HEROES_PER_TEAM);
        ReGemController.Instance.setCharAliveOrDead(n, true);
    }
    /// <summary>
    /// 添加或去掉雾气
    /// </summary>
    public void onClick_FOG()
    {
        // The field is typed as the fog base class, while the instance created is the random fog
        // variant.
        if (fogBuff == null)
        {
            // Null is passed both to the constructor and to onApply.
            fogBuff = new GemBuff_Fog_Random(null);
            fogBuff.onApply(null);
        }
        else
        {
            // Removing and clearing the field lets the next click apply a fresh instance.
            fogBuff.onRemove(null);
            fogBuff = null;
        }
    }
    /// <summary>
    /// 石头增加和删除
    /// </summary>
    public void onClick_ROCK()
    {
        if (rockBuff == null)
        {
            // A clearable block buff is stored in a field typed as the periodic gem buff.
            rockBuff = new GemBuff_Block_Clearable(null);
            rockBuff.onApply(null);
        }
        else
        {
            rockBuff.onRemove(null);
            rockBuff = null;
        }
    }
    /// <summary>
    /// 重力方向变化（底部）
    /// </summary>
    public void onClick_Dir_Down()
    {
        if (dirBuff == null)
        {
            // Applies the bottom-direction variant of the direction buff on the first click and
            // removes it on the next.
            dirBuff = new GemBuff_ChangeDirection_Bottom(null);
            dirBuff.onApply(null);
        }
        else
        {
            dirBuff.onRemove(null);
            dirBuff = null;
        }
    }
    /// <summary>
    /// 颜色位置变化
    /// </summary>
    public void onClick_Color()
    {
        if (Color == null)
        {
            // The colored confusion buff follows the same apply and remove toggle.
            Color = new GemBuff_Confusion_Colored(null);
            Color.onApply(null);
        }
        else
        {
            Color.onRemove(null);
            Color = null;
        }
    }
    /// <summary>
    /// 不同颜色位置置换
    /// </summary>
    public void onClick_NonColor()
    {
        if (noColor == null)
        {
            // The non-colored confusion buff is toggled the same way.
            noColor = new GemBuff_Confusion_NoColored(null);
            noColor.onApply(null);
        }
        else
        {
            noColor.onRemove(null);
            noColor = null;
        }
    }
}
