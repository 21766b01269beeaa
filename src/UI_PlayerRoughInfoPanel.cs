/*
 * Fills the header with the local player's portrait, name, level, VIP badge, experience bar and
 * star item count, and decides whether the first-payment button appears. Both happen when a config
 * is loaded, the button check first and then RenewData. Clicking the portrait opens the decoration
 * popup. The first-payment button opens its popup with the table entry for the configured
 * first-payment id. Instance returns the panel recorded in Awake, or asks UI_MainUIManager for one
 * when none is recorded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Facebook.Unity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.UI;

public class UI_PlayerRoughInfoPanel : MultiUIPanelBase
{
    //Player头像,昵称,等级,VIP等级
    //(如果是VIP,VIP等级就是按钮)
    public Image PlayerIcon;
    public Image PlayerIconFrame;
    public Text PlayerName;
    public Text PlayerLevel;
    public Image imgVIPLevel;
    public Text txtEXP;
    public Image imgEXP;
    public Button btnFirstPayment;
    public Text txtStar;
    
    #region 单例相关
    private static UI_PlayerRoughInfoPanel m_instance;
    public static UI_PlayerRoughInfoPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PlayerRoughInfoPanel>(); ;
            }
            return m_instance;
        }
    }
    #endregion

    protected override void OnLoadConfig(UIWidgetConfig config) {
        base.OnLoadConfig(config);
        checkFirstPaymentButton();
        RenewData();
    }

    public override void RenewData() {
        base.RenewData();

        // Decoration reminders are checked again on every refresh, before the fields are filled.
        NewContentReminder.Instance.checkDecoration();

        PlayerData playerData = DataManager.Instance.GetPlayerData;

        string icon = playerData.playerDBEntity.picName;
        this.PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(icon);

        this.PlayerName.text = playerData.playerDBEntity.nickname;//玩家的昵称
        this.PlayerLevel.text = playerData.playerDBEntity.levelData.level.ToString();//玩家的等级
        
        VIPExcelEntity currentVIPEntity = playerData.playerDBEntity.VIPLevelData.vipExcelData;

        imgVIPLevel.sprite = ImageLoader.LoadOtherPic(currentVIPEntity.picSmall);

        // With no next level the bar is drawn full and the experience text is blank.
        if (playerData.playerDBEntity.levelData.hasNextLevel) {
            //有
            int currentExp = playerData.playerDBEntity.levelData.currentExp;
            int nextLevelExp = playerData.playerDBEntity.levelData.nextLevelExp;

            txtEXP.text = currentExp.ToString() + " / " + nextLevelExp.ToString();
            // The fill is the plain ratio, so 250 of 1000 experience gives 0.25.
            imgEXP.fillAmount = (float)currentExp / (float)nextLevelExp;
        }else {
            //没有
            txtEXP.text = string.Empty;
            imgEXP.fillAmount = 1.0f;
        }        

        // The star count is read from the player's item quantities using the configured star item
        // id.
        this.txtStar.text = playerData.getItemQuantity(GameDefinitions.Instance.ITEM_STAR_ID).ToString();

    }

    /// <summary>
    /// 显示或隐藏首次充值按钮
    /// </summary>
    private void checkFirstPaymentButton() {

        bool hasCompleted = false;

        AccumPaymentMainExcelEntity firstPayMainEntity = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.FIRST_PAYMENT_MAIN_ID);
        
        // Each level of the nested table is checked before it is indexed. A missing table, a
        // missing outer key 0, or a missing first-payment id each leave hasCompleted false, so the
        // button stays visible.
        if (DataManager.Instance.GetPlayerData.accumPaymentTable != null &&
            DataManager.Instance.GetPlayerData.accumPaymentTable.ContainsKey(0) &&
            DataManager.Instance.GetPlayerData.accumPaymentTable[0].ContainsKey(GameDefinitions.Instance.FIRST_PAYMENT_MAIN_ID) ) {

            XOperation_AccumPayment_Record firstPaymentRecord = DataManager.Instance.GetPlayerData.accumPaymentTable[0][ GameDefinitions.Instance.FIRST_PAYMENT_MAIN_ID ];

            // A positive aquireSubId in the record counts as completed, while zero or below keeps
            // the button showing.
            if (firstPaymentRecord.aquireSubId > 0) {
                //领过奖
                hasCompleted = true;
            }
        }
        
        btnFirstPayment.gameObject.SetActive(!hasCompleted);
    }


    public void PlayerIcon_OnClick() {
        UI_ChangeDecorationPopup.Instance.Show(true);
    }

    public void onClick_FirstPayment() {
        AccumPaymentMainExcelEntity mainEntity = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.FIRST_PAYMENT_MAIN_ID);
        UI_FirstPaymentPopup.Instance.Show(mainEntity);
    }



    #region LifeCircle
    private void Awake()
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
