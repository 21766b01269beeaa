/*
 * Shows the payment popup with the player's VIP progress (level images, exp, bar and diamonds
 * still needed) and two tabs, VIP and OnSale, which are separate singleton panels switched by
 * ShowSubPanel. Initialize caches player data and sets the diamond resource item; each OnShow
 * redraws VIP data from DataManager, initializes both tabs and hides the rank-up animation.
 * startPaymentAnimation, given the diamonds just bought, plays a VIP level-up animation when the
 * purchase crossed a level.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class UI_PaymentPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public Text VIP_CurrentAmount;
	public Text VIP_NextAmount;
	public Image VIP_AmountBar;
	public Text VIP_MinusAmount;
	public ItemObject VIP_resourceItem;

	public Text tagVIP;
	public Text tagCharge;
	public Text VIPLevelText;
	public Text VIPTo;

	public Image imgCurrentLevel;
	public Image imgNextLevel;
	public GameObject VIPNextLevelPanel;

	private static UI_PaymentPopUp m_instance;
	
	/// <summary>
	/// Refetched on each setPlayerData, so drawing uses DataManager's data at that moment.
	/// </summary>
	private PlayerData pd;

	public enum SubPanelName
	{
		VIP,
		OnSale,
	}

	
	public static UI_PaymentPopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PaymentPopUp>();
			}
			return m_instance;
		}
	}

	private UI_PaymentPopUp.SubPanelName currentPanel;

	private void OnDestroy(){
		m_instance = null;
	}

	#region GameObject Stuff
	
	public override void Initialize ()
	{

		base.Initialize ();

		pd = DataManager.Instance.GetPlayerData;
		// The resource item is a diamond with amount 0.
		VIP_resourceItem.setItem(new ItemDBEntity (GameDefinitions.Instance.ITEM_DIAMOND_ID, 0, 0f));
	}

	private void initializeSubPanels(){

		UI_PaymentPopUp_VIP.Instance.Initialize ();
		UI_PaymentPopUp_OnSale.Instance.Initialize ();
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		RenewData ();
		initializeSubPanels();
		rankUpAnimation.SetActive(false);
	}
	
	protected override void OnHide ()
	{
		base.OnHide ();
		rankUpAnimation.SetActive(false);
	}

	#endregion

	#region Payment UI Show/ Hide
	
	public override void RenewData ()
	{
		base.RenewData ();

		setText ();
		setPlayerData ();
	}

	public GameObject rankUpAnimation;
	public Image rankUpAnimation_fromLevel;
	public Image rankUpAnimation_toLevel;
	public void startPaymentAnimation(int diamondGain){
		// Compares the level at the current purchase total with the level before this gain, e.g. a
		// total of 1200 after a gain of 300 checks 1200 against 900; nextLevelData holds the
		// earlier level.
		VIPLevelData currentLevelData = VIPExcelManager.Instance.getLevelDataFromDiamonds(DataManager.Instance.GetPlayerData.playerDBEntity.totalPurchaseDiamond);
		VIPLevelData nextLevelData = VIPExcelManager.Instance.getLevelDataFromDiamonds(DataManager.Instance.GetPlayerData.playerDBEntity.totalPurchaseDiamond - diamondGain);
		if(nextLevelData.level != currentLevelData.level){
			rankUpAnimation.SetActive(false);
			rankUpAnimation_fromLevel.sprite = ImageLoader.LoadOtherPic(nextLevelData.vipExcelData.picLarge);
			if(rankUpAnimation_fromLevel.sprite == null){
				// Falls back to the V00 picture when a level's picture fails to load.
				rankUpAnimation_fromLevel.sprite = ImageLoader.LoadOtherPic ("V00");
			}
			
			rankUpAnimation_toLevel.sprite = ImageLoader.LoadOtherPic(currentLevelData.vipExcelData.picLarge);
			if(rankUpAnimation_toLevel.sprite == null){
				rankUpAnimation_toLevel.sprite = ImageLoader.LoadOtherPic ("V00");
			}
			// Turned off first and back on once the sprites are set, so the object is re-enabled
			// with the new images.
			rankUpAnimation.SetActive(true);
		}
	}

	public void setText ()
	{
		tagVIP.text = PanelContentExcelManager.GetContentText ("Payment_TagVIP");
		tagCharge.text = PanelContentExcelManager.GetContentText ("Payment_TagCharge");
		VIPLevelText.text = PanelContentExcelManager.GetContentText ("Payment_VIPLevelText");
		VIPTo.text = PanelContentExcelManager.GetContentText ("Payment_VIPTo");
	}

	private void setPlayerData(){
		pd = DataManager.Instance.GetPlayerData;

		string VIP_CurrentExp = null;
		string VIP_NextLevelExp = null;
		string VIPLevel = pd.playerDBEntity.VIPLevelData.level.ToString();

		// At the top level both counters read "Max" instead of numbers.
		if( pd.playerDBEntity.VIPLevelData.hasNextLevel){
			VIP_CurrentExp = pd.playerDBEntity.VIPLevelData.currentExp.ToString();
			VIP_NextLevelExp = pd.playerDBEntity.VIPLevelData.nextLevelExp.ToString();
			
		}else{
			VIP_CurrentExp = "Max";
			VIP_NextLevelExp = "Max";
		}

		// Fill and shortfall come from the level data either way, e.g. 320 of 500 gives 0.64 and
		// 180 still needed.
		float VIP_AmountBarFill = (float)(pd.playerDBEntity.VIPLevelData.currentExp) / (float)(pd.playerDBEntity.VIPLevelData.nextLevelExp);
		int VIP_MinusAmount_temp = pd.playerDBEntity.VIPLevelData.nextLevelExp - pd.playerDBEntity.VIPLevelData.currentExp;
		
		string VIP_MinusAmount = VIP_MinusAmount_temp.ToString ();

		string VIP_resourcePicPath = "Diamond";
		Sprite VIP_resourceSprite = ImageLoader.LoadOtherPic(VIP_resourcePicPath);

		string VIPLevel_Next = (pd.playerDBEntity.VIPLevelData.level+1).ToString();
		bool hasNextVIPLevel =  pd.playerDBEntity.VIPLevelData.hasNextLevel;
		if(hasNextVIPLevel){
			showVIPNextLevelPanel(true);
		}else{
			VIPLevel_Next = VIPLevel;
			showVIPNextLevelPanel(false);
		}

		imgCurrentLevel.sprite = ImageLoader.LoadOtherPic(pd.playerDBEntity.VIPLevelData.vipExcelData.picLarge);
		
		// Uses the next level's small picture when that level exists, else repeats the current
		// level's.
		VIPExcelEntity VIPNextLevelData = VIPExcelManager.Instance.GetDataByID(pd.playerDBEntity.VIPLevelData.level+1);
		if(VIPNextLevelData != null){

			imgNextLevel.sprite = ImageLoader.LoadOtherPic(VIPNextLevelData.picSmall);
		}

		else{
			imgNextLevel.sprite = ImageLoader.LoadOtherPic(pd.playerDBEntity.VIPLevelData.vipExcelData.picSmall);
		}
		
		VIP_CurrentAmount.text = VIP_CurrentExp;
		VIP_NextAmount.text = "/" + VIP_NextLevelExp;
		VIP_AmountBar.fillAmount = VIP_AmountBarFill;
		this.VIP_MinusAmount.text = VIP_MinusAmount;
	}

	private void showVIPNextLevelPanel(bool isShow){
		// The next-level panel is optional; without it only the texts and images change.
		if(VIPNextLevelPanel == null){
			return;
		}
		VIPNextLevelPanel.SetActive (isShow);
	}

	

	/// <summary>
	/// The parameterless Show always opens the OnSale tab.
	/// </summary>
	public override void Show(bool playAnimation  = true)
	{
		Show(SubPanelName.OnSale);
	}

	public void Show(SubPanelName name){
		base.Show ();

		ShowSubPanel(name);
	}

	/// <summary>
	/// Exactly one tab is shown and the other hidden, and currentPanel records which.
	/// </summary>
	public void ShowSubPanel(SubPanelName name){
		switch (name) {
		case SubPanelName.OnSale:
			currentPanel = SubPanelName.OnSale;
			UI_PaymentPopUp_VIP.Instance.Hide();
			UI_PaymentPopUp_OnSale.Instance.Show();
			break;

		case SubPanelName.VIP:
			currentPanel = SubPanelName.VIP;
			UI_PaymentPopUp_VIP.Instance.Show();
			UI_PaymentPopUp_OnSale.Instance.Hide();
			break;
		}
	}
	
	#endregion

	public void CloseButton_OnClick()
	{
		Hide ();
	}

	private void Awake(){
		m_instance = this; 
	}
	public void BlackBackground_OnClick(){
		Hide ();
	}
}
