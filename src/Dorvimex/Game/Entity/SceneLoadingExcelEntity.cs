/*
 * Loading screen rows with two text lines, an asset bundle and background name, and two flags for
 * random selection. The singleton manager's getSceneLoadingText picks one random row among those
 * marked isRandom. getAvailable returns every row marked isBackgroundRandom for the caller to
 * choose from.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.UI;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class SceneLoadingExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("content1")]
        public string content1 { get; set; }

        [ProtoMember(30)]
        [CSVData("content2")]
        public string content2 { get; set; }

        /// <summary>
        /// These members are fields rather than properties but carry the same CSV and protobuf
        /// attributes as the properties above.
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("isRandom", Translator = "StringToTFBool")]
        [ProtoMember(40)]
        public bool isRandom;

        [CSVData("SceneLoadingBundleName")]
        [ProtoMember(50)]
        public string bundleName;

        [ProtoMember(60)]
        [CSVData("SceneLoadingBackground")]
        public string background;

        [CSVData("isBackgroundRandom", Translator = "StringToTFBool")]
        [ProtoMember(70)]
        public bool isBackgroundRandom;
    }

    public class SceneLoadingExcelManager : DataWithIDManager<SceneLoadingExcelEntity, int>
    {
        /// <summary>
        /// 单例模式
        /// </summary>
        public static SceneLoadingExcelManager Instance = new SceneLoadingExcelManager();


        /// <summary>
        /// 加载等待界面的文本
        /// </summary>
        public SceneLoadingExcelEntity getSceneLoadingText()
        {
            // Returned when no row is marked isRandom: a blank entity with id 0 and null texts.
            SceneLoadingExcelEntity result = new SceneLoadingExcelEntity();

            List<SceneLoadingExcelEntity> all = base.GetList;

            List<SceneLoadingExcelEntity> random = new List<SceneLoadingExcelEntity>();

            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].isRandom)
                {
                    random.Add(all[i]);
                }
            }

            if (random.Count > 0)
            {
                int index = 0;

                // A new Random from the default constructor is created on every call.
                System.Random r = new System.Random();
                // The upper bound is exclusive, so three candidates give an index of 0, 1 or 2.
                index = r.Next(0, random.Count);

                result = random[index];
            }

            return result;
        }

        //  随机选择界面
        public List<SceneLoadingExcelEntity> getAvailable()
        {
            List<SceneLoadingExcelEntity> all = base.GetList;

            // A new list is built on each call, and it is empty when no row sets
            // isBackgroundRandom.
            List<SceneLoadingExcelEntity> available = new List<SceneLoadingExcelEntity>();

            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].isBackgroundRandom)
                {
                    available.Add(all[i]);
                }
            }
            return available;
        }
    }
}
