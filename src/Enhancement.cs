/*
 * Data types for timed stat modifiers. An Enhance pairs one EnhancementType with a value, and an
 * Enhancement bundles several of them under an ID with a duration and optional enable and disable
 * callbacks. BattleUnit adds each value on attach, subtracts it on removal and uses the ID to
 * refresh duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Utilities;

public class Enhance
{

    /// <summary>
    /// Each member chooses which BattleUnit field receives the value. MULTIPLE members add to
    /// factors that start at 1.0, so a value of 0.2 turns 1.0 into 1.2.
    /// </summary>
    public enum EnhancementType
    {
        ATK_MUTIPLE, //Atk multiple加成
        ATK_ADD, //Atk加成
        DEF_MULTIPLE,//Def multiple加成
        DEF_ADD,//Def加成
        MATK_MULTIPLE,//MAtk multiple加成
        MATK_ADD,//MAtk加成
        MDEF_MULTIPLE,//MDef multiple加成
        MDEF_ADD,//MDef加成
        ATK_SPEED_MULTIPLE,//ATKSpeed multiple加成
        RUN_SPEED_MULTIPLE,//Runspeed multiple加成
        DAMAGE_MULTIPLE,//伤害加成倍率
        DAMAGE_ADD,//伤害加成

    }



    protected EnhancementType m_type;
    protected float m_enhamceValue;


    public Enhance(EnhancementType type, float value)
    {
        m_type = type;
        m_enhamceValue = value;
    }

    public EnhancementType Type
    {
        get { return m_type; }
    }

    public float Value
    {
        get { return m_enhamceValue; }
    }

}


public class Enhancement
{
    public delegate void OnEnable();
    public delegate void OnDisable();

    protected List<Enhance> m_enhance = new List<Enhance>();
    protected int m_id;
    protected float m_enhanceTime;

    // 增加enhance的回调函数
    public OnEnable m_onEnable;

    public OnDisable m_onDisable;

    /// <summary>
    /// The array's elements are copied into the list, so later edits to the array do not change
    /// this enhancement. time is the limit enhanceUpdate compares elapsed time against.
    /// </summary>
    public Enhancement(int id, float time, Enhance[] enhanceList)
    {
        m_id = id;
        m_enhance.AddRange(enhanceList);
        m_enhanceTime = time;
    }

    public int ID
    {
        get { return m_id; }
    }

    public List<Enhance> EnhanceContent
    {
        get { return m_enhance; }
    }

    public float EnhanceTime
    {
        get { return m_enhanceTime; }
    }
}
