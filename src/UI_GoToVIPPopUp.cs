/*
 * Confirm-or-cancel popup with a caller-supplied title and content, reached through a lazily found
 * singleton. Show stores both optional callbacks before opening the panel. The confirm and cancel
 * handlers only invoke those callbacks, so closing the popup is up to them. Tapping the dark
 * background counts as cancel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GoToVIPPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_GoToVIPPopUp m_instance;

    public System.Action confirmCallback = null;

    public System.Action cancelCallback = null;

    public Text txtTitle;

    public Text txtContent;

    /// <summary>
    /// Falls back to the main UI manager's lookup when Awake has not yet registered an instance,
    /// and OnDestroy clears it so a destroyed panel is not returned.
    /// </summary>
    public static UI_GoToVIPPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance <UI_GoToVIPPopUp>();
            }

            return m_instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void Show(string title, string content, System.Action confirmCallback = null, System.Action cancelCallback = null)
    {
        this.confirmCallback = confirmCallback;
        this.cancelCallback  = cancelCallback;
        txtTitle.text        = title;
        txtContent.text      = content;
        base.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public void OnClick_cancel()
    {
        if (cancelCallback != null)
        {
            cancelCallback();
        }
    }

    public void OnClick_confirm()
    {
        if (confirmCallback != null)
        {
            confirmCallback();
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    #region IBlackGroundOnClick implementation

    /// <summary>
    /// Implemented explicitly, so it can only be reached through the interface, not as a public
    /// method on the panel.
    /// </summary>
    void IBlackGroundOnClick.BlackBackground_OnClick()
    {
        OnClick_cancel();
    }

    #endregion
}
