/*
 * The guild management hub. Show first runs CheckAvalible so each UI_GuildCheck child can react to
 * the player's guild position, and the buttons then open the join, notice, setting and mail
 * popups. Dismiss and leave both go through a yes/no confirmation. On a successful response the
 * cached guild data is set to null and the UI switches to the create-or-join panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_GuildManagementPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_GuildManagementPopup m_instance;
	public static UI_GuildManagementPopup Instance {
		get {
			if(m_instance == null){
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildManagementPopup>();
			}
			return m_instance;
		}
	}
	
	#region implement abstract methods
	
	void Awake() {
		m_instance = this;
	}
	
	void OnDestroy() {
		m_instance = null;
	}
	
	public override void Show(bool playAnimation) {
		// Position checks run before base.Show so the gated controls are already set when the
		// popup appears.
		CheckAvalible();
		base.Show(playAnimation);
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
	
	#region on Btn clicked
	
	public void OnJoinManageButtonClick(){
		UI_GuildManageJoinPopup.Instance.Show(false);
	}
	
	public void OnEditAnnoucementButtonClick(){
		UI_GuildManageEditPopup.Instance.Show(false);
	}
	public void OnGuildSettingButtonClick(){
		UI_GuildManageSettingPopup.Instance.Show(false);
	}
	
	public void OnMailAllButtonClick(){
		UI_GuildManageMailPopup.Instance.Show(false);
	}
	
	public void OnDismissButtonClick(){
		UI_YesOrNoPopUp.Instance.Show( UI_YesOrNoPopUp.ShowType.YesOrNo,
		                              () => {
			this.onClick_Manage_Dismiss_Confirm();
			UI_YesOrNoPopUp.Instance.Hide(true);
		}, () => {
			UI_YesOrNoPopUp.Instance.Hide(true);
		}, "Guild_Dismiss_Confirm",string.Empty);
	}
	
	public void onClick_Manage_Dismiss_Confirm(){
		DismissGuildClientRequest request = new DismissGuildClientRequest(null,(response)=>{
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
			if(response.resultCode.IsGeneralSuccsess()){
				// The cached guild is cleared before the panel switch, so the create-or-join panel
				// sees the player as guild-less.
				DataManager.Instance.GetPlayerData.guildContainer.guildData = null;
				UI_MainUIManager.Instance.switchPanels(PanelName.Guild_CreateOrJoin);
			}
		});
		request.doSendRequest();
	}
	
	public void OnExitButtonClick(){
		UI_YesOrNoPopUp.Instance.Show( UI_YesOrNoPopUp.ShowType.YesOrNo,
		                              () => {
			this.OnClick_Function_Exit_Confirm();
			UI_YesOrNoPopUp.Instance.Hide(true);
		}, () => {
			UI_YesOrNoPopUp.Instance.Hide(true);
		}, "Guild_Exit_Confirm",string.Empty);
	}
	
	public void OnClick_Function_Exit_Confirm(){
		LeaveGuildClientRequest request = new LeaveGuildClientRequest(null,(response)=>{
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
			if(response.resultCode.IsGeneralSuccsess()){
				DataManager.Instance.GetPlayerData.guildContainer.guildData = null;
				UI_MainUIManager.Instance.switchPanels(PanelName.Guild_CreateOrJoin);
			}
		});
		request.doSendRequest();
	}
	
	#endregion

	// * check use fun
	public void CheckAvalible() {
		// Passing true includes inactive children, so controls hidden at the moment are checked as
		// well.
		UI_GuildCheck[] list= gameObject.GetComponentsInChildren<UI_GuildCheck> (true);
		foreach(UI_GuildCheck obj in list) {
			if(obj != null) {
				// The player's own guild position from selfData is passed as both arguments.
				obj.checkAvalible(DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition,DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition);
			}
		}
	}
}
