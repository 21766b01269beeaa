/*
 * Holds the game's tunable values as plain public fields and fills them by reflection from the
 * param table held by DataWithIDManager. Instance compares the dictionary it last filled from with
 * the current one by reference and builds a new object when they differ, so a reload that swaps in
 * a new dictionary is picked up on the next read. fill walks the public instance fields and hands
 * each row's text to translate. translate picks a DateTimeEventDataWithID parsing method by the
 * field's declared type and throws for any type it does not know.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The game's tunable constants. Each public field is read from the row of the param table
    /// (ParamExcelEntity) whose paramId is the field's name, its paramValue passed through the
    /// DataBase translator that fits the field's type; a field without a row keeps its default.
    /// Instance is built on first use and built again whenever the param table has been loaded
    /// anew.
    /// </summary>
    public class GameDefinitions
    {
        /// <summary>
        /// The earliest and latest times the game stores (the database's own date range).
        /// </summary>
        public static readonly DateTime DATETIME_MIN_VALUE = new DateTime(1753, 1, 1);
        public static readonly DateTime DATETIME_MAX_VALUE = new DateTime(9999, 12, 31);

        /// <summary>
        /// Cached result of the last fill; it is replaced as a whole and never refilled in place.
        /// </summary>
        private static GameDefinitions s_instance;
        /// <summary>
        /// The dictionary s_instance was filled from. Dictionary compares by reference, so rows
        /// changed inside the same dictionary object do not trigger a rebuild.
        /// </summary>
        private static Dictionary<string, ParamExcelEntity> s_filledFrom;

        public static GameDefinitions Instance
        {
            get
            {
                Dictionary<string, ParamExcelEntity> table = DataWithIDManager<ParamExcelEntity, string>.Instance.GetTable;
                if (s_instance == null || s_filledFrom != table)
                {
                    // The new object is filled before it is published. If fill throws, the old
                    // cache and s_filledFrom stay as they were and the next access tries again; on
                    // first use this means Instance keeps throwing for the same table.
                    GameDefinitions definitions = new GameDefinitions();
                    definitions.fill(table);
                    s_filledFrom = table;
                    s_instance = definitions;
                }
                return s_instance;
            }
        }

        // connection
        public string CONNECTION_TYPE;

        // items
        public int ITEM_GOLD_ID;
        public int ITEM_DIAMOND_ID;
        public int ITEM_PLAYER_EXP_ID;
        public int ITEM_PLAYER_ENERGY_ID;
        public int ITEM_HERO_EXP_ID;
        public int ITEM_HERO_EXP_POTION_ID;
        public int ITEM_STAR_ID;
        public int ITEM_SWEEP_TICKET_ID;
        public int ITEM_ARENA_POINT_ID;
        public int ITEM_FARQUEST_POINT_ID;
        public int ITEM_TALENT_ID;
        public int ITEM_SOULGEM_DUST_ID;
        public int ITEM_OMNI_SOULGEM_ID;
        public int ITEM_ENCHANT_RESOURCE_ID;
        public int ITEM_ENCHANT_BOOST_ID;
        public int ITEM_CASH_DISPLAY_ID;
        public int ITEM_EMPTY_MAIL_ID;
        public float QUANTITY_POINT_TO_BECOME_ITEM;

        // player
        public string DEFAULT_NICKNAME;
        public string DEFAULT_PLAYER_PIC;
        public int PLAYER_MAX_LEVEL;
        public int CHANGE_NICKNAME_DIAMOND_COST;
        public int SECONDS_TO_RECOVERY_ONE_ENERGY;
        public int ENERGY_INCREASE_BY_BUY_ENERGY;
        /// <summary>
        /// Fields with an initializer are an empty list when the table has no row for them; the
        /// others stay null, 0 or their type's default.
        /// </summary>
        public List<int> BUY_ENERGY_PRICE = new List<int>();
        public int SKILL_POINT_INCREASE_BY_BUY;
        public List<int> BUY_SKILL_POINT_PRICE = new List<int>();
        public List<int> MIDAS_HAND_PRICE = new List<int>();
        public DateTimeEvent PLAYER_FUNCTION_REFRESH_RULE;
        public int INVITER_REWARD_CONDITION_LEVEL;
        public int FRIEND_WAITFORACCEPT_LIMIT;
        public ItemDBEntity SELECT_FRIEND_TOKEN;
        public ItemDBEntity SELECT_NOTFRIEND_TOKEN;
        /// <summary>
        /// Stays TimeSpan.Zero when no row names it.
        /// </summary>
        public TimeSpan DECORATION_DIALOG_REFRESH_TIME;
        public string DATABASE_EMPTY_STRING;

        // heroes
        public int HEROES_PER_TEAM;
        public int HEROES_WITHFRIEND_PER_TEAM;
        public int MAX_STAR_OF_HERO;
        public int MAX_AWAKEN_LEVEL;
        public int MAX_AWAKEN_RANK;
        public int COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO;
        public int DUST_PER_SOULGEM;
        public float MERCENARY_PRICE_BASE;
        public float MERCENARY_PRICE_LEVEL;
        public float MERCENARY_BONUS_PER_SECOND;
        public float ENCHANT_BOOST_RATIO;
        public int ENCHANT_ROLL_COUNT;
        public float ENCHANT_ROLL_LOWER;
        public float ENCHANT_ROLL_UPPER;
        public List<int> fakeData_AllowHeroID = new List<int>();

        // campaign
        public int MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
        public int ALLOW_STAR_OF_SWEEP_CAMPAIGN_STAGE;
        public int DIAMOND_SWEEP_PRICE;
        public List<int> REFRESH_CAMPAIGN_PRICE = new List<int>();
        public int GUARDIAN_CHEST_START_COUNT;

        // battle
        public float ARENA_BATTLE_TIME_LIMIT;
        public float FARQUEST_BATTLE_TIME_LIMIT;
        public float ELEMENT_RESTRAINT_RATIO;
        public float ELEMENT_RESIST_RATIO;
        public float MAXIMUM_ULT_ENERGY;
        public float SINGLE_ULT_ENERGY;
        public float INGAME_ULT_BASE_ENERGY_RECOVERY;
        public float GEM_ENERGY_RECOVERY_PER_SECOND;
        public float GEM_ENERGY_REQUIRE_PER_GEM;
        public FloatRange INGAME_FLOATING_RATIO;
        public List<float> INGAME_GEM_RATIO = new List<float>();
        public List<float> INGAME_ULTIMATE_ENERGY_FROM_GEM = new List<float>();
        public float INGAME_NERF_GEM_RATIO_IN_FEVER;
        public float INGAME_HEAL_MAXIMUM_RATIO_IN_FEVER;
        public List<float> CHAIN_TIME_LIST = new List<float>();
        public List<float> CHAIN_ATK_RATIO_LIST = new List<float>();
        public List<float> GEMCOMBO_ATK_RATIO_LIST = new List<float>();
        public string CHAIN_TYPE;
        public string ULTIMATE_GEM_TYPE;
        public int MIN_RAINBOW_GEM_CONNECTION_NUM;
        public int MIN_REAL_CAST_GEM_CONNECTION_NUM;
        public string FEVER_TIME_OPEN_STAGE;
        public string SPEED_BUTTON_OPEN_STAGE;
        public string ULTIMATE_GEM_OPEN_STAGE;
        public int INGAME_TUTORIAL_BUTTON_CHAPTER;
        public string INGAME_TUTORIAL_BUTTON_EPISODE;
        public int INGAME_TUTORIAL_BUTTON_STAGE;
        public int MINIMUM_COOP_PLAYER;

        // arena
        public List<int> ARENA_BUY_QUOTA_PRICE = new List<int>();
        public int ARENA_RELEASE_COOLDOWN_DIAMOND_COST;
        public int ARENA_ADVANCE_BONUS_PER_K_RANKS;
        public int ARENA_ADVANCE_BONUS_DIAMONDS;
        /// <summary>
        /// Starts as an empty list rather than null; a row replaces it with the list
        /// StringToDateTimeEventList returns.
        /// </summary>
        public DateTimeEventList ARENA_SEASON_UPDATE_TIME = new DateTimeEventList();
        public int SUMMIT_PVP_WIN_COUNT;
        public float SUMMIT_PVP_GET;

        // shops, gacha, roulette, payment
        public string BASIC_MERCHANT_ID;
        public string ARENA_MERCHANT_ID;
        public string RAID_MERCHANT_ID;
        public string BLACK_MERCHANT_ID;
        public string RECYCLE_MERCHANT_ID;
        public int MERCHANT_ITEM_COUNT_LIMIT;
        public string DIAMOND_GACHA_ONCE_ID;
        public int GACHA_GOld_BONUS_NUM;
        public int GACHA_DIAMOND_BONUS_NUM;
        public int ROULETTE_ITEM_COUNT;
        public string DEFAULT_REGISTER_PURCHASE_ID;
        public int DIAMOND_BY_MONTHLY_PAID;
        public int FIRST_PAYMENT_MAIN_ID;
        public int MONTH_GIFT_XOP_ID;
        public int FINAL_DAILY_BONUS_NORMAL_ID;
        public int FINAL_DAILY_BONUS_VIP_ID;

        // guild, raid, chat, mail
        public int PRICE_OF_CREATE_GUILD;
        public int MAXIMUM_MEMBERS_OF_GUILD;
        public int MINIMUM_JOIN_GUILD_LEVEL;
        public string DEAFULT_GUILD_PIC_BACK_NAME;
        public int MAXIMUM_RAIDBOSS_IN_UI;
        public int MAXIMUM_RAIDBOSS_RECORD_IN_UI;
        public int FREE_SERVER_WIDE_CHAT_COUNT;
        public int SERVER_WIDE_CHAT_DIAMOND_COST;
        public int MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM;
        public int MAXIMUM_CHAT_MESSAGE_QUICK_WINDOW;
        public string MAIL_SPECIAL_SPLIT_MARK;

        /// <summary>
        /// Sets each field that has a row in the table.
        /// </summary>
        private void fill(Dictionary<string, ParamExcelEntity> table)
        {
            DateTimeEventDataWithID<string> translator = new DateTimeEventDataWithID<string>();
            // Only public instance fields are visited, so the static date bounds and cache fields
            // are never touched. Every visited field whose name has a row must have a type that
            // translate handles.
            foreach (FieldInfo field in typeof(GameDefinitions).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                ParamExcelEntity row;
                // A missing row or a null paramValue leaves the field at its current value; any
                // other text, even an empty one, is parsed.
                if (!table.TryGetValue(field.Name, out row) || row.paramValue == null)
                    continue;
                // SetValue needs the boxed result to fit the field's type, so each translate
                // branch must return the exact type it checked for.
                field.SetValue(this, translate(translator, field.FieldType, row.paramValue));
            }
        }

        private static object translate(DateTimeEventDataWithID<string> translator, Type type, string value)
        {
            // Text fields take the row value unchanged.
            if (type == typeof(string))
                return value;
            if (type == typeof(int))
                return translator.StringToInt(value);
            if (type == typeof(float))
                return translator.StringToFloat(value);
            if (type == typeof(List<int>))
                return translator.StringToIntList(value);
            // Float lists are built part by part: StringToStringList splits the value, and each
            // non-empty part is parsed with StringToFloat and cast to float. A split that gives an
            // empty part, such as one from a trailing separator, just loses that part.
            if (type == typeof(List<float>))
            {
                List<float> result = new List<float>();
                foreach (string part in (List<string>)translator.StringToStringList(value))
                {
                    if (part != string.Empty)
                        result.Add((float)translator.StringToFloat(part));
                }
                // If every part is empty, the result is an empty list, not null.
                return result;
            }
            if (type == typeof(FloatRange))
                return translator.StringToFloatRange(value);
            if (type == typeof(TimeSpan))
                return translator.StringToTimeSpan(value);
            if (type == typeof(DateTimeEvent))
                return translator.StringToDateTimeEvent(value);
            if (type == typeof(DateTimeEventList))
                return translator.StringToDateTimeEventList(value);
            if (type == typeof(ItemDBEntity))
            {
                // "itemId:quantity"
                List<int> values = (List<int>)translator.StringToIntList(value);
                // values[0] becomes the item id and values[1] the quantity. A row with fewer than
                // two numbers throws ArgumentOutOfRangeException here, and any numbers after the
                // second are ignored.
                return new ItemDBEntity(values[0], values[1]);
            }
            // Reached for any field type not matched above, such as a new field of another type
            // once its row exists; the exception passes up through fill and Instance.
            throw new NotSupportedException(type.Name);
        }
    }
}
