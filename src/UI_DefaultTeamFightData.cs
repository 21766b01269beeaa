/*
 * Fight data that carries only a team index, built through CreateData.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using UnityEngine;

public class UI_DefaultTeamFightData : FightDataBase
{
    public int TeamIndex;

    public static UI_DefaultTeamFightData CreateData(int _teamIndex)
    {
        var data = new UI_DefaultTeamFightData();
        data.TeamIndex = _teamIndex;
        return data;
    }
}
