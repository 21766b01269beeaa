/*
 * Chat row in the pop-up panel. Assigning chatMessage refreshes the content, sender name, time and
 * whisper markers, and clicking forwards the row itself to onClickCallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
public class ChatSystem_PopUpPanel_SItem : ScrollViewSingleItem
{
	private ChatMessage _chatMessage;

	public Text ChatContent;
	public Image PlayerIcon;
	public Text SendTime;
	public Text playerName;
	public Image imgWhisperFrom;
	public Image imgWhisperTo;
	public Image chatType;
	public Text chatTypeText;
	public Action<ChatSystem_PopUpPanel_SItem> onClickCallback;
	public ChatMessage chatMessage
	{
		get
		{
			return _chatMessage;
		}
		set
		{
			_chatMessage=value;
			// Both whisper markers are hidden first, so a reused row drops the previous message's
			// marker.
			if (this.imgWhisperFrom!=null) {
				this.imgWhisperFrom.gameObject.SetActive(false);
			}
			if (this.imgWhisperTo!=null) {
				this.imgWhisperTo.gameObject.SetActive(false);
			}
			// A null message blanks the three texts and leaves the images as they were.
			if( _chatMessage == null)
			{
				ChatContent.text = string.Empty;
				SendTime.text = string.Empty;
				playerName.text = string.Empty;
			}
			else
			{
				ChatContent.text = _chatMessage.messageContent;
				playerName.text = _chatMessage.targetPlayerData != null ? _chatMessage.targetPlayerData.nickName : string.Empty;
				// tt is the AM/PM designator, so a message sent at 14:05 on 5 March reads 03/05 PM
				// 02:05 under an English culture.
				string format = "MM/dd tt hh:mm"; 
				SendTime.text = _chatMessage.messageTime.ToString(format);
				if (_chatMessage.chatMessageType==ChatMessageType.WhisperRecieve) {
					this.imgWhisperFrom.gameObject.SetActive (true);
				} else if (_chatMessage.chatMessageType==ChatMessageType.WhisperSend) {
					this.imgWhisperTo.gameObject.SetActive (true);
				}				
			}
		}
	}

	public void onButtonClick()
	{
		if(onClickCallback != null)
			onClickCallback(this);
	}
}
