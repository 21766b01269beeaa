using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Player
{
    /// <summary>
    /// The art bundles of the installed app, where the game loads them from its own folder
    /// (Config.StreamAddressForABLoad): the UI pictures' bundles (UI_AsseteBundleName) and one
    /// bundle a decoration (Decoration_{prefabName} of each DecorationExcelEntity row). No art exists
    /// here: each is an empty archive in the Unity stand-in's bundle format, whose every asked asset
    /// is a blank placeholder of the type asked.
    /// </summary>
    public static class ArtBundles
    {
        public static void Write(string folder, string csvFolder)
        {
            List<string> names = new List<string>(UI_AsseteBundleName.GetAllNames().Values);
            foreach (string prefabName in DataBundle.Column(Path.Combine(csvFolder, "DecorationExcelEntity.csv"), "prefabName"))
                names.Add("Decoration_" + prefabName);

            Directory.CreateDirectory(folder);
            foreach (string name in names)
            {
                string path = Path.Combine(folder, name + ".unity3d");
                if (File.Exists(path))
                    continue;
                using (FileStream file = File.Create(path))
                using (new ZipArchive(file, ZipArchiveMode.Create))
                {
                }
            }
        }
    }
}
