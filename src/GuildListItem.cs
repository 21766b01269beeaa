/*
 * Displays one guild in a guild list: its icon, name, level and member count. It reports clicks to
 * an optional callback. Select swaps the background sprite and toggles the row's Button, so the
 * chosen row cannot be clicked again.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class GuildListItem : MonoBehaviour {

	public UnityEngine.UI.Image icon;
    public UnityEngine.UI.Text name;
    public UnityEngine.UI.Text memberAmount;
	public UnityEngine.UI.Text guildLevelText;
	public GuildContainer guild;
	public Sprite normalSprite;
	public Sprite selectSprite;
	public UnityEngine.UI.Image bgImage;

	private Action<GuildListItem> callback;
	
	public void init(GuildContainer gde, Action<GuildListItem> callback = null)
	{
		this.callback = callback;

		this.guild = gde;
		// The guild picture is loaded through the hero icon loader by its front name.
		this.icon.sprite = ImageLoader.LoadHeroIcon(gde.guildData.guildPicFrontName);
        this.name.text = gde.guildData.guildName;

		this.guildLevelText.text = PanelContentExcelManager.GetContentText("Guild_Level") + gde.guildData.guildLevel.ToString();

        string membersCountText = PanelContentExcelManager.GetContentText("Guild_Join_GuildSize");

		// The localized text receives the current member count and the guild maximum as its first
		// and second format arguments.
		this.memberAmount.text = string.Format(membersCountText, 
            gde.guildData.currentMembers.ToString(), 
            GameDefinitions.Instance.MAXIMUM_MEMBERS_OF_GUILD.ToString());
	}

	public void OnPanelClick()
	{
		// Without a callback from init, clicking the panel does nothing.
		if(callback != null)
			callback(this);
	}

	public void Select(bool isSelect)
	{
		if(isSelect)
		{
			// Requires a Button on the same GameObject.
			this.GetComponent<UnityEngine.UI.Button>().interactable = false;
			this.bgImage.sprite = this.selectSprite;
		}
		else
		{
			this.GetComponent<UnityEngine.UI.Button>().interactable = true;
			this.bgImage.sprite = this.normalSprite;
		}
	}
}
