/*
 * Shows a popup with a rule title and rule text. Show(ruleOwner) picks a fixed rule, and
 * Show(title, content) selects Dynamic with text supplied by the caller. Each Show sets ruleScene,
 * and the dynamic strings too, before showing, because the OnShow override calls RenewData.
 * RenewData scrolls to the top and fills title and Content, either from PanelContentExcelManager
 * text keys chosen by ruleScene or from the stored dynamic strings. Hiding stops the scroll view.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex;
using Dorvimex.Game.Entity;

public class UI_RulePopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick {
    //--------------------Static Area--------------------
    public enum ruleOwner{
        PvP,
        Farquest,
        DailyBonus,
        pvp2,
        Enchant,
        Coop,
        HeroAwake,
        TutorialMission,

        // skip #8
        GuildRival = 9,

        Dynamic = 100,
    }

    //--------------------Component Area--------------------
    public ScrollRect ScrollView;
    public Text Content;
    public Text title;

    /// <summary>
    /// Public, so it can also be set outside Show. A value that matches no branch in RenewData
    /// leaves the previous title and text in place.
    /// </summary>
    public ruleOwner ruleScene;

    //--------------------Private Variable Area--------------------
    static private UI_RulePopUpPanel m_instance = null;
    /// <summary>
    /// Kept between openings and read only when ruleScene is Dynamic.
    /// </summary>
    private string dynamicTitle = string.Empty;
    private string dynamicContent = string.Empty;

    //--------------------Public Method Area--------------------
    public static UI_RulePopUpPanel Instance{
        get{
            if(m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RulePopUpPanel>();
            }
            return m_instance;
        }
    }

    public void Show(ruleOwner r)
    {
        // Set before Show, so RenewData, run from OnShow, reads the new rule.
        ruleScene = r;
        Show();
    }

    public void Show(string title, string content)
    {
        // Both strings are stored before Show, for the same reason.
        ruleScene = ruleOwner.Dynamic;
        this.dynamicTitle = title;
        this.dynamicContent = content;
        Show();
    }

    //--------------------Unity Function Area--------------------
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    //--------------------Private Method Area--------------------
    protected override void OnShow()
    {
        base.OnShow();

        RenewData ();
    }

    public override void RenewData (){
        // Reset to 1, the top, so every opening starts at the beginning of the text.
        ScrollView.verticalNormalizedPosition = 1;

        // Each rule maps to a Title and Content key pair. The TutorialMission and GuildRival keys
        // put an underscore before Title and Content, unlike the others, so new keys must match
        // the text table exactly.
        if (ruleScene == ruleOwner.PvP) {
            title.text = PanelContentExcelManager.GetContentText ("Rule_PvPTitle");
            Content.text = PanelContentExcelManager.GetContentText ("Rule_PvPContent");
        } else if (ruleScene == ruleOwner.Farquest) {
            title.text = PanelContentExcelManager.GetContentText ("Rule_FarquestTitle");
            Content.text = PanelContentExcelManager.GetContentText ("Rule_FarquestContent");
        } else if (ruleScene == ruleOwner.DailyBonus) {
            title.text = PanelContentExcelManager.GetContentText ("Rule_DailyBonusTitle");
            Content.text = PanelContentExcelManager.GetContentText ("Rule_DailyBonusContent");
        } else if(ruleScene == ruleOwner.pvp2) {
            title.text = PanelContentExcelManager.GetContentText("Rule_PvP2Title");
            Content.text = PanelContentExcelManager.GetContentText("Rule_PvP2Content");
        }else if(ruleScene == ruleOwner.Enchant) {
            title.text = PanelContentExcelManager.GetContentText("Rule_EnchantTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_EnchantContent");
        }else if(ruleScene == ruleOwner.Coop) {
            title.text = PanelContentExcelManager.GetContentText("Rule_CoopTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_CoopContent");
        }else if(ruleScene == ruleOwner.HeroAwake) {
            title.text = PanelContentExcelManager.GetContentText("Rule_HeroAwakeTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_HeroAwakeContent");
        }else if(ruleScene == ruleOwner.TutorialMission) {
            title.text = PanelContentExcelManager.GetContentText("Rule_TutorialMission_Title");
            Content.text = PanelContentExcelManager.GetContentText("Rule_TutorialMission_Content");
        }else if(ruleScene == ruleOwner.GuildRival) {
            title.text = PanelContentExcelManager.GetContentText("Rule_GuildRival_Title");
            Content.text = PanelContentExcelManager.GetContentText("Rule_GuildRival_Content");
        }else if (ruleScene == ruleOwner.Dynamic) {
            title.text = dynamicTitle;
            Content.text = dynamicContent;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Scrolling is stopped on hide, as in the other scrolling popups.
        StopScrollView(ScrollView);
    }

    //--------------------Callback Method Area--------------------
    public void CloseButton_OnClick(){
        Hide();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

}
