/*
 * Holds the player's per-channel chat filters for system, world, guild and whisper messages in
 * DataManager's client cache data. On show, the four check marks mirror the cached flags. Each
 * checkbox click flips one mark and its flag together and then saves the cache. isShowMessage
 * reads the same flags to decide whether a chat message is displayed.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.UI
{
	public class UI_ChannelOptionPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
	{
		private static UI_ChannelOptionPopUp m_instance;

		public static UI_ChannelOptionPopUp Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChannelOptionPopUp>();
				}
				return m_instance;
			}
		}


		public Text title;
		public GameObject systemCheckObj;
		public GameObject worldCheckObj;
		public GameObject guildCheckObj;
		public GameObject whisperCheckObj;


		protected override void OnShow()
		{
			base.OnShow();
			title.text = PanelContentExcelManager.GetContentText("ChannelOption_Title");

			systemCheckObj.SetActive(DataManager.Instance.clientCacheData.isSystemChannel);
			worldCheckObj.SetActive(DataManager.Instance.clientCacheData.isWorldChannel);
			guildCheckObj.SetActive(DataManager.Instance.clientCacheData.isGuildChannel);
			whisperCheckObj.SetActive(DataManager.Instance.clientCacheData.isWhisperChannel);


		}

		/// <summary>
		/// name comes from the button and must be "System", "World", "Guild" or "Whisper"; any
		/// other string changes nothing but still saves the cache. The toggle reads the check
		/// mark's active state, so that state must match the cached flag, which OnShow ensures.
		/// </summary>
		public void onClickCheckBox(string name)
		{
			switch (name)
			{
				case "System":
					if (systemCheckObj.activeSelf)
					{
						systemCheckObj.SetActive(false);
						DataManager.Instance.clientCacheData.isSystemChannel = false;
					}
					else
					{
						systemCheckObj.SetActive(true);
						DataManager.Instance.clientCacheData.isSystemChannel = true;
					}
					break;
				case "World":
					if (worldCheckObj.activeSelf)
					{
						worldCheckObj.SetActive(false);
						DataManager.Instance.clientCacheData.isWorldChannel = false;
					}
					else
					{
						worldCheckObj.SetActive(true);
						DataManager.Instance.clientCacheData.isWorldChannel = true;
					}
						break;
				case "Guild":
					if (guildCheckObj.activeSelf)
					{
						guildCheckObj.SetActive(false);
						DataManager.Instance.clientCacheData.isGuildChannel = false;
					}
					else
					{
						guildCheckObj.SetActive(true);
						DataManager.Instance.clientCacheData.isGuildChannel = true;
					}
						break;
				case "Whisper":
					if (whisperCheckObj.activeSelf)
					{
						whisperCheckObj.SetActive(false);
						DataManager.Instance.clientCacheData.isWhisperChannel = false;
					}
					else
					{
						whisperCheckObj.SetActive(true);
						DataManager.Instance.clientCacheData.isWhisperChannel = true;
					}
					break;
			}

			// Saved after every click, so the choice persists without pressing confirm;
			// onClickConfirm only closes the popup.
			DataManager.Instance.saveClientCacheData();
		}

		private void OnDestroy()
		{
			m_instance = null;
		}

		public void BlackBackground_OnClick()
		{
			Hide(true);
		}

		/// <summary>
		/// Returns false for message types outside these four branches and for a listed type whose
		/// channel is turned off. Both whisper directions, received and sent, follow the single
		/// whisper flag.
		/// </summary>
		public bool isShowMessage(ChatMessage message)
		{
			bool check = false;
			if (message.chatMessageType == ChatMessageType.SystemAnnouncement)
			{
				// 시스템 체크
				if (DataManager.Instance.clientCacheData.isSystemChannel)
				{
					check = true;
				}
			}
			else if (message.chatMessageType == ChatMessageType.ServerWide)
			{
				// 월드 체크
				if (DataManager.Instance.clientCacheData.isWorldChannel)
				{
					check = true;
				}
			}
			else if (message.chatMessageType == ChatMessageType.Guild)
			{
				// 길드 체크
				if (DataManager.Instance.clientCacheData.isGuildChannel)
				{
					check = true;
				}
			}
			else if (message.chatMessageType == ChatMessageType.WhisperRecieve || message.chatMessageType == ChatMessageType.WhisperSend)
			{
				// 귓말 채크
				if (DataManager.Instance.clientCacheData.isWhisperChannel)
				{
					check = true;
				}
			}

			return check;
		}

		public void onClickConfirm()
		{
			Hide(true);
		}
		// Use this for initialization
		void Start()
		{

		}
		// Update is called once per frame
		void Update()
		{

		}
	}

}
