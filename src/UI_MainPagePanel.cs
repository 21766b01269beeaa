/*
 * Runs the main lobby screen. It loads the decorated background and character from asset bundles,
 * shows up to two milk gift buttons, an event banner, the next campaign bonus, announcements and a
 * chat preview, and sends the lobby's buttons to other panels or popups. Initialize sets up state
 * once, including the banner's original sprite that checkEventStage later restores. OnShow clears
 * the chat quick window, joins the chat room and refreshes the stage, raid boss and tutorial
 * mission indicators. Incoming chat reaches setSingleChat through a callback on the shared chat
 * data, subscribed in joinChatRoom and removed in OnDestroy. Update runs a timer that picks the
 * character's dialog bubble, and the click handlers act on the dialog it chose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;

using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.UI;

public class UI_MainPagePanel : MultiUIPanelBase {

    //UI物件
    public GameObject 			chatQuickWindow;
	/// <summary>
	/// When true, showAllChatData skips adding the login welcome message.
	/// </summary>
	public bool isFromIngame = false;
    /// <summary>
    /// The character instance now under mainUI_CharLayer. It is replaced each time the character
    /// bundle finishes loading and stays null until the first load completes, which
    /// SetCharacterActive checks.
    /// </summary>
    public GameObject charObject;
    public GameObject mainUI_BGLayer;
    public GameObject mainUI_CharLayer;
	public GameObject annoucementArea;
    /// <summary>
    /// Created lazily by updateAnnoucement the first time announcements exist; later calls only
    /// refresh it.
    /// </summary>
    UI_AnnoucementWidget annoucementWidget;
    public GameObject raidBossButton;
    public GameObject tutorialMissionButton;
    public Animator chaBubbleAnimator;
    public Text chaBubbleText;
    /// <summary>
    /// Starts at the DateTime default, so the first Update already finds the refresh interval
    /// passed and picks a dialog at once.
    /// </summary>
    DateTime lastUpdateBubbleTime;
    /// <summary>
    /// Set by Update when the chosen dialog has a Click condition; OnCharacterClick shows the
    /// bubble only while this is true.
    /// </summary>
    bool isAbleToClickBubble;
    /// <summary>
    /// Dialog picked by the latest refresh in Update, or null when none applies; OnCharacterClick
    /// and OnBubbleClick read it.
    /// </summary>
    DecorationDialogExcelEntity nowDialog;
    public RegisterPurchaseButton registerPurchaseButton;


    /// <summary>
    /// True until showAllChatData has added the welcome message once; Initialize sets it back to
    /// true.
    /// </summary>
    public bool isLogin = true;
    /// <summary>
    /// Remembered visibility, so a character that finishes loading after SetCharacterActive was
    /// called still gets that state.
    /// </summary>
    bool shouldCharActive = true;

    #region var

    bool m_save = true;

    ChatMessageType m_chatType = ChatMessageType.None;
	/// <summary>
	/// Channels that showAllChatData gathers messages from; handleShowChatData refills it.
	/// </summary>
	private List<ChatMessageType> chatTypeList = new List<ChatMessageType>();
	Queue<ChatMessage> newMessageQueue = new Queue<ChatMessage>();
    MultiUIPopUpPanel currentAutoPopup;
    #endregion

    public GameObject stageBonusArea;
    public ItemObject chapterBonus;
    public Text chapterBonusText;

    #region UI
    public ChatSystem_QuckWindow_SItem singleChatMessage;
    public DailyMissionArea dailyMissionArea;
    public MilkGiftButton milkGiftN;
    public MilkGiftButton milkGiftM;

    public Image GoldAndExpImage;
    public GameObject GoldAndExpText;
    /// <summary>
    /// Captured in Initialize before any event banner replaces the image, so checkEventStage can
    /// put it back.
    /// </summary>
    Sprite goldAndExpOriginSprite;
    #endregion

    static UI_MainPagePanel m_instance;

    /// <summary>
    /// Returns the instance registered by Awake, or asks the main UI manager when none is set;
    /// OnDestroy clears it so a destroyed panel is not handed out.
    /// </summary>
    public new static UI_MainPagePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_MainPagePanel>();
            }

            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        // Unsubscribing stops the chat data from calling setSingleChat on a destroyed panel.
        DataManager.Instance.chatData.recieveChatCallback -= setSingleChat;
        m_instance = null;
    }

    public override void Initialize()
    {
        UI_ChatSystemPopUp.Instance.Initialize();
        
        m_save = true;
        isLogin = true;
        hideAllIcon();

        base.Initialize();

        // Both loads run as coroutines, so the layers fill only after Initialize has returned.
        updateBackgroundAndCharacter(true, true);

        // Read here, before checkEventStage on the following lines may swap the sprite for a
        // campaign picture.
        goldAndExpOriginSprite = GoldAndExpImage.sprite;

        checkMilkGift();
        checkEventStage();

        registerPurchaseButton.setData(DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(GameDefinitions.Instance.DEFAULT_REGISTER_PURCHASE_ID));
    }

    /// <summary>
    /// Walks the operation list and takes the first ExtraCampaign that is enabled and Working at
    /// the synchronized server time. Its picture replaces the Gold and Exp image and the button
    /// text is hidden. If none qualifies, the stored sprite and the text come back, which undoes a
    /// banner from an earlier call.
    /// </summary>
    public void checkEventStage()
    {
        foreach (XOperationBase xOperation in XOperationBaseManager.Instance.GetList)
        {
            if (xOperation.opeationType == XOpeartionType.ExtraCampaign)
            {
                XOperationStatus status = xOperation.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
                if (xOperation.isEnable && status == XOperationStatus.Working)
                {
                    // Picture values starting with "http" download asynchronously through the
                    // coroutine runner; any other value is loaded locally and assigned at once.
                    if (xOperation.pic.StartsWith("http"))
                    {
                        ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, GoldAndExpImage, xOperation.pic);
                    }
                    else
                    {
                        GoldAndExpImage.sprite = ImageLoader.LoadOtherPic(xOperation.pic);
                    }

                    GoldAndExpText.SetActive(false);
                    // Returning here stops a later campaign in the list from overwriting the first
                    // match.
                    return;
                }
            }
        }

        GoldAndExpImage.sprite = goldAndExpOriginSprite;
        GoldAndExpText.SetActive(true);
    }

    /// <summary>
    /// Orders the player's gift packages by selectReason ascending, then by cashPaid descending,
    /// and fills the N and M slots with the first two. Example: A(reason 0, cash 30), B(0, 60) and
    /// C(1, 99) sort to B, A, C, so N shows B, M shows A and C is not shown.
    /// </summary>
    public void checkMilkGift()
    {
        // Each record gets its own temp key, counting up from 70001. The popup opened on click is
        // keyed by this value.
        int index = 70001;
        List<MilkGiftPackageRecord> tmpList = new List<MilkGiftPackageRecord>();
        foreach (KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGift in DataManager.Instance.GetPlayerData.milkGiftItemRecord)
        {
            milkGift.Key.xopTempKey = index;
            index++;
            tmpList.Add(milkGift.Key);
        }

        // Both names refer to one list, so the sort below works in place.
        List<MilkGiftPackageRecord> giftRecordList = tmpList;
        giftRecordList.Sort(
            (MilkGiftPackageRecord x, MilkGiftPackageRecord y) =>
            {
                if (x.selectReason != y.selectReason)
                    return ((int)x.selectReason).CompareTo((int)y.selectReason);

                PaymentExcelEntity xPayment = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(x.paymentid);
                PaymentExcelEntity yPayment = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(y.paymentid);

                // If either payment entry is missing, the two packages compare as equal on price.
                if (xPayment != null && yPayment != null)
                    return yPayment.cashPaid.CompareTo(xPayment.cashPaid);
                else
                    return 0;
            }
        );

        // With no packages both buttons are hidden; with one, only N is shown.
        if (giftRecordList.Count >= 1)
        {
            milkGiftN.gameObject.SetActive(true);
            // The sorted record is the same key object, so it finds that package's item list in
            // the original dictionary.
            milkGiftN.setData(giftRecordList[0], DataManager.Instance.GetPlayerData.milkGiftItemRecord[giftRecordList[0]], onClick_MilkGift);
        }
        else
        {
            milkGiftN.gameObject.SetActive(false);
        }
        if (giftRecordList.Count >= 2)
        {
            milkGiftM.gameObject.SetActive(true);
            milkGiftM.setData(giftRecordList[1], DataManager.Instance.GetPlayerData.milkGiftItemRecord[giftRecordList[1]], onClick_MilkGift);
        }
        else
        {
            milkGiftM.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the gift popup for the temp key assigned in checkMilkGift, so that method must have
    /// run before the button can be used.
    /// </summary>
    public void onClick_MilkGift(MilkGiftButton giftButton)
    {
        UIWidgetConfig config = UI_XOP_Popup.Instance.CreateConfig(XOP_PopupType.Gift, giftButton.record.xopTempKey);
        UI_MainUIManager.Instance.showOneConfig(config);
    }

    /// <summary>
    /// Shows the raid boss button only while player data reports the RaidBoss subsystem available;
    /// OnShow repeats this on every show.
    /// </summary>
    public void checkRaidBossButton()
    {
        if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.RaidBoss))
        {
            raidBossButton.SetActive(true);
        }
        else
        {
            raidBossButton.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the button only when the player level is at least 2 and operation 20000 exists, is
    /// enabled and is Working at synchronized time. Any failing check hides it.
    /// onClick_TutorailMission opens the same operation ID.
    /// </summary>
    public void checkTutorialMissionButton()
    {
        if (DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level < 2)
        {
            tutorialMissionButton.SetActive(false);
            return;
        }

        XOperationBase XOperation = XOperationBaseManager.Instance.GetDataByID(20000);

        if (XOperation == null)
        {
            tutorialMissionButton.SetActive(false);
            return;
        }
        XOperationStatus status = XOperation.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
        if (XOperation.isEnable && status == XOperationStatus.Working)
        {
            tutorialMissionButton.SetActive(true);
        }
        else
        {
            tutorialMissionButton.SetActive(false);
        }
    }

    /// <summary>
    /// Each flag starts its own coroutine for the bundle "Decoration_" + prefabName + ".unity3d",
    /// using the current decoration of that type. When the bundle is ready, the layer's old
    /// children are destroyed, the new prefab is parented with unit scale and zero local position,
    /// and the bundle is unloaded. Both flags default to false, so a call with no arguments does
    /// nothing.
    /// </summary>
    public void updateBackgroundAndCharacter(bool changeBG = false, bool changeChar = false)
    {
        if (changeBG)
        {
            string prefabName = DataManager.Instance.getCurrentDecoration(DecorationType.Main_BG).excelData.prefabName;

            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew("Decoration_" + prefabName + ".unity3d", 0, 0, true,
                (bundleName) =>
                {
                    //清空確認					
                    DestroyAllChildGameObject(mainUI_BGLayer);

                    GameObject uiBG = UI_PrefabLoader.getMainUI_BG(prefabName);
                    // SetParent keeps the world transform by default, which is why scale and
                    // position are reset right after.
                    uiBG.transform.SetParent(mainUI_BGLayer.transform);
                    uiBG.transform.localScale = Vector3.one;
                    uiBG.transform.localPosition = Vector3.zero;
                    DorvimexAssetBundleReader.UnloadAssetBundle(bundleName);
                }, null));
        }

        if (changeChar)
        {
            string prefabName = DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).excelData.prefabName;

            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew("Decoration_" + prefabName + ".unity3d", 0, 0, true,
                (bundleName) =>
                {
                    //清空確認					
                    DestroyAllChildGameObject(mainUI_CharLayer);

                    charObject = UI_PrefabLoader.getMainUI_Char(prefabName);
                    charObject.transform.SetParent(mainUI_CharLayer.transform);
                    charObject.transform.localScale = Vector3.one;
                    charObject.transform.localPosition = Vector3.zero;
                    // Applies the remembered visibility, so a SetCharacterActive call made during
                    // loading still holds.
                    charObject.SetActive(shouldCharActive);
                    DorvimexAssetBundleReader.UnloadAssetBundle(bundleName);
                }, null));
        }
    }

    /// <summary>
    /// The first call that finds at least one announcement creates the widget under annoucementArea
    /// with at most the first 10 entries. Later calls only refresh its pictures, so the list is not
    /// read again after creation. With no announcements and no widget, nothing happens.
    /// </summary>
    public void updateAnnoucement()
    {
        if (annoucementWidget == null)
        {
            if (DataWithIDManager<XAnnouncement, int>.Instance.GetList.Count > 0)
            {
                GameObject a = UI_PrefabLoader.Load(typeof(UI_AnnoucementWidget).ToString(), annoucementArea, GetType());
                annoucementWidget = a.GetComponent<UI_AnnoucementWidget>();
                List<XAnnouncement> showListItem = DataWithIDManager<XAnnouncement, int>.Instance.GetList.Take(10).ToList();
                annoucementWidget.setData(showListItem);
            }
        }
        else
        {
            annoucementWidget.refreshPic();
        }
    }

    /// <summary>
    /// PlayerPrefs key holding the yyyy-MM-dd date on which the monthly gift popup was last queued.
    /// </summary>
    public static string IS_XOP_POPUP_SHOW = "IS_XOP_POPUP_SHOW";
    /// <summary>
    /// Queues the sign-in sheet while the normal daily bonus is unclaimed. It also queues the
    /// monthly gift popup once per calendar day of synchronized time. The stored date defaults to
    /// "NULL", so the first run always queues it, and it is written before enqueueing so repeat
    /// calls on the same day add nothing.
    /// </summary>
    void checkingAutoPopup()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        if (playerData != null && !playerData.playerDBEntity.isNormalDailyBonusGot)
        {
            UIWidgetConfig config = UI_SignInSheetPopUpPanel.Instance.CreateConfig();
            this.widgetConfigQueue.Enqueue(config);
        }

        string nowDateTime = DataManager.Instance.GetPlayerData.synchronizedNowTime.ToString("yyyy-MM-dd");
        string lastDateTime = PlayerPrefs.GetString(IS_XOP_POPUP_SHOW, "NULL");
        if (nowDateTime != lastDateTime)
        {
            PlayerPrefs.SetString(IS_XOP_POPUP_SHOW, nowDateTime);
            UIWidgetConfig config = UI_XOP_Popup.Instance.CreateConfig(XOP_PopupType.Gift, GameDefinitions.Instance.MONTH_GIFT_XOP_ID);
            this.widgetConfigQueue.Enqueue(config);
        }
    }

    /// <summary>
    /// Holds popup configs queued by checkingAutoPopup, in the order they were added.
    /// </summary>
    Queue<UIWidgetConfig> widgetConfigQueue = new Queue<UIWidgetConfig>();

    /// <summary>
    /// Removes every entry left in the quick window, then rejoins chat and refreshes the stage
    /// target, resources and feature buttons.
    /// </summary>
    protected override void OnShow()
    {
        DestroyAllChildGameObject(chatQuickWindow);

        joinChatRoom();

        showCampaignTarget();

        renewResourceAction();

        checkRaidBossButton();
        checkTutorialMissionButton();
    }

    /// <summary>
    /// Finds the first Normal bonus stage, in the order getBonusStageData returns them, that the
    /// player has not passed, and shows its first clear bonus item and bonus text. When every stage
    /// is passed or the list is empty, the area is hidden.
    /// </summary>
    public void showCampaignTarget()
    {
        CampaignStageExcelEntity currentStagetData = null;
        List<CampaignStageExcelEntity> normalDataList = CampaignStageExcelManager.Instance.getBonusStageData("Normal");

        for (int i = 0; i < normalDataList.Count; i++)
        {
            bool isClear = DataManager.Instance.GetPlayerData.campaignQuotaContainer.checkStagePassed(normalDataList[i].ID, DataManager.Instance.GetPlayerData);
            if (!isClear)
            {
                currentStagetData = normalDataList[i];
                break;
            }
        }

        if (currentStagetData != null)
        {
            //進度完成顯示
            stageBonusArea.SetActive(true);
            // Reads index 0, so each listed stage needs at least one clear bonus item.
            chapterBonus.setItem(currentStagetData.clearBonusItems[0]);

            if (currentStagetData.clearBonusItems[0].excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
            {
                int countOfHero = currentStagetData.clearBonusItems[0].excelData.itemAttributes[AttributeType.ItemHero].baseValue;
            }

            chapterBonusText.text = currentStagetData.getBonusText;
        }
        else
        {
            //進度完成不顯示
            stageBonusArea.SetActive(false);
        }
    }

    /// <summary>
    /// Restarts the main BGM only when a different clip is loaded, so coming back to this page does
    /// not restart music already playing. It is skipped when no BGM_Main entry exists.
    /// </summary>
    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        if (AudioManager.Instance.audioDataTable.ContainsKey(PlayAudioType.BGM_Main))
        {
            if (AudioManager.Instance.m_audioSource.clip != AudioManager.Instance.audioDataTable[PlayAudioType.BGM_Main].audioClip)
            {
                AudioManager.Instance.PlayBGM(PlayAudioType.BGM_Main, true);
            }
        }
    }

	#region pop and hide view

	public void hideAllIcon()
	{
	}

	public void checkAndActiveAllHiddenPlayerIcons()
	{
	}
	#endregion

	#region button action

	/// <summary>
	/// Of the plain panel switches, only the campaign, special stage, far quest, PvP and shop
	/// handlers pass m_save; the rest use switchPanels' default.
	/// </summary>
	public void Campaign_OnClick()
	{
        UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Normal, m_save);
	}

    public void SpecialStage_OnClick()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Special, m_save);
    }

    public void FarQuest_OnClick()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.FarQuest, m_save);
    }

    /// <summary>
    /// Asks the server first and switches to PvP only on a general success; otherwise the result
    /// code shows as an alert for 1.5 seconds. Both outcomes happen in the response callback.
    /// </summary>
    public void PvP_OnClick()
    {
        CheckPVPIsAvalibleClientRequest request = new CheckPVPIsAvalibleClientRequest(
            (Dorvimex.Game.Photon.Operations.CheckPVPIsAvalibleResponse response) => 
            {
                if (response.result.IsGeneralSuccsess())
                {
                    UI_MainUIManager.Instance.switchPanels(PanelName.PVP, m_save);
                }
                else
                {
                    TextAlertSystem.Instance.Show(response.result, 1.5f);
                }
            }
        );
        request.DoGOP_SendRequest();
	}

	public void Shop_OnClick()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.NormalShop, m_save);
	}

	public void onClickEnchantment()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.Enchantment);
	}

	public void onClickGuild()
	{
        // A player with no own guild record, or with a position that comes before Member in the
        // enum's order, goes to create-or-join; anyone else goes to the guild panel.
        if (DataManager.Instance.GetPlayerData.guildContainer.selfData == null || DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition < GuildPositionType.Member)
        {
            UI_MainUIManager.Instance.switchPanels(PanelName.Guild_CreateOrJoin);
        }
        else
        {
            UI_MainUIManager.Instance.switchPanels(PanelName.Guild_New);
        }
	}

	public void GoldAndExp_Onclick()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.GoldAndExp);
	}

	public void MaterialAndEquipment_OnClcik()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.Enchantment);
	}



	//卡片
	public void Gacha_OnClick()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.Gacha);
	}

    //聊天室

    public void ChatSystem_OnClick()
    {
        UI_ChatSystemPopUp.Instance.Show(true);
    }



	//黑店
	public void BlackShop_OnClick()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.BlackShop);
	}



	//排行榜
	public void onClickRanking()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.Ranking);
	}


	//信箱
	public void onClickMail()
	{
        UI_MailPopUp.Instance.Show(true);
	}


	//秘笈
	public void onClickIndexBook()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.IndexBook);
	}

	//好友
	public void onClickFriend()
	{
        UI_FriendListPopUp.Instance.Show(true);
	}

	//簽到
	public void onClickSignIn()
	{
        UI_SignInSheetPopUpPanel.Instance.Show(true);
	}

	//活动  
	public void onClickActivity()
	{
        // Asks the server to resend operation data and opens the popup only in the callback, so
        // the popup reads the refreshed operations. Roulette, gift and tutorial mission below
        // follow the same pattern.
        HashSet<PlayerDataType> typeSet = new HashSet<PlayerDataType>();
        typeSet.Add(PlayerDataType.XO_OperationBase);

        GetXDataClientRequest request = new GetXDataClientRequest(typeSet,
            (GetXDataResponse response) =>
            {
                UI_XOP_Popup.Instance.Show(XOP_PopupType.Others);
            }
        );
        request.doGopSendRequest();
	}

	//设定
	public void onClickSetting()
	{
        UI_ChannelOptionPopUp.Instance.Show(true);
	}


	public void onClickQuickWindow()
	{
        UI_ChatSystemPopUp.Instance.Show(true);
	}



    public void onClickDecoration()
    {
        UI_ChangeDecorationPopup.Instance.Show(true);
    }

	public void onClickRaidBoss()
	{
		UI_RaidBossListPopUp.Instance.Show(true);
	}



    //系统设置
    public void onClickSystemSetting()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.PlayerSetting);
	}


	//角色管理
	public void OnClickHeroList()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.HeroList);
	}

	//道具袋
	public void OnClickItemList()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.ItemList);
	}

	//碎片组成
	public void OnClickScrapCombine()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.ScrapCombine);
	}

	//成就
	public void OnClickAchievement()
	{
        UI_NewAchievementPopup.Instance.Show(true);
	}

	//每日签到
	public void OnClickDailyBonus()
	{
        UI_NewDailyPopup.Instance.Show(true);
	}

    public void onClickRegisterPurchase()
    {
        // Runs the check operation locally against player data. On failure it hides the button and
        // alerts with the code execute returned; on success it opens the purchase popup for the
        // same payment ID.
        CheckRegisterPurchaseGOP gop = new CheckRegisterPurchaseGOP(GameDefinitions.Instance.DEFAULT_REGISTER_PURCHASE_ID);
        GameOPResultCode result = gop.execute(DataManager.Instance.GetPlayerData);

        if (!gop.result.IsGeneralSuccsess())
        {
            registerPurchaseButton.gameObject.SetActive(false);

            TextAlertSystem.Instance.Show(result, 1.5f);
        }
        else
        {
            PaymentExcelEntity registerPurchaseData = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(GameDefinitions.Instance.DEFAULT_REGISTER_PURCHASE_ID);
            UI_RegisterPurchasePopup.Instance.Show(registerPurchaseData);
        }
    }

	//PVP
	public void onClickSummitPVP()
	{
		// With an existing HyperArenaDefence team it switches straight to SummitPVP. Without one,
		// a roster under 9 heroes drops that team type from the table and shows the nine-heroes
		// alert. Otherwise it builds and stores a defence team from the 9 heroes with the most
		// exp. Example: with 12 heroes, the top 9 by exp join and the other 3 are left out.
		bool isDefenceTeamSet = true;

		HeroTeamDBEntity defenceTeam = null;
		//攻防編成がなかったら作りますよ 9位ジャストまで対応する
		if(!DataManager.Instance.GetPlayerData.getHeroTeam(out defenceTeam, HeroTeamType.HyperArenaDefence ))
		{
			if( DataManager.Instance.GetPlayerData.heroDictionary.Count < 9)
			{
				DataManager.Instance.GetPlayerData.heroTeamTable.Remove( HeroTeamType.HyperArenaDefence );
				isDefenceTeamSet = false; // 判定するかしないかの話
			}
			else
			{
				defenceTeam = new HeroTeamDBEntity();
				List<HeroDBEntity> heroList = DataManager.Instance.GetPlayerData.heroDictionary.Values.ToList();
				// Descending by exp, so indices 0 to 8 hold the nine most experienced heroes.
				heroList.Sort((x,y)=>{ return y.exp.CompareTo( x.exp ); } );

				defenceTeam.heroTeamName = "SummitPVPDefence";
				defenceTeam.heroTeamIndex = 0;
				defenceTeam.heroTeamType = HeroTeamType.HyperArenaDefence;
				for(int i=0; i<9; i++)
				{
					defenceTeam.heroList.Add( heroList[i].heroId, new SingleHeroFightData( heroList[i].heroId, 100,0 ) );
				}
				DataManager.Instance.GetPlayerData.setHeroTeam( HeroTeamType.HyperArenaDefence, defenceTeam );
			}
		}

		if( isDefenceTeamSet )
		{
			UI_MainUIManager.Instance.switchPanels(PanelName.SummitPVP);
		}
		else
		{
			TextAlertSystem.Instance.Show(GameOPResultCode.HyperArenaRequestNineHeroes, 1.5f);
		}
	}





	public void onClickExtraStage()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.ExtraStage);
	}


	public void onClickGuardianChest()
	{
        // Refreshes chest data on the server first; the popup opens in the callback whatever the
        // response holds.
        RefreshGuardianChest_ClientRequest request = new RefreshGuardianChest_ClientRequest(
            (Dorvimex.Game.Photon.Operations.RefreshGuardianChestResponse response) =>
            {
                UI_GuardianChestPopup.Instance.Show(true);
            }
        );
        request.DoGOP_SendRequest();
	}

	//ルーレット
	public void onClickRoulette()
	{
        HashSet<PlayerDataType> typeSet = new HashSet<PlayerDataType>();
        typeSet.Add(PlayerDataType.XO_OperationBase);

        GetXDataClientRequest request = new GetXDataClientRequest(typeSet,
            (GetXDataResponse response) =>
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.Roulette);
            }
        );
        request.doGopSendRequest();
	}

	//ギフト
	public void onClickGift()
	{
        HashSet<PlayerDataType> typeSet = new HashSet<PlayerDataType>();
        typeSet.Add(PlayerDataType.XO_OperationBase);

        GetXDataClientRequest request = new GetXDataClientRequest(typeSet,
            (GetXDataResponse response) =>
            {
                UI_XOP_Popup.Instance.Show(XOP_PopupType.Gift);
            }
        );
        request.doGopSendRequest();
	}

    //チュートリアル系列
    public void onClick_TutorailMission()
    {
        HashSet<PlayerDataType> typeSet = new HashSet<PlayerDataType>();
        typeSet.Add(PlayerDataType.XO_OperationBase);

        GetXDataClientRequest request = new GetXDataClientRequest(typeSet,
            (GetXDataResponse response) =>
            {
                XOperationBase tempXopBase = XOperationBaseManager.Instance.GetDataByID(20000);
                UI_TutorialMissionPopup.Instance.Show(tempXopBase);
            }
        );
        request.doGopSendRequest();
    }

	public void joinChatRoom()
	{

		// Removes any earlier subscription before adding, so setSingleChat runs once per message.
		DataManager.Instance.chatData.recieveChatCallback -= setSingleChat;
		DataManager.Instance.chatData.recieveChatCallback += setSingleChat;
		// joinChatSuccessAction runs once the join completes and fills the single-line preview.
		JoinChatRoom_ClientRequest request = new JoinChatRoom_ClientRequest(joinChatSuccessAction);
		request.SendRequest();
	}

	/// <summary>
	/// Wraps the latest stored message in a SendChatMessageEvent, so it takes the same path as live
	/// messages. A null message lets setSingleChat fall back to the welcome text.
	/// </summary>
	void joinChatSuccessAction()
	{
		ChatMessage chatMessageForLeastView =  DataManager.Instance.chatData.getLastChatMessage();

		if ( chatMessageForLeastView == null )
		{
			setSingleChat(null);
		}
		else
		{
			setSingleChat( new SendChatMessageEvent( chatMessageForLeastView ) );	
		}	
	}
		
	/// <summary>
	/// Called for each incoming chat message and by joinChatSuccessAction. With no event or no
	/// message, it builds a system announcement from and to the player, holding the welcome text,
	/// sender data with an empty nickname, and the synchronized time. Otherwise the received
	/// message is shown as it is.
	/// </summary>
	protected void setSingleChat(SendChatMessageEvent chatMessageEvent)
	{		
		ChatMessage chatMessageForLeastView = null;		
		if( chatMessageEvent == null || chatMessageEvent.chatMessage == null )
		{
            PlayerDBEntity systemAnnoucement = new PlayerDBEntity();
            systemAnnoucement.nickname = string.Empty;

            chatMessageForLeastView  = new ChatMessage() {
			                                                chatMessageType = ChatMessageType.SystemAnnouncement,
			                                                senderKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
			                                                recieverkey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
			                                                messageContent = PanelContentExcelManager.GetContentText("Chat_WelcomeMessage"),
			                                                targetPlayerData = new PlayerPartialData(systemAnnoucement),
			                                                messageTime = DataManager.Instance.GetPlayerData.synchronizedNowTime
		}; 				
        }
		else
		{
			chatMessageForLeastView  = chatMessageEvent.chatMessage;		
		}

		singleChatMessage.setData(chatMessageForLeastView);
	}



    #endregion

    #region showData

    /// <summary>
    /// Resets the channel filter to the five listed types, rebuilds the quick window from stored
    /// messages, clears the new-message queue, then calls the base OnShow, which skips this class's
    /// own OnShow override.
    /// </summary>
    void handleShowChatData()
    {
        chatTypeList.Clear();
        chatTypeList.Add(ChatMessageType.Guild);
        chatTypeList.Add(ChatMessageType.ServerWide);
        chatTypeList.Add(ChatMessageType.WhisperSend);
        chatTypeList.Add(ChatMessageType.WhisperRecieve);
        chatTypeList.Add(ChatMessageType.SystemAnnouncement);

        showAllChatData();

        newMessageQueue.Clear();

        base.OnShow();
    }


	/// <summary>
	/// On the first call after login, and not when coming from in game, it appends the welcome
	/// message to the stored system announcement queue and clears isLogin so this happens once. It
	/// then gathers every channel in chatTypeList, sorts them oldest first and takes at most the
	/// last 10. Each message the channel options allow is rewritten for popup markers and added to
	/// the quick window.
	/// </summary>
	public void showAllChatData()
	{
        List<ChatMessage> allMessageList = new List<ChatMessage>();

        if (isLogin && !isFromIngame)
        {
            PlayerDBEntity systemAnnoucement = new PlayerDBEntity();
            systemAnnoucement.nickname = string.Empty;

            ChatMessage welcomeMessageToMe = new ChatMessage()
            {                
                chatMessageType = ChatMessageType.SystemAnnouncement,                                                   
                senderKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
				recieverkey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
				messageContent = PanelContentExcelManager.GetContentText("Chat_WelcomeMessage"),
				targetPlayerData = new PlayerPartialData(systemAnnoucement),
				messageTime = DataManager.Instance.GetPlayerData.synchronizedNowTime
			};

            Queue<ChatMessage> systemAnnoucementMessage = DataManager.Instance.chatData.getMessageByType(ChatMessageType.SystemAnnouncement);
            // Handed back through setChatMessageQueue so later reads of the channel include the
            // welcome message.
            systemAnnoucementMessage.Enqueue(welcomeMessageToMe);
            DataManager.Instance.chatData.setChatMessageQueue(systemAnnoucementMessage, ChatMessageType.SystemAnnouncement);
            isLogin = false;
        }

        foreach (ChatMessageType chatType in chatTypeList)
        {
            Queue<ChatMessage> chatMesageQueue = DataManager.Instance.chatData.getMessageByType(chatType);
            allMessageList.AddRange(chatMesageQueue);
        }
        
        if (allMessageList.Count > 0)
        {
            allMessageList.Sort((x, y) => x.messageTime.CompareTo(y.messageTime));
            
            if (allMessageList.Count > 10)
            {
                // Only the newest ten are visited; with 25 messages, i runs from 15 to 24.
                for (int i = allMessageList.Count - 10; i < allMessageList.Count; i++)
                {
                    if(UI_ChannelOptionPopUp.Instance.isShowMessage(allMessageList[i]))
                    {
                        UpdateChatMessgaeForPopUp(allMessageList[i]);
                        addSingleChatToQuickWindow(allMessageList[i]);
                    }
                }
            }
            else
            {
                foreach (ChatMessage message in allMessageList)
                {
                    if (UI_ChannelOptionPopUp.Instance.isShowMessage(message))
                    {
                        UpdateChatMessgaeForPopUp(message);
                        addSingleChatToQuickWindow(message);
                    }
                }
            }

        }
    }



	/// <summary>
	/// Creates one preview entry with translated content and the target's nickname when present,
	/// then sets the channel tag and label. System announcements replace the sender with the
	/// announce label, and sent whispers show "to : " plus the target's nickname.
	/// </summary>
	protected void addSingleChatToQuickWindow(ChatMessage chatMessage)
	{
        GameObject a = UI_PrefabLoader.Load(PrefabName.ChatSystem_QuickWindow_SItem, chatQuickWindow, GetType());
        ChatSystem_QuckWindow_SItem b = a.GetComponent<ChatSystem_QuckWindow_SItem>();
        string content = UI_ChatSystemPopUp.Instance.getTranslateString(chatMessage.messageContent);
        b.content.text = content;
		if( chatMessage.targetPlayerData != null )
		{
			b.sender.text = chatMessage.targetPlayerData.nickName;
		}
			
		if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
		{
            b.chatType.sprite = UI_ChatSystemPopUp.Instance.systemTag;
            b.sender.text = PanelContentExcelManager.GetContentText("Chat_Announce");
		}
		else if ( chatMessage.chatMessageType == ChatMessageType.ServerWide )
		{
            b.chatType.sprite = UI_ChatSystemPopUp.Instance.worldTag;
		}
		else if ( chatMessage.chatMessageType == ChatMessageType.WhisperRecieve )
		{
            b.chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
		}
		else if (chatMessage.chatMessageType == ChatMessageType.WhisperSend )
		{	
			b.chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
            b.sender.text = "to : " + chatMessage.targetPlayerData.nickName;
		}
		else if (chatMessage.chatMessageType == ChatMessageType.Guild)
		{
            b.chatType.sprite = UI_ChatSystemPopUp.Instance.guildTag;
		}

        // The enum name itself, such as "Guild", is the content key for the label.
        b.chatTypeText.text = PanelContentExcelManager.GetContentText(chatMessage.chatMessageType.ToString());

        // The newest entry goes to the top. Because showAllChatData adds oldest first, the newest
        // ends up first.
        b.transform.SetAsFirstSibling();


        // Each add can push the count over the limit by at most one, so destroying the last,
        // oldest child keeps the window at the maximum. Example: with a maximum of 5, the sixth
        // add destroys the child at index 5.
        if (Instance.chatQuickWindow.transform.childCount > GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_QUICK_WINDOW)
		{
			Transform t = chatQuickWindow.transform.GetChild(Instance.chatQuickWindow.transform.childCount-1);
			UI_PrefabLoader.DestroyGameObject(t.gameObject);
		}
	}



	#endregion

    /// <summary>
    /// The value is stored even when no character exists yet, so the load callback applies it
    /// later.
    /// </summary>
    public void SetCharacterActive(bool isActive)
    {
        shouldCharActive = isActive;
        if (charObject != null)
        {
            charObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// For content starting with either marker, it splits on MAIL_SPECIAL_SPLIT_MARK, dropping
    /// empty pieces, discards the first piece and rejoins the rest with "##". Example: three pieces
    /// become the second and third joined by "##".
    /// </summary>
    private void UpdateChatMessgaeForPopUp(ChatMessage message)
    {
        if (message.messageContent.StartsWith("##ShowPopUp") || message.messageContent.StartsWith("##ShowTextAlert"))
        {
            string[] splitString = message.messageContent.Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, StringSplitOptions.RemoveEmptyEntries);
            // When the split yields a single piece, the array is empty and the content becomes an
            // empty string.
            string[] outputArray = new string[splitString.Length - 1];
            for (int i = 1; i < splitString.Length; i++)
            {
                outputArray[i - 1] = splitString[i];
            }
            message.messageContent = string.Join("##", outputArray);
        }
    }

    /// <summary>
    /// Each time the refresh interval passes, it clears the current dialog, restarts the timer and
    /// asks for a dialog for the player. A Click-condition dialog is kept and any visible bubble is
    /// hidden, so its text waits for a character click. Other dialogs set the bubble text from the
    /// current character's picName and show it. With no dialog, a visible bubble gets the "Hide"
    /// trigger.
    /// </summary>
    void Update()
    {
        // Timed with the device's local clock, not the synchronized server time used elsewhere in
        // this class.
        if (DateTime.Now > this.lastUpdateBubbleTime + GameDefinitions.Instance.DECORATION_DIALOG_REFRESH_TIME)
        {
            this.nowDialog = null;
            this.lastUpdateBubbleTime = DateTime.Now;
            DecorationDialogExcelEntity dialog = DecorationDialogExcelManager.Instance.getDialog(DataManager.Instance.GetPlayerData);
            if (dialog != null)
            {
                this.nowDialog = dialog;

                if (dialog.condition.ContainsKey(DecorationDialogExcelEntity.ConditionType.Click))
                {
                    this.isAbleToClickBubble = true;
                    if (this.chaBubbleAnimator.gameObject.activeSelf)
                    {
                        this.chaBubbleAnimator.SetTrigger("Hide");
                    }
                }
                else
                {
                    // The text is refreshed whether or not the bubble is already visible; a hidden
                    // bubble is also activated.
                    if (this.chaBubbleAnimator.gameObject.activeSelf)
                    {
                        this.chaBubbleText.text = this.nowDialog.GetContentString(DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).excelData.picName);
                    }
                    else
                    {
                        this.chaBubbleText.text = this.nowDialog.GetContentString(DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).excelData.picName);
                        this.chaBubbleAnimator.gameObject.SetActive(true);
                    }
                }
            }
            else if (this.chaBubbleAnimator.gameObject.activeSelf)
            {
                this.nowDialog = null;
                this.chaBubbleAnimator.SetTrigger("Hide");
            }
        }
    }

    /// <summary>
    /// Hides and empties the bubble and restarts the timer, so the next dialog appears one full
    /// interval later.
    /// </summary>
    public void ResetBubble()
    {
        this.nowDialog = null;
        this.chaBubbleText.text = string.Empty;
        this.chaBubbleAnimator.gameObject.SetActive(false);
        this.lastUpdateBubbleTime = DateTime.Now;
    }

    /// <summary>
    /// Shows only a Click-condition dialog's text. Restarting the timer keeps the bubble up for a
    /// full interval before Update replaces it.
    /// </summary>
    public void OnCharacterClick()
    {
        if(this.nowDialog != null && isAbleToClickBubble)
        {
            this.chaBubbleText.text = this.nowDialog.GetContentString(DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).excelData.picName);
            this.chaBubbleAnimator.gameObject.SetActive(true);
            this.lastUpdateBubbleTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Navigates with the dialog's click action and parameter; does nothing while no dialog is
    /// chosen.
    /// </summary>
    public void OnBubbleClick()
    {
        if(this.nowDialog != null)
        {
            NavigationHelper.navigate(this.nowDialog.clickAction, this.nowDialog.clickActionParam);
        }
    }

    public void OnCoopButtonClick()
    {
        UI_CoopRoomListPopUp.Instance.Show(true);
    }
    
    /// <summary>
    /// Called from OnShow, so the daily mission area renews each time the page is shown.
    /// </summary>
    public void renewResourceAction()
    {
        dailyMissionArea.renew();
    }
}
