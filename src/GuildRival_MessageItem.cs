/*
 * Renders one rival chat message with the sender's guild and name, the content, an optional
 * portrait and the time. Name and time are cyan for the player's own guild and red for any other
 * guild.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class GuildRival_MessageItem : MonoBehaviour {

	[SerializeField]
	private Text nameText;
	[SerializeField]
	private Text contentText;
	[SerializeField]
	private Image picImage;
	[SerializeField]
	private Text timeText;

	public void SetData(RivalMessage message)
	{
		nameText.text = "[" + message.senderGuildName + "]" + message.senderName;

		nameText.color = message.senderGuildKey != DataManager.Instance.GetPlayerData.guildContainer.getGuildKey() ? Color.red: Color.cyan;

		contentText.text = message.messageContent;

		// The portrait slot is optional; without an assigned Image the message shows text only.
		if (picImage != null) 
		{
			picImage.sprite = ImageLoader.LoadPlayerIcon(message.senderPicName);
		}

		// Month/day, then the culture's AM/PM designator, then 12-hour hours and minutes.
		string strFormat = "MM/dd tt hh:mm";

		timeText.text = message.messageTime.ToString(strFormat);

		timeText.color = message.senderGuildKey != DataManager.Instance.GetPlayerData.guildContainer.getGuildKey() ? Color.red: Color.cyan;
	}

}
