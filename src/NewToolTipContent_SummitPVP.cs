using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// Tooltip of a summit arena opponent: the name and the team with its fight power.
/// </summary>
public class NewToolTipContent_SummitPVP : NewToolTipContent
{
    public Text txtName;
    public NewToolTip_SummitPVPHeroTeam heroTeam;

    private PlayerSummitArenaData m_data;

    public void setData(PlayerSummitArenaData data)
    {
        m_data = data;
    }

    public override void refresh()
    {
        if (m_data == null)
        {
            return;
        }
        txtName.text = m_data.nickName;
        heroTeam.setHeroTeam(m_data.heroTeam);
    }
}
