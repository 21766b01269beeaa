/*
 * Chat line in the quick window. setData only stores the message and marks it dirty; the next
 * Update applies it once, setting the sender, type tag sprite, type label and translated content.
 * Messages starting with the popup or text-alert command have their leading segment stripped
 * before translation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
public class ChatSystem_QuckWindow_SItem : ScrollViewSingleItem
{

	private bool isDirty = false;
	private ChatMessage chatMessage;

	public Image chatType;
	public Text chatTypeText;
	public Text sender;
	public Text content;


	public void setData(ChatMessage chatMessage)
	{
		this.chatMessage = chatMessage;
		// Because rendering waits for Update, several setData calls in one frame show only the
		// last message.
		this.isDirty = true;
	}

	public void Update()
	{
		if (chatMessage != null && isDirty == true)
		{
			isDirty = false;
			updateData();
		}
	}

	private void updateData()
	{
		//sender
		if (chatMessage.targetPlayerData != null)
		{
			sender.text = chatMessage.targetPlayerData.nickName;
		}

		//Type + name + Color
		if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
		{
			chatType.sprite = UI_ChatSystemPopUp.Instance.systemTag;
			// Announcements replace any sender name with localized text.
			sender.text = PanelContentExcelManager.GetContentText("Chat_Announce");
		}
		else if (chatMessage.chatMessageType == ChatMessageType.ServerWide)
		{
			chatType.sprite = UI_ChatSystemPopUp.Instance.worldTag;
		}
		else if (chatMessage.chatMessageType == ChatMessageType.WhisperRecieve)
		{
			chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
		}
		else if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)
		{
			chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
			// For a sent whisper the name shown is the recipient's, prefixed with "to : ".
			sender.text = "to : " + chatMessage.targetPlayerData.nickName;
		}
		else if (chatMessage.chatMessageType == ChatMessageType.Guild)
		{
			chatType.sprite = UI_ChatSystemPopUp.Instance.guildTag;
		}
		// The enum name doubles as the localization key.
		chatTypeText.text = PanelContentExcelManager.GetContentText(chatMessage.chatMessageType.ToString());
		if (chatMessage.messageContent.StartsWith ("##ShowPopUp") || chatMessage.messageContent.StartsWith ("##ShowTextAlert")) {
			string s= chatMessage.messageContent;
			// Drops the first segment and joins the rest with "##"; segments A, B, C become
			// "B##C". The result overwrites the ChatMessage's own content, which every other
			// holder of that object also sees.
			string[] everySegment = s.Split(new string[]{ GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK},StringSplitOptions.RemoveEmptyEntries);
			string[] switveSegment=new string[everySegment.Length-1];
			for (int i = 1; i < everySegment.Length; i++) {
				switveSegment [i - 1] = everySegment [i];
			}
			chatMessage.messageContent = string.Join ("##", switveSegment);
		}

		//content
		string finalContent=UI_ChatSystemPopUp.Instance.getTranslateString(chatMessage.messageContent);

		this.content.text = finalContent;


	}



}
