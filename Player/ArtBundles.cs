using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Player
{
    /// <summary>
    /// The art bundles of the installed app, where the game loads them from its own folder
    /// (Config.StreamAddressForABLoad): the UI pictures' bundles (UI_AsseteBundleName) and one
    /// bundle a decoration (Decoration_{prefabName} of each DecorationExcelEntity row). No art exists
    /// here: each is an empty archive in the Unity stand-in's bundle format, whose every asked asset
    /// is a blank placeholder of the type asked. A bundle whose pictures the game looks up among all
    /// that it holds (ImageLoader) holds, as blank entries, the names that the game's code builds
    /// itself: the hero icon bundle the guild emblems h1t1 ... h43t2 (UI_GuildCreatePopup), the
    /// player icon bundle a picture "shero" + id of each hero row (UI_PlayerSettingPanel). A hero
    /// row's model bundle (its heroPrefab) holds the model that the hall's screens ask of it, at
    /// HeroModel: the Player registers that prefab (Scenes), the unit model as the fight's holds it.
    /// </summary>
    public static class ArtBundles
    {
        public const string HeroModel = "Assets/Media/Ingame/Character/{0}/_Character_.prefab";

        public static void Write(string folder, string csvFolder)
        {
            List<string> names = new List<string>(UI_AsseteBundleName.GetAllNames().Values);
            foreach (string prefabName in DataBundle.Column(Path.Combine(csvFolder, "DecorationExcelEntity.csv"), "prefabName"))
                names.Add("Decoration_" + prefabName);
            List<string> heroModels = HeroModels(csvFolder);
            names.AddRange(heroModels);

            Directory.CreateDirectory(folder);
            foreach (string name in names)
            {
                using (FileStream file = File.Create(Path.Combine(folder, name + ".unity3d")))
                using (ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Create))
                {
                    if (name == UI_AsseteBundleName.Name.UI_AB_HeroIcon.ToString())
                    {
                        for (int hero = 1; hero < 44; hero++)
                        {
                            for (int kind = 1; kind < 3; kind++)
                                zip.CreateEntry("h" + hero + "t" + kind + ".png");
                        }
                    }
                    if (name == UI_AsseteBundleName.Name.UI_AB_PlayerIcon.ToString())
                    {
                        foreach (string hero in DataBundle.Column(Path.Combine(csvFolder, "HeroExcelEntity.csv"), "id"))
                            zip.CreateEntry("shero" + hero + ".png");
                    }
                    if (heroModels.Contains(name))
                        zip.CreateEntry(string.Format(HeroModel, name));
                }
            }
        }

        /// <summary>The model bundles of the hero rows (their heroPrefab), each once.</summary>
        public static List<string> HeroModels(string csvFolder)
        {
            return DataBundle.Column(Path.Combine(csvFolder, "HeroExcelEntity.csv"), "heroPrefab").Distinct().ToList();
        }
    }
}
