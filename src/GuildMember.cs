/*
 * Renders one guild member row and forwards its buttons to callbacks supplied in init. refreshData
 * redraws from the stored PlayerPartialData, so it can be called again after that data changes.
 * The row highlights the local player. Members still waiting to join get the accept and reject
 * area instead of the in-guild area, which shows a position title.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class GuildMember : MonoBehaviour {
	public Image icon;
	public Text level;
	public Text name;
	public Text job;
	public Text latestOnline;
	public Image nameBackground;
    public Image background;
	public Sprite urBG;
    public Sprite otherBG;
    public GameObject inGuildArea;
    public GameObject allowJoinArea;
	public List<LocalizationText> localTextList = new List<LocalizationText>();
    public PlayerPartialData playerPData;
    private Action<GuildMember> onClickFull;
    private Action<GuildMember> onClickFunction;
    private Action<GuildMember, bool> onClickAllowJoinCallback;
	
    public void init(PlayerPartialData PPD, Action<GuildMember> onClickFull = null, 
        Action<GuildMember> onClickFunction = null,
        Action<GuildMember, bool> onClickAllowJoinCallback = null)
	{
		// Localized texts under this object are replaced before refreshData writes the data
		// fields.
		LocalizationText.replaceAllTextUnderGameObject(this.gameObject);
        playerPData = PPD;
        this.onClickFull = onClickFull;
        this.onClickFunction = onClickFunction;
        this.onClickAllowJoinCallback = onClickAllowJoinCallback;
        refreshData();
	}

    public void refreshData()
    {
        this.icon.sprite = ImageLoader.LoadPlayerIcon(playerPData.picName);
        this.name.text = playerPData.nickName;
        level.text = "Lv." +  playerPData.levelData.level.ToString();

        // The last-online text is measured against the player's server-synchronized current time.
        latestOnline.text = PanelContentExcelManager.getLatestTimeString(playerPData.playerFunctionTime, DataManager.Instance.GetPlayerData.synchronizedNowTime);

        // Null entries in localTextList are skipped.
        foreach (LocalizationText localizationText in localTextList)
        {
            if (localizationText != null)
                localizationText.replaceText();
        }

		// Player keys are compared to pick the background: urBG for the local player's own row,
		// otherBG for everyone else.
		if(playerPData.playerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
		{
			background.sprite = urBG;
		}
        else {

            background.sprite = otherBG;
        }


        // Applicants awaiting approval get only the allow-join area, with no position text set.
        if (playerPData.guildPosition == GuildPositionType.AwaitForJoin)
        {
            inGuildArea.SetActive(false);
            allowJoinArea.SetActive(true);
        }
        else {
            inGuildArea.SetActive(true);
            allowJoinArea.SetActive(false);
			// Only Elder and Master show a title, looked up by the key "Guild_Position_" plus the
			// enum name. Every other member gets an empty title.
			if(playerPData.guildPosition == GuildPositionType.Elder || playerPData.guildPosition == GuildPositionType.Master)
                job.text = PanelContentExcelManager.GetContentText("Guild_Position_" + playerPData.guildPosition.ToString());
            else
                job.text = string.Empty;
        }
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void onClickFullPlayer()
    {
        if (onClickFull != null)
        {
            onClickFull(this);
        }
    }

	public void onClickFunctionButton()
    {
        if (onClickFunction != null)
            onClickFunction(this);
    }

    /// <summary>
    /// The accept or reject choice is passed through unchanged along with this row.
    /// </summary>
    public void onClickAllowJoin(bool allowJoin)
    {
        if (onClickAllowJoinCallback != null)
            onClickAllowJoinCallback(this, allowJoin);
    }
}
