/*
 * Maps a fight data object to a BattleType for the UI and provides typed casts from FightDataBase.
 * Both rely on exact runtime type equality, so a subclass of NormalFightData, ArenaFightData,
 * FarQuestFightData or UI_DefaultTeamFightData matches none of them. The casts return null instead
 * of throwing when the input is null or of another type.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class UI_FightDataConverter
{
    public UI_FightDataConverter ()
    {
    }

    /// <summary>
    /// fightData must not be null, since GetType is called on it directly. Any type or sub-case not
    /// matched below yields BattleType.None.
    /// </summary>
    public static BattleType GetBattleType( FightDataBase fightData )
    {
        BattleType type = BattleType.None;

        Type t = fightData.GetType();
        if( t == typeof( Dorvimex.Game.IngameData.NormalFightData ) ) 
        {
            NormalFightData normalFightData = ForceToNormalFightData( fightData );
            if( normalFightData != null )
            {
                // Normal fights are split by their episodeId string. The comparison is exact and
                // case-sensitive, so an unknown or differently cased id leaves the type at None.
                // For example, "ElitePlus" gives PVE_Elite and "NormalPlus" gives PVE_Normal.
                if( normalFightData.episodeId == "Normal" || normalFightData.episodeId == "GuildDungeon" || normalFightData.episodeId == "RaidBoss" || normalFightData.episodeId == "ServerExtraStage" || normalFightData.episodeId == "ExtraCampaign" || normalFightData.episodeId == "NormalPlus" )
                {
                    type = BattleType.PVE_Normal;
                }
                else if( normalFightData.episodeId == "Elite" || normalFightData.episodeId == "ElitePlus" )
                {
                    type = BattleType.PVE_Elite;
                }
				else if( normalFightData.episodeId == "GoldOrExp" )
				{
					type = BattleType.GoldOrExp;
				}
				else if( normalFightData.episodeId == "WeekDay" )
				{
					type = BattleType.WeekDay;
				}
            }
        } 
        else if( t == typeof( ArenaFightData ) )
        {
            ArenaFightData arenaFightData = UI_FightDataConverter.ForceToArenaFightData( fightData );
            if( arenaFightData != null )
            {
                // Arena fights are classified by the player's team type: an attack team gives PVP,
                // a defence team gives PVP_TeamArrange, and any other team type stays None.
                if( arenaFightData.playerHeroTeam.heroTeamType == HeroTeamType.ArenaAttack )
                {
                    type = BattleType.PVP;
                }
                else if( arenaFightData.playerHeroTeam.heroTeamType == HeroTeamType.ArenaDefence )
                {
                    type = BattleType.PVP_TeamArrange;
                }
            }
        }
		else if( t == typeof( FarQuestFightData ) )
		{
			// Far quest fights need no further inspection and map to FarQuest_Normal.
			type = BattleType.FarQuest_Normal;
		}
        else if( t == typeof( UI_DefaultTeamFightData ) )
        {
            type = BattleType.DefaultTeamArrange;
        }

        return type;
    }

    /// <summary>
    /// Returns the same object typed as NormalFightData, or null when the input is null or its
    /// exact type differs. The other Force methods follow the same pattern for their own types.
    /// </summary>
    public static NormalFightData ForceToNormalFightData( FightDataBase fightData )
    {
        NormalFightData normalFightData = null;

        if( fightData != null )
        {
            if( fightData.GetType() == typeof( NormalFightData ) ) 
            { 
                normalFightData = (NormalFightData)fightData;
            }
        }

        return normalFightData;
    }

    public static ArenaFightData ForceToArenaFightData( FightDataBase fightData )
    {
        ArenaFightData arenaFightData = null;

        if( fightData != null )
        {
            if( fightData.GetType() == typeof( ArenaFightData ) ) 
            { 
                arenaFightData = (ArenaFightData)fightData;
            }
        }

        return arenaFightData;
    }
	
	public static FarQuestFightData ForceToFarQuestFightData( FightDataBase fightData )
	{
		FarQuestFightData farQuestFightData = null;
		
		if( fightData != null )
		{
			if( fightData.GetType() == typeof( FarQuestFightData ) ) 
			{ 
				farQuestFightData = (FarQuestFightData)fightData;
			}
		}
		
		return farQuestFightData;
	}
    
    public static UI_DefaultTeamFightData ForceToUI_DefaultTeamFightData( FightDataBase fightData )
    {
        UI_DefaultTeamFightData defaultTeamFightData = null;

        if( fightData != null )
        {
            if( fightData.GetType() == typeof( UI_DefaultTeamFightData ) ) 
            { 
                defaultTeamFightData = (UI_DefaultTeamFightData)fightData;
            }
        }
        
        return defaultTeamFightData;
    }


}
