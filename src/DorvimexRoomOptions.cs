/*
 * Extends Photon's room options with typed properties that are stored in CustomRoomProperties
 * under the names of RoomPropInLobbyName. Both constructors list every one of those names for
 * lobby visibility, so lobby clients (as CoopPhotonManager.CheckRoom does) can read them before
 * joining. Setters go through AddCustomRoomProperties, which creates the table on demand. Getters
 * go through GetCustomRoomProperties, which yields null for a missing key.
 */
using Dorvimex.Game.Entity;
using System;

public class DorvimexRoomOptions : RoomOptions
{
    public DorvimexRoomOptions()
    {
        string[] propertiesInLobby = Enum.GetNames(typeof(RoomPropInLobbyName));
        // Photon sends only the listed keys to the lobby. Using Enum.GetNames keeps this list
        // equal to the enum.
        this.CustomRoomPropertiesForLobby = (string[])propertiesInLobby.Clone();
    }

    public DorvimexRoomOptions(ViewType _viewType, CampaignStageExcelEntity _stageData, int _playerMinLevel, string _hostName, int _hostKey, bool _isVoiceOn = false, bool _isKickOn = false)
    {
        string[] propertiesInLobby = Enum.GetNames(typeof(RoomPropInLobbyName));
        this.CustomRoomPropertiesForLobby = (string[])propertiesInLobby.Clone();

        this.viewType = _viewType;
        this.stageData = _stageData;
        this.playerMinLevel = _playerMinLevel;
        this.hostName = _hostName;
        this.hostKey = _hostKey;
        this.isVoiceOn = _isVoiceOn;
        this.isKickOn = _isKickOn;
    }

    /// <summary>
    /// 房間可視性【public】
    /// 加入說明詳見【SKILL_NOTE】unity自訂【RoomOptions】欄位說明
    /// </summary>
    [Flags]
    public enum ViewType {
        NotVisable = 0,
        Friends = 1 << 0,
        Guild = 1 << 1,
        Other = 1 << 2,
        /// <summary>
        /// Flags combine bitwise: All is 1 | 2 | 4 = 7, and Friends | Other is 5.
        /// </summary>
        All = Friends | Guild | Other
    }

    public enum RoomPropInLobbyName
    {
        /// <summary>
        /// 房間可視性【可為空】
        /// 使用ViewType定義的房間可視性
        /// </summary>
        ViewType,

        /// <summary>
        /// 關卡資訊【可為空】
        /// 進入CoopReadyScene時是空的
        /// </summary>
        StageData,

        /// <summary>
        /// 關卡最低玩家等級需求【可為空】
        /// 進入CoopReadyScene時是空的
        /// </summary>
        PlayerMinLevel,

        /// <summary>
        /// 房間負責人姓名【可為空】
        /// 進入CoopReadyScene時是空的
        /// </summary>
        HostName,

        /// <summary>
        /// 房間負責人編號【可為空】
        /// 進入CoopReadyScene時是空的
        /// </summary>
        HostKey,

        /// <summary>
        /// 房間是否有語音功能【可為空】
        /// 進入CoopReadyScene時是空的
        /// </summary>
        IsVoiceOn,

        /// <summary>
        /// 房間是否有可踢除玩家功能【可為空】
        /// 進入CoopReadyScene時是空的
        /// </summary>
        IsKickOn
    }

    public ViewType viewType
    {
        get
        {
            // Value-typed getters should be read only after their setter has run. Unboxing the
            // null returned for a missing key throws.
            return (ViewType)this.GetCustomRoomProperties(RoomPropInLobbyName.ViewType.ToString());
        }
        set
        {
            this.AddCustomRoomProperties(RoomPropInLobbyName.ViewType.ToString(), value);
        }
    }

    public CampaignStageExcelEntity stageData
    {
        get
        {
            // Only the stage ID string is stored. A null or empty ID gives null instead of a
            // lookup.
            string stageDataString = (string)this.GetCustomRoomProperties(RoomPropInLobbyName.StageData.ToString());
            if (stageDataString != null && stageDataString != string.Empty)
            {
                return CampaignStageExcelManager.Instance.GetDataByID(stageDataString);
            }
            else
            {
                return null;
            }
        }
        set
        {
            // Stores value.ID, so the full entity is rebuilt from the stage table when it is read.
            this.AddCustomRoomProperties(RoomPropInLobbyName.StageData.ToString(), value.ID);
        }
    }

    public int playerMinLevel
    {
        get
        {
            return (int)this.GetCustomRoomProperties(RoomPropInLobbyName.PlayerMinLevel.ToString());
        }
        set
        {
            this.AddCustomRoomProperties(RoomPropInLobbyName.PlayerMinLevel.ToString(), value);
        }
    }

    public string hostName
    {
        get
        {
            return (string)this.GetCustomRoomProperties(RoomPropInLobbyName.HostName.ToString());
        }
        set
        {
            this.AddCustomRoomProperties(RoomPropInLobbyName.HostName.ToString(), value);
        }
    }

    public int hostKey
    {
        get
        {
            return (int)this.GetCustomRoomProperties(RoomPropInLobbyName.HostKey.ToString());
        }
        set
        {
            this.AddCustomRoomProperties(RoomPropInLobbyName.HostKey.ToString(), value);
        }
    }

    public bool isVoiceOn
    {
        get
        {
            return (bool)this.GetCustomRoomProperties(RoomPropInLobbyName.IsVoiceOn.ToString());
        }
        set
        {
            this.AddCustomRoomProperties(RoomPropInLobbyName.IsVoiceOn.ToString(), value);
        }
    }

    public bool isKickOn
    {
        get
        {
            return (bool)this.GetCustomRoomProperties(RoomPropInLobbyName.IsKickOn.ToString());
        }
        set
        {
            this.AddCustomRoomProperties(RoomPropInLobbyName.IsKickOn.ToString(), value);
        }
    }

    public void AddCustomRoomProperties(string key, object value)
    {
        // The table is created on first write. Existing keys are overwritten, so setting a
        // property twice keeps the last value.
        if (this.CustomRoomProperties == null)
        {
            this.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
        }

        if (!this.CustomRoomProperties.ContainsKey(key))
        {
            this.CustomRoomProperties.Add(key, value);
        }
        else
        {
            this.CustomRoomProperties[key] = value;
        }
    }

    /// <summary>
    /// 使用此寫法避免CustomRoomProperties為空
    /// </summary>
    /// <returns></returns>
    public object GetCustomRoomProperties(string key)
    {
        // Returns null both when the table does not exist and when the key is absent.
        if (this.CustomRoomProperties != null && this.CustomRoomProperties.ContainsKey(key))
        {
            return this.CustomRoomProperties[key];
        }
        else
        {
            return null;
        }
    }
}
