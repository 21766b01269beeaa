/*
 * Shows a chat player's icon, level and nickname from a PlayerPartialData, and offers a whisper
 * action that opens the chat popup's whisper tab for that player. Assigning playerPartialData
 * redraws at once, and showing the popup or calling RenewData redraws from the stored value.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.UI
{
	public class UI_ChatPlayerInformationPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
	{
		private static UI_ChatPlayerInformationPopUp m_instance;

		public static UI_ChatPlayerInformationPopUp Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChatPlayerInformationPopUp>();
				}
				return m_instance;
			}
		}

		Dorvimex.Game.Entity.PlayerPartialData m_playerPartialData;

		public Dorvimex.Game.Entity.PlayerPartialData playerPartialData
		{
			get { return m_playerPartialData; }
			// Redraws on assignment, so setting the data before or after Show leaves the fields
			// current.
			set { m_playerPartialData = value; showData(); }
		}

		public UnityEngine.UI.Image PlayerIcon;
		public UnityEngine.UI.Text PlayerLevel;
		public UnityEngine.UI.Text PlayerName;

		protected override void OnShow()
		{
			base.OnShow();
			RenewData();
		}

		public override void RenewData()
		{
			base.RenewData();
			showData();
		}

		void showData()
		{
			// With no data, the icon is cleared and the level reads "Lv." with nothing after it.
			if (m_playerPartialData == null)
			{
				setParameter(null, string.Empty, string.Empty, string.Empty);
				return;
			}
			string imageName = m_playerPartialData.picName;
			Sprite img = ImageLoader.LoadPlayerIcon(imageName);
			string level = m_playerPartialData.levelData.level.ToString();
			string name = m_playerPartialData.nickName;
			string guild = m_playerPartialData.guildName;

			setParameter(img, level, name, guild);
		}

		void setParameter(Sprite _playerIcon, String _playerLevel, String _playerName, String _playerGuild)
		{	
			PlayerIcon.sprite = _playerIcon;
			// Prefixes the level, e.g. level 12 shows "Lv.12".
			PlayerLevel.text = "Lv." + _playerLevel;
			PlayerName.text = _playerName;
		}
	
		public void AddToBlackListButton_OnClick()
		{
		}

		public void WhisperButton_OnClick()
		{
			// Hands the stored player data to the chat popup's whisper tab; this popup is not
			// hidden here.
			UI_ChatSystemPopUp.Instance.ShowWhisperTab(m_playerPartialData);
		}

		public void CloseButton_OnClick()
		{
			Hide(true);
		}

		public void BlackBackground_OnClick()
		{
			Hide(true);
		}

		private void Awake()
		{
			m_instance = this;
		}

		private void OnDestroy()
		{
			m_instance = null;
		}

		private void Start()
		{
		}

		private void Update()
		{

		}
	}

}
