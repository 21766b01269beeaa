/*
 * Defines the hero table row and its manager. Each row is filled from the CSV columns named in its
 * CSVData attributes and serialized through protobuf tags. The manager's Init keeps only open
 * heroes and the first open row for each id, so every lookup and list through HeroExcelManager
 * sees that filtered set. A row resolves its property ids lazily through HeroPropertyExcelManager.
 * isAbleToShow decides visibility from the player's heroes and soul gem stock in PlayerData and
 * from campaign progress via CampaignStageExcelManager.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;
using ProtoBuf;
using MoreLinq;
using System;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Entity;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// ProtoMember tag numbers identify fields in the serialized data and need not follow
    /// declaration order; changing a tag makes data written earlier map to a different field.
    /// </summary>
    [ProtoContract]
    public class HeroExcelEntity : DataWithID<int> {
        /// <summary>
        /// Localization category for hero names; the key inside it is the hero id as text, so id 12
        /// is looked up as "12".
        /// </summary>
        static string s_HeroNameCategory = "HeroNameCategory";
        static string s_HeroDescriptionCategory = "HeroDescriptionCategory";
        /// <summary>
        /// The table key is the id column, so the manager's table and its duplicate check both use
        /// it.
        /// </summary>
        public override int ID { get { return this.id; } }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { set; get; }

        public string getName {
            get {
                return Localizer.GetLocalization(s_HeroNameCategory, id.ToString());
            }
        }

        [ProtoMember(15)]
        [CSVData("teamPosition", Translator = "StringToInt")]
        public int teamPosition { set; get; }

        [ProtoMember(17)]
        [CSVData("ingamePosition", Translator = "StringToEnumObject", EnumType = typeof(IngamePosition))]
        public IngamePosition ingamePosition { set; get; }

        /// <summary>
        /// Raw property ids from the CSV; they are turned into entities only by heroPropertyDatas.
        /// </summary>
        [ProtoMember(25)]
        [CSVData("heroProperties", Translator = "StringToStringList")]
        public List<string> heroProperties = new List<string>();

        /// <summary>
        /// Cache for heroPropertyDatas; null means it has not been built yet.
        /// </summary>
        private List<HeroPropertyExcelEntity> _heroPropertyDatas = null;
        public List<HeroPropertyExcelEntity> heroPropertyDatas {
            get {
                // Built on the first read only, so ids added to heroProperties afterwards are not
                // reflected in the cached list.
                if (_heroPropertyDatas == null) {
                    _heroPropertyDatas = new List<HeroPropertyExcelEntity>();
                    foreach (var propertyID in heroProperties) {
                        // Whatever GetDataByID returns for an id is added as is, keeping this list
                        // in the same order and length as heroProperties.
                        HeroPropertyExcelEntity entity = HeroPropertyExcelManager.Instance.GetDataByID(propertyID);
                        _heroPropertyDatas.Add(entity);
                    }
                }
                return _heroPropertyDatas;
            }
        }

        [ProtoMember(20)]
        [CSVData("heroType", Translator = "StringToEnumObject", EnumType=typeof(AttributeType))]
        public AttributeType heroType;
        
        [ProtoMember(28)]
        [CSVData("elementType", Translator = "StringToEnumObject", EnumType = typeof(ElementType))]
        public ElementType elementType;

        [ProtoMember(30)]
        [CSVData("startingStar", Translator = "StringToInt")]
        public int startingStar;

        [CSVData("heroRarity", Translator = "StringToEnumObject", EnumType = typeof(HeroRarity))]
        [ProtoMember(35)]
        public HeroRarity heroRarity;

        /// <summary>
        /// Starts at 5 when an instance is constructed; a loaded value replaces it.
        /// </summary>
        [ProtoMember(37)]
        [CSVData("ultimateRequireGems", Translator = "StringToInt")]
        public int ultimateRequireGems = 5;

        [ProtoMember(40)]
        [CSVData("soulGemItemId", Translator = "StringToInt")]
        public int soulGemItemId;

        [CSVData("heroPrefab")]
        [ProtoMember(70)]
        public string heroPrefab = string.Empty;

        [CSVData("attackPrefabs", Translator = "StringToStringList")]
        [ProtoMember(80)]
        public List<string> attackPrefabs = new List<string>();

        /// <summary>
        /// The CSV column name begins with a capital letter, unlike the field name.
        /// </summary>
        [ProtoMember(90)]
        [CSVData("SummonHeroDialog")]
        public string summonHeroDialog = string.Empty;

        [ProtoMember(100)]
        [CSVData("isSceneLoading", Translator = "StringToTFBool")]
        public bool isSceneLoading = false;

        [CSVData("sceneLoadingBundleName")]
        [ProtoMember(110)]
        public string sceneLoadingBundleName = string.Empty;

        [CSVData("sceneLoadingBackground")]
        [ProtoMember(120)]
        public string sceneLoadingBackground = string.Empty;

        [CSVData("hideIfNoSoulGem",Translator = "StringToTFBool")]
        [ProtoMember(130)]
        public bool hideIfNoSoulGem = false;

        [CSVData("showByNormalCampaignProgress")]
        [ProtoMember(140)]
        public string showByNormalCampaignProgress = string.Empty;

        [ProtoMember(150)]
        [CSVData("isOpen", Translator = "StringToTFBool")]
        public bool isOpen = false;


        /// <summary>
        /// Checks run in order and the first one that matches decides. Owning the hero or holding
        /// its soul gem therefore shows it even when hideIfNoSoulGem is set or the campaign stage
        /// is not cleared.
        /// </summary>
        public bool isAbleToShow(PlayerData playerData)
        {
            if (playerData.heroDictionary.ContainsKey(id))
                return true;

            // ContainsKey is checked first so the indexer is read only for items the player has;
            // an entry with quantity 0 does not count.
            if (playerData.itemDictionary.ContainsKey(soulGemItemId) &&
                playerData.itemDictionary[soulGemItemId].quantity > 0)
                return true;

            // Reached only when the hero is neither owned nor backed by soul gems in stock.
            if (hideIfNoSoulGem)
                return false;

            // A null or empty value means there is no campaign condition, so control falls through
            // to the final true.
            if (showByNormalCampaignProgress != null && showByNormalCampaignProgress != string.Empty)
            {
                // "0" shows the hero without looking up any stage.
                if (showByNormalCampaignProgress == "0")
                    return true;

                CampaignStageExcelEntity campaignStageData = CampaignStageExcelManager.Instance.GetDataByID(showByNormalCampaignProgress);
                // A stage id missing from the campaign table hides the hero.
                if (campaignStageData == null)
                    return false;

                // Only the cleared state shows the hero; any other progress state hides it.
                StageProgressState progressState = playerData.checkStageProgress(campaignStageData);
                if (progressState == StageProgressState.cleared)
                    return true;
                else
                    return false;
            }

            return true;
        }

        public string getDescription {
            get {
                return Localizer.GetLocalization(s_HeroDescriptionCategory, id.ToString());
            }
        }

        public override string ToString()
        {
            // For id 12 with startingStar 3, this gives "12, " followed by the heroType name and
            // ", 3".
            return string.Format("{0}, {1}, {2}", id, heroType.ToString(), startingStar);
        }

        /// <summary>
        /// Each row with exactly two items becomes one pair: the first item is parsed as an
        /// AttributeType and the second as a float. Rows of any other length are skipped. Any
        /// exception, including Add throwing on a repeated attribute, stops parsing and returns the
        /// pairs added before it.
        /// </summary>
        public object StringToAttributeTypeFloatDict(string str)
        {
            Dictionary<AttributeType, float> dict = new Dictionary<AttributeType, float>();
            try
            {
                List<StringList> rawData = (List<StringList>)(StringToListOfStringList(str));

                if (rawData != null)
                {
                    foreach (var value in rawData)
                    {
                        if (value.List.Count == 2)
                        {
                            AttributeType attrType = (AttributeType)(int)StringToEnumObject(value.List[0], typeof(AttributeType));
                            // Convert.ToSingle parses with the current culture's number format.
                            float attrValue = Convert.ToSingle(value.List[1]);
                            dict.Add(attrType, attrValue);
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            return dict;
        }
    }

    /// <summary>
    /// Holds the hero table; its Init narrows the inherited list and table to open heroes.
    /// </summary>
    public class HeroExcelManager : DataWithIDManager<HeroExcelEntity, int>
    {
        public static HeroExcelManager Instance = new HeroExcelManager();

        protected override bool Init(bool forceInit = false)
        {
            // Without forceInit, a call after initialization does nothing and returns false.
            if (forceInit || !m_inited)
            {
                // The base result is returned unchanged, and the filtering below runs whatever
                // that result is.
                var ret = base.Init(forceInit);

                //filter unused heros
                List<HeroExcelEntity> filteredList = new List<HeroExcelEntity>();
                if (m_list != null)
                {
                    // The table is rebuilt from scratch so that it matches the filtered list
                    // exactly.
                    m_tbl = new Dictionary<int, HeroExcelEntity>();
                    for (int i = 0, imax = m_list.Count; i < imax; i++)
                    {
                        //no dup
                        if (m_tbl.ContainsKey(m_list[i].ID))
                        {
                            // Only an open row that has already been added blocks later rows with
                            // its id. For id 7 closed followed by id 7 open, the open row is kept.
                            continue;
                        }

                        //unused hero
                        if (!m_list[i].isOpen)
                        {
                            // Rows with isOpen false are left out of both the table and the list.
                            continue;
                        }
                        
                        m_tbl[m_list[i].ID] = m_list[i];
                        filteredList.Add(m_list[i]);
                    }
                }

                // m_list is replaced even when it was null, leaving an empty list in that case.
                m_list = new List<HeroExcelEntity>();
                m_list.AddRange(filteredList);

                return ret;
            }
            return false;
        }

        //Get all the heros that should be loaded @scene loading
        public List<HeroExcelEntity> getSceneLoadingHero()
        {
            // Scans the filtered list in order, so closed heroes never appear; each call returns a
            // new list.
            var sceneLoadingHeroList = new List<HeroExcelEntity>();
            var heroList = GetList;
            for (int i = 0; i < heroList.Count; i++)
            {
                if (heroList[i].isSceneLoading)
                {
                    sceneLoadingHeroList.Add(heroList[i]);
                }
            }
            return sceneLoadingHeroList;
        }
    }
}
