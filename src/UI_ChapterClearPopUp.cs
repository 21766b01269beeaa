/*
 * Chapter-clear popup kept as a lazily found singleton. Awake and OnDestroy set and clear the
 * cached instance, and Instance falls back to UI_MainUIManager when the cache is empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_ChapterClearPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    static UI_ChapterClearPopUp m_instance;
    public static UI_ChapterClearPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChapterClearPopUp>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The popup's data is reloaded on every show, after the base show logic runs.
        RenewData();


    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        // Clicking the dark background hides the popup with its animation.
        Hide(true);
    }
    void Start()
    {

    }

    void Update()
    {
    }
}
