/*
 * Top bar that shows gold, diamonds and current over maximum energy, with plus buttons that open
 * the matching purchase popups. RenewData recomputes energy through a new CheckEnergyGOP and
 * starts a countdown to the next energy time. Update counts that down each frame and calls
 * RenewData when it runs out, which starts the countdown again. Pressing the energy area opens a
 * tooltip built from the same check, and releasing closes it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class UI_ResourcesPanel : MultiUIPanelBase {
    //Singleton
    private static UI_ResourcesPanel m_instance;
	public static UI_ResourcesPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ResourcesPanel> ();
            }
            return m_instance;
        }
    }

	public Text MoneyAmount;
	public Text DiamondAmount;
	public Text MaxAP;
	public Text CurrentAP;

	public ItemObject moneyItem;
	public ItemObject diamondItem;
	public ItemObject energyItem;

	private bool shouldUpdate = false;
	private float updateSeconds = 0;

	public RectTransform apBackground;

	public CheckEnergyGOP checkGOP = new CheckEnergyGOP();

	public override void Initialize(){
		base.Initialize();
		// The three item slots are set once with the gold, diamond and energy ids; the text fields
		// show the amounts.
		moneyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID,0,0));
		diamondItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID,0,0));
		energyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_PLAYER_ENERGY_ID,0,0));
	}

	public override void RenewData ()
	{
		// The countdown stops first, so with no player data it stays off and the zeros remain
		// until RenewData is called from elsewhere.
		shouldUpdate = false;
		PlayerData pd = DataManager.Instance.GetPlayerData;
		if (pd == null) {
			MoneyAmount.text = "0";
			DiamondAmount.text = "0";
			CurrentAP.text = "0/";
			MaxAP.text = "0";		
		} else {
			checkGOP = new CheckEnergyGOP ();
			checkGOP.execute (pd);

			shouldUpdate = true;
			// Seconds until the next energy time. A time already passed becomes 0.01, so the next
			// frame refreshes right away; for example, -3 s turns into 0.01 s.
			updateSeconds = (float)( checkGOP.nextEnergyTime - DataManager.Instance.GetPlayerData.synchronizedNowTime ).TotalSeconds;
			if (updateSeconds <= 0) {
				updateSeconds = 0.01f;
			}
			
			MoneyAmount.text = pd.getGoldValue ().ToString ();
			DiamondAmount.text = pd.getDiamondValue ().ToString ();
			// Energy can be fractional and is floored for display, so 12.7 shows as "12/".
			CurrentAP.text = Mathf.FloorToInt (checkGOP.currentTimeEnergy).ToString () + "/";
			MaxAP.text = pd.playerDBEntity.levelData.playerLevelData.maximumEnergy.ToString();			
		}
	}

	protected override void OnShow(){
		base.OnShow ();
		RenewData ();
	}
    //UIWidget Interface
    public UIWidgetConfig createConfig(){
        return new UIWidgetConfig(this);
    }

	public void onClickPlusMoneyButton(){
		UI_MidasHandPopUp.Instance.Show( true );
	}

	public void onClickPlusAPButton(){
		UI_APPurchasePopUp.Instance.Show( true );
	}

	public void onClickPlusDiamondButton(){
		UI_PaymentPopUp.Instance.Show (UI_PaymentPopUp.SubPanelName.OnSale);
	}

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (shouldUpdate) {
			updateSeconds -= Time.deltaTime;
			if( updateSeconds <= 0 ){
				shouldUpdate = false;
				RenewData();
			}
		}
	}

	public void onPointerDown(){
		RectTransform target = apBackground;
		PlayerData pd = DataManager.Instance.GetPlayerData;
		var tip = NewToolTip.instance.getContent<NewToolTipContent_EnergyInfo>();
		// The tooltip uses the check from the last RenewData, so it matches the energy shown in
		// the bar.
		tip.setData( pd, checkGOP );
		List<ToolTipSide> sides = new List<ToolTipSide>();
		sides.Add( ToolTipSide.Bottom );
		// Below the area and the screen centre are the placement sides given to the tooltip.
		sides.Add( ToolTipSide.CenterOfScreen );
		NewToolTip.instance.Show ( target, tip, sides );
	}

	public void onPointerUp(){
		NewToolTip.instance.closeAll ();
	}
}
