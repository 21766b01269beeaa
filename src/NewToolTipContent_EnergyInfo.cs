using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// Tooltip of the energy bar: current and maximum energy, the time left to the next point and the
/// time left until energy is full, as worked out by the CheckEnergyGOP the bar last ran.
/// </summary>
public class NewToolTipContent_EnergyInfo : NewToolTipContent
{
    public Text txtEnergy;
    public Text txtNextEnergyTime;
    public Text txtFullEnergyTime;

    private PlayerData m_playerData;
    private CheckEnergyGOP m_checkGOP;

    public void setData(PlayerData playerData, CheckEnergyGOP checkGOP)
    {
        m_playerData = playerData;
        m_checkGOP = checkGOP;
    }

    public override void refresh()
    {
        if (m_playerData == null || m_checkGOP == null)
        {
            return;
        }
        txtEnergy.text = Mathf.FloorToInt(m_checkGOP.currentTimeEnergy).ToString() + "/" + m_playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy.ToString();
        txtNextEnergyTime.text = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(timeLeft(m_checkGOP.nextEnergyTime));
        txtFullEnergyTime.text = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(timeLeft(m_checkGOP.fullEnergyTime));
    }

    // Already reached times show as 00:00:00.
    private TimeSpan timeLeft(DateTime time)
    {
        TimeSpan left = time - m_playerData.synchronizedNowTime;
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }
}
