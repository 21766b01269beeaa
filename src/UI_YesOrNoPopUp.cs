/*
 * Runs a single confirmation popup that is reached through Instance. Each Show or ShowGuide call
 * stores a show type, the callbacks, a content-table key and replacement text, then opens the
 * panel with Show(true). Opening runs OnShow, which calls RenewData. RenewData looks the text up,
 * builds it in SetParameter and picks the confirm-button label in showOneButton. Clicks are routed
 * by the stored show type. OnHide runs the hide callback and then drops every stored callback, so
 * each Show or ShowGuide call must supply its own callbacks again.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// 這個UI是專門用是確認視窗
/// 
/// 外部有兩種呼叫方式：Show() ShowGuide()
/// ----------------------------------------------------------------------------
/// [Show]
/// 讓使用者最後確認後輸入click()
/// 
/// ----------------------------------------------------------------------------
/// [ShowGuide]
/// 讓使用者最後選擇是否要切換到指定畫面
/// 
/// </summary>
public class UI_YesOrNoPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	/// <summary>
	/// The stored value sets the confirm-button label in showOneButton and decides whether onClick
	/// and Confirm_OnClick go to the guide callback or to the confirm callbacks.
	/// </summary>
	public enum ShowType
    {
        YesOrNo,                // 確認視窗。
        VIP,                    // 確認並前往vip頁。
        Guide,                  // 點了後會回傳true。
        DirectYesOrNo,          // 不用改。
    }
    //==============================================================
    public const bool GUIDE_TO_TARGET_SAVE_CONFIG = false;  // 點了導引後要不要把內容存起來。

    [SerializeField] public Text Content;
    [SerializeField] public GameObject ShowOneButtonObj;
    [SerializeField] public Button ConfirmButton;
	public Text txtConfirmText;     // 確認按鈕的文字說明。
    //==============================================================

    private static UI_YesOrNoPopUp m_instance = null;
    /// <summary>
    /// The callbacks below stay set only until OnHide clears them.
    /// </summary>
    private System.Action m_confirmAction = null;
    private System.Action<int> m_confirmActionWithInt = null;
    private System.Action m_cancelAction = null;
    private System.Action<bool> m_guideAction = null;
    private System.Action m_onShowAction = null;
    private System.Action m_onHideAction = null;
    /// <summary>
    /// Key into PanelContentExcelManager. For DirectYesOrNo it is shown as literal text instead.
    /// </summary>
    private string m_contentName = null;
    private string m_replaceContent = string.Empty;
    private string m_subContent = string.Empty;
    /// <summary>
    /// Argument passed to m_confirmActionWithInt when confirm is pressed.
    /// </summary>
    private int m_confirmIntParam = 0;
    private ShowType m_showType = ShowType.YesOrNo;

    //==============================================================

    public static UI_YesOrNoPopUp Instance
    {
        get
        {
            // Looks the panel up once through UI_MainUIManager and caches it. Awake also fills the
            // cache when the panel object wakes.
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_YesOrNoPopUp>();

            return m_instance;
        }
    }

    private void OnDestroy()
    {
        // Clears the static cache so the next Instance access looks the panel up again instead of
        // returning a destroyed object.
        m_instance = null;
    }

    public override void Initialize()
	{
        base.Initialize();
    }

    public void SetParameter(string _content, string _replaceContent,string _subContent)
    {
        if (Content == null) return;

        // Null or empty replacement text means the content is shown as looked up, with no
        // substitution.
        if (_replaceContent == string.Empty || _replaceContent == null)
        {
            Content.text = _content;
        }
        else
        {
            string contentText = UI_Utility.ReplaceStringWithResourceContent(_content, _replaceContent);
            Content.text = contentText;
        }

        // Sub text is added below the main text on a new line. Only ShowGuide stores a non-empty
        // one, because both Show overloads reset it to empty.
        if (m_subContent != string.Empty)
        {
            Content.text += "\n" + m_subContent;
        }

        // DirectYesOrNo replaces everything built above with m_contentName itself. For example,
        // Show(ShowType.DirectYesOrNo, ok, cancel, "Sold out") displays "Sold out" as written.
        if (m_showType == ShowType.DirectYesOrNo)
        {
            Content.text = m_contentName;
        }
    }

    /// <summary>
    /// 一般的確認視窗。
    /// </summary>
    /// <param name="confirmAction">確認的Function pointer</param>
    /// <param name="cancelAction">取消的Function pointer</param>
    /// <param name="contentName">內容文字表的ID</param>
    /// <param name="replaceContent">內容文字表裡需要取代的字串資訊</param>
    public void Show(ShowType _type, System.Action confirmAction, System.Action cancelAction, string contentName, string replaceContent = "")
    {
        m_showType = _type;
        m_confirmAction = confirmAction;
        m_cancelAction = cancelAction;
        m_contentName = contentName;
        m_replaceContent = replaceContent;
        m_subContent = string.Empty;

        // Triggers OnShow, which builds the text from the fields set just above.
        Show(true);
    }

    /// <summary>
    /// 一般的確認視窗    
    /// </summary>
    /// <param name="confirmActionWithInt">確認的Function pointer</param>
    /// <param name="intParam">傳入確認的Function pointer的參數</param>
    /// <param name="cancelAction">取消的Function pointer</param>
    /// <param name="contentName">內容文字表的ID</param>
    /// <param name="replaceContent">內容文字表裡需要取代的字串資訊</param>
    public void Show(ShowType _type, System.Action<int> confirmActionWithInt, int confirmIntParam, System.Action cancelAction, string contentName, string replaceContent = "")
    {
        m_showType = _type;
        // This overload does not clear m_confirmAction, so a value left from an earlier call can
        // carry over.
        m_confirmActionWithInt = confirmActionWithInt;
        m_confirmIntParam = confirmIntParam;
        m_cancelAction = cancelAction;
        m_contentName = contentName;
        m_replaceContent = replaceContent;
        m_subContent = string.Empty;
        // Uses the same path as the other Show overload: OnShow, then RenewData.
        Show(true);
    }

    /// <summary>
    /// 引導使用者前往指定頁面的視窗。
    /// </summary>
    /// <param name="guideAction">確認的Function pointer</param>
    /// <param name="cancelAction">取消的Function pointer</param>
    /// <param name="contentName">內容文字表的ID</param>
    /// <param name="replaceContent">內容文字表裡需要取代的字串資訊</param>
    public void ShowGuide(System.Action<bool> guideAction, System.Action cancelAction, string contentName, string replaceContent = "", string subContent = "")
    {
        // Guide is fixed here, so both confirm and whole-window clicks go to guideAction.
        m_showType = ShowType.Guide;
        m_guideAction = guideAction;
        m_cancelAction = cancelAction;
        m_contentName = contentName;
        m_replaceContent = replaceContent;
        m_subContent = subContent;

        Show(true);
    }

    /// <summary>
    /// 引導使用者前往指定頁面的視窗。
    /// </summary>
    /// <param name="contentName">內容文字表的ID</param>
    /// <param name="subContent">新增內容文字表的子字串</param>
    /// <param name="guideAction">確認的Function pointer</param>
    /// <param name="cancelAction">取消的Function pointer</param>
    /// <param name="onShowAction">顯示時觸發的Function pointer</param>
    /// <param name="onHideAction">隱藏時觸發的Function pointer</param>
    /// <param name="replaceContent">內容文字表裡需要取代的字串資訊</param>
    public void ShowGuide(System.Action<bool> guideAction, System.Action cancelAction, System.Action onShowAction, System.Action onHideAction, string contentName, string replaceContent = "", string subContent = "")
    {
        // These are set before delegating, because the Show(true) call inside ShowGuide fires
        // OnShow, which runs m_onShowAction.
        m_onShowAction = onShowAction;
        m_onHideAction = onHideAction;
        ShowGuide(guideAction, cancelAction, contentName, replaceContent, subContent);
    }

    protected override void OnShow()
    {
        base.OnShow();

        // The show callback runs before the text is built.
        if (m_onShowAction != null) m_onShowAction();

        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        // The text is looked up again on every RenewData, so a later call refreshes it from the
        // stored key.
        string contentText = PanelContentExcelManager.GetContentText(m_contentName);
        SetParameter(contentText, m_replaceContent,m_subContent);

        showOneButton();
    }

	/// <summary>
	/// 顯示確認按鈕。
	/// </summary>
	private void showOneButton()
	{
		// DirectYesOrNo and YesOrNo share the plain confirm label. Guide and VIP each use their
		// own table key.
		if (m_showType == ShowType.DirectYesOrNo || m_showType == ShowType.YesOrNo)
		{
			txtConfirmText.text = PanelContentExcelManager.GetContentText("ConfirmPopup_Confirm");
		}
		else if (m_showType == ShowType.Guide)
		{
			txtConfirmText.text = PanelContentExcelManager.GetContentText("ConfirmPopup_Guide");
		}
		else if (m_showType == ShowType.VIP)
		{
			txtConfirmText.text = PanelContentExcelManager.GetContentText("ConfirmPopup_CheckVIP");
		}
	}

    protected override void OnHide()
    {
        // The hide callback runs before the fields are cleared, so it still fires for this hide.
        if (m_onHideAction != null) m_onHideAction();

        // Callbacks are cleared only when the inherited m_isInitialized flag is set. Otherwise
        // they stay stored until the next Show or ShowGuide call overwrites them.
        if (m_isInitialized)
        {
            m_confirmAction = null;
            m_confirmActionWithInt = null;
            m_cancelAction = null;
            m_guideAction = null;
            m_onShowAction = null;
            m_onHideAction = null;
        }

        base.OnHide();
    }

    public void onClick()
    {
        //如果類型是Guide，則點整個視窗就當作GotoButton
        if (m_showType == ShowType.Guide)
        {
            // A Guide popup treats a click anywhere on the window as the go-to button.
            GoToButton_OnClick();
        }
        else if (m_showType == ShowType.DirectYesOrNo || m_showType == ShowType.YesOrNo || m_showType == ShowType.VIP)
        {
            Confirm_OnClick();
        }
    }

    public void Confirm_OnClick()
    {
        //如果類型是Guide，則當作GotoButton
        if (m_showType == ShowType.Guide)
        {
            GoToButton_OnClick();
        }
        else
        {
            // Outside Guide, both confirm callbacks run if set, plain first and then the int
            // version with m_confirmIntParam. The popup is not hidden here.
            if (m_confirmAction != null) m_confirmAction();

            if (m_confirmActionWithInt != null) m_confirmActionWithInt(m_confirmIntParam);
        }
    }

    public void GoToButton_OnClick()
    {
        // The guide callback always receives false from this button.
        if (m_guideAction != null) m_guideAction(false);
    }

    public void Cancel_OnClick()
    {
        // Cancel only runs the callback. This class hides the panel itself only in
        // BlackBackground_OnClick.
        if (m_cancelAction != null) m_cancelAction();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    //==============================================================

    void Awake()
    {
        // Registers this panel as the shared instance as soon as it wakes, before any Instance
        // lookup.
        m_instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
