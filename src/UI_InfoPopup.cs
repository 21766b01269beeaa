/*
 * A singleton popup that shows a given message and closes when the background is clicked. Show
 * writes the text before it opens the panel, so the panel appears with the new message.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InfoPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_InfoPopup m_instance;

    public static UI_InfoPopup Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_InfoPopup>();

            return m_instance;
        }
    }

    public Text txtDesc;

    #region Unity Function
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    public void Show(string text)
    {
        txtDesc.text = text;
        base.Show(true);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}
