/*
 * Drives the start-screen mode panel. OnShow hides every sub-panel and puts a default in place of
 * a missing server id. Each mode button sets StartingSceneController.nextScene and then hands off
 * to the offline or online start. The online buttons stop when serverId is -1, the value
 * SUI_ServerSelectionPanel stores for an item without a server. The remaining handlers switch
 * between the login, announcement, register, other-account and account sub-panels, and one clears
 * downloaded asset bundles.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class SUI_ModeSelectionPanel : MultiUIPanelBase
{
    static SUI_ModeSelectionPanel m_instance;
    public Text currentSelectServer;
    public GameObject loginPanel;
    public GameObject announcementPanel;

    public GameObject registPanel;
    public GameObject anotherAccountPanel;
    public GameObject accountComboBox;
    public Text currentAccountText;
    public List<Button> shouldCloseButtons = new List<Button>();
    
    public static SUI_ModeSelectionPanel Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Clearing the static reference makes Instance return null once this panel is gone.
    /// </summary>
    void OnDestroy()
    {
        m_instance = null;
    }

    void Update()
    {
        // Only the second assignment is seen: the label shows SystemInfo.deviceUniqueIdentifier,
        // rewritten every frame.
        currentAccountText.text = "未登入";
        currentAccountText.text = SystemInfo.deviceUniqueIdentifier;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        // The first parameter decides whether to show at once; for example "true" shows the panel,
        // while a value Convert.ToBoolean can't read throws, and the empty catch leaves the panel
        // as it is.
        if (config.paramList.Count > 0)
        {
            try
            {
                bool show = Convert.ToBoolean(config.paramList[0]);
                if (show)
                {
                    this.OnShow();
                }
            }
            catch (Exception)
            {
            }
        }

    }

    protected override void OnShow()
    {
        loginPanel.SetActive(false);
        announcementPanel.SetActive(false);

        registPanel.SetActive(false);
        anotherAccountPanel.SetActive(false);
        accountComboBox.SetActive(false);
        // Zero or any negative id, -1 included, becomes 4 whenever this runs, so the label reads
        // "Server = 4".
        if (DataManager.Instance.clientCacheData.serverId <= 0)
        {
            DataManager.Instance.clientCacheData.serverId = 4;
        }
        currentSelectServer.text = "Server = " + DataManager.Instance.clientCacheData.serverId;

        base.OnShow();
    }

    public void onSelectServerClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.GameHall.ToString();
        StartingSceneController.Instance.switchPanels(PanelName.StartServerList, false);
    }

    public void onOffLineModeClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.GameHall.ToString();
        StartingSceneController.Instance.onOfflineUIButton_Click();
    }

    public void onOnlineModeClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.GameHall.ToString();
        // On -1 the method returns after nextScene has already been changed.
        if (DataManager.Instance.clientCacheData.serverId == -1)
        {
            return;

        }
        else
        {
            StartingSceneController.Instance.onOnLineUIButton_Click();
        }
    }

    public void onOfflineIngameClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.Temp_FakeData.ToString();
        StartingSceneController.Instance.onOfflineUIButton_Click();
    }

    public void onOnlineIngameClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.Temp_FakeData.ToString();
        if (DataManager.Instance.clientCacheData.serverId == -1)
        {
            return;
        }
        else
        {
            StartingSceneController.Instance.onOnLineUIButton_Click();
        }
    }

    public void onOnlinePVPClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.Temp_FakePVP.ToString();
        if (DataManager.Instance.clientCacheData.serverId == -1)
        {
            return;
        }
        else
        {
            StartingSceneController.Instance.onOnLineUIButton_Click();
        }
    }

    public void closeButtons()
    {
        // Only the Button components are turned off, not their GameObjects, so the buttons stay
        // visible but ignore clicks.
        foreach (Button b in shouldCloseButtons)
        {
            b.enabled = false;
        }
    }

    public void openButtons()
    {
        foreach (Button b in shouldCloseButtons)
        {
            b.enabled = true;
        }
    }

    public void returnToLoginPanel()
    {
        loginPanel.SetActive(true);
    }

    public void onClickAccountBtn()//點右上角切換帳號
    {
        accountComboBox.SetActive(true);
    }

    public void onClickLoginBtn()//主頁登入跳出公告
    {
        loginPanel.SetActive(false);
        announcementPanel.SetActive(true);
    }

    public void onClickAnotherAccountLogin()
    {
        anotherAccountPanel.SetActive(true);
        loginPanel.SetActive(false);
    }

    public void onClickReturn()////按了返回，可能是其他帳號的返回或是註冊帳號的返回，都直接回去LoginPanel
	{
        // If both sub-panels are open, only the other-account one is closed here; the login panel
        // is shown in either case.
        if (anotherAccountPanel.activeSelf)
        {
            anotherAccountPanel.SetActive(false);
        }
        else if (registPanel.activeSelf)
        {
            registPanel.SetActive(false);
        }
		returnToLoginPanel ();
	}

    public void onClickCleanCache()
    {
        // Caching.CleanCache empties Unity's bundle cache, and the patcher then deletes its own
        // downloaded bundle files.
        Caching.CleanCache();
		DorvimexAssetBundlePatcher_New.Instance.deleteAssetBundleFile ();
    }

    public void onClickBackground()
    {
        // Each background click closes one layer: the account box first, otherwise the
        // announcement.
        if (accountComboBox.activeSelf)
        {
            accountComboBox.SetActive(false);
        }
        else if (announcementPanel.activeSelf)
        {
            announcementPanel.SetActive(false);
        }
    }


    public void onClickRegist()
    {
        registPanel.SetActive(true);
        loginPanel.SetActive(false);
    }

    public void onClickSelectAccount()
    {

    }
}
