/*
 * Records one guild diary line: the player who acted, the time, a localization key and its
 * parameters. The parameters are stored in the database as one colon-joined string. GetFullString
 * turns a record into display text. It puts the time in front of the parameters, localizes any
 * parameter written in the ##table##key form, and formats the localized template with the result.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Entity;
using Dorvimex.SevenSouls.Utilities.Localization;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("guild_diary")]
    public class GuildDiaryDBEntity
    {
        public GuildDiaryDBEntity()
        {

        }
        public GuildDiaryDBEntity(int guildKey, int playerKey, string localizeID, string[] paramArray)
        {
            this.guildKey = guildKey;
            this.playerKey = playerKey;
            this.localizeID = localizeID;
            this.paramArray = paramArray;
            // DateTime.Now gives local time, and GetFullString later shows only its hour and
            // minute.
            diaryTime = DateTime.Now;
        }
        [Key]
        public int key { get; set; }
        [ProtoMember(10)]
        [Required]
        public int guildKey { get; set; }
        [Required]
        [ProtoMember(20)]
        public int playerKey { get; set; }
        [Required]
        [ProtoMember(30)]
        public DateTime diaryTime { get; set; }
        [Required]
        [ProtoMember(40)]
        public string localizeID { get; set; }
        [Required]
        [ProtoMember(50)]
        public string paramString { get; set; }
        [NotMapped]
        public string[] paramArray
        {
            get
            {
                // Null and empty strings both read as null; since an empty array joins to an empty
                // string, setting new string[0] also reads back as null.
                if(paramString == null ||
                    paramString == string.Empty)
                {
                    return null;
                }
                // Values are split on every ':', so a parameter that itself contains ':' reads
                // back as more than one entry.
                return paramString.Split(':');
            }
            set
            {
                if(value == null)
                {
                    paramString = string.Empty;
                }
                else
                {
                    paramString = string.Join(":", value);
                }
            }
        }

        public string GetFullString()
        {
            string result = string.Empty;
            // Example: 9:05 becomes "09:05", which fills {0} in the template; the stored
            // parameters follow as {1}, {2} and so on.
            string dString = diaryTime.Hour.ToString("D2") + ":" + diaryTime.Minute.ToString("D2");
            string localizeContent = Localizer.GetLocalization("ContentText", localizeID.ToString(), true);
            var paramValues = paramArray ?? new string[0];
            var params_array = new string[paramValues.Length + 1];
            params_array[0] = dString;
            for(int i=0; i<paramValues.Length; i++)
            {
                params_array[i + 1] = paramValues[i];
            }
            for(int i=0; i<params_array.Length; i++)
            {
                // Example: "##ItemText##101" splits, with empty parts removed, into "ItemText" and
                // "101" and is replaced by the localized text for key 101 in table ItemText. A
                // value that leaves only one part is kept unchanged.
                if (params_array[i].Length > 2 &&
                    params_array[i].StartsWith("##"))
                {
                    var split = params_array[i].Split(new string[] { "##" }, StringSplitOptions.RemoveEmptyEntries);
                    if(split.Length > 1)
                    {
                        params_array[i] = Localizer.GetLocalization(split[0], split[1], true);
                    }
                }
            }
            result = string.Format(localizeContent, params_array);
            return result;
        }
    }
}
