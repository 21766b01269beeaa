/*
 * Worship menu popup with a free option and a gold option, both of which open the result popup.
 * The player data is fetched each time the popup is shown. The gold option needs at least cost
 * gold; otherwise a not-enough-gold alert shows for 1.5 seconds.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class UI_WorshipPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_WorshipPopUp m_instance;

    /// <summary>
    /// Set only by Awake, so this is null until the panel object exists.
    /// </summary>
    public static UI_WorshipPopUp Instance { get { return m_instance; } }

    private PlayerData pd;
    private int cost = 10000;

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
        pd = DataManager.Instance.GetPlayerData;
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

    public void onClickFreeWorshipButton()
    {
        UI_WorshipResultPopUp.Instance.Show(true);
    }

    public void onClickGoldWorshipButton()
    {
        // pd is assigned in OnShow, so this relies on the popup having been shown first; with 9999
        // gold the alert shows, and with 10000 the result popup opens.
        if (pd.getGoldValue () >= cost) {
            UI_WorshipResultPopUp.Instance.Show(true);
        } else {
            TextAlertSystem.Instance.Show(GameOPResultCode.NoSufficentGold, 1.5f, new string[0]);
        }
    }
}
