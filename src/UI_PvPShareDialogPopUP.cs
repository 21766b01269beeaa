/*
 * A share dialog with a nested success popup. Each OnShow hides the success popup through
 * RenewData, and the confirm button shows it. A click on the success popup's own background hides
 * only that popup, while the outer black background hides the whole dialog. Instance is null until
 * Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_PvPShareDialogPopUP : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public GameObject SuccessPopUp;

    //單一遊戲，小工具那些可以靜態，lock等等，然後放上去Editor改Object的資訊
    //Instance 見名思意是Object  original Instance : UI_PvPShareDialogPopUP Instance :some
    private static UI_PvPShareDialogPopUP m_instance;
    public static UI_PvPShareDialogPopUP Instance
    {
        get
        {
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
    #region UI_Panel original function override
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
        // Resetting on every show means a success message from a previous share is never shown
        // again.
        SuccessPopUp.SetActive(false);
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
    #endregion
    
    public void BlackBackground_OnClick()
    {
        Hide();
    }
    #region Life Cycle
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    public void onClickConfirmButton()
    {
        // Only the success child is shown here; the dialog itself stays open.
        SuccessPopUp.SetActive(true);
    }

    public void onClickPopUpBlackBackground()
    {
        SuccessPopUp.SetActive(false);
    }
}
