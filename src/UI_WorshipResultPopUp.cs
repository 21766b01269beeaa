/*
 * Result popup for worship with no data of its own: RenewData is empty, tapping the background
 * hides it, and the static Instance is set in Awake and cleared in OnDestroy.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class UI_WorshipResultPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_WorshipResultPopUp m_instance;

    /// <summary>
    /// There is no fallback lookup, so callers get null before Awake runs or after the panel is
    /// destroyed.
    /// </summary>
    public static UI_WorshipResultPopUp Instance { get { return m_instance; } }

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
        base.Initialize ();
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
        base.OnHide ();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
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
