/*
 * Popup for logging in with a typed legacy code. Showing it fills in the cached server's name and
 * hides the error label, and confirming sends a non-empty trimmed code to SUI_Manager_New to open
 * GameHall.
 */
using Dorvimex.Core.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SUI_LegacyLoginPopup : MultiUIPanelBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null while no popup exists.
	/// </summary>
	private static SUI_LegacyLoginPopup m_instance = null;

    public InputField inputLegacyCode;

    public Text txtServer;
    public Text txtErrorCode;

	public static  SUI_LegacyLoginPopup Instance
	{
        get
        {
            return m_instance;
        }
	}

	private void Awake ()
    {
        m_instance = this;
	}

    private void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Shows the name of the saved server. GetDataByID returning null for an id with no table row
    /// leaves the server name empty.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();

        var server = Dorvimex.Core.Data.DataWithIDManager<Dorvimex.Game.Entity.ServerDataExcelEntity, int>.Instance
            .GetDataByID(DataManager.Instance.clientCacheData.serverId);

        this.txtServer.text = server != null ? server.getName : string.Empty;

        this.txtErrorCode.gameObject.SetActive(false);
    }

    public void onClick_Hide()
    {
        this.Hide(true);
    }
    public void onClick_LegacyLogin()
    {
        string code = this.inputLegacyCode.text.Trim();

        // Whitespace-only input trims to empty and shows the error label instead of changing
        // scene.
        if (code == string.Empty)
        {
            this.txtErrorCode.gameObject.SetActive(true);
        }
        else
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(Dorvimex.Game.Utilities.SceneName.GameHall, true, code);
        }
    }
}
