/*
 * A privacy policy popup whose Instance falls back to UI_MainUIManager.tryGetInstance when Awake
 * has not set it. Clicking the black background hides it.
 */
using UnityEngine;

public class UI_PrivacyPolicyPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //單一遊戲，小工具那些可以靜態，lock等等，然後放上去Editor改Object的資訊
    //Instance 見名思意是Object  original Instance : UI_PrivacyPolicyPopUp Instance :some
    private static UI_PrivacyPolicyPopUp m_instance;
    public static UI_PrivacyPolicyPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PrivacyPolicyPopUp>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }
}
