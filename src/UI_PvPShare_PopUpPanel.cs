/*
 * A PvP share popup whose share button opens UI_PvPShareDialogPopUP and whose black background
 * hides it. RenewData has no content, so OnShow only runs the base show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PvPShare_PopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //單一遊戲，小工具那些可以靜態，lock等等，然後放上去Editor改Object的資訊
    //Instance 見名思意是Object  original Instance : UI_PvPShare_PopUpPanel Instance :some
    private static UI_PvPShare_PopUpPanel m_instance;
    public static UI_PvPShare_PopUpPanel Instance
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

    public void onClickShareButton()
    {
        // This depends on the dialog's Awake having run, since that Instance getter has no
        // fallback and returns null before then.
        UI_PvPShareDialogPopUP.Instance.Show();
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
}
