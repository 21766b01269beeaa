/*
 * Lets the player pick a main background and a main character decoration, unlock locked
 * decorations with diamonds or time, and view a player profile tab. Showing the popup seeds
 * currentSelection from DataManager's current decorations. Each tab change rebuilds the item grid
 * from the player's decoration table and records every spawned item in sItemTable by decorationId,
 * which onClick_SItem uses to move the check mark. Unlock responses update the decoration table
 * and rebuild the current tab. Confirm sends the selected ids and applies them to DataManager and
 * the main page only when every result succeeds. The PlayerData tab shows profile and guild data
 * and opens the name and icon popups.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using System.Linq;

namespace Dorvimex.Game.UI
{
	public class UI_ChangeDecorationPopup : MultiUIPopUpPanel
	{
		/// <summary>
		/// Cached instance. OnDestroy clears it so a destroyed panel is not returned, and Instance
		/// then fetches it again from UI_MainUIManager.
		/// </summary>
		private static UI_ChangeDecorationPopup m_instance;

		public static UI_ChangeDecorationPopup Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChangeDecorationPopup>();
				}
				return m_instance;
			}
		}

		public NewTabGroup tabGroup;
		public GameObject gridObject;
		public GameObject areaPlayerData;
		public Text txtPlayerName;
		public Image imgPlayerIcon;
		public Text txtLevel;
		public Text txtExp;
		public Text txtHeroLevel;
		public Text playerKey;
		public GameObject objHasGuild;
		public GameObject objNoGuild;
		public Text txtGuildName;
		public Text txtGuildId;
		public GameObject charReminder;
		public GameObject bgReminder;
		/// <summary>
		/// Working selection per decoration type, keyed Main_BG and Main_Char. It reaches
		/// DataManager only through onConfirmCallback, so closing without confirming leaves the
		/// applied decorations unchanged.
		/// </summary>
		private Dictionary<DecorationType, int> currentSelection = new Dictionary<DecorationType, int>();
		/// <summary>
		/// Grid items for the current tab, keyed by decorationId. It is rebuilt on each tab change
		/// so that lookups from onClick_SItem match the items on screen.
		/// </summary>
		private Dictionary<int, Decoration_SItem> sItemTable = new Dictionary<int, Decoration_SItem>();


		private void OnDestroy()
		{
			m_instance = null;
		}

		public override void Initialize()
		{
			base.Initialize();
			tabGroup.init(onChangeTab);
			DataManager.Instance.GetPlayerData.tryToConstructDecorationTable();
		}

		protected override void OnShow()
		{
			base.OnShow();
			// A fresh dictionary on each show drops any unconfirmed choice from an earlier
			// opening, so the check marks start at the decorations in effect.
			currentSelection = new Dictionary<DecorationType, int>();
			currentSelection.Add(DecorationType.Main_BG, DataManager.Instance.getCurrentDecoration(DecorationType.Main_BG).decorationId);
			currentSelection.Add(DecorationType.Main_Char, DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).decorationId);
			CheckReminders();
			// Runs after currentSelection is seeded, so any grid built through onChangeTab sees
			// the new selection.
			tabGroup.init(onChangeTab);
		}

		private void CheckReminders()
		{
			// A tab's reminder shows when at least one decoration of that type in the player's
			// table is still NotUnlock.
			if (charReminder != null) charReminder.SetActive(DataManager.Instance.GetPlayerData.decorationTable.Any((a)=> a.Value.decorationUnlock == DecorationUnlockType.NotUnlock && a.Value.excelData.decorationType == DecorationType.Main_Char));
			if (bgReminder != null) bgReminder.SetActive(DataManager.Instance.GetPlayerData.decorationTable.Any((a)=> a.Value.decorationUnlock == DecorationUnlockType.NotUnlock && a.Value.excelData.decorationType == DecorationType.Main_BG));
		}

		protected override void OnHide()
		{
			base.OnHide();
			// Refreshes the new-content reminder after closing so it reflects unlocks made while
			// the popup was open.
			NewContentReminder.Instance.checkDecoration();
		}

		/// <summary>
		/// param is either "PlayerData" or the name of a DecorationType member; any other string
		/// makes Enum.Parse throw.
		/// </summary>
		void onChangeTab(string param)
		{
			CheckReminders();
			if (param == "PlayerData")
			{
				// Clears the grid so decoration items from the previous tab do not stay under the
				// profile area.
				DestroyAllChildGameObject(gridObject);
				areaPlayerData.SetActive(true);
				RenewPlayerData();
			}
			else
			{
				areaPlayerData.SetActive(false);

				DecorationType type = (DecorationType)Enum.Parse(typeof(DecorationType), param);
				var decorationTemplateList = DecorationExcelManager.Instance.getListByType(type);

				DestroyAllChildGameObject(gridObject);

				// A new table is built for each rebuild. The ContainsKey check below skips any
				// later entry with the same decorationId, so each id gets one grid item.
				sItemTable = new Dictionary<int, Decoration_SItem>();
				foreach (DecorationDBEntity item in DataManager.Instance.GetPlayerData.decorationTable.Values)
				{
					if (item.excelData.decorationType == type && !sItemTable.ContainsKey(item.decorationId))
					{
						GameObject g = UI_PrefabLoader.Load(PrefabName.Decoration_SItem, gridObject, this.GetType());
						Decoration_SItem sitem = g.GetComponent<Decoration_SItem>();
						sitem.setData(item);
						sitem.setCallback(onClick_SItem, onClick_SItem_DiamondUnlock, onClick_SItem_TimeUnlock);
						// Only the item matching the working selection gets the mark. For example,
						// if currentSelection[Main_BG] is 3, only the item with decorationId 3 is
						// marked.
						if (currentSelection.ContainsKey(item.excelData.decorationType) && currentSelection[item.excelData.decorationType] == item.decorationId)
						{
							sitem.setCheckMark(true);
						}
						sItemTable.Add(sitem.data.decorationId, sitem);
					}
				}
			}
		}

		public void onClick_SItem(Decoration_SItem sItem)
		{
			// Acts only when the item differs from the current pick and is not NotUnlock, so
			// clicking the selected item or a locked one does nothing. The old item's mark is
			// cleared by looking up the previously selected id in sItemTable.
			if (currentSelection.ContainsKey(sItem.data.excelData.decorationType) && currentSelection[sItem.data.excelData.decorationType] != sItem.data.decorationId && sItem.data.decorationUnlock != DecorationUnlockType.NotUnlock)
			{
				sItemTable[currentSelection[sItem.data.excelData.decorationType]].setCheckMark(false);
				sItem.setCheckMark(true);
				currentSelection[sItem.data.excelData.decorationType] = sItem.data.decorationId;

				UI_MainPagePanel.Instance.ResetBubble();
			}
		}

		public void onClick_SItem_DiamondUnlock(Decoration_SItem sItem)
		{
			// Builds a deletion of directlyUnlockDiamond diamonds only to test affordability with
			// checkDeletable. The deletion is not executed here; the unlock goes to the server
			// when Yes is pressed.
			DeleteItemGOP deleteItem = new DeleteItemGOP(GameDefinitions.Instance.ITEM_DIAMOND_ID, sItem.data.excelData.directlyUnlockDiamond);
			GameOPResultCode resultCode = deleteItem.checkDeletable(DataManager.Instance.GetPlayerData);
			if (resultCode.IsGeneralSuccsess())
			{
				string text = PanelContentExcelManager.GetContentText("Decoration_UnlockConfirmText");
				// Fills the localized confirm text's format slot with the diamond cost, its only
				// argument.
				text = string.Format(text, sItem.data.excelData.directlyUnlockDiamond.ToString());
				UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, () => {
					UnlockDecoration_ClientRequest request = new UnlockDecoration_ClientRequest(sItem.data.excelData.decorationType, sItem.data.excelData.id, DecorationUnlockType.DiamondUnlock, unlockCallback);
					request.DoGOP_SendRequest();
					UI_YesOrNoPopUp.Instance.Hide(true);
				}, ()=>{
					UI_YesOrNoPopUp.Instance.Hide(true);
				}, text, string.Empty);
			}
			else
			{
				// Shows the failing result code instead of the confirm dialog, and no request is
				// sent.
				TextAlertSystem.Instance.Show(resultCode, 1.5f);
			}
		}
		public void onClick_SItem_TimeUnlock(Decoration_SItem sItem)
		{
			// A time unlock has no local cost check or confirmation; the server response handled
			// by unlockCallback decides the outcome.
			UnlockDecoration_ClientRequest request = new UnlockDecoration_ClientRequest(sItem.data.excelData.decorationType, sItem.data.excelData.id, DecorationUnlockType.TimeUnlock, unlockCallback);
			request.DoGOP_SendRequest();
		}

		/// <summary>
		/// Each tuple carries a decoration key (item1), the updated entity or null (item2) and a
		/// result code (item3). Non-null entities are stored even when their code failed. The
		/// resources panel and the grid are refreshed only when every code succeeded, so after any
		/// failure the grid keeps its old unlock states until the tab is rebuilt.
		/// </summary>
		public void unlockCallback(UnlockDecorationResponse response)
		{
			bool noneSuccess = false;
			foreach (var tuple in response.resultTable)
			{
				if(!tuple.item3.IsGeneralSuccsess())
				{
					noneSuccess = true;
					TextAlertSystem.Instance.Show(tuple.item3, 1.5f);
				}
				if (tuple.item2 != null)
				{
					DataManager.Instance.GetPlayerData.decorationTable[tuple.item1] = tuple.item2;
				}
			}
			if (noneSuccess == false)
			{
				UI_ResourcesPanel.Instance.RenewData();
				// Rebuilding the current tab creates fresh items with the new unlock states and
				// replaces sItemTable with them.
				onChangeTab(tabGroup.curParameter);
			}
		}

		/// <summary>
		/// Sends both selected ids even when they equal the decorations already in effect. The Hide
		/// branch runs only when currentSelection holds neither type.
		/// </summary>
		public void confirm()
		{
			Dictionary<DecorationType, int> changeDecoration = new Dictionary<DecorationType, int>();
			if (currentSelection.ContainsKey(DecorationType.Main_BG))
				changeDecoration.Add(DecorationType.Main_BG, currentSelection[DecorationType.Main_BG]);
			if(currentSelection.ContainsKey(DecorationType.Main_Char))
				changeDecoration.Add(DecorationType.Main_Char, currentSelection[DecorationType.Main_Char]);
			if (changeDecoration.Count > 0)
			{
				ChangeDecoration_ClientRequest request = new ChangeDecoration_ClientRequest(changeDecoration, onConfirmCallback);
				request.DoGOP_SendRequest();
			}
			else
			{
				Hide(true);
			}

		}

		/// <summary>
		/// Any failing result shows its code, closes the popup and applies nothing, even for
		/// entries that succeeded. Otherwise each key is looked up in the decoration data to find
		/// its type. Keys with no data or of other types are skipped, and the main page is told
		/// whether the background and the character changed.
		/// </summary>
		void onConfirmCallback(ChangeDecorationResponse response)
		{
			foreach(var item in response.resultTable)
			{
				if (!item.Value.IsGeneralSuccsess())
				{
					TextAlertSystem.Instance.Show(item.Value, 1.5f);
					Hide(true);
					return;
				}
			}
			bool checkBG = false;
			bool checkChar = false;
			foreach (var item in response.resultTable)
			{
				DecorationExcelEntity dbdata = DecorationExcelManager.Instance.GetDataByID(item.Key);
				if (dbdata != null)
				{
					if (dbdata.decorationType == DecorationType.Main_BG)
					{
						checkBG = true;
						DataManager.Instance.setCurrentDecoration(DecorationType.Main_BG, item.Key);
					}
					else if (dbdata.decorationType == DecorationType.Main_Char)
					{
						checkChar = true;
						DataManager.Instance.setCurrentDecoration(DecorationType.Main_Char, item.Key);
					}
				}
			}

			UI_MainPagePanel.Instance.updateBackgroundAndCharacter(checkBG, checkChar);
			Hide(true);
		}

		public void RenewPlayerData()
		{
			base.RenewData();
			PlayerData pd = DataManager.Instance.GetPlayerData;
			txtPlayerName.text = pd.playerDBEntity.nickname;
			imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(pd.playerDBEntity.picName);
			txtLevel.text = pd.playerDBEntity.levelData.level.ToString();
			// Shows experience as current over next, e.g. 120 and 300 give "120 / 300".
			txtExp.text = pd.playerDBEntity.levelData.currentExp + " / " + pd.playerDBEntity.levelData.nextLevelExp;
			txtHeroLevel.text = pd.playerDBEntity.levelData.playerLevelData.maximumHeroLevel.ToString();
			playerKey.text = pd.playerDBEntity.playerKey.ToString();
			// The player counts as a guild member only when both self and guild data exist and the
			// position is neither AwaitForJoin nor None, so a pending applicant sees the no-guild
			// area. OnClick_GoToGuild uses the same test.
			bool checkHasGuild = (pd.guildContainer.selfData != null && pd.guildContainer.guildData != null && 
				pd.guildContainer.selfData.guildPosition != GuildPositionType.AwaitForJoin && pd.guildContainer.selfData.guildPosition != GuildPositionType.None);
			objHasGuild.SetActive(checkHasGuild);
			objNoGuild.SetActive(!checkHasGuild);
			if (checkHasGuild)
			{
				txtGuildName.text = pd.guildContainer.guildData.guildName;
				txtGuildId.text = pd.guildContainer.guildData.guildKey.ToString();
			}
		}

		public void OnClick_ChangeNickName()
		{
			UI_ChangeNamePopUp.Instance.Show(true);
		}
		/// <summary>
		/// Offers an icon named "shero" plus the hero id for each owned hero with a star count
		/// above zero. It then adds the picName of each PlayerIcon decoration whose unlock type is
		/// ItemUnlock, skipping any picName already present as a key.
		/// </summary>
		public void OnClick_ChangePlayerPic()
		{
			Dictionary<string, IconStruct> iconTable = new Dictionary<string, IconStruct>();
			foreach (var item in HeroExcelManager.Instance.GetList)
			{
				if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(item.id) && DataManager.Instance.GetPlayerData.heroDictionary[item.id].star > 0)
				{
					string name = "shero" + item.id;
					IconStruct struc = new IconStruct(name, "heroRank_01");
					iconTable.Add(name, struc);
				}
			}
			foreach (DecorationDBEntity item2 in DataManager.Instance.GetPlayerData.decorationTable.Values)
			{
				if (item2.excelData.decorationType == DecorationType.PlayerIcon && item2.decorationUnlock == DecorationUnlockType.ItemUnlock && !iconTable.ContainsKey(item2.excelData.picName))
				{
					IconStruct struc = new IconStruct(item2.excelData.picName, "heroRank_01");
					iconTable.Add(item2.excelData.picName, struc);
				}
			}
			UI_SelectIconPopUp.Instance.setTitle(PanelContentExcelManager.GetContentText("PlayerSetting_ChangeIconButton"));
			UI_SelectIconPopUp.Instance.Show(callbackSelectImage, iconTable, ImageLoader.LoadPlayerIcon, ImageLoader.LoadHeroFrame);
		}

		public void callbackSelectImage(IconStruct iconStruct)
		{
			// Sends only the chosen front picture name; the frame name is a fixed string.
			ChangePlayerPicClientRequest request = new ChangePlayerPicClientRequest(iconStruct.frontPicName, "DefaultFrameName", changePicCallback);
			request.doGopSendRequest();
		}

		/// <summary>
		/// The response content is not read. The picker closes, and both the rough info panel and
		/// this profile tab are refreshed.
		/// </summary>
		private void changePicCallback(ChangePlayerPicResponse obj)
		{
			UI_SelectIconPopUp.Instance.Hide(true);
			UI_PlayerRoughInfoPanel.Instance.RenewData();
			RenewPlayerData();
		}

		public void OnClick_GoToGuild()
		{
			PlayerData pd = DataManager.Instance.GetPlayerData;
			bool checkHasGuild = (pd.guildContainer.selfData != null && pd.guildContainer.guildData != null && 
				pd.guildContainer.selfData.guildPosition != GuildPositionType.AwaitForJoin && pd.guildContainer.selfData.guildPosition != GuildPositionType.None);
			if (checkHasGuild)
			{
				// Hides this popup before asking the main page to open the guild view.
				Hide(true);
				UI_MainPagePanel.Instance.onClickGuild();
			}
			else
			{
				TextAlertSystem.Instance.Show(GameOPResultCode.YouAreNotInGuild, 1.5f);
			}
		}
	}
}
