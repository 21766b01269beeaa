/*
 * Edits guild settings on a working copy. Show clones the cached guild into tmpGuildData and
 * copies its join type and minimum level into separate fields that the arrow buttons cycle; name
 * and picture changes go through other popups. Confirm writes the two fields into the copy and
 * sends it with the same request used for the notice. On success the response replaces the cached
 * guild and both guild panels redraw, and the popup closes after any response.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_GuildManageSettingPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_GuildManageSettingPopup m_instance;
	public static UI_GuildManageSettingPopup Instance {
		get {
			if(m_instance == null){
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildManageSettingPopup>();
			}
			return m_instance;
		}
	}

	#region UI
	public Image guildPic;
	public Text guildNameText;
	public Text guildTypeText;
	public Text limitLevelText;
	#endregion

	/// <summary>
	/// Holds the object returned by Clone; the name popup, the icon picker and confirm all work on
	/// this object.
	/// </summary>
	private GuildDBEntity tmpGuildData;
	/// <summary>
	/// The pending join type and level are kept apart from tmpGuildData and are written into it
	/// only in OnConfirmButtonClick.
	/// </summary>
	private GuildJoinType currentJoinType;
	private int currentLimitLevel;

	#region implement abstract methods
	
	void Awake() {
		m_instance = this;
	}
	
	void OnDestroy() {
		m_instance = null;
	}
	
	public override void Show(bool playAnimation) {
		this.tmpGuildData = (GuildDBEntity)DataManager.Instance.GetPlayerData.guildContainer.guildData.Clone();
		this.currentJoinType = this.tmpGuildData.guildJoinType;
		this.currentLimitLevel = this.tmpGuildData.minimumLevel;
		RenewData();
		base.Show(playAnimation);
	}

	/// <summary>
	/// Redraws from the working copy and the pending fields; the guild picture is loaded by name
	/// through the hero icon loader.
	/// </summary>
	public override void RenewData ()
	{
		this.guildNameText.text = this.tmpGuildData.guildName;
		this.guildTypeText.text = this.getGuildJoinTypeStr(this.currentJoinType);
		this.limitLevelText.text = this.currentLimitLevel.ToString();
		this.guildPic.sprite = ImageLoader.LoadHeroIcon(tmpGuildData.guildPicFrontName);
	}
	
	protected override void OnShow ()
	{
		base.OnShow();
	}
	#endregion
	
	#region IBlackGroundOnClick implementation
	
	public void BlackBackground_OnClick ()
	{
		this.Hide(true);
	}
	#endregion

	#region on Button Click
	public void OnEditNameButtonClick(){
		UI_GuildEditNamePopup.Instance.SetData(tmpGuildData);
		UI_GuildEditNamePopup.Instance.Show(false);
	}

	public void OnEditPicButtonClick(){
		// Builds the picker keys "h1t1" to "h43t2": j runs from 1 to 43 and i from 1 to 2, giving
		// 86 entries, each with an empty second value.
		Dictionary<string,IconStruct> dictionaryInventoryList = new Dictionary<string, IconStruct>();
		for(int j = 1; j < 44; j++)
		{
			for(int i = 1; i < 3; i++) {
				string keyTmp = "h" + j + "t" + i;
				IconStruct iconStructTmp = new IconStruct(keyTmp, "");
				dictionaryInventoryList.Add(keyTmp, iconStructTmp);
			}
		}
		UI_SelectIconPopUp.Instance.setTitle(PanelContentExcelManager.GetContentText("Guild_Setting_ChangePic"));
		UI_SelectIconPopUp.Instance.Show(callbackSelectImage, dictionaryInventoryList,ImageLoader.LoadHeroIcon, null);
	}

	public void callbackSelectImage(IconStruct iconStruct){
		// Only the working copy's picture name changes; the picker is closed and the panel redrawn
		// to show the choice.
		tmpGuildData.guildPicFrontName = iconStruct.frontPicName;
		UI_SelectIconPopUp.Instance.Hide(true);
		this.RenewData();
	}

	public void OnConfirmButtonClick(){
		// Cycling level or type without confirming changes nothing that is sent, since the pending
		// values are copied in only here.
		this.tmpGuildData.minimumLevel = this.currentLimitLevel;
		this.tmpGuildData.guildJoinType = this.currentJoinType;
		EditGuildAnnounceClientRequest request = new EditGuildAnnounceClientRequest(this.tmpGuildData,null,(response)=>{
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
			if(response.resultCode.IsGeneralSuccsess()){
				DataManager.Instance.GetPlayerData.guildContainer.guildData = response.guildData;
				UI_Guild_NewPanel.Instance.SetInfoData();
				UI_GuildInfoPanel.Instance.SetInfoData();
			}
			this.Hide(true);
		});
		request.doSendRequest();
	}

	/// <summary>
	/// Steps through the enum by index with wraparound, treating its values as 0 to count-1. With
	/// three names, left from 0 gives (0-1+3)%3 = 2 and right from 2 gives (2+1+3)%3 = 0.
	/// </summary>
	public void onClick_Manage_Setting_ChangeType(bool isLeft){
		string[] guildTypes = System.Enum.GetNames(typeof(Dorvimex.Game.Utilities.GuildJoinType));
		int olength = (int)currentJoinType;
		if (isLeft) {
			olength = (olength - 1 + guildTypes.Length ) % guildTypes.Length;
		} else {
			olength = (olength + 1 + guildTypes.Length) % guildTypes.Length;
		}
		currentJoinType = (Dorvimex.Game.Utilities.GuildJoinType)olength;
		guildTypeText.text = getGuildJoinTypeStr(currentJoinType);

	}

	/// <summary>
	/// Wraps between the guild page's required level and the player max level. With a requirement
	/// of 10 and a max of 60, left from 10 gives 9, which jumps to 60, and right from 60 gives 61,
	/// which jumps to 10.
	/// </summary>
	public void onClick_Manage_Setting_ChangeLevel(bool isLeft){
		LevelConstraintExcelEntity levelConstraint = LevelConstraintExcelManager.Instance.GetDataByID(SubSystemType.GuildPage.ToString());
		int lowerLevel = levelConstraint.levelRequire;
		int maxLevel = GameDefinitions.Instance.PLAYER_MAX_LEVEL;
		if (isLeft) {
			currentLimitLevel--;
		} else {
			currentLimitLevel++;
		}
		if (currentLimitLevel < lowerLevel) {
			currentLimitLevel = maxLevel;
		}
		if (currentLimitLevel > maxLevel) {
			currentLimitLevel = lowerLevel;
		}
		limitLevelText.text = currentLimitLevel.ToString();
	}

	#endregion
	#region other

	private string getGuildJoinTypeStr(GuildJoinType gJoinType){
		// The text key is "Guild_Type_" plus the enum name, so each join type needs its own entry
		// in the panel content table.
		string str = PanelContentExcelManager.GetContentText("Guild_Type_" + gJoinType);
		return str;
	}

	#endregion
}
