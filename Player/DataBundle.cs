using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Player
{
    /// <summary>
    /// Builds the table bundle (CSVData.unity3d) that the patcher downloads from the data server, as
    /// the editor's bundle build did: each table's CSV (named after its row class) becomes the binary
    /// that its manager reads, by the game's own CSVConverter, and localization.csv becomes one
    /// localization_{language} binary per language column, by its LocalizationConverter. The bundle
    /// is in the Unity stand-in's format: a zip whose entry names are the asset paths. The server rows
    /// (ServerDataExcelEntity.bytes) also go beside the bundle, where the older patcher
    /// (DorvimexAssetBundlePatcher) reads them.
    /// </summary>
    public static class DataBundle
    {
        public const string BundleName = "CSVData.unity3d";
        public const string AssetFolder = "Assets/GameData/CSVData/";
        public const string LocalizationFile = "localization.csv";

        public static void Build(string csvFolder, string bundlePath)
        {
            string work = Path.Combine(Path.GetTempPath(), "csvdata-" + Guid.NewGuid().ToString("N"));
            string assets = Path.Combine(work, AssetFolder);
            Directory.CreateDirectory(assets);
            try
            {
                CSVManager.Instance.FolderPrefix = Path.GetFullPath(csvFolder);
                foreach (string file in Directory.GetFiles(csvFolder, "*.csv"))
                {
                    string name = Path.GetFileName(file);
                    if (name == LocalizationFile)
                        continue;
                    Type rowType = FindRowType(Path.GetFileNameWithoutExtension(name));
                    if (rowType == null)
                    {
                        Console.WriteLine("[Player] no table class for " + name);
                        continue;
                    }
                    CSVConverter.CSVToBinary(rowType, name, Path.Combine(assets, rowType.Name + ".bytes"));
                }

                if (File.Exists(Path.Combine(csvFolder, LocalizationFile)))
                {
                    LocalizationConverter.CSVFiles = new List<string> { LocalizationFile };
                    LocalizationConverter.CSVToBinary(Path.Combine(assets, "localization_{0}.bytes"), null);
                    // The older patcher reads one "localization" asset: the default language's.
                    File.Copy(Path.Combine(assets, "localization_zh-TW.bytes"), Path.Combine(assets, "localization.bytes"));
                }

                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(bundlePath)));
                File.Delete(bundlePath);
                ZipFile.CreateFromDirectory(work, bundlePath);
                string serverRows = Path.Combine(assets, "ServerDataExcelEntity.bytes");
                if (File.Exists(serverRows))
                    File.Copy(serverRows, Path.Combine(Path.GetDirectoryName(Path.GetFullPath(bundlePath)), "ServerDataExcelEntity.bytes"), true);
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        /// <summary>
        /// A copy of the table folder (in a new temporary folder, which the caller deletes) whose
        /// server rows (ServerDataExcelEntity.csv: serverAddress, TcpPort, UdpPort) all point at
        /// that "host:port": the address of the game server stand-in.
        /// </summary>
        public static string PointServerRows(string csvFolder, string address)
        {
            string copy = Path.Combine(Path.GetTempPath(), "csv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(copy);
            foreach (string file in Directory.GetFiles(csvFolder))
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));

            string rowsFile = Path.Combine(copy, "ServerDataExcelEntity.csv");
            string[] lines = File.ReadAllLines(rowsFile);
            List<string> columns = new List<string>(lines[0].Split(','));
            string[] hostAndPort = address.Split(':');
            // The first line names the columns, the second describes them; the rows follow.
            for (int i = 2; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                    continue;
                string[] cells = lines[i].Split(',');
                cells[columns.IndexOf("serverAddress")] = hostAndPort[0];
                cells[columns.IndexOf("TcpPort")] = hostAndPort[1];
                cells[columns.IndexOf("UdpPort")] = hostAndPort[1];
                lines[i] = string.Join(",", cells);
            }
            File.WriteAllLines(rowsFile, lines);
            return copy;
        }

        /// <summary>The values of one column of a table's CSV, row by row (empty cells left out).</summary>
        public static List<string> Column(string csvFile, string column)
        {
            List<string> values = new List<string>();
            string[] lines = File.ReadAllLines(csvFile);
            int index = new List<string>(lines[0].Split(',')).IndexOf(column);
            // The first line names the columns, the second describes them; the rows follow.
            for (int i = 2; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(',');
                if (index < cells.Length && cells[index].Length > 0)
                    values.Add(cells[index]);
            }
            return values;
        }

        /// <summary>The game's table row class of that name (a DataWithID of int or string keys).</summary>
        static Type FindRowType(string name)
        {
            foreach (Type type in typeof(DataWithID<int>).Assembly.GetTypes())
            {
                if (type.Name == name && !type.IsAbstract
                    && (type.IsSubclassOf(typeof(DataWithID<int>)) || type.IsSubclassOf(typeof(DataWithID<string>))))
                    return type;
            }
            return null;
        }
    }
}
