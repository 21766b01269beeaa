/*
 * Container panel for scrap combining. It initializes and shows the UI_ScrapCombineSubPanel list
 * together with itself and passes RenewData on to it. It also owns an optional detail sub panel,
 * which the list opens through ShowItemDetailPanel and which is hidden whenever the panel shows.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class UI_ScrapCombinePanel : MultiUIPanelBase
{
    public UI_ScrapCombineSubPanel_ItemDetail itemDetalSubPanel;

    private static UI_ScrapCombinePanel m_instance;

    /// <summary>
    /// Looked up lazily through UI_MainUIManager when Awake has not yet set it; OnDestroy clears
    /// it.
    /// </summary>
    public static UI_ScrapCombinePanel Instance { get { if (m_instance == null) m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ScrapCombinePanel>(); return m_instance; } }


    public override void Initialize()
    {
        base.Initialize();

        UI_ScrapCombineSubPanel.Instance.Initialize();
        if (itemDetalSubPanel != null || itemDetalSubPanel != null)
        {
            itemDetalSubPanel.Initialize();
        }

    }

    public override void Show(bool playAnimation = false)
    {
        base.Show(playAnimation);

        UI_ScrapCombineSubPanel.Instance.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Hides any detail view left open from an earlier visit.
        if(itemDetalSubPanel != null || itemDetalSubPanel != null)
        {
            itemDetalSubPanel.Hide(true);
        }

    }


    public override void RenewData()
    {
        base.RenewData();

        UI_ScrapCombineSubPanel.Instance.RenewData();
    }

    public void ShowItemDetailPanel(ItemDBEntity item,bool isShow)
    {
        // Does nothing when no detail panel is assigned.
        if (itemDetalSubPanel == null && itemDetalSubPanel == null)
        {
            return;
        }

        if(isShow)
        {
            itemDetalSubPanel.Show(item);
        }
        else
        {
            itemDetalSubPanel.Hide(true);
        }
    }

    #region MonoBehaviour functions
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
    #endregion
}
