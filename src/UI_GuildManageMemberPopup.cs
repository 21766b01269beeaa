/*
 * A popup with no content logic of its own: it registers itself as the shared instance, shows and
 * hides through the base popup, and closes when the dark background is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_GuildManageMemberPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_GuildManageMemberPopup m_instance;
	/// <summary>
	/// Falls back to the UI manager lookup when no instance is registered by Awake.
	/// </summary>
	public static UI_GuildManageMemberPopup Instance {
		get {
			if(m_instance == null){
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildManageMemberPopup>();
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
}
