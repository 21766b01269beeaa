/*
 * Shows the player's side of a guild rival round: the chosen rival hero with its buffed fight
 * power and property bonus items, one comparison bar per compared property, and a title area for
 * the player's guild against the opponent. setSelfInfo is the entry point. It stores the round
 * data, finds the current rival hero from player data, writes that hero into the player's record
 * in the round, then rebuilds the bars and the title. Changing hero goes through a selection popup
 * and a server request whose success callback saves the new hero key and runs setSelfInfo again.
 * The roundData field is the shared state read by the refresh and click handlers.
 */
using UnityEngine;
using System.Collections.Generic;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Linq;

public class UI_GuildRival_SelfInfoPanel : MultiUIPanelBase {
	[SerializeField]
	private HeroObject m_currentSelfHero;
	[SerializeField]
	private UnityEngine.UI.Text m_currentSelfHeroValue;
	[SerializeField]
	private UnityEngine.UI.Button m_changeHeroButton;
	[SerializeField]
	private UnityEngine.UI.GridLayoutGroup barGrid;
	[SerializeField]
	private UnityEngine.UI.Text m_myGuildName;
	[SerializeField]
	private UnityEngine.UI.Text m_oppGuildName;
	[SerializeField]
	private GameObject m_vsObj;
	[SerializeField]
	private GameObject m_vsPointObj;
	[SerializeField]
	private UnityEngine.UI.Text m_myPointText;
	[SerializeField]
	private UnityEngine.UI.Text m_oppPointText;
	[SerializeField]
	private UnityEngine.UI.Image m_myGuildPic;
	[SerializeField]
	private UnityEngine.UI.Image m_oppGuildPic;
	[SerializeField]
	private GameObject m_myWinObj;
	[SerializeField]
	private GameObject m_myLoseObj;
	[SerializeField]
	private GameObject m_oppWinObj;
	[SerializeField]
	private GameObject m_oppLoseObj;

	[SerializeField]
	private UnityEngine.UI.GridLayoutGroup heroBonusGrid;

	[SerializeField]
	private UnityEngine.UI.Text m_oppAttenderButtonText;
	/// <summary>
	/// Set only by setSelfInfo. It is read by every refresh and click handler, and most of them
	/// skip their work while it is null.
	/// </summary>
	private RivalSingleRoundData roundData;

	override public void Show(bool playAnimation) {
		this.gameObject.SetActive (true);
	}

	override public void Hide(bool playAnimation) {
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// The picker opens only while a round is loaded and not final, the same rule SetTitleInfo uses
	/// to disable m_changeHeroButton.
	/// </summary>
	private void OnClickHeroIcon(HeroObject obj){
		if (roundData != null && !roundData.roundRecord.rivalRound.isFinal) {
			ChangeHero ();
		}
	}

	/// <summary>
	/// The picked hero is shown at once through setCurrentHero, before the server answers. The
	/// request carries the hero's heroId, and a failed response only raises an alert in
	/// OnChangeHero.
	/// </summary>
	public void ChangeHero(){
		UI_CoopSelectHeroPopUp.Instance.Show ((HeroDBEntity hero) => {
			setCurrentHero(hero);
			var request = new SetRivalHeroClientRequest(hero.heroId, null, OnChangeHero);
			request.doSendRequest();
		},null);
	}

	/// <summary>
	/// On success the new key is stored in the guild self data so that setSelfInfo's heroKey lookup
	/// finds the hero, and then the whole panel is rebuilt with the stored roundData.
	/// </summary>
	private void OnChangeHero(SetRivalHeroResponse response){
		if (GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode)) {
			DataManager.Instance.GetPlayerData.guildContainer.selfData.rivalHeroKey = response.newHeroKey;
			setSelfInfo(roundData);
		} else {
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
		}
	}

	/// <summary>
	/// With round data, it shows the fight power from getFightPowerWithBuff for the season compare
	/// type and the round's buffParams. The text is green when that value is above the unbuffed
	/// getFightPower(null), red when below, and white when equal. Without round data it shows the
	/// plain power in white.
	/// </summary>
	private void setCurrentHero(HeroDBEntity hero){
		m_currentSelfHero.setHero (hero);

		// Clearing first keeps bonus items from a previously shown hero from piling up on repeated
		// calls.
		MultiUIPanelBase.DestroyAllChildGameObject (heroBonusGrid.gameObject);
		if (roundData != null) {
			var fightPower = RivalRoundResult.getFightPowerWithBuff (hero, roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType, roundData.roundRecord.rivalRound.rivalExcel.buffParams);
			m_currentSelfHeroValue.text = fightPower.ToString ();

			if (fightPower > hero.getFightPower (null)) {
				m_currentSelfHeroValue.color = Color.green;
			} else if (fightPower < hero.getFightPower (null)) {
				m_currentSelfHeroValue.color = Color.red;
			} else {
				m_currentSelfHeroValue.color = Color.white;
			}

			// An item is added only for a property that the round buffs and whose type differs
			// from the compare type. A multiplier of 1.2 gets the "up" text, 0.8 gets the "down"
			// text, and exactly 1 adds no item.
			foreach (var key in hero.heroExcelEntity.heroProperties) {
				var propExcel = Dorvimex.Core.Data.DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetDataByID (key);
				if (roundData.roundRecord.rivalRound.rivalExcel.buffParams.ContainsKey (key) && propExcel != null
					&& propExcel.propertyType != roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType) {
					var buff = roundData.roundRecord.rivalRound.rivalExcel.buffParams [key];
					if (buff > 1) {
						var singleBonus = UI_PrefabLoader.Load (PrefabName.GuildRival_HeroBonusItem, heroBonusGrid.gameObject, this.GetType ()).GetComponent<GuildRival_HeroBonusItem> ();
						singleBonus.SetData (key, PanelContentExcelManager.GetContentText("Guild_Rival_HeroPropUp"));
					} else if (buff < 1) {
						var singleBonus = UI_PrefabLoader.Load (PrefabName.GuildRival_HeroBonusItem, heroBonusGrid.gameObject, this.GetType ()).GetComponent<GuildRival_HeroBonusItem> ();
						singleBonus.SetData (key, PanelContentExcelManager.GetContentText("Guild_Rival_HeroPropDown"));
					}
				}
			}
		} else {
			m_currentSelfHeroValue.color = Color.white;
			m_currentSelfHeroValue.text = hero.getFightPower (null).ToString ();
		}
	}

	/// <summary>
	/// Builds one bar per property whose type equals the season compare type. The opponent is
	/// whichever of guild1 and guild2 is not the player's guild. Each guild's heroes come from
	/// personRecordByGuildKey, are grouped by getHeroDicByType, and are then indexed by property id
	/// for each bar.
	/// </summary>
	private void SetBarGrid(){
		MultiUIPanelBase.DestroyAllChildGameObject (barGrid.gameObject);
		if (roundData != null) {
			var selfGuildKey = DataManager.Instance.GetPlayerData.guildContainer.getGuildKey ();
			var oppGuildKey = roundData.roundRecord.guild1Key.Value == DataManager.Instance.GetPlayerData.guildContainer.getGuildKey () ? roundData.roundRecord.guild2Key.Value : roundData.roundRecord.guild1Key.Value;
			var personRecordFromSelfGuild = roundData.personRecordByGuildKey [selfGuildKey].Values.Select (r => r.heroData).ToList ();
			var personRecordFromOppGuild = roundData.personRecordByGuildKey [oppGuildKey].Values.Select (r => r.heroData).ToList ();

			var curentType = roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType;
			var curentTypeDicFromSelfGuild = RivalRoundResult.getHeroDicByType (personRecordFromSelfGuild, curentType);
			var curentTypeDicFromOppGuild = RivalRoundResult.getHeroDicByType (personRecordFromOppGuild, curentType);

			// The first pass creates every bar and finds the largest winnerPower. The second pass
			// sizes each bar against that maximum, so all bars must exist before any can be sized.
			// Because the maximum starts at 0, it stays 0 when no winnerPower is positive.
			var bigPower = 0f;
			var rivalBarList = new List<GuildRival_SingleLineObject> ();
			foreach (var propExcel in Dorvimex.Core.Data.DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetList) {
				if (propExcel.propertyType == roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType) {
					var singleLine = UI_PrefabLoader.Load (PrefabName.GuildRival_SingleLineObject, barGrid.gameObject, this.GetType ()).GetComponent<GuildRival_SingleLineObject> ();
					singleLine.SetSingleLineData (propExcel.id, roundData, curentTypeDicFromSelfGuild [propExcel.id], curentTypeDicFromOppGuild [propExcel.id]);

					if (singleLine.winnerPower > bigPower) {
						bigPower = singleLine.winnerPower;
					}

					rivalBarList.Add (singleLine);
				}
			}

			foreach (var rivalBar in rivalBarList) {
				rivalBar.SetPowerBar (bigPower);
			}

			// Spacing is 150 divided by the bar count, so 3 bars give a vertical spacing of 50.
			// The count check avoids dividing by zero when no property matches.
			if (rivalBarList.Count > 0) {
				barGrid.spacing = new Vector2 (0f, 150f / rivalBarList.Count);
			}

		}
	}

	/// <summary>
	/// imSelfAttender is true when the player's guild is guild1, and each opponent field takes the
	/// other side. A final round shows points and win or lose markers, hides the guild pictures and
	/// disables hero change. Otherwise it shows the vs object and both guild pictures, hides all
	/// markers and enables the button.
	/// </summary>
	private void SetTitleInfo(){
		if (roundData != null) {
			bool imSelfAttender = roundData.roundRecord.guild1Key.Value == DataManager.Instance.GetPlayerData.guildContainer.getGuildKey ();
			var myGuildKey = DataManager.Instance.GetPlayerData.guildContainer.getGuildKey ();
			var oppGuildKey = imSelfAttender ? roundData.roundRecord.guild2Key.Value : roundData.roundRecord.guild1Key.Value;
			var oppGuildName = imSelfAttender ? roundData.roundRecord.guild2.guildName : roundData.roundRecord.guild1.guildName;

			m_myGuildName.text = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildName;
			m_oppGuildName.text = oppGuildName;
			if(roundData.roundRecord.rivalRound.isFinal){
				m_oppAttenderButtonText.text = PanelContentExcelManager.GetContentText ("Guild_Rival_OppAttenderButton");
				m_vsObj.SetActive (false);
				m_vsPointObj.SetActive (true);
				m_myPointText.text = imSelfAttender ? roundData.roundRecord.guild1Point.ToString () : roundData.roundRecord.guild2Point.ToString ();
				m_oppPointText.text = imSelfAttender ? roundData.roundRecord.guild2Point.ToString () : roundData.roundRecord.guild1Point.ToString ();
				m_myGuildPic.gameObject.SetActive (false);
				m_oppGuildPic.gameObject.SetActive (false);
				// Each lose marker copies the opposite of its win marker's activeSelf, so it must
				// be set after the win marker, and exactly one of each pair ends up shown.
				m_myWinObj.SetActive (roundData.roundRecord.winnerGuildKey == myGuildKey);
				m_myLoseObj.SetActive (!m_myWinObj.activeSelf);
				m_oppWinObj.SetActive (roundData.roundRecord.winnerGuildKey == oppGuildKey);
				m_oppLoseObj.SetActive (!m_oppWinObj.activeSelf);
				m_changeHeroButton.interactable = false;
			} else {
				m_oppAttenderButtonText.text = PanelContentExcelManager.GetContentText ("Guild_Rival_OppInfoButton");
				m_vsObj.SetActive (true);
				m_vsPointObj.SetActive (false);
				m_myGuildPic.sprite = ImageLoader.LoadHeroIcon (imSelfAttender ? roundData.roundRecord.guild1.guildPicFrontName : roundData.roundRecord.guild2.guildPicFrontName);
				m_oppGuildPic.sprite = ImageLoader.LoadHeroIcon (imSelfAttender ? roundData.roundRecord.guild2.guildPicFrontName : roundData.roundRecord.guild1.guildPicFrontName);
				m_myGuildPic.gameObject.SetActive (true);
				m_oppGuildPic.gameObject.SetActive (true);
				m_myWinObj.SetActive (false);
				m_myLoseObj.SetActive (false);
				m_oppWinObj.SetActive (false);
				m_oppLoseObj.SetActive (false);
				m_changeHeroButton.interactable = true;
			}
		} 
	}

	/// <summary>
	/// The icon callback is registered on every call. If a rival hero key exists, the hero is found
	/// in heroDictionary by heroKey and displayed. In a non-final round it is also written into the
	/// player's personal record, so the bars built next count the current pick. If no key exists, a
	/// hero-change request is sent with the id shown, and its response re-enters this method
	/// through OnChangeHero. Bars and title are rebuilt in every case.
	/// </summary>
	public void setSelfInfo(RivalSingleRoundData roundData){
		this.roundData = roundData;
		m_currentSelfHero.setCallback (OnClickHeroIcon);
		if (DataManager.Instance.GetPlayerData.guildContainer.selfData.rivalHeroKey != null) {
			var currentHero = DataManager.Instance.GetPlayerData.heroDictionary.Values.FirstOrDefault (h => h.heroKey == DataManager.Instance.GetPlayerData.guildContainer.selfData.rivalHeroKey.Value);
			if (currentHero != null) {
				setCurrentHero (currentHero);
				if (!roundData.roundRecord.rivalRound.isFinal) {
					// This changes the roundData instance passed in. An existing record gets its
					// heroData replaced, otherwise a new record with the guild, round and player
					// keys is added.
					if (roundData.personRecordByGuildKey [DataManager.Instance.GetPlayerData.guildContainer.selfData.guildKey.Value].ContainsKey (DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)) {
						roundData.personRecordByGuildKey [DataManager.Instance.GetPlayerData.guildContainer.selfData.guildKey.Value] [DataManager.Instance.GetPlayerData.playerDBEntity.playerKey].heroData = currentHero;
					} else {
						var askHeroRecord = new XOperation_Rival_PersonalRecord ();
						askHeroRecord.guildKey = DataManager.Instance.GetPlayerData.guildContainer.selfData.guildKey.Value;
						askHeroRecord.rivalRoundKey = roundData.roundRecord.rivalRoundKey;
						askHeroRecord.playerKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey;
						askHeroRecord.heroData = currentHero;
						roundData.personRecordByGuildKey [DataManager.Instance.GetPlayerData.guildContainer.selfData.guildKey.Value].Add (DataManager.Instance.GetPlayerData.playerDBEntity.playerKey, askHeroRecord);
					}
				}
				
			}
		} else {
			var changeRequest = new SetRivalHeroClientRequest (2, null, OnChangeHero);
			changeRequest.doSendRequest ();
		}
		SetBarGrid ();
		SetTitleInfo ();
	}

	/// <summary>
	/// Opens the attender popup for the player's own guild using the locally held member list, with
	/// no request.
	/// </summary>
	public void OnMyGuildDetailClick(){
		if (roundData != null) {
			UI_GuildRival_AttenderInfoPopUp.Instance.Show (roundData, DataManager.Instance.GetPlayerData.guildContainer.getGuildKey (), DataManager.Instance.GetPlayerData.guildContainer.guildMemberList);
		}
	}

	/// <summary>
	/// In a final round the opponent guild is fetched by id, and the popup gets the round data plus
	/// the member list. Before that, guild info with heroes is fetched, and the popup gets
	/// playerWithHeroDic.
	/// </summary>
	public void OnOppGuildDetailClick(){
		if (roundData != null) {
			if (roundData.roundRecord.rivalRound.isFinal) {
				var oppGuildKey = roundData.roundRecord.guild1Key.Value == DataManager.Instance.GetPlayerData.guildContainer.getGuildKey () ? roundData.roundRecord.guild2Key.Value : roundData.roundRecord.guild1Key.Value;
				var request = new GetGuildByIDClientRequest (oppGuildKey, null, OnGetOppGuildMemberData);
				request.doSendRequest ();
			} else {
				var oppGuildKey = roundData.roundRecord.guild1Key.Value == DataManager.Instance.GetPlayerData.guildContainer.getGuildKey () ? roundData.roundRecord.guild2Key.Value : roundData.roundRecord.guild1Key.Value;
				var request = new GetGuildInfoWithHeroClientRequest (oppGuildKey, null, OnGetOppGuildData);
				request.doSendRequest ();
			}
		}
	}

	/// <summary>
	/// Shows the opponent heroes on success; any failing result code appears as an alert for 1.5
	/// seconds.
	/// </summary>
	private void OnGetOppGuildData(GetGuildInfoWithHeroResponse response){
		if (GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode)) {
			UI_GuildRival_AttenderInfoPopUp.Instance.Show (response.playerWithHeroDic);
		} else {
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
		}
	}

	/// <summary>
	/// Uses the key returned in the response rather than recomputing it from roundData.
	/// </summary>
	private void OnGetOppGuildMemberData(GetGuildInfoByIdResponse response){
		if (GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode)) {
			UI_GuildRival_AttenderInfoPopUp.Instance.Show (roundData, response.guildKey, response.guildData.guildMemberList);
		} else {
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
		}
	}
}
