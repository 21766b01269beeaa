using System.Collections.Generic;
using Dorvimex.Game.Utilities;

/// <summary>
/// One side's gem energy in a battle. It fills every second by the base recovery plus the gem
/// recovery of the side's living units (times the recovery ratio); each gem that falls in takes
/// GEM_ENERGY_REQUIRE_PER_GEM of it.
/// </summary>
public class GemEnergyData
{
    public float currentGemEnergy = 0f;

    private List<BattleUnitController> m_units = new List<BattleUnitController>();
    private float m_recoveryRatio = 1f;

    /// <summary>
    /// How many whole gems the energy pays for now.
    /// </summary>
    public int renewGemCount
    {
        get
        {
            return (int)(currentGemEnergy / GameDefinitions.Instance.GEM_ENERGY_REQUIRE_PER_GEM);
        }
    }

    public void setUnits(List<BattleUnitController> units)
    {
        m_units = units;
    }

    public void SetEnergyRecoveryRatio(float ratio)
    {
        m_recoveryRatio = ratio;
    }

    public void syncUpdate(float deltaTime)
    {
        float perSecond = GameDefinitions.Instance.GEM_ENERGY_RECOVERY_PER_SECOND;
        if (m_units != null)
        {
            foreach (BattleUnitController unit in m_units)
            {
                if (unit != null && !unit.IsDead)
                    perSecond += unit.Unit.GemRecoverySpeed;
            }
        }
        currentGemEnergy += perSecond * m_recoveryRatio * deltaTime;
    }

    /// <summary>
    /// Takes the energy of k gems; the energy does not go below zero.
    /// </summary>
    public void removeKGemFromPool(int k)
    {
        currentGemEnergy -= k * GameDefinitions.Instance.GEM_ENERGY_REQUIRE_PER_GEM;
        if (currentGemEnergy < 0f)
            currentGemEnergy = 0f;
    }
}
