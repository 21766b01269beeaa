/*
 * Saves and restores client-side settings in two stores. Scalar settings go to PlayerPrefs as an
 * int or as bool and culture strings. The whole object is also protobuf-serialized to a file under
 * the persistent data path. Loading rebuilds every scalar from PlayerPrefs and takes only
 * clientPlayerTables from the file, so the file's copies of the scalars are written but never read
 * back. The tag numbers in ProtoMember identify fields in the saved file, so changing one would
 * stop existing saves from restoring that field.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class ClientCacheData
{
    #region === 檔案路徑 ===

    /// <summary>
    /// Used as the file name under Application.persistentDataPath for both saving and loading.
    /// </summary>
    public const string CLIENT_DATA_FILE_NAME = "ClientCacheData";

    #endregion

    #region === 序列化存檔變數 ===

    [ProtoMember(10)]
    public int serverId = -1;
    [ProtoMember(20)]
    public Dictionary<int,ClientPlayerData> clientPlayerTables = new Dictionary<int,ClientPlayerData>();
    [ProtoMember(30)]
    public bool isBGMOn = false;
    [ProtoMember(40)]
    public bool isSoundOn = false;
    [ProtoMember(50)]
    public bool isEnergyNotifyOn = false;
    [ProtoMember(60)]
    public bool isMealNotifyOn = false;
    // 語言
    private string _language = String.Empty;
    [ProtoMember(80)]
    public string language
    {
        get
        {
            // Both an empty and a null backing value fall back to the culture name for "zh-TW", so
            // the getter never returns either.
            if(_language == String.Empty)
            {
                _language = System.Globalization.CultureInfo.GetCultureInfo("zh-TW").Name;
            }
            if(_language == null)
            {
                _language = System.Globalization.CultureInfo.GetCultureInfo("zh-TW").Name;
            }
            return _language;
        }
        set
        {
            _language = value;
        }
    }
    [ProtoMember(90)]
    public bool isSystemChannel = false;
    [ProtoMember(100)]
    public bool isWorldChannel = false;
    [ProtoMember(110)]
    public bool isGuildChannel = false;
    [ProtoMember(120)]
    public bool isWhisperChannel = false;
    #endregion

    /// <summary>
    /// 存檔
    /// </summary>
    public void saveData()
    {
        // 存擋.
        saveData(this);
    }

    /// <summary>
    /// 存檔
    /// </summary>
    /// <param name="data">要存的資料</param>
    public static void saveData(ClientCacheData data)
    {
        // Booleans are stored through ToString as "True" or "False", which Convert.ToBoolean in
        // loadData parses back.
        PlayerPrefs.SetInt("serverId", data.serverId);
        PlayerPrefs.SetString("isBGMOn", data.isBGMOn.ToString());
        PlayerPrefs.SetString("isSoundOn", data.isSoundOn.ToString());
        PlayerPrefs.SetString("isEnergyNotifyOn", data.isEnergyNotifyOn.ToString());
        // isMealNotifyOn is stored under the "isShopNotifyOn" key. loadData reads the same key, so
        // the value survives a save and load.
        PlayerPrefs.SetString("isShopNotifyOn", data.isMealNotifyOn.ToString());
        PlayerPrefs.SetString("language", data.language.ToString());
        PlayerPrefs.SetString("isSystemChannel", data.isSystemChannel.ToString());
        PlayerPrefs.SetString("isWorldChannel", data.isWorldChannel.ToString());
        PlayerPrefs.SetString("isGuildChannel", data.isGuildChannel.ToString());
        PlayerPrefs.SetString("isWhisperChannel", data.isWhisperChannel.ToString());

        // FileMode.Create truncates an existing file, so each save fully replaces the previous
        // contents.
        using (Stream fileStream = new FileStream(Application.persistentDataPath + "/" + ClientCacheData.CLIENT_DATA_FILE_NAME, FileMode.Create))
        {
            Serializer.Serialize(fileStream, data);
        }
    }

    /// <summary>
    /// 讀取反序列化存檔
    /// </summary>
    /// <returns>讀取的存檔資料</returns>
    public static ClientCacheData loadData()
    {
        ClientCacheData data = new ClientCacheData();

        data.serverId = PlayerPrefs.GetInt("serverId", -1);
        // A missing key reads as "True", so a fresh install starts with these toggles on even
        // though the field initializers default them to false.
        data.isBGMOn = System.Convert.ToBoolean(PlayerPrefs.GetString("isBGMOn", "True"));
        data.isSoundOn = System.Convert.ToBoolean(PlayerPrefs.GetString("isSoundOn", "True"));
        data.isEnergyNotifyOn = System.Convert.ToBoolean(PlayerPrefs.GetString("isEnergyNotifyOn", "True"));
        data.isMealNotifyOn = System.Convert.ToBoolean(PlayerPrefs.GetString("isShopNotifyOn", "True"));
        // With no saved language, the "zh-TW" culture name is used, matching the property getter's
        // fallback.
        data.language = PlayerPrefs.GetString("language", System.Globalization.CultureInfo.GetCultureInfo("zh-TW").Name);
        data.isSystemChannel = System.Convert.ToBoolean(PlayerPrefs.GetString("isSystemChannel", "True"));
        data.isWorldChannel = System.Convert.ToBoolean(PlayerPrefs.GetString("isWorldChannel", "True"));
        data.isGuildChannel = System.Convert.ToBoolean(PlayerPrefs.GetString("isGuildChannel", "True"));
        data.isWhisperChannel = System.Convert.ToBoolean(PlayerPrefs.GetString("isWhisperChannel", "True"));

        ClientCacheData binaryData = null;
        // A file never saved before is created empty, which reads back as no per-player tables.
        using (Stream fileStream = new FileStream(Application.persistentDataPath + "/" + ClientCacheData.CLIENT_DATA_FILE_NAME, FileMode.OpenOrCreate))
        {
            binaryData = Serializer.Deserialize<ClientCacheData>(fileStream);
            if (binaryData != null)
            {
                // Only the per-player tables come from the file. Every other field keeps the
                // PlayerPrefs value read above.
                data.clientPlayerTables = binaryData.clientPlayerTables;
            }
        }

        return data;
    }
}
