/*
 * A back-button panel. Show and Hide call the base versions with false, and the button returns to
 * the previous UI config unless the UI manager is in its AvoidTutorial state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PreviousPagePanel : MultiUIPanelBase
{
    #region 单例相关
    /// <summary>
    /// This is set in Awake and cleared in OnDestroy, and the getter asks UI_MainUIManager only
    /// while it is null.
    /// </summary>
    private static UI_PreviousPagePanel m_instance;
    public static UI_PreviousPagePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PreviousPagePanel>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion


    public void Show() {
        base.Show( false );
    }

    public void Hide() {

        base.Hide( false );
    }

    public void PreviousButton_OnClick() {
        
        if( UI_MainUIManager.Instance.uiManagerState != UIManagerState.AvoidTutorial ) {
            UI_MainUIManager.Instance.GoBackPreviousConfig();
        }
    }

}
