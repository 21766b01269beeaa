/*
 * Keeps a serialized list of buffs, each tagged with a game mode, and applies every buff for a
 * given mode to a unit in one call. The component exposes itself through a static Instance that is
 * set in Awake and cleared in OnDestroy, so Instance is null before Awake and after destruction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class EnvironmentBuffData
{
    [SerializeField]
    public BattleContorller.GameMode gameMode = BattleContorller.GameMode.PVP;
    [SerializeField]
    public OSkillApplyBuffData buffData = new OSkillApplyBuffData();
}

public class EnvironmentBuffController : MonoBehaviour
{
    private static EnvironmentBuffController _instance;

    public static EnvironmentBuffController Instance
    {
        get
        {
            return _instance;
        }
    }

    public List<EnvironmentBuffData> buffData = new List<EnvironmentBuffData>();

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {

    }
    
    void Update()
    {

    }

    public List<EnvironmentBuffData> getList(BattleContorller.GameMode gameMode)
    {
        // FindAll returns a new list of the matching entries, which is empty rather than null when
        // nothing matches.
        return buffData.FindAll((a)=>a.gameMode == gameMode);
    }

    public void applyBuffs(BattleContorller.GameMode gameMode,BattleUnitController unit)
    {
        List<EnvironmentBuffData> list = getList(gameMode);
        // One attack record with the unit as caster carries all the buffs. Each entry's buffData
        // first receives the record's skillInput and is then added. With no matching entry the
        // unit still gets applyBuffAndDebuff with an empty list.
        OFullAttackData attackData = new OFullAttackData(){
            caster = unit
        };
        attackData.skillAttack.applyBuffList = new List<OSkillApplyBuffData>();
        foreach(var envData in list)
        {
            envData.buffData.recieveRealSkillData(attackData.skillInput);
            attackData.skillAttack.applyBuffList.Add(envData.buffData);
        }
        unit.applyBuffAndDebuff(attackData);
    }
}
