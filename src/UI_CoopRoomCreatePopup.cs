/*
 * Collects settings for creating a co-op room for one campaign stage and passes them to a
 * callback. Show resets the state: the minimum level, a visibility flag mask that starts at All,
 * and a kick option read from cached client data. Each switch handler changes that state and then
 * calls UpdateSwitches, which sets every switch again from the state. Confirm builds the room
 * options, hands them to the callback and hides the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System;

public class UI_CoopRoomCreatePopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text limitLevelText;
    public Text stageNameText;
    public On_Off_Switcher publicSwitch;
    public On_Off_Switcher friendSwitch;
    public On_Off_Switcher guildSwitch;
    public On_Off_Switcher kickSwitch;
    public On_Off_Switcher voiceSwitch;


    /// <summary>
    /// Both assignments write false, so the value sent in the room options stays false.
    /// </summary>
    bool isVoiceOn;
    bool isKickOn;

    static UI_CoopRoomCreatePopup m_instance;

    /// <summary>
    /// When this is null, Confirm does nothing and the pop-up stays open.
    /// </summary>
    Action<RoomOptions> confirmCallback;
    public static UI_CoopRoomCreatePopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopRoomCreatePopup>();
            }

            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Bit flags. The ^ operator toggles bits, so each handler checks or relies on a bit being set
    /// before it XORs the bit away.
    /// </summary>
    DorvimexRoomOptions.ViewType currentVisableType = DorvimexRoomOptions.ViewType.All;
    int currentLimitLevel = 1;

    CampaignStageExcelEntity m_stageData;

    public void Show(CampaignStageExcelEntity stageData,Action<RoomOptions> confirmCallback)
    {
        m_stageData = stageData;
        this.confirmCallback = confirmCallback;

        // The starting limit is five below the player's level, but never below 1. For example,
        // level 12 gives 7 and level 3 gives max(1, -2) = 1.
        currentLimitLevel = Mathf.Max(1, DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level - 5);
        limitLevelText.text = currentLimitLevel.ToString();
        stageNameText.text = stageData.getName;

        isVoiceOn = false;
        // The kick preference persists between pop-ups through the client cache.
        isKickOn = DataManager.Instance.clientPlayerData.isKickOn;

        currentVisableType = DorvimexRoomOptions.ViewType.All;
        publicSwitch.init(true, OnPublicSwitch);
        friendSwitch.init((currentVisableType & DorvimexRoomOptions.ViewType.Friends) == DorvimexRoomOptions.ViewType.Friends, OnFriendSwitch);
        guildSwitch.init((currentVisableType & DorvimexRoomOptions.ViewType.Guild) == DorvimexRoomOptions.ViewType.Guild, OnGuildSwitch);
        kickSwitch.init(isKickOn, OnKickSwitch);
        UpdateSwitches();

        Show(true);
    }

    /// <summary>
    /// Turning the switch on restores the full All mask. Turning it off toggles the Other bits
    /// away.
    /// </summary>
    public void OnPublicSwitch(bool isOn)
    {
        if (isOn)
        {
            currentVisableType = DorvimexRoomOptions.ViewType.All;
        }
        else
        {
            //차단
            currentVisableType = currentVisableType ^ (DorvimexRoomOptions.ViewType.Other);
        }

        UpdateSwitches();
    }

    /// <summary>
    /// Turning the switch off clears Friends and also drops Other. Other is tested first, so the
    /// XOR only ever clears it.
    /// </summary>
    public void OnFriendSwitch(bool isOn)
    {
        if (isOn)
        {
            currentVisableType |= DorvimexRoomOptions.ViewType.Friends;
        }
        else
        {
            currentVisableType = currentVisableType ^ (DorvimexRoomOptions.ViewType.Friends);
            if ((currentVisableType & DorvimexRoomOptions.ViewType.Other) == DorvimexRoomOptions.ViewType.Other)
            {
                currentVisableType = currentVisableType ^ (DorvimexRoomOptions.ViewType.Other);
            }
        }

        UpdateSwitches();
    }

    public void OnGuildSwitch(bool isOn)
    {
        if (isOn)
        {
            currentVisableType |= DorvimexRoomOptions.ViewType.Guild;
        }
        else
        {
            currentVisableType = currentVisableType ^ (DorvimexRoomOptions.ViewType.Guild);
            if ((currentVisableType & DorvimexRoomOptions.ViewType.Other) == DorvimexRoomOptions.ViewType.Other)
            {
                currentVisableType = currentVisableType ^ (DorvimexRoomOptions.ViewType.Other);
            }
        }

        UpdateSwitches();
    }

    public void OnVoiceSwitch(bool isOn)
    {
        isVoiceOn = false;
    }

    /// <summary>
    /// Writes the choice to the client cache and saves it at once, not on confirm.
    /// </summary>
    public void OnKickSwitch(bool isOn)
    {
        isKickOn = isOn;
        DataManager.Instance.clientPlayerData.isKickOn = isKickOn;
        DataManager.Instance.saveClientCacheData();

        UpdateSwitches();
    }


    /// <summary>
    /// Sets every switch from the current mask, so a change made through one handler also updates
    /// the other switches. The public switch is on only while all the bits of All are set.
    /// </summary>
    void UpdateSwitches()
    {
        publicSwitch.status = (currentVisableType & DorvimexRoomOptions.ViewType.All) == DorvimexRoomOptions.ViewType.All;
        friendSwitch.status = (currentVisableType & DorvimexRoomOptions.ViewType.Friends) == DorvimexRoomOptions.ViewType.Friends;
        guildSwitch.status = (currentVisableType & DorvimexRoomOptions.ViewType.Guild) == DorvimexRoomOptions.ViewType.Guild;
        voiceSwitch.status = isVoiceOn;
        kickSwitch.status = isKickOn;
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    /// <summary>
    /// Combines the current settings with the player's nickname and key. The room gets three
    /// players at most and the custom property "b" set to false.
    /// </summary>
    public void ConfirmButton_OnClick()
    {
        DorvimexRoomOptions _tempOption = new DorvimexRoomOptions(currentVisableType, m_stageData, currentLimitLevel,
            DataManager.Instance.GetPlayerData.playerDBEntity.nickname,
            DataManager.Instance.GetPlayerData.playerDBEntity.playerKey, isVoiceOn, isKickOn);

        _tempOption.MaxPlayers = 3;
        _tempOption.AddCustomRoomProperties("b",false);

        if(confirmCallback != null)
        {
            confirmCallback(_tempOption);
            Hide(true);
        }
    }

    /// <summary>
    /// Steps by one and wraps around between 1 and the player's level. At level 10, pressing left
    /// at 1 gives 0, which wraps to 10; pressing right at 10 gives 11, which wraps to 1.
    /// </summary>
    public void onClick_Manage_Setting_ChangeLevel(bool isLeft)
    {
        int _min = 1;
        int _max = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;

        if (isLeft)
            currentLimitLevel--;
        else
            currentLimitLevel++;

        if (currentLimitLevel < _min)
            currentLimitLevel = _max;

        if (currentLimitLevel > _max)
            currentLimitLevel = _min;

        limitLevelText.text = currentLimitLevel.ToString();
    }

    /// <summary>
    /// Jumps to the lowest limit, 1, or to the player's own level.
    /// </summary>
    public void onClick_ChangeToLimitLevel(bool isLeft)
    {
        if(isLeft)
        {
            currentLimitLevel = 1;
        }
        else
        {
            currentLimitLevel = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;
        }

        limitLevelText.text = currentLimitLevel.ToString();
    }


}
