/*
 * Lets a guild editor change the guild notice. Show fills the input from the cached guild entity.
 * The confirm handler checks the text, writes it into that cached entity and sends the entity to
 * the server. On success the server's guild data replaces the cache and the info panel redraws;
 * otherwise the old notice is restored, and the popup hides once any response arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_GuildManageEditPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_GuildManageEditPopup m_instance;
	/// <summary>
	/// Falls back to a lookup through the UI manager when Awake has not registered an instance or
	/// OnDestroy has cleared it.
	/// </summary>
	public static UI_GuildManageEditPopup Instance {
		get {
			if(m_instance == null){
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildManageEditPopup>();
			}
			return m_instance;
		}
	}

	#region UI
	public InputField announceInput;
	#endregion

	#region implement abstract methods

	void Awake() {
		m_instance = this;
	}

	void OnDestroy() {
		m_instance = null;
	}

	public override void Show(bool playAnimation) {
		// * show
		this.announceInput.text = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildAnnounce;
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
	
	public void OnClick_Manage_EditAnnounce_Confirm(){
		GuildDBEntity gDB = DataManager.Instance.GetPlayerData.guildContainer.guildData;
		// Both checks show the same alert and send nothing. Only the exact empty string counts as
		// empty here, since the text is not trimmed.
		if(announceInput.text == string.Empty){
			TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData,1.5f);
			return;
		}
		if(announceInput.text == gDB.guildAnnounce){
			TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData,1.5f);
			return;
		}
		// The cached entity is changed before the server answers so the request carries the new
		// notice; the previous notice is put back if the request is not successful.
		string previousAnnounce = gDB.guildAnnounce;
		gDB.guildAnnounce = announceInput.text;
		EditGuildAnnounceClientRequest request = new EditGuildAnnounceClientRequest(gDB,null,(response)=>{
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
			if(response.resultCode.IsGeneralSuccsess()){
				// The whole cached entity is swapped for the response's copy, so gDB is no longer
				// the object held in the cache.
				DataManager.Instance.GetPlayerData.guildContainer.guildData = response.guildData;
				UI_GuildInfoPanel.Instance.SetInfoData();
			} else {
				gDB.guildAnnounce = previousAnnounce;
			}
			this.Hide(true);
		});
		request.doSendRequest();
		
	}
}
