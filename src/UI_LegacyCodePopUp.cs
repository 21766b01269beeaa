/*
 * Shows the player's legacy code and lets the player request a code or copy the current one.
 * refreshData hides the code area while the stored code equals the literal "EMPTY" and sets the
 * label from the player record. A successful generate request clears the email field and calls
 * refreshData again.
 */
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class UI_LegacyCodePopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private static UI_LegacyCodePopUp m_instance;

	public static UI_LegacyCodePopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_LegacyCodePopUp>();
			}
			return m_instance;
		}
	}

	public GameObject currentArea;
	public InputField inputEmail;

	public Text txtCurrentCode;

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		refreshData();
	}

	public void refreshData()
	{
		currentArea.SetActive(DataManager.Instance.GetPlayerData.playerDBEntity.legacyCode != "EMPTY");
		txtCurrentCode.text = DataManager.Instance.GetPlayerData.playerDBEntity.legacyCode;
	}

	public void onClick_GenerateCode()
	{
		// The request carries the database empty string. A failure only shows the result code for
		// 1.5 seconds.
		GetLegacyCodeClientRequest request = new GetLegacyCodeClientRequest(GameDefinitions.Instance.DATABASE_EMPTY_STRING, (response) =>
			{

				if (response.resultCode.IsGeneralSuccsess())
				{
					inputEmail.text = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
					refreshData();
				}
				else
				{
					TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
				}
				
				///取得傳承碼後更新畫面
			});
		request.doGopSendRequest();
	}

	public void onClick_CopyToClipboard()
	{
		UniClipboard.SetText(txtCurrentCode.text);
		TextAlertSystem.Instance.Show(GameOPResultCode.Success, 1.5f);
	}

	public void BlackBackground_OnClick()
	{
		// Background clicks take the same path as the close button.
		CloseButton_OnClick();
	}

	public void CloseButton_OnClick()
	{
		Hide();
	}

}
