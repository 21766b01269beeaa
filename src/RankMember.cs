/*
 * A leaderboard row widget that fills in rank text, name, portrait, level, ranked value, arena
 * trophy, hero preview and reward items from one of two sources: a player entity paired with a
 * rank, or a server leaderboard record. Each source-specific init stores its source in its own
 * field and clears the other, so onClickDetail can tell where the row came from. When the source
 * or the config entity is null, it falls back to the parameterless init, which shows the local
 * player as unranked. Item slots show a tooltip on press and close every tooltip on release.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Entity;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class RankMember : MonoBehaviour {
	/// <summary>
	/// Gradient color pairs used by showRank: first, second and third place each get their own
	/// pair, and the default pair covers every rank except 1, 2, 3 and -1.
	/// </summary>
	public Color firstTopColor = new Color (0.9882353f, 0.90588236f, 0.6901961f);
	public Color firstBottomColor = new Color (1.0f, 0.69803923f, 0.16862746f);
	public Color secondTopColor = new Color (0.91764706f, 0.92156863f, 0.92156863f);
	public Color secondBottomColor = new Color (0.42745098f, 0.5372549f, 0.6039216f);
	public Color thirdTopColor = new Color (0.972549f, 0.77254903f, 0.6431373f);
	public Color thirdBottomColor = new Color (0.7294118f, 0.46666667f, 0.29803923f);
	public Color defaultTopColor = new Color (0.49803922f, 0.89411765f, 1.0f);
	public Color defaultBottomColor = new Color (0.105882354f, 0.42745098f, 0.7647059f);
	public Sprite defaultSprite;
	public Sprite urDataSprite;
	public UnityEngine.UI.Text txtRank;
	public UnityEngine.UI.Text txtName;
	public UnityEngine.UI.Image imgPlayerPic;
	public UnityEngine.UI.Text txtLevel;
	public UnityEngine.UI.Text targetValue;
	public UnityEngine.UI.Image imgValueIcon;
	public UnityEngine.GameObject areaArena;
	public UnityEngine.UI.Image imgTrophyBack;
	public UnityEngine.UI.Image imgTrophyRank;
	public UnityEngine.GameObject areaHero;
	public HeroObject heroObject;
	public UnityEngine.GameObject areaItems;
	public UnityEngine.GameObject areaNoItems;
	public UnityEngine.UI.Text txtNoBonus;
	public UnityEngine.UI.Text txtBonusRequire;
	/// <summary>
	/// Player source with its rank in item1; only this or recordData is non-null after an init with
	/// a source.
	/// </summary>
	DorvimexTuple<int, PlayerDBEntity> m_data;
	XOperation_LeaderBoard_Record recordData;
	/// <summary>
	/// Guild key and name; item1 is what getPlayerData returns.
	/// </summary>
	DorvimexTuple<int, string> guildData;
	XopLeaderboardExcelEntity excel;
	/// <summary>
	/// Fixed pool of reward slots; with N rewards the first N slots are filled and the rest hidden,
	/// so rewards beyond the pool size are not shown.
	/// </summary>
	public System.Collections.Generic.List<ItemObject> gainItems = new System.Collections.Generic.List<ItemObject> ();

	/// <summary>
	/// Fallback view of the local player as unranked with value 0. TotalPayemntInPeriod hits the
	/// default branch of setType, so both the hero and arena areas are hidden. Passing null to
	/// initExcelRelatedData leaves the value icon and reward areas as they were.
	/// </summary>
	public void init () {
		showRank (-1);
		txtName.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		txtLevel.text = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString ();
		targetValue.text = "0";
		setType (LeaderBoardType.TotalPayemntInPeriod);
		initExcelRelatedData (null, 0);
	}

	public void init (DorvimexTuple<int, PlayerDBEntity> data, XopLeaderboardExcelEntity excel, DorvimexTuple<int, string> guildData) {
		recordData = null;
		m_data = data;
		this.excel = excel;
		this.guildData = guildData;
		if (data == null || excel == null) {
			init ();
		} else {
			showRank (data.item1);
			txtName.text = data.item2.nickname;
			imgPlayerPic.sprite = ImageLoader.LoadPlayerIcon (data.item2.picName);
			// The portrait is hidden when the loader returns no sprite.
			imgPlayerPic.gameObject.SetActive (imgPlayerPic.sprite != null);
			txtLevel.text = data.item2.levelData.level.ToString ();
			targetValue.text = data.item2.getRankingValue (excel.leaderBoardType).ToString ();
			// A ranking value of -1 is caught after formatting and shown as "--".
			if (targetValue.text == "-1") {
				targetValue.text = "--";
			}
			setType (excel.leaderBoardType);
			ArenaRankLevelData arenaRankLevelData = data.item2.arenaLevelData;

			// The trophy images are visible when arenaExp is 0 or more; their sprites are replaced
			// only when arena level data exists, otherwise they keep their previous sprites.
			imgTrophyBack.gameObject.SetActive (data.item2.arenaExp >= 0);
			imgTrophyRank.gameObject.SetActive (data.item2.arenaExp >= 0);
			if (arenaRankLevelData != null) {
				imgTrophyBack.sprite = ImageLoader.LoadOtherPic (arenaRankLevelData.excelEntity.picBack); 
				imgTrophyRank.sprite = ImageLoader.LoadOtherPic (arenaRankLevelData.excelEntity.picFront);
			}
			initExcelRelatedData (excel, data.item1);
			// setType has already shown the hero area for these types; the hero decoded from the
			// leaderboard data is shown only when its heroId is positive, otherwise the hero
			// object is hidden.
			if (excel.leaderBoardType == LeaderBoardType.MaxHeroFightPower || excel.leaderBoardType == LeaderBoardType.SpecificHeroFightPower) {
				HeroDBEntity heroEntity = new HeroDBEntity ();
				heroEntity.absordLeaderboardData (data.item2.maxFightPowerHeroData);
				if (heroEntity.heroId > 0) {
					heroObject.gameObject.SetActive (true);
					heroObject.setHero (heroEntity);
				} else {
					heroObject.gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// This init fills the row from a server record. guildData is rebuilt at the end on both paths,
	/// so a null record also clears it.
	/// </summary>
	public void init (XOperation_LeaderBoard_Record xopRecord, XopLeaderboardExcelEntity excel) {
		recordData = xopRecord;
		m_data = null;
		this.excel = excel;
		if (recordData == null || excel == null) {
			init ();
		} else {
			setType (excel.leaderBoardType);
			showRank (recordData.rank);
			txtName.text = recordData.playerNickname;
			// Guild boards look the record's icon up among hero icons rather than player icons.
			if (excel.isGuild) 
				imgPlayerPic.sprite = ImageLoader.LoadHeroIcon (recordData.playerIcon);
			else
				imgPlayerPic.sprite = ImageLoader.LoadPlayerIcon (recordData.playerIcon);
			imgPlayerPic.gameObject.SetActive (imgPlayerPic.sprite != null);
			// Records carry no arena data, so the trophy background is hidden.
			imgTrophyBack.gameObject.SetActive (false);
			txtLevel.text = recordData.playerLevel.ToString ();
			targetValue.text = xopRecord.comapreValue.ToString ();
			if (targetValue.text == "-1") {
				targetValue.text = "--";
			}
			initExcelRelatedData (excel, recordData.rank);
			if (excel.leaderBoardType == LeaderBoardType.MaxHeroFightPower || excel.leaderBoardType == LeaderBoardType.SpecificHeroFightPower) {
				HeroDBEntity heroEntity = new HeroDBEntity ();
				heroEntity.absordLeaderboardData (xopRecord.additionalValue);
				if (heroEntity.heroId > 0) {
					heroObject.gameObject.SetActive (true);
					heroObject.setHero (heroEntity);
				} else {
					heroObject.gameObject.SetActive (false);
				}
			}
		}
		// With no record, guildData becomes null and getPlayerData returns -1.
		guildData = recordData != null ? new DorvimexTuple<int, string> (recordData.guildKey, recordData.guildName) : null;
	}

	/// <summary>
	/// This method shows the value icon and the reward section for a rank; a null excel does
	/// nothing. The reward section is handled only when areaItems is assigned.
	/// </summary>
	void initExcelRelatedData (XopLeaderboardExcelEntity excel, int rank) {
		if (excel != null) {
			Sprite icon = ImageLoader.LoadOtherPic (excel.param2Icon);
			if (icon == null) {
				imgValueIcon.gameObject.SetActive (false);
			} else {
				imgValueIcon.gameObject.SetActive (true);
				imgValueIcon.sprite = icon;
			}

			List<XopLeaderboardBonusExcelEntity> leaderboardBonusList = XopLeaderboardBonusExcelManager.Instance.getListById (excel.bonusTableId);

			if (areaItems != null) {
				// With an empty bonus table, both the reward area and the no-reward area are
				// hidden.
				if (leaderboardBonusList.Count > 0) {
					// A null result means the rank earns no reward, which switches to the
					// no-reward message.
					XopLeaderboardBonusExcelEntity gainItemInfo = excel.getGainItemByRank (rank);
					if (gainItemInfo != null) {
						areaItems.SetActive (true);
						areaNoItems.SetActive (false);
						for (int i = 0; i < gainItems.Count; ++i) {
							if (i < gainItemInfo.gainItemList.Count) {
								gainItems [i].gameObject.SetActive (true);
								gainItems [i].setItem (gainItemInfo.gainItemList [i]);
								gainItems [i].setCallback (null, onClick_ItemDown, onClick_ItemUp);
							} else {
								gainItems [i].gameObject.SetActive (false);
							}
						}
					} else {
						areaItems.SetActive (false);
						areaNoItems.SetActive (true);

						// The last bonus entry's toRank is formatted into the requirement text;
						// for example, toRank 100 puts 100 into Leaderboard_GetBonusRequire, while
						// a toRank of 0 or less uses the not-enter text instead.
						int rankRangeUp = leaderboardBonusList.Last ().toRank;
						txtNoBonus.text = PanelContentExcelManager.GetContentText ("Leaderboard_PlayerNoBonus");
						if (rankRangeUp > 0) {
							txtBonusRequire.text = string.Format (PanelContentExcelManager.GetContentText ("Leaderboard_GetBonusRequire"), rankRangeUp);
						} else {
							txtBonusRequire.text = PanelContentExcelManager.GetContentText ("Leaderboard_GetBonusRequireNotEnter");
						}
					}
				} else {
					areaItems.SetActive (false);
					areaNoItems.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Only ranks 1 to 3 get a suffix: 2 becomes "2nd" with the second-place colors, 11 stays "11"
	/// with the default colors, and -1 is replaced by the localized not-in-ranking text in white.
	/// txtRank must carry a Gradient component.
	/// </summary>
	public void showRank (int rank) {
		txtRank.text = rank.ToString ();
		switch (rank) {
		case 1: // 1st
			txtRank.text += "st";
			txtRank.gameObject.GetComponent<Gradient> ().topColor = firstTopColor;
			txtRank.gameObject.GetComponent<Gradient> ().bottomColor = firstBottomColor;
			break;
		case 2: // 2nd
			txtRank.text += "nd";
			txtRank.gameObject.GetComponent<Gradient> ().topColor = secondTopColor;
			txtRank.gameObject.GetComponent<Gradient> ().bottomColor = secondBottomColor;
			break;
		case 3: // 3rd
			txtRank.text += "rd";
			txtRank.gameObject.GetComponent<Gradient> ().topColor = thirdTopColor;
			txtRank.gameObject.GetComponent<Gradient> ().bottomColor = thirdBottomColor;
			break;
		case -1:
			txtRank.text = PanelContentExcelManager.GetContentText ("Leaderboard_PlayerNotInRanking");
			txtRank.gameObject.GetComponent<Gradient> ().topColor = Color.white;
			txtRank.gameObject.GetComponent<Gradient> ().bottomColor = Color.white;
			break;
		default: // 4th~
			txtRank.gameObject.GetComponent<Gradient> ().topColor = defaultTopColor;
			txtRank.gameObject.GetComponent<Gradient> ().bottomColor = defaultBottomColor;
			break;
		}
	}

	/// <summary>
	/// Only arena boards show the arena area, and only the two hero fight-power types show the hero
	/// area.
	/// </summary>
	void setType (LeaderBoardType leaderBoardType)
	{
		switch (leaderBoardType) {
		case LeaderBoardType.ArenaRanking:
			areaHero.SetActive (false);
			areaArena.SetActive (true);
			break;
		case LeaderBoardType.MaxHeroFightPower:
		case LeaderBoardType.SpecificHeroFightPower:
			areaHero.SetActive (true);
			areaArena.SetActive (false);
			break;
		default:
			areaHero.SetActive (false);
			areaArena.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Returns the guild key from guildData, or -1 when there is none.
	/// </summary>
	public int getPlayerData () {
		if (guildData != null) {
			return guildData.item1;
		} else {
			return -1;
		}
	}

	public void onClickDetail () {
		// The player-source path takes precedence. Clicking your own row sends nothing, and record
		// rows send a search only for non-guild boards with a known excel.
		if (m_data != null && m_data.item2.playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
			SearchPlayerClientRequest request = new SearchPlayerClientRequest (null, m_data.item2.nickname, clickSearchCallback);
			request.doGopSendRequest ();
		} else if (recordData != null) {
			if (excel != null && !excel.isGuild) {
				if (recordData.playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
					SearchPlayerClientRequest request = new SearchPlayerClientRequest (null, recordData.playerNickname, clickSearchCallback);
					request.doGopSendRequest ();
				}
			}
		}
	}

	/// <summary>
	/// On success it opens the detail popup in the Other state; on failure it shows the result for
	/// 1.5 seconds.
	/// </summary>
	public void clickSearchCallback (SearchPlayerResponse response) {
		if (response.result.IsGeneralSuccsess ()) {
			UI_FriendDetailPopUp.Instance.Show (response.player, AddFriendState.Other, response.hero, null, response.arenaData, response.hyperArenaData);
		} else {
			TextAlertSystem.Instance.Show (response.result, 1.5f, new string[0]);
		}
	}

	// 滑鼠按下
	public void onClick_ItemDown (ItemObject itemObj) {
		// The tooltip is anchored to the item's rect, with the sides Left, CenterOfRect and
		// CenterOfScreen passed in that order.
		RectTransform iconRect = itemObj.GetComponent<RectTransform> ();
		NewToolTipContent_Item toolTipContent = NewToolTip.instance.getContent<NewToolTipContent_Item> ();
		toolTipContent.item = itemObj.item;
		NewToolTip.instance.Show (iconRect, toolTipContent, new System.Collections.Generic.List<ToolTipSide> () { ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
	}

	// 滑鼠抬起
	public void onClick_ItemUp (ItemObject itemObj) {
		// This closes every open tooltip, not just this item's.
		NewToolTip.instance.closeAll ();
	}
}
