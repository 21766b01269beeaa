// Stand-in for the other players of the game's server (not rebuilt): the players of the operators'
// world, NewPlayer.csv's "player" rows, and the answers that carry them to the arena, the summit
// arena, the friend lists, the player search and the ranking boards. A row:
//   player,key,nickname,exp,arenaExp,picName,heroes (heroId:exp;...),roles (role:role)
// Each is a player record made as the game makes one (PlayerData.init, its heroes by GainHeroGOP,
// each at the exp of its row), keyed by its playerKey; its roles: "arena" (an arena opponent),
// "summit" (a summit arena opponent), "friend" (on the player's friend list), "asking" (asking to be
// the player's friend), "invited" (invited by the player's code). Its team for either arena is its
// heroes, in the row's order; its leader the first of them. Every player is found by its nickname
// (SearchPlayer) and listed on the ranking boards (an event's board too: a LeaderBoard "event"
// row), in the rows' order. An accepted friend leaves the asking list and joins the friends; a
// declined one leaves the asking list. The player's own record starts the arena (StartArena) and
// the summit arena (StartHyperArena), as the arena's check and the opponents' answers read back. An
// arena fight's finish carries its record: the opponent and the winner that the request names.
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace GameServer
{
    public partial class LoopbackGameServer
    {
        /// <summary>One other player of the operators' world: its record and its roles.</summary>
        class OtherPlayer
        {
            public PlayerData record;
            public List<HeroDBEntity> heroes = new List<HeroDBEntity>();
            public HashSet<string> roles = new HashSet<string>();
        }

        /// <summary>The other players, made at the first request that reads them (under m_lock).</summary>
        List<OtherPlayer> otherPlayers;

        /// <summary>The other players of NewPlayer.csv's "player" rows, made once.</summary>
        List<OtherPlayer> OtherPlayers()
        {
            if (otherPlayers != null)
            {
                return otherPlayers;
            }
            otherPlayers = new List<OtherPlayer>();
            foreach (string[] row in NewPlayerRows().Where(r => r[0] == "player"))
            {
                OtherPlayer other = new OtherPlayer { record = new PlayerData() };
                other.record.init();
                PlayerDBEntity entity = other.record.playerDBEntity;
                entity.playerKey = int.Parse(row[1]);
                entity.nickname = row[2];
                entity.exp = int.Parse(row[3]);
                entity.arenaExp = int.Parse(row[4]);
                entity.picName = row[5];
                foreach (string hero in row[6].Split(';'))
                {
                    string[] parts = hero.Split(':');
                    new GainHeroGOP(int.Parse(parts[0])).execute(other.record);
                    HeroDBEntity heroEntity = other.record.heroDictionary[int.Parse(parts[0])];
                    heroEntity.exp = int.Parse(parts[1]);
                    int fightPower = heroEntity.getFightPower(other.record, true);
                    new UpdateTotalAndMaxFightPowerGOP(heroEntity, heroEntity.fightPower, fightPower).execute(other.record);
                    heroEntity.fightPower = fightPower;
                    other.heroes.Add(heroEntity);
                }
                entity.LeaderHeroId = other.heroes[0].heroId;
                other.roles.UnionWith(row[7].Split(':'));
                otherPlayers.Add(other);
            }
            return otherPlayers;
        }

        /// <summary>The other players of a role, in the rows' order.</summary>
        List<OtherPlayer> PlayersOf(string role)
        {
            return OtherPlayers().Where(p => p.roles.Contains(role)).ToList();
        }

        /// <summary>A player's arena view: its team, as the game's PlayerArenaData makes it.</summary>
        static PlayerArenaData ArenaData(OtherPlayer other, HeroTeamType teamType)
        {
            HeroTeamDBEntity team = new HeroTeamDBEntity { heroTeamType = teamType, heroTeamName = string.Empty };
            foreach (HeroDBEntity hero in other.heroes)
            {
                team.heroList[hero.heroId] = new SingleHeroFightData(hero.heroId, 100, 0);
            }
            return new PlayerArenaData(other.record.playerDBEntity, team, other.heroes);
        }

        /// <summary>The arena's check carries the record's arena exp (below 0 before its start).</summary>
        void Yield(CheckPVPIsAvalibleRequest request, CheckPVPIsAvalibleResponse response, PlayerData playerData)
        {
            response.currentExp = playerData.playerDBEntity.arenaExp;
        }

        /// <summary>
        /// The player's start in the arena: the record's arena exp from 0, as the answer carries it,
        /// with the day's counters that the record holds (its arena fights), as the game's daily
        /// reset (CheckPlayerFunctionsTimeGOP, which the client runs on its copy) leaves them.
        /// </summary>
        void Yield(StartingArenaRequest request, StartingArenaResponse response, PlayerData playerData)
        {
            playerData.playerDBEntity.arenaExp = 0;
            new CheckPlayerFunctionsTimeGOP().execute(playerData);
        }

        /// <summary>The fight's record: the player against the opponent that the request names, won as the request says.</summary>
        void Yield(ArenaFinishFightRequest request, ArenaFinishFightResponse response, PlayerData playerData)
        {
            response.record = new ArenaRecordDBEntity { attackerKey = playerData.playerDBEntity.playerKey, defenderKey = request.detailFightData.enemyData.playerKey,
                winnerIsAttacker = request.detailFightData.isAttackerWin };
        }

        /// <summary>The player's start in the summit arena: the record's, as the answer and the opponents' answer carry it.</summary>
        void Yield(StartingHyperArenaRequest request, StartingHyperArenaResponse response, PlayerData playerData)
        {
            playerData.playerDBEntity.isHyperArena = true;
        }

        /// <summary>The arena's opponents: one set, the "arena" players.</summary>
        void Yield(GetArenaOpponentRequest request, GetArenaOpponentResponse response, PlayerData playerData)
        {
            ListOfPlayerArenaData opponents = new ListOfPlayerArenaData();
            opponents.list.AddRange(PlayersOf("arena").Select(p => ArenaData(p, HeroTeamType.ArenaDefence)));
            response.opponentList.Add(opponents);
        }

        /// <summary>The summit arena's opponents: the "summit" players; the record's talent count.</summary>
        void Yield(GetHyperArenaOpponentRequest request, GetHyperArenaOpponentResponse response, PlayerData playerData)
        {
            response.talentQuantity = playerData.getItemQuantity(GameDefinitions.Instance.ITEM_TALENT_ID);
            response.opponentList.AddRange(PlayersOf("summit").Select(p => ArenaData(p, HeroTeamType.HyperArenaDefence)));
        }

        /// <summary>
        /// The friend list ("friend" players), the players asking to be friends ("asking") and the
        /// players invited by the player's code ("invited", with their leaders).
        /// </summary>
        void Yield(GetPlayerListRequest request, GetPlayerListResponse response, PlayerData playerData)
        {
            if (request.getPlayerListType == GetPlayerListType.InviteFromGiftCode)
            {
                response.playerList = null;
                foreach (OtherPlayer other in PlayersOf("invited"))
                {
                    response.playerListWithLeader[new PlayerPartialData(other.record.playerDBEntity)] = other.heroes[0];
                }
                return;
            }
            string role = request.getPlayerListType == GetPlayerListType.FriendList ? "friend" : "asking";
            response.playerList.AddRange(PlayersOf(role).Select(p => new PlayerPartialData(p.record.playerDBEntity)));
        }

        /// <summary>An accepted player leaves the asking list and is a friend.</summary>
        void Yield(AcceptFriendRequest request, AcceptFriendResponse response, PlayerData playerData)
        {
            foreach (OtherPlayer other in PlayersOf("asking").Where(p => p.record.playerDBEntity.playerKey == request.playerKey))
            {
                other.roles.Remove("asking");
                other.roles.Add("friend");
            }
        }

        /// <summary>Declined players leave the asking list; a friend declined leaves the friends.</summary>
        void Yield(DeclineFriendRequest request, DeclineFriendResponse response, PlayerData playerData)
        {
            foreach (OtherPlayer other in OtherPlayers().Where(p => request.playerKey.Contains(p.record.playerDBEntity.playerKey)))
            {
                other.roles.Remove(other.roles.Contains("asking") ? "asking" : "friend");
            }
        }

        /// <summary>
        /// The player of that nickname: its summary, how it stands to the player (a friend, asking),
        /// its leader and its arena teams; else a guild member's own details (a member row's tap
        /// searches its nickname); else the game's PlayerNotFound.
        /// </summary>
        void Yield(SearchPlayerRequest request, SearchPlayerResponse response, PlayerData playerData)
        {
            OtherPlayer other = OtherPlayers().FirstOrDefault(p => p.record.playerDBEntity.nickname == request.playerName);
            if (other == null)
            {
                response.player = Guilds().Values.SelectMany(g => g.guildMemberList).FirstOrDefault(m => m.nickName == request.playerName);
                if (response.player == null)
                {
                    response.result = GameOPResultCode.PlayerNotFound;
                }
                return;
            }
            response.player = new PlayerPartialData(other.record.playerDBEntity);
            response.state = other.roles.Contains("friend") ? AddFriendState.Done : other.roles.Contains("asking") ? AddFriendState.AskForAccept : AddFriendState.None;
            response.hero = other.heroes[0];
            response.arenaData = other.roles.Contains("arena") ? ArenaData(other, HeroTeamType.ArenaDefence) : null;
            response.hyperArenaData = other.roles.Contains("summit") ? ArenaData(other, HeroTeamType.HyperArenaDefence) : null;
        }

        /// <summary>
        /// The condition gift for an invited player: the conditionGift of the InviteGiftExcelEntity
        /// row of its place among the invited players (1 on).
        /// </summary>
        void Yield(GetConditionGiftRequest request, GetConditionGiftResponse response, PlayerData playerData)
        {
            int place = PlayersOf("invited").FindIndex(p => p.record.playerDBEntity.playerKey == request.playerKey) + 1;
            InviteGiftExcelEntity gift = InviteGiftExcelManager.Instance.GetDataByID(place);
            if (gift != null)
            {
                response.gainItems.AddRange(gift.conditionGift);
            }
        }

        /// <summary>
        /// An event's board (a LeaderBoard "event" row naming its XopLeaderboardExcelEntity id): every
        /// other player's record of it, ranked in the rows' order, with its value on that board.
        /// </summary>
        void Yield(XOpGetLeaderBoardRequest request, XOpGetLeaderBoardResponse response, PlayerData playerData)
        {
            string[] board = NewPlayerRows().FirstOrDefault(r => r[0] == "event" && r[1] == request.xopId.ToString() && r[2] == "LeaderBoard");
            if (board == null)
            {
                return;
            }
            response.excelId = int.Parse(board[3]);
            LeaderBoardType type = DataWithIDManager<XopLeaderboardExcelEntity, int>.Instance.GetDataByID(response.excelId).leaderBoardType;
            List<OtherPlayer> players = OtherPlayers();
            for (int i = 0; i < players.Count; i++)
            {
                PlayerDBEntity entity = players[i].record.playerDBEntity;
                response.rankRecords[i + 1] = new XOperation_LeaderBoard_Record { xopBaseKey = request.xopId, rank = i + 1, playerKey = entity.playerKey, playerNickname = entity.nickname,
                    playerIcon = entity.picName, playerLevel = entity.levelData.level, comapreValue = entity.getRankingValue(type), additionalValue = string.Empty, guildName = string.Empty };
            }
        }

        /// <summary>A ranking board: every other player, ranked in the rows' order.</summary>
        void Yield(GetLeaderBoardRequest request, GetLeaderBoardResponse response, PlayerData playerData)
        {
            List<OtherPlayer> players = OtherPlayers();
            for (int i = 0; i < players.Count; i++)
            {
                response.targetData.Add(new DorvimexTuple<int, PlayerDBEntity>(i + 1, players[i].record.playerDBEntity));
            }
        }
    }
}
