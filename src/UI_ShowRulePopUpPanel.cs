/*
 * Shows rule content that is already laid out in the panel. The code only closes it and stops its
 * scrolling. Instance returns whatever Awake stored, with no lookup through UI_MainUIManager, so
 * it is null until the panel's Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex;
using Dorvimex.Game.Entity;

public class UI_ShowRulePopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick {
    //--------------------Component Area--------------------
    public ScrollRect ScrollView;
    public GameObject Content;
    
    //--------------------Private Variable Area--------------------
    static private UI_ShowRulePopUpPanel m_instance = null;

    //--------------------Public Method Area--------------------
    public static UI_ShowRulePopUpPanel Instance{
        get{
            // Returns null before Awake and after OnDestroy.
            return m_instance;
        }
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

    void Start () {
    }

    void Update () {
    }

    //--------------------Private Method Area--------------------
    protected override void OnHide()
    {
        base.OnHide();
        // Scrolling is stopped on hide.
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
