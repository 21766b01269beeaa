/*
 * Settings panel that mirrors four client-side switches (sound, BGM, energy notification and meal
 * notification) and opens the related pop-ups. OnShow loads each switch from DataManager's
 * clientCacheData and hands it a callback. Each callback writes the new flag back and saves the
 * cache immediately, and the BGM callback also starts or stops the main BGM. The data deletion
 * path asks for confirmation, then sends a restart request, wipes PlayerPrefs and returns to the
 * starting scene.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 設定面板 </summary>
public class UI_SystemSettingPanel : MultiUIPanelBase
{
    /// <summary>
    /// 本身 (全域唯一)
    /// </summary>
    private static UI_SystemSettingPanel m_instance;

    // UI
    public On_Off_Switcher switcherSound;
    public On_Off_Switcher switcherBGM;
    public On_Off_Switcher switcherEnergyNotify;
    public On_Off_Switcher switcherMealNotigy;

    /// <summary>
    /// 取得實體
    /// </summary>         
    public static UI_SystemSettingPanel Instance
    {
        get
        {
            // If Awake has not stored this panel yet, the main UI manager's lookup is used
            // instead; if that lookup also finds nothing, Instance returns null.
            if (m_instance == null)
            {
                // 取得唯一實體
                UI_SystemSettingPanel tCandidate = UI_MainUIManager.Instance.tryGetInstance<UI_SystemSettingPanel>();
                if (tCandidate != null)
                {
                    m_instance = tCandidate;
                }
            }

            return m_instance;
        }
    }

    #region MBM
    // Use this for initialization
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    public override void Initialize()
    {
        base.Initialize();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The switches are re-initialized on every show, so they reflect the cached values even if
        // those changed while the panel was hidden.
        switcherSound.init(DataManager.Instance.clientCacheData.isSoundOn, settingSound);
        switcherBGM.init(DataManager.Instance.clientCacheData.isBGMOn, settingBGM);
        switcherEnergyNotify.init(DataManager.Instance.clientCacheData.isEnergyNotifyOn, settingEnergyNotify);
        switcherMealNotigy.init(DataManager.Instance.clientCacheData.isMealNotifyOn, settingMealNotify);
    }


    #region OnClick
    public void settingSound(bool status)
    {
        // Only the flag is stored and saved; no audio call is made here.
        DataManager.Instance.clientCacheData.isSoundOn = status;
        DataManager.Instance.saveClientCacheData();
    }
    public void settingBGM(bool status)
    {
        DataManager.Instance.clientCacheData.isBGMOn = status;
        // Playback changes at once: true plays BGM_Main and false stops the current BGM. The cache
        // is saved after the audio call.
        if (status)
        {
            AudioManager.Instance.PlayBGM (PlayAudioType.BGM_Main);
        }
        else
        {
            AudioManager.Instance.StopBGM ();
        }
        DataManager.Instance.saveClientCacheData();
    }
    public void settingEnergyNotify(bool status)
    {
        DataManager.Instance.clientCacheData.isEnergyNotifyOn = status;
        DataManager.Instance.saveClientCacheData();
    }
    public void settingMealNotify(bool status)
    {
        DataManager.Instance.clientCacheData.isMealNotifyOn = status;
        DataManager.Instance.saveClientCacheData();
    }
    public void OnClick_ChangeGiftCode()
    {
        UI_EnterCodePopUp.Instance.Show(true);
    }

    public void OnClick_QAndA()
    {
        UI_RegulationPopUp.Instance.Show(UI_RegulationPopUp.ShowType.NoButton,null,null);
    }

    public void OnClick_Privacy()
    {
        UI_PrivacyPolicyPopUp.Instance.Show(true);
    }

    public void OnClick_CustomerService()
    {
        UI_CustomerServicePopUp.Instance.Show(true);
    }

    public void OnClick_LanguageChange()
    {
        UI_LanguageSettingPopUp.Instance.Show(true);
    }

    public void OnClick_LegacyCode()
    {
        UI_LegacyCodePopUp.Instance.Show(true);
    }

    public void OnClick_DeleteData()
    {
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
            () => 
            {
                // The yes action runs three steps in order: it sends the restart request, deletes
                // every PlayerPrefs key, then loads the starting scene. The no action only hides
                // the confirmation.
                var aOperator = new Dorvimex.Game.Photon.Operations.RestartGameRequest(0);
                DorvimexPhotonClientWrapper.Instance.SendRequest(aOperator,false);
                PlayerPrefs.DeleteAll();
                ChangeSceneHelper.gotoStartingScene();
            },
            () => 
            {
                UI_YesOrNoPopUp.Instance.Hide();
            },
            "PlayerSetting_DeleteData_Content"
        );
    }

    public void OnClick_ReturnToLoginPage()
    {
        // This leaves for the starting scene without touching saved data or PlayerPrefs, unlike
        // the delete path.
        ChangeSceneHelper.gotoStartingScene();
    }

    //關閉按鈕
    public void CloseButton_OnClick()
    {
        // Closing switches the main UI to MainPage instead of hiding this panel directly.
        UI_MainUIManager.Instance.switchPanels(PanelName.MainPage);
    }



    #endregion

}
