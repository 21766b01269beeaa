/*
 * Popup for one guild member's details, with an icon and text fields. RenewData sets nothing, so
 * showing the popup leaves the fields as they already are. The instance is set in Awake and
 * cleared in OnDestroy. A background click hides the popup, and the worship button opens
 * UI_WorshipPopUp.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MemberDataPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    static UI_MemberDataPopUp m_instance;
    public static UI_MemberDataPopUp Instance
    {
        get { return m_instance; }
    }

    public Image icon;
    public Text level;
    public Text name;
    public Text job;
    public Text contribution;
    public Text lastOnline;
    

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    void Start() { }

    void Update() { }

    public void onClickWorshipButton()
    {
        UI_WorshipPopUp.Instance.Show();
    }

    public void onClickChatButton()
    {

    }
}
