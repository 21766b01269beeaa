using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.IngameData;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// A team of the player's heroes for one kind of fight (heroTeamType) and slot (heroTeamIndex):
    /// each hero's id with its fight data, plus, for a campaign fight, the friend's hero brought
    /// along as mercenary.
    /// </summary>
    [ProtoContract()]
    [Table("hero_team")]
    public class HeroTeamDBEntity
    {
        [Key]
        public int heroTeamKey { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        [Required]
        public int playerKey { get; set; }

        [ProtoMember(10)]
        [Required]
        public HeroTeamType heroTeamType { get; set; }
        [ProtoMember(20)]
        [Required]
        public int heroTeamIndex { get; set; }
        [ProtoMember(30)]
        [StringLength(50)]
        public string heroTeamName { get; set; }

        /// <summary>
        /// The player's own heroes, by hero id, in the order they were added.
        /// </summary>
        [ProtoMember(40)]
        [NotMapped]
        public Dictionary<int, SingleHeroFightData> heroList = new Dictionary<int, SingleHeroFightData>();

        /// <summary>
        /// The friend, the friend's hero and its fight data; null when no friend comes along.
        /// </summary>
        [ProtoMember(50)]
        [NotMapped]
        public DorvimexTuple<PlayerPartialData, HeroDBEntity, SingleHeroFightData> mercenaryData;

        /// <summary>
        /// How many of the player's own heroes the team holds (the mercenary is not counted).
        /// </summary>
        public int heroCount()
        {
            return heroList.Count;
        }

        /// <summary>
        /// How many of the player's own heroes in the team have no life left.
        /// </summary>
        public int deadCount()
        {
            int count = 0;
            foreach (SingleHeroFightData data in heroList.Values)
            {
                if (data.lifePercentage <= 0f)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// How many of the player's own heroes in the team still have life left.
        /// </summary>
        public int aliveCount()
        {
            return heroList.Count - deadCount();
        }

        /// <summary>
        /// The team's heroes as the player owns them (ids the player does not own are left out),
        /// and with includeMercenary the friend's hero last.
        /// </summary>
        public List<HeroDBEntity> getHeroList(PlayerData playerData, bool includeMercenary = false)
        {
            List<HeroDBEntity> result = new List<HeroDBEntity>();
            foreach (int heroId in heroList.Keys)
            {
                HeroDBEntity hero;
                if (playerData.heroDictionary.TryGetValue(heroId, out hero))
                    result.Add(hero);
            }
            if (includeMercenary && mercenaryData != null && mercenaryData.item2 != null)
                result.Add(mercenaryData.item2);
            return result;
        }

        /// <summary>
        /// The table rows of the player's own heroes of the team.
        /// </summary>
        public List<HeroExcelEntity> getHeroExcelList()
        {
            List<HeroExcelEntity> result = new List<HeroExcelEntity>();
            foreach (int heroId in heroList.Keys)
            {
                HeroExcelEntity excel = DataWithIDManager<HeroExcelEntity, int>.Instance.GetDataByID(heroId);
                if (excel != null)
                    result.Add(excel);
            }
            return result;
        }

        /// <summary>
        /// Each owned hero with its fight data in this team, then the mercenary with its own.
        /// </summary>
        public List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> getHeroAndDataList(PlayerData playerData)
        {
            List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> result = new List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>();
            foreach (KeyValuePair<int, SingleHeroFightData> pair in heroList)
            {
                HeroDBEntity hero;
                if (playerData.heroDictionary.TryGetValue(pair.Key, out hero))
                    result.Add(new DorvimexTuple<HeroDBEntity, SingleHeroFightData>(hero, pair.Value));
            }
            if (mercenaryData != null && mercenaryData.item2 != null)
                result.Add(new DorvimexTuple<HeroDBEntity, SingleHeroFightData>(mercenaryData.item2, mercenaryData.item3));
            return result;
        }

        /// <summary>
        /// Takes the other team's name and heroes (into a new dictionary), and its mercenary too
        /// when includeMercenary is set, otherwise none; the key, type and index stay.
        /// </summary>
        public void absorbData(HeroTeamDBEntity other, bool includeMercenary)
        {
            heroTeamName = other.heroTeamName;
            heroList = new Dictionary<int, SingleHeroFightData>(other.heroList);
            mercenaryData = includeMercenary ? other.mercenaryData : null;
        }

        /// <summary>
        /// The team's heroes (the mercenary included) written one after another with
        /// HeroDBEntity.ToString, separated by ';'; read back by GetHeroListFromString.
        /// </summary>
        public string ToString(PlayerData playerData)
        {
            List<string> heroes = new List<string>();
            foreach (HeroDBEntity hero in getHeroList(playerData, true))
            {
                heroes.Add(hero.ToString());
            }
            return string.Join(";", heroes.ToArray());
        }

        /// <summary>
        /// The heroes of a string written by ToString(PlayerData); a part that describes no hero
        /// (such as the "0" stored for a missing team) is skipped.
        /// </summary>
        public static List<HeroDBEntity> GetHeroListFromString(string input)
        {
            List<HeroDBEntity> result = new List<HeroDBEntity>();
            if (string.IsNullOrEmpty(input))
                return result;
            foreach (string part in input.Split(';'))
            {
                if (part.StartsWith("id:"))
                    result.Add(HeroDBEntity.GetHeroFromString(part));
            }
            return result;
        }
    }
}
