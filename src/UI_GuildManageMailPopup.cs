/*
 * Sends one mail to the whole guild. Show clears both fields each time it opens. Confirm rejects a
 * blank title or body and otherwise sends the text, and the popup closes only on success, so a
 * failed send keeps what was typed.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_GuildManageMailPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_GuildManageMailPopup m_instance;
	public static UI_GuildManageMailPopup Instance {
		get {
			if(m_instance == null){
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildManageMailPopup>();
			}
			return m_instance;
		}
	}

	#region UI
	public InputField titleText;
	public InputField contentText;
	#endregion

	#region implement abstract methods
	
	void Awake() {
		m_instance = this;
	}
	
	void OnDestroy() {
		m_instance = null;
	}
	
	public override void Show(bool playAnimation) {
		// * clear text
		this.titleText.text = string.Empty;
		this.contentText.text = string.Empty;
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

	public void OnClick_Manage_Mail_Confirm(){
		// Trim makes whitespace-only input count as empty, but the untrimmed text is what gets
		// sent.
		if(titleText.text.Trim() == string.Empty || contentText.text.Trim() == string.Empty){
			TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData, 1.5f);
			return;
		}
		MailAllClientRequest request = new MailAllClientRequest(titleText.text,contentText.text,null,(response)=>{
			TextAlertSystem.Instance.Show(response.resultCode,1.5f);
			if(response.resultCode.IsGeneralSuccsess()){
				this.Hide(true);
			}
		});
		request.doSendRequest();
	}
}
