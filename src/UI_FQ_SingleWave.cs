/*
 * Displays one wave marker in the far-quest wave track. Its sprite is chosen by whether the wave
 * is a boss or minion wave and whether it is cleared, current or not yet reached.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_FQ_SingleWave : MonoBehaviour
{
    public Image waveMonster;
    public FarQuestWaveExcelEntity data;
    public FarQuestStatus waveMode;

    /// <summary>
    /// These six names are public fields, which Unity serializes, so their values come from the
    /// prefab or scene rather than from this code.
    /// </summary>
    public string minionNotCurrent = string.Empty;
    public string minionCurrent = string.Empty;
    public string minionClear = string.Empty;

    public string bossNotCurrent = string.Empty;
    public string bossCurrent = string.Empty;
    public string bossClear = string.Empty;

    public void setData(FarQuestWaveExcelEntity data, FarQuestStatus waveMode)
    {
        this.data = data;
        this.waveMode = waveMode;
        // With null data nothing is loaded, and the previous sprite stays.
        if (data != null)
        {
            var imageStr = string.Empty;
            // Any display type or status outside the six handled pairs leaves imageStr empty, and
            // that value is still passed to LoadStagePic.
            if (data.displayWaveType == DisplayWaveType.Boss)
            {
                if (waveMode == FarQuestStatus.Clear)
                {
                    imageStr = bossClear;
                }
                else if (waveMode == FarQuestStatus.Current)
                {
                    imageStr = bossCurrent;
                }
                else if (waveMode == FarQuestStatus.NotCurrent)
                {
                    imageStr = bossNotCurrent;
                }
            }
            else if(data.displayWaveType == DisplayWaveType.Wave)
            {
                if (waveMode == FarQuestStatus.Clear)
                {
                    imageStr = minionClear;
                }
                else if (waveMode == FarQuestStatus.Current)
                {
                    imageStr = minionCurrent;
                }
                else if (waveMode == FarQuestStatus.NotCurrent)
                {
                    imageStr = minionNotCurrent;
                }
            }

            waveMonster.sprite = ImageLoader.LoadStagePic(imageStr);
        }
    }    
}
