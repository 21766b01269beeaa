using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// Tooltip of an arena opponent: the name and the defending team with its fight power.
/// </summary>
public class NewToolTipContent_ArenaOpponent : NewToolTipContent
{
    public Text txtName;
    public NewToolTip_SummitPVPHeroTeam heroTeam;

    private PlayerArenaData m_data;

    public void setData(PlayerArenaData data)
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
        heroTeam.setHeroTeam(new List<HeroDBEntity>(m_data.arenaDefendTeam.Keys));
    }
}
