/*
 * Supplies new gem functions to the board over time. Each syncUpdate adds energy in proportion to
 * elapsed time. Once energy reaches the threshold, it asks funcCheckCreateGem for places, passing
 * GEM_PER_SUPPLY, then adjusts energy by AFTER_SUPPLY_TYPE, draws one function per place and hands
 * both lists to funcCreateGem. Functions come first from the controller's gem buff effects, then
 * from the preset queue, then from the random generator. Both callbacks are set only by init.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一個Gem提供商，控制Gem的生成.
/// </summary>
[Serializable]
public class ReGemSupplier
{
    /// <summary>
    /// 每次生產量
    /// </summary>
    public int GEM_PER_SUPPLY = 2;

    /// <summary>
    /// 多少時間會生成一次
    /// </summary>
    public float TIME_PER_SUPPLY = 5.0f;

    /// <summary>
    /// 時間* (...) 越高越快，供應量越大
    /// </summary>
    public float timeFactor = 1.0f;

    /// <summary>
    /// 當發生新一輪的供應，supplyEnergy要怎麼設定
    /// </summary>
    public RG_Supplier_AfterSupplyType AFTER_SUPPLY_TYPE;

    /// <summary>
    /// 隨機生成器
    /// </summary>
    public RandomListGenerator<ReGemFuncBase> randomGemGenerator;

    /// <summary>
    /// 序列生成器.
    /// EX: 3個0，3個1，2個2 ==> 000, 111, 22 (剛好填一輪) , 001122
    /// </summary>
    public Queue<ReGemFuncBase> presetGemGenerator = new Queue<ReGemFuncBase>();

    /// <summary>
    /// 供應能量表 (速度).
    /// </summary>
    private float supplyEnergy = 0.0f;

    /// <summary>
    /// 需要多少supplyEnergy時會補一輪Gem
    /// </summary>
    private float SHOULD_SUPPLY_ENERGY = 1000.0f;

    /// <summary>
    /// 檢查有沒有地方可以生成Gem
    /// </summary>
    private Func<int, List<DorvimexTuple<Vector3, ReGemGridSlot>>> funcCheckCreateGem;

    /// <summary>
    /// 真正創造Gem
    /// </summary>
    private Action<List<DorvimexTuple<Vector3, ReGemGridSlot>>, List<ReGemFuncBase>> funcCreateGem;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="funcCheckCreateGem"></param>
    /// <param name="funcCreateGem"></param>
    public void init(Func<int, List<DorvimexTuple<Vector3, ReGemGridSlot>>> funcCheckCreateGem, Action<List<DorvimexTuple<Vector3, ReGemGridSlot>>, List<ReGemFuncBase>> funcCreateGem)
    {
        // init discards any preset sequence and restarts energy at zero.
        presetGemGenerator = new Queue<ReGemFuncBase>();
        //setting normal gem-gener;
        setAsNormalRandomGemGenerator();
        this.funcCheckCreateGem = funcCheckCreateGem;
        this.funcCreateGem = funcCreateGem;
        supplyEnergy = 0.0f;
    }

    /// <summary>
    /// 設定普通的隨機生成器.
    /// </summary>
    public void setAsNormalRandomGemGenerator()
    {
        List<DorvimexTuple<ReGemFuncBase, int>> list = new List<DorvimexTuple<ReGemFuncBase, int>>();
        // One normal function is created per hero index, each paired with the same value of 100.
        for (int i = 0; i < GameDefinitions.Instance.HEROES_PER_TEAM; i++)
        {
            list.Add(new DorvimexTuple<ReGemFuncBase, int>(new Normal_ReGemFunc(null, i), 100));
        }
        randomGemGenerator = new RandomListGenerator<ReGemFuncBase>(list);
    }

    /// <summary>
    /// 設定Fever的隨機生成器.
    /// </summary>
    public void setAsFeverRandomGemGenerator()
    {
        List<DorvimexTuple<ReGemFuncBase, int>> list = new List<DorvimexTuple<ReGemFuncBase, int>>();
        for (int i = 0; i < GameDefinitions.Instance.HEROES_PER_TEAM; i++)
        {
            // Uses the same layout as the normal generator, with Fever functions instead.
            list.Add(new DorvimexTuple<ReGemFuncBase, int>(new Fever_ReGemFunc(null, i), 100));
        }
        randomGemGenerator = new RandomListGenerator<ReGemFuncBase>(list);
    }

    /// <summary>
    /// 來自BattleController的同步更新Sync-Update
    /// </summary>
    /// <param name="deltaTime"></param>
    public void syncUpdate(float deltaTime)
    {
        // A zero or negative time step adds no energy and cannot trigger a supply.
        if (deltaTime <= 0.0f)
        {
            return;
        }
        //generate new gem from func
        float ADD_SUPPLY_ENERGY = 0.0f;
        if (TIME_PER_SUPPLY > 0.0f)
        {
            // Energy grows by SHOULD_SUPPLY_ENERGY every TIME_PER_SUPPLY seconds, scaled by
            // timeFactor. With 5 seconds, a factor of 1 and a 0.5 second step, this adds 1000 *
            // 0.1 = 100, so a supply is due after 5 seconds. A non-positive TIME_PER_SUPPLY adds
            // nothing, so supply stops.
            ADD_SUPPLY_ENERGY = ((timeFactor) * (deltaTime / TIME_PER_SUPPLY)) * SHOULD_SUPPLY_ENERGY;
        }
        supplyEnergy += ADD_SUPPLY_ENERGY;
        if (supplyEnergy >= SHOULD_SUPPLY_ENERGY)
        {
            //fetch gem slot
            List<DorvimexTuple<Vector3, ReGemGridSlot>> canCreateGemList = funcCheckCreateGem.Invoke(GEM_PER_SUPPLY);
            //handle some after supply behavior
            afterSupplyEnergyHandle(canCreateGemList.Count);
            //generate gems
            List<ReGemFuncBase> funcList = getNextNGemFunc(canCreateGemList.Count);
            // Energy has already been adjusted before functions are drawn, and the two lists
            // passed here have the same count.
            funcCreateGem.Invoke(canCreateGemList, funcList);
        }
    }

    /// <summary>
    /// 訂製生成Gem, 得到某格子的ReGemFuncBase
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public List<ReGemFuncBase> getNextNGemFunc(int count)
    {
        List<ReGemFuncBase> gemFuncList = new List<ReGemFuncBase>(count);
        for (int i = 0; i < count; i++)
        {
            gemFuncList.Add(getOneGemFunc());
        }
        return gemFuncList;
    }

    public ReGemFuncBase getOneGemFunc()
    {
        foreach (GemBuffEffect gemBuffEffect in ReGemController.Instance.gemBuffEffectList)
        {
            // The first buff effect in list order that returns a function wins, taking priority
            // over both the preset queue and the random generator.
            ReGemFuncBase funcFinal = gemBuffEffect.getNextGemFunc();
            if (funcFinal != null)
            {
                return funcFinal;
            }
        }
        if (presetGemGenerator.Count > 0)
        {
            // Preset functions are used in queue order, one per gem, until the queue is empty.
            return presetGemGenerator.Dequeue();
        }
        ReGemFuncBase func = randomGemGenerator.getRandomOne();
        if (func != null)
        {
            return func;
        }
        // A null from the generator is passed on, so getNextNGemFunc's list may contain nulls.
        return null;
    }

    /// <summary>
    /// 產生新Gem後，energy要怎麼處理 (AFTER_SUPPLY_TYPE 變數.)
    /// </summary>
    /// <param name="realGemSupply"></param>
    private void afterSupplyEnergyHandle(int realGemSupply)
    {
        switch (AFTER_SUPPLY_TYPE)
        {
            case RG_Supplier_AfterSupplyType.AlwaysSetToZero:
                {
                    // AlwaysSetToZero keeps only the remainder above the threshold, however many
                    // gems were placed. For example, 1100 becomes 100.
                    supplyEnergy %= SHOULD_SUPPLY_ENERGY;
                }
                break;
            case RG_Supplier_AfterSupplyType.SetToExactly:
                {
                    // SetToExactly charges only for gems actually placed. With GEM_PER_SUPPLY 2
                    // and one free place, 1000 * 1 / 2 = 500 is removed, and with no free place
                    // nothing is removed.
                    float shouldMinusSupplyEnergy = SHOULD_SUPPLY_ENERGY * realGemSupply / GEM_PER_SUPPLY;
                    supplyEnergy -= shouldMinusSupplyEnergy;
                }
                break;
        }
        if (supplyEnergy >= SHOULD_SUPPLY_ENERGY)
        {
            // Energy is capped at the threshold, so a round that placed too few gems retries on
            // the next update and energy never piles up beyond one round.
            supplyEnergy = SHOULD_SUPPLY_ENERGY;
        }
    }
}
