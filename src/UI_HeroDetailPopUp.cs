/*
 * Hero detail popup with an information panel and three sub-panels: detail, big picture and skill
 * description. Showing calls RenewData, which puts the information panel at originalPos and hides
 * every sub-panel. Each button calls resetPanel, which moves the information panel to addPanelPos
 * and hides all sub-panels, then turns on only the chosen one. Instance is set only in Awake and
 * stays null until this object has awoken.
 */
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;

public class UI_HeroDetailPopUp :
    MultiUIPopUpPanel, IBlackGroundOnClick
{
    //============================================================

    public GameObject informationPanel;
    public GameObject detailPanel;
    public GameObject bigPicPanel;
    public GameObject skillDesPanel;
    //============================================================

    private static UI_HeroDetailPopUp m_instance;

    //============================================================
    public Vector2 originalPos = new Vector3(-126, 0, 0);
    /// <summary>
    /// Information panel position while a sub-panel is open.
    /// </summary>
    public Vector2 addPanelPos = new Vector3(0, 0, 0);

    //============================================================


    //============================================================

    public static UI_HeroDetailPopUp Instance
    {
        get { return m_instance; }
    }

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



    //============================================================

    public override void RenewData()
    {
        // Assigning a Vector2 to localPosition sets z to 0.
        informationPanel.transform.localPosition = originalPos;
        detailPanel.SetActive(false);
        bigPicPanel.SetActive(false);
        skillDesPanel.SetActive(false);
    }

    override protected void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    override protected void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        this.Hide();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //============================================================
    public void resetPanel()
    {
        informationPanel.transform.localPosition = addPanelPos;
        detailPanel.SetActive(false);
        bigPicPanel.SetActive(false);
        skillDesPanel.SetActive(false);
    }

    public void onClickDetailButton()
    {
        resetPanel();
        detailPanel.SetActive(true);
    }

    public void onClickBigPicButton()
    {
        resetPanel();
        bigPicPanel.SetActive(true);
    }

    public void onClickSkillDesButton()
    {
        resetPanel();
        skillDesPanel.SetActive(true);
    }

    public void onClickSkill()
    {
        return;
    }
}
