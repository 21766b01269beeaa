/*
 * Shows one owned hero in detail and runs the actions on it: rank-up, star-up, equip-all,
 * set-leader, awaken and feeding exp. OnLoadConfig reads the hero and show type by position from
 * the same parameter list that CreateConfig and SaveConfig build. RenewDataCustom then refreshes
 * selected parts; its main path re-reads the hero from player data before drawing the header, bars
 * and sub-panels. Each upgrade action first checks the operation locally, asks for confirmation in
 * the yes/no popup, sends a request, and on success refreshes data and plays effects. While an
 * effect plays, isAnimation blocks hero switching and awaken until the matching delayed-call
 * coroutine clears it. The hero model loads asynchronously from an asset bundle, and its animator
 * is kept for click and victory triggers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;

// Functions of detail panel:
// 1) Show hero detail.
// 2) Evolution/starUp.
// 3) RankUp.
// 5) Feed exp. to hero.
// 6) Hero skin change.
public class UI_HeroDetailPanel : MultiUIPanelBase {
    /// <summary>
    /// Stored from the config and written back last by SaveConfig; inside this class it is only
    /// kept and exposed through UIShowType.
    /// </summary>
    public enum ShowType { PlayerControl, GuildMember }

    // ========== ========== ========== ========== ==========
    // Unity
    // ========== ========== ========== ========== ==========
    public Sprite leaderSprite;
    public Sprite notLeaderSprite;
    public UI_HeroDetailSubPanel_SkillUp skillPanel;
    public GameObject SubPanels;
    public string DefaultSubPanel;
    public Image AttributeTypeIcon;
    public Text Name;
    public Image Star;
    public Image RankFrame;
    public GameObject Equipments;
    public Image SoulChipBar;
    public Text SoulChipAmount;
    public Text Level;
    public Text BattlePoint;
    public Text Exp;
    public Image ExpBar;
    /// <summary>
    /// Parent for temporary animation objects from rank-up and raise-up effects; its children are
    /// destroyed whenever the panel hides.
    /// </summary>
    public GameObject AnimationDestroyPool;
    /// <summary>
    /// These button images switch between normal and greyscale materials, and the reminders toggle,
    /// according to the local rank-up and star-up checks.
    /// </summary>
    public Image btnImage_Rankup;
    public Image btnImage_Starup;
    public GameObject rankUpReminder;
    public GameObject starUpReminder;

    // hp data
    public HeroSingleAttribute beforeHeroHp;

    // Local Settings

    [Header("Animation Parameters")]
    public float HeroRaiseUpAnimationDelayTime = 0.1f;

    [Header("Content Settings")]
    public string HeroRankUpContentName = string.Empty;
    /// <summary>
    /// Passed as the content argument of the yes/no popups opened by RankUp_OnClick and
    /// Evolution_OnClick.
    /// </summary>
    public string HeroStarUpContentName = string.Empty;
    public Text StarUpButtonText;
    public Text RankUpButtonText;
    public Text leaderText;
    public Image leaderImage;
    public Text AwakenButtonText;

    // ========== ========== ========== ========== ==========
    // Variables
    // ========== ========== ========== ========== ==========
    public EquipmentHandler m_equipHandler;

    /// <summary>
    /// Every button here gets updateByMain after each RenewHero; those of exact type
    /// UI_TabLevelButton also have their active image turned off when a sub-panel is switched.
    /// </summary>
    public List<UI_GeneralLevelButton> levelButtons = new List<UI_GeneralLevelButton>();

    /// <summary>
    /// Reset through ListTool.resetList each time the previous or next hero button switches heroes.
    /// </summary>
    public List<GameObject> skillLevelUpControl = new List<GameObject>();

    /// <summary>
    /// Clicked on every config load after all sub-panels are hidden, so it decides which tab opens
    /// first.
    /// </summary>
    public UI_TabLevelButton startingTabButton;

    public UI_TabLevelButton skillTabButton;
    public GameObject rankUpEffectArea;
    public GameObject starUpEffectArea;
    // ========== ========== ========== ========== ==========
    // Properties
    // ========== ========== ========== ========== ==========

    private static UI_HeroDetailPanel m_instance;

    /// <summary>
    /// Lazily looks the panel up through the main UI manager; Awake sets the field directly and
    /// OnDestroy clears it so a later access looks it up again.
    /// </summary>
    public static UI_HeroDetailPanel Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroDetailPanel>();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// Replaced by ReGetHero on every main refresh and by getAnotherHero when browsing, so other
    /// methods must read it fresh rather than cache it.
    /// </summary>
    private HeroDBEntity m_currentHero;

    public HeroDBEntity CurrentHero {
        get { return m_currentHero; }
    }

    public UI_HeroDetailSubPanel_DetailAttribute attrSubPanel;
    public UI_HeroDetailSubPanel_SkillUp skillSubPanel;

    private ShowType m_showType;

    public ShowType UIShowType {
        get { return m_showType; }
    }

    /// <summary>
    /// Set true by the rank-up and star-up success actions and set false again in rankUpDelayCall
    /// and starUpDelayCall.
    /// </summary>
    private bool isAnimation = false;

    // 角色模型的初始化大小及最大限制傳縮放大小
    private Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);

    /// <summary>
    /// Requires one of the two sub-panels to be active, because GetShowSubPanel returns null
    /// otherwise.
    /// </summary>
    public string NowSubPanelName {
        get {
            return GetShowSubPanel().GetType().ToString();
        }
    }

    /// <summary>
    /// Container transform for the loaded model; all of its children are destroyed before a new
    /// model is attached and when the panel hides.
    /// </summary>
    public GameObject HeroModel;
    /// <summary>
    /// Null until a model finishes loading; renewHeroModel clears it first, and onLoadABDone sets
    /// it from the loaded model's BattleUnitAI.
    /// </summary>
    private Animator characterAnimator;

    // [V2] Event HIT
    private List<EventHitBuilder> eventToSendList = new List<EventHitBuilder>();

    /// <summary>
    /// Builds the parameter list in Parameter enum order; the sub-panel slot is left null for a
    /// fresh open.
    /// </summary>
    public UIWidgetConfig CreateConfig(HeroDBEntity hero, ShowType showType) {
        UIWidgetConfig newConfig = new UIWidgetConfig(this);
        newConfig.paramList.Add(hero);
        newConfig.paramList.Add(null);
        newConfig.paramList.Add(showType);

        return newConfig;
    }

    /// <summary>
    /// Positional indexes into paramList; CreateConfig, SaveConfig and OnLoadConfig must all keep
    /// this order.
    /// </summary>
    private enum Parameter {
        HeroDBEntity_hero,
        MultiUIPanelBase_subPanel,
        ShowType_showType
    }

    /// <summary>
    /// The hero must be stored before RenewDataCustom, which re-reads it from player data. This
    /// first refresh skips only the resource panel.
    /// </summary>
    protected override void OnLoadConfig(UIWidgetConfig config) {
        base.OnLoadConfig(config);
        m_currentHero = config.GetParamter<HeroDBEntity>((int) Parameter.HeroDBEntity_hero);

        RenewDataCustom(true, true, true, true, false);

        ShowType sType = config.GetParamter<ShowType>((int) Parameter.ShowType_showType);

        m_showType = sType;
        // Hiding everything first leaves only the tab chosen by startingTabButton visible.
        HideAllSubPanels();

        startingTabButton.onClick();

        // Rank and star button states are computed after RenewDataCustom has replaced the hero
        // with its current player-data copy.
        renewRankMask();
        renewStarUp();
    }

    /// <summary>
    /// Mirrors CreateConfig, but stores the sub-panel that is visible right now in the middle slot.
    /// </summary>
    public override UIWidgetConfig SaveConfig() {
        UIWidgetConfig newConfig = new UIWidgetConfig(this);
        newConfig.paramList.Add(m_currentHero);

        MultiUIPanelBase nowSubPanel = GetShowSubPanel();
        newConfig.paramList.Add(nowSubPanel);

        // Save Type => 放最後面, 供日後判斷是如何進來此Panel(作為a層使用)
        newConfig.paramList.Add(m_showType);

        return newConfig;
    }

    /// <summary>
    /// The attribute panel wins if both are active; null is returned when neither is.
    /// </summary>
    private MultiUIPanelBase GetShowSubPanel() {
        if (attrSubPanel.IsActive) {
            return attrSubPanel;
        } else if (skillSubPanel.IsActive) {
            return skillSubPanel;
        }
        return null;
    }

    // ========== ========== ========== ========== ==========
    // Unity Event
    // ========== ========== ========== ========== ==========
    public override void Initialize() {
        base.Initialize();

        attrSubPanel.Initialize();
        skillSubPanel.Initialize();

        // Equipment slot clicks are routed to Equipment_OnClick, which opens the equipment popup
        // only for filled slots.
        m_equipHandler.Initialize(new Action<SingleEquipment>(Equipment_OnClick));
    }

    protected override void OnShow() {
        base.OnShow();
    }

    public void HideAllSubPanels() {
        attrSubPanel.Hide(true);
        skillSubPanel.Hide(true);
    }

    // ========== ========== ========== ========== ==========
    // UI Data
    // ========== ========== ========== ========== ==========
    public override void RenewData() {
        base.RenewData();

        RenewDataCustom(true, true, true, true, true);
    }

    /// <summary>
    /// Each flag enables one part of the refresh. OnLoadConfig passes (true, true, true, true,
    /// false), so everything except the resource panel is refreshed. EvolutionSuccessAction passes
    /// (true, true, false, false, true), which keeps the skills and the model as they are. The
    /// partial resource panel, leader state and awaken label are updated on every call, whatever
    /// the flags.
    /// </summary>
    public void RenewDataCustom(bool updateMain, bool updateAttr, bool updateSkill, bool updateModel, bool updateResource) {
        List<int> pl = new List<int>();
        pl.Add(1);
        pl.Add(61);
        UI_PartialResourcePanel.Instance.Show(pl, true);

        if (updateMain) {
            // The re-read has to come before RenewHero so the header and sub-panels draw the
            // latest rank, star and level.
            ReGetHero();
            RenewHero(CurrentHero);
        }

        if (updateAttr) {
            attrSubPanel.RenewData();
        }

        if (updateSkill) {
            skillSubPanel.RenewData();
        }

        if (updateModel) {
            renewHeroModel();
        }

        if (updateResource) {
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }

        renewLeader();
        AwakenButtonText.text = PanelContentExcelManager.GetContentText("HeroDetail_AwakenButton");
    }

    /// <summary>
    /// Compares the player's leader id with the shown hero and swaps the label and sprite. With no
    /// current hero the previous display is kept.
    /// </summary>
    public void renewLeader() {
        if (m_currentHero != null) {
            if (DataManager.Instance.GetPlayerData.playerDBEntity.LeaderHeroId == m_currentHero.heroId) {
                leaderText.text = PanelContentExcelManager.GetContentText("HeroDetail_AlreadyLeader");
                leaderImage.sprite = leaderSprite;
            } else {
                leaderText.text = PanelContentExcelManager.GetContentText("HeroDetail_SetAsLeader");
                leaderImage.sprite = notLeaderSprite;
            }
        }
    }

    /// <summary>
    /// At maximum star the button becomes a gem-recycle button. It keeps the normal material, and
    /// its reminder appears whenever any soul gems are held. Below maximum, the result of
    /// checkStarUp alone decides the reminder and whether the button is greyed.
    /// </summary>
    public void renewStarUp() {
        if (m_currentHero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO) {
            StarUpButtonText.text = PanelContentExcelManager.GetContentText("Hero_Btn_RecycleGems");
            int soulGemAmount = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentHero.heroExcelEntity.soulGemItemId);
            starUpReminder.SetActive(soulGemAmount > 0);
            UI_Utility.ChangeImageMaterial(btnImage_Starup, MaterialName.GreyScaleMat_Normal);

            return;
        }
        StarUpButtonText.text = PanelContentExcelManager.GetContentText("Hero_Btn_StarUp");
        HeroStarUpGOP hop = new HeroStarUpGOP(m_currentHero.heroId);
        GameOPResultCode result  = hop.checkStarUp(DataManager.Instance.GetPlayerData);
        if(result.IsGeneralSuccsess())
        {
            starUpReminder.SetActive(true);
            UI_Utility.ChangeImageMaterial(btnImage_Starup, MaterialName.GreyScaleMat_Normal);
        }else{
            starUpReminder.SetActive(false);
            UI_Utility.ChangeImageMaterial(btnImage_Starup, MaterialName.GreyScaleMat_GreyScale);
        }
    }

    /// <summary>
    /// HeroRankUpGOP.check writes its outcome to hrgop.result. A general success lights the
    /// reminder and keeps the button in colour; any other result greys the button.
    /// </summary>
    public void renewRankMask() {
        int heroId = m_currentHero.heroId;
        HeroRankUpGOP hrgop = new HeroRankUpGOP(heroId);
        hrgop.check(DataManager.Instance.GetPlayerData);
        if(hrgop.result.IsGeneralSuccsess())
        {
            UI_Utility.ChangeImageMaterial(btnImage_Rankup, MaterialName.GreyScaleMat_Normal);
            rankUpReminder.SetActive(true);
        }else{
            UI_Utility.ChangeImageMaterial(btnImage_Rankup, MaterialName.GreyScaleMat_GreyScale);
            rankUpReminder.SetActive(false);
        }

        RankUpButtonText.text = PanelContentExcelManager.GetContentText("Hero_Btn_RankUp");
    }

    /// <summary>
    /// Looks up the hero with the same id in the current player data, so values changed by a server
    /// response show up in later reads.
    /// </summary>
    public void ReGetHero() {
        if (m_currentHero == null) {
            return;
        }
        PlayerData pData = DataManager.Instance.GetPlayerData;
        HeroDBEntity newHero = pData.getOneHero(m_currentHero.heroId);
        m_currentHero = newHero;
    }

    /// <summary>
    /// A null argument falls back to the current hero; if both are null, nothing is refreshed.
    /// </summary>
    public void RenewHero(HeroDBEntity hero = null) {
        if (hero == null) {
            if (m_currentHero != null) {
                hero = m_currentHero;
            } else {
                return;
            }
        }

        m_currentHero = hero;

        SetParameter();
        renewSubPanels();

        foreach (UI_GeneralLevelButton button in levelButtons) {
            button.updateByMain();
        }
    }

    public void renewSubPanels() {
        attrSubPanel.RenewData();
        skillSubPanel.RenewData();
    }

    /// <summary>
    /// Fills the header, equipment, soul-gem bar, level, fight power and exp from m_currentHero.
    /// The null checks on the UI fields let individual widgets be left unassigned.
    /// </summary>
    public void SetParameter() {
        if (m_currentHero == null || m_currentHero == null)
            return;

        // ========== ========== ========== ========== ==========
        // Top
        if (AttributeTypeIcon != null || AttributeTypeIcon != null) {
            var sh = ImageLoader.LoadHeroAttributeIcon(m_currentHero.heroExcelEntity.heroType);
            if (sh != null) {
                AttributeTypeIcon.sprite = sh;
            }
        }

        if (Name != null || Name != null) {
            Name.text = m_currentHero.heroExcelEntity.getName;
        }

        if (Star != null || Star != null) {
            Star.sprite = ImageLoader.LoadHeroStar(m_currentHero.star, true);
        }

        if (RankFrame != null || RankFrame != null) {
            Sprite image;
            Sprite frame;
            string framePic = m_currentHero.rankDataEntity.framePic;

            // Only the frame output is used, so no icon name is passed.
            ImageLoader.LoadHeroIconAndFrame("", framePic, out image, out frame);
            if (frame != null) {
                RankFrame.sprite = frame;
            }
        }

        m_equipHandler.Renew(m_currentHero);

        // ========== ========== ========== ========== ==========
        // Left
        if (m_currentHero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO) {
            // At or above maximum star, the label shows held gems and the bar uses a fixed divisor
            // of 200. For example, 50 gems fill 0.25, while 300 gems clamp to 1.
            int soulGemAmount = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentHero.heroExcelEntity.soulGemItemId);
            SoulChipAmount.text = PanelContentExcelManager.GetContentText("Hero_AdditionalGems") + soulGemAmount;
            SoulChipBar.fillAmount = Mathf.Clamp01((soulGemAmount) / 200f);
        } else {
            // Below maximum star, the bar is held gems over the next-star price. For example, 30
            // held against a price of 60 fills 0.5 and reads "30 / 60".
            int haveSoulGemCount = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentHero.heroExcelEntity.soulGemItemId);
            int needSoulGemCount = m_currentHero.starPriceEntity.addStarPrice;
            float fillAmount = (float)haveSoulGemCount / (float)needSoulGemCount;
            SoulChipBar.fillAmount = Mathf.Clamp01(fillAmount);

            SoulChipAmount.text = haveSoulGemCount.ToString() + " / " + needSoulGemCount.ToString();
        }

        // The level cap comes from the player's own level data, not from the hero, and is shown as
        // "level/cap".
        int heroMaximumLevel = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.playerLevelData.maximumHeroLevel;
        Level.text = m_currentHero.levelData.level.ToString() + "/" + heroMaximumLevel.ToString();
        // Fight power is floored for display.
        BattlePoint.text = Mathf.Floor(m_currentHero.getFightPower(DataManager.Instance.GetPlayerData, false)).ToString();

        if (Exp != null || Exp != null) {
            // Three cases: no next level means a full bar with the max-level text. Reaching the
            // player-imposed cap also fills the bar, with a different text. Otherwise the bar
            // shows current over next-level exp.
            if (!m_currentHero.levelData.hasNextLevel) {
                Exp.text = PanelContentExcelManager.GetContentText("HeroList_MaxLevel");
                // 最後一級、沒有nextLevelData等於滿等滿經驗
                ExpBar.fillAmount = 1f;
            } else if (m_currentHero.levelData.level >= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.playerLevelData.maximumHeroLevel) {
                Exp.text = PanelContentExcelManager.GetContentText("HeroList_MaxLevelByPlayer");
                ExpBar.fillAmount = 1f;
            }else {
                int nowExp = m_currentHero.levelData.currentExp;
                int maxExp = m_currentHero.levelData.nextLevelExp;
                ExpBar.fillAmount = Mathf.Clamp01((float)nowExp / (float)maxExp);
                Exp.text = nowExp.ToString() + "/" + maxExp.ToString();
                // 如果有下一級的數值、進度條走下一級的比例
            }
        }
        // This runs even when the Exp text is unassigned, so the bar still tracks current over
        // next-level exp whenever the hero can level under the player cap.
        if (ExpBar != null && m_currentHero.levelData.hasNextLevel && m_currentHero.levelData.level < heroMaximumLevel) {
            ExpBar.fillAmount = Mathf.Clamp01((float)m_currentHero.levelData.currentExp / (float)m_currentHero.levelData.nextLevelExp);
        }
    }


    private void clearAnimationDestroyPoolChilds() {
        if (AnimationDestroyPool == null)
            return;

        DestroyAllChildGameObject(AnimationDestroyPool);
    }

    /// <summary>
    /// Cleans up everything the panel spawned: temporary animation objects, running raise-up
    /// animations, the hero model and the equipment plus marks.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        clearAnimationDestroyPoolChilds();
        // after dismiss the right window, so manually kill all the raiseupanimation.
        HeroRaiseAnimationPlayer.Stop();
        if (HeroModel.transform.childCount > 0) {
            for (int i = 0; i < HeroModel.transform.childCount; ++i) {
                UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
            }
        }
        m_equipHandler.closeAllPlusMark();
    }

    // ========== ========== ========== ========== ==========
    // Rank Up
    // ========== ========== ========== ========== ==========
    public void RankUpConfirmAction() {
        // The manager state is set before the null check and goes back to Done only in
        // rankUpDelayCall.
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.AvoidTutorial;
        if (m_currentHero == null) {
            return;
        }
        int heroId = m_currentHero.heroId;

        // The life attribute from before rank-up is kept on the panel for later comparison.
        beforeHeroHp = m_currentHero.getHeroAttributes()
                          .getSingleAttr(AttributeType.Life);

        HeroRankUp_ClientRequest hpcr = new HeroRankUp_ClientRequest(heroId);

        // RankUpSuccessAction runs as the request's success callback.
        hpcr.DoGOp_SendRequest(this.RankUpSuccessAction);

        UI_YesOrNoPopUp.Instance.Hide(true);

        // In debugging mode the success action is also called directly, right after the request is
        // sent.
        if (UI_MainUIManager.Instance.Mode == UI_Mode.Debugging) {
            RankUpSuccessAction();
        }
    }

    /// <summary>
    /// Builds one "attribute +value" line per attribute type. It sums the base values of the
    /// equipment item attributes of a HeroDBEntity made with the current id and the previous rank.
    /// For example, two items giving 10 and 5 of one type produce a single line with +15. The
    /// SortedDictionary keeps the lines ordered by attribute type.
    /// </summary>
    public void RankUpSuccessAction() {
        HeroRankUpAnimation.PlayWithEquipment(Equipments, AnimationDestroyPool);

        var attrDict = new SortedDictionary<AttributeType, int>();
        HeroDBEntity beforeHero = new HeroDBEntity();
        beforeHero.heroId = m_currentHero.heroId;
        beforeHero.rank = m_currentHero.rank - 1;
        foreach (var item in beforeHero.equipItemDict.Values) {
            foreach (var prop in item.excelData.itemAttributes) {
                if (!attrDict.ContainsKey(prop.Key))
                    attrDict.Add(prop.Key, 0);

                attrDict[prop.Key] += prop.Value.baseValue;
            }
        }

        List<string> attributeList = new List<string>();
        foreach (var attrItem in attrDict) {
            string responseString = Localizer.GetLocalization("AttributeTypeCategory", attrItem.Key.ToString(), true);
            responseString = responseString + " +" + attrItem.Value;
            attributeList.Add(responseString);
        }

        // The model is not reloaded here, so the existing animator can play the victory trigger
        // started two lines below.
        RenewDataCustom(true, true, true, false, true);
        renewRankMask();
        HeroRaiseAnimationPlayer.Play(attributeList, HeroRaiseUpAnimationDelayTime, AnimationDestroyPool);

        StartCoroutine(playCharacterAnimatorWithDelay());

        // Blocks next, previous and awaken until rankUpDelayCall runs.
        isAnimation = true;
        rankUpEffectArea.SetActive(true);
    }

    public void showRankUpInfo() {
        StartCoroutine(rankUpDelayCall());
    }

    /// <summary>
    /// Waits to the end of the frame, then shows the popup with the rank change (rank - 1 to rank),
    /// hides the effect, restores the manager state and restarts the model animation.
    /// </summary>
    public IEnumerator rankUpDelayCall() {
        yield return new WaitForEndOfFrame();

        isAnimation = false;
        UI_HeroRankUpPopUp.Instance.Show(m_currentHero, m_currentHero.rank - 1, m_currentHero.rank);
        rankUpEffectArea.SetActive(false);
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
        characterAnimator.SetTrigger("Restart");
    }


    public void RankUpCancelAction() {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    // ========== ========== ========== ========== ==========
    // Starup
    // ========== ========== ========== ========== ==========
    public void EvolutionConfirmAction() {
        // Follows RankUpConfirmAction: tutorial avoidance, a request with EvolutionSuccessAction
        // as callback, hiding the popup, and a direct success call in debugging mode.
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.AvoidTutorial;
        HeroStarUp_ClientRequest hscr = new HeroStarUp_ClientRequest(m_currentHero.heroId);


        hscr.DoGop_AndSendRequest(this.EvolutionSuccessAction);
        UI_YesOrNoPopUp.Instance.Hide(true);
        if (UI_MainUIManager.Instance.Mode == UI_Mode.Debugging) {
            EvolutionSuccessAction();
        }
    }

    public void EvolutionCancelAction() {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    /// <summary>
    /// renewStarUp runs after the refresh has re-read the hero, so the button state reflects the
    /// new star.
    /// </summary>
    public void EvolutionSuccessAction() {
        RenewDataCustom(true, true, false, false, true);
        StartCoroutine(playCharacterAnimatorWithDelay());
        renewStarUp();

       starUpEffectArea.SetActive(true);

        isAnimation = true;
    }

    public void showStarUpInfo() {
        StartCoroutine(starUpDelayCall());
    }

    /// <summary>
    /// Same ending as rankUpDelayCall, but for stars (star - 1 to star). Here the popup is shown
    /// before isAnimation is cleared.
    /// </summary>
    public IEnumerator starUpDelayCall() {
        yield return new WaitForEndOfFrame();
        UI_HeroStarUpPopUp.Instance.Show(m_currentHero, m_currentHero.star - 1, m_currentHero.star);
        isAnimation = false;
        starUpEffectArea.SetActive(false);
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
        characterAnimator.SetTrigger("Restart");
    }

    // ========== ========== ========== ========== ==========
    // [貼到Button上的功能]函數
    // ========== ========== ========== ========== ==========


    public void RankUp_OnClick() {
        // Runs the same local check as renewRankMask; only a successful check opens the
        // confirmation, and any other result code is shown as a text alert.
        int heroId = m_currentHero.heroId;
        HeroRankUpGOP hrgop = new HeroRankUpGOP(heroId);
        hrgop.check(DataManager.Instance.GetPlayerData);
        if(hrgop.result.IsGeneralSuccsess())
        {
            UI_YesOrNoPopUp.Instance.Show(
            UI_YesOrNoPopUp.ShowType.YesOrNo,
            RankUpConfirmAction,
            RankUpCancelAction,
            HeroRankUpContentName, string.Empty);
        }else{
            TextAlertSystem.Instance.Show(hrgop.result);
        }
    }

    /// <summary>
    /// Waits 0.1 seconds before the victory trigger. The animator may still be null if the model
    /// bundle has not finished loading, in which case nothing plays.
    /// </summary>
    private IEnumerator playCharacterAnimatorWithDelay() {
        yield return new WaitForSeconds(0.1f);

        Animator anim = characterAnimator;
        if (anim != null)
            anim.SetTrigger("Victory");
    }

    public void fakebuuton() {
        List<string> attributeList = new List<string>();
        attributeList.Add("test");
        PlayRaiseUpAnimation(attributeList);
    }

    public void PlayRaiseUpAnimation(List<string> attributeList) {
        HeroRaiseAnimationPlayer.Play(attributeList, HeroRaiseUpAnimationDelayTime, AnimationDestroyPool);
    }

    /// <summary>
    /// The type test is exact, so subclasses of UI_TabLevelButton keep their active image. A name
    /// other than "DetailAttribute" or "SkillUp" leaves both sub-panels hidden.
    /// </summary>
    public void ShowSubPanel_OnClick(string panelName) {
        foreach (UI_GeneralLevelButton button in levelButtons) {
            if (button.GetType() == typeof(UI_TabLevelButton)) {
                ((UI_TabLevelButton)button).activeImage.enabled = false;
            }
        }

        HideAllSubPanels();
        if (panelName == "DetailAttribute") {
            attrSubPanel.SetActive(true);
        } else if (panelName == "SkillUp") {
            skillSubPanel.SetActive(true);
        }
    }

    public void Evolution_OnClick() {
        // Only an exact match with the maximum star is rejected here, with SystemNotAvalible; any
        // other star goes through checkStarUp.
        if (m_currentHero.star != GameDefinitions.Instance.MAX_STAR_OF_HERO) {
            HeroStarUpGOP hrgop = new HeroStarUpGOP(m_currentHero.heroId);
            GameOPResultCode result = hrgop.checkStarUp(DataManager.Instance.GetPlayerData);
            if (result.IsGeneralSuccsess())
            {
                UI_YesOrNoPopUp.Instance.Show(
                    UI_YesOrNoPopUp.ShowType.YesOrNo,
                    EvolutionConfirmAction,
                    EvolutionCancelAction,
                    HeroStarUpContentName, string.Empty);
            }else{
                TextAlertSystem.Instance.Show(result);
            }
        } else {
            TextAlertSystem.Instance.Show(GameOPResultCode.SystemNotAvalible);
        }
    }

    public void GetSoulChip_OnClick() {
        UI_HeroGetFromPopUp.Instance.Show(m_currentHero.heroExcelEntity);
    }

    /// <summary>
    /// The cancel lambda only closes the popup; confirming runs equipAll_Confirm.
    /// </summary>
    public void EquipAll_OnClick() {
        string confirmText = PanelContentExcelManager.GetContentText("HeroEquipAll_ConfirmText");
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
            equipAll_Confirm, () => { UI_YesOrNoPopUp.Instance.Hide(true); },
            confirmText, string.Empty);
    }

    /// <summary>
    /// Checks every slot in the hero's equipment dictionary with checkCombineAndEquip. All passing
    /// slots go into one combined request, and each of those slots then plays its equip animation.
    /// Nothing is sent when no slot passes, but the popup still closes.
    /// </summary>
    private void equipAll_Confirm() {
        List<int> confirmEquipPos_Index = new List<int>();
        List<int> setEquipAnimPosList = new List<int>();

        foreach (var i in m_currentHero.equipItemDict) {
            var response = UI_Utility.checkCombineAndEquip(m_currentHero, i.Key, true, true, true);
            if (response.IsGeneralSuccsess())
            {
                confirmEquipPos_Index.Add(i.Key);
                var se = m_equipHandler.equipList[i.Key];

                setEquipAnimPosList.Add(i.Key);
            }
        }

        if (confirmEquipPos_Index.Count > 0) {
            var equipItemRequest = new HeroCombineAndEquip_ClientRequest
                (m_currentHero, confirmEquipPos_Index, this.onHeroCAndECallback);

            equipItemRequest.DoGop_AndSenRequest();
            // The refresh runs straight after sending, without waiting for onHeroCAndECallback.
            RenewDataCustom(true, true, false, false, true);
        }

        foreach (int slotIndex in setEquipAnimPosList) {
            m_equipHandler.equipList[slotIndex].setEquipAnimation();
        }

        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    /// <summary>
    /// Shows a system error alert when the response is not identical, then still goes on. It
    /// gathers the combine materials of every slot that succeeded and logs them as a deleted-item
    /// analytics event for the hero.
    /// </summary>
    public void onHeroCAndECallback(HeroCombineAndEquip_ClientRequest cr) {
        if (!cr.isIdentical) {
            TextAlertSystem.Instance.Show(GameOPResultCode.SystemError);
        }

        List<ItemDBEntity> materialItemList = new List<ItemDBEntity>();

        foreach (var eir in cr.response.equipItemResult) {
            if (eir.Value.IsGeneralSuccsess())
            {
                // Combine material.
                ItemDBEntity combineE
                    = new ItemDBEntity(cr.hero.equipItemDict[eir.Key].itemId, 1); // Construct.

                // Combine material.
                materialItemList.AddRange(combineE.excelData.combineMatrialsItemList);
            }
        }

        var dimensions = DataManager.Instance.GetDimensionDic();
        dimensions.Add(DimensionName.ScreenName, PathName.HeroDetail.ToString());
        dimensions.Add(DimensionName.HeroId, cr.hero.heroId.ToString());
        dimensions.Add(DimensionName.GainOrDelete, "Delete");
        dimensions.Add(DimensionName.OpName, "HeroEquipItemOperation");

        var metricList = Utility.GetMetricDicByItemList(materialItemList);

        GoogleAnalyticsV4.instance.LogEvent("Hero", "Equip", "HeroId:" + cr.hero.heroId, 0, dimensions, metricList);
    }

    /// <summary>
    /// Replaces the model children with a fresh instance from SpineModelLoader. The root stays at
    /// unit scale and the first child gets CharacterModelScaleSize, so the loaded prefab needs at
    /// least one child.
    /// </summary>
    private void SetModelToUI(string modelName) {
        if (HeroModel.transform.childCount > 0) {
            for (int i = 0; i < HeroModel.transform.childCount; ++i) {
                UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
            }
        }

        GameObject heroModel = SpineModelLoader.LoadCharacter(modelName);

        if (heroModel != null) {
            GameObject heroSprite = GameObject.Instantiate(heroModel) as GameObject;
            if (heroSprite != null) {
                heroSprite.transform.SetParent(HeroModel.transform);
                heroSprite.transform.localScale = Vector3.one;
                heroSprite.transform.localPosition = Vector3.zero;

                GameObject childSprite = heroSprite.transform.GetChild(0).gameObject;
                childSprite.transform.localScale = CharacterModelScaleSize;
            }
        }
    }

    public void PreviousButton_OnClick() {
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }


    /// <summary>
    /// Empty slots do nothing; filled ones open the equipment popup for this hero and slot.
    /// </summary>
    public void Equipment_OnClick(SingleEquipment se) {
        if (se.itemObj.item != null) {
            UI_NewEquipmentPopUp.Instance.Show(m_currentHero, se.equipPos, null, se);
        }
    }

    /// <summary>
    /// The order is that of the player's hero dictionary values.
    /// </summary>
    private List<HeroDBEntity> getHeroList() {
        PlayerData pData = DataManager.Instance.GetPlayerData;
        var allhero = pData.heroDictionary;
        List<HeroDBEntity> result = allhero.Values.ToList();

        return result;
    }

    /// <summary>
    /// Returns false with index 0 when there is no current hero or it is not in the list.
    /// </summary>
    private bool getCurrentHeroListIndex(out int currentIndex) {
        currentIndex = 0;
        if (m_currentHero == null) {
            return false;
        }


        List<HeroDBEntity> heroList = getHeroList();
        for (int i = 0; i < heroList.Count; ++i) {
            HeroDBEntity hero = heroList[i];
            if (m_currentHero.heroId == hero.heroId) {
                currentIndex = i;
                return true;
            }
        }

        return false;
    }

    public void NextHeroButton_OnClick() {
        if (isAnimation == false) {
            getAnotherHero(true);
            ListTool.resetList(skillLevelUpControl);
        }
    }

    public void PreviousHeroButton_OnClick() {
        if (isAnimation == false) {
            getAnotherHero(false);
            ListTool.resetList(skillLevelUpControl);
        }
    }


    /// <summary>
    /// Steps through the shared hero ordering with wrap-around and skips ids the player does not
    /// own. For example, with 5 ids, index 0 and step -1 gives (0 - 1 + 5) % 5 = 4. If the current
    /// id is missing, IndexOf gives -1, so "next" starts at index 0. At least one id in the
    /// ordering must be owned.
    /// </summary>
    public void getAnotherHero(bool isNext) {
        int heroId = m_currentHero.heroId;

        var showOrder = DataManager.Instance.orderingHeroForHeroList;
        List<int> showList = (from h in showOrder select h.id).ToList();
        int index = showList.IndexOf(heroId);
        int step = isNext ? 1 : -1;

        HeroDBEntity hero = null;
        while (hero == null) {
            index = (index + step + showList.Count) % showList.Count;
            int nextHeroId = showList[index];

            if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(nextHeroId)) {
                hero = DataManager.Instance.GetPlayerData.heroDictionary[nextHeroId];
            }
        }

        m_currentHero = hero;

        // Everything except the resource panel is refreshed, including a model reload for the new
        // hero.
        RenewDataCustom(true, true, true, true, false);
    }

    public void onClickFeedExp() {
        UI_FeedExpPopUp.Instance.Show(CurrentHero);
    }

    /// <summary>
    /// Clears the animator and the old model, then asks for the bundle named heroPrefab +
    /// ".unity3d". Loading starts only when that name is listed in the patcher's new bundle
    /// versions; otherwise the model area stays empty. The load runs as a coroutine that ends in
    /// onLoadABDone.
    /// </summary>
    private void renewHeroModel() {
        this.characterAnimator = null;
        // Destroy Old
        if (HeroModel.transform.childCount > 0) {
            for (int i = 0; i < HeroModel.transform.childCount; ++i) {
                UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
            }
        }

        // Model
        if (m_currentHero != null && m_currentHero.heroExcelEntity != null) {
            var heroPrefab = m_currentHero.heroExcelEntity.heroPrefab;

            // Load
            string abName = heroPrefab + ".unity3d";
            if(DorvimexAssetBundlePatcher.Instance.newBundleVersion.bundleVersions.ContainsKey(abName) == true){
                var aBundle = DorvimexAssetBundlePatcher.Instance.newBundleVersion.bundleVersions[abName];
                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, aBundle.version, aBundle.crcCode, true, onLoadABDone));
            }
        }
    }
    /// <summary>
    /// Strips the bundle extension to get the folder for the prefab path template. Children are
    /// destroyed again after instantiation, because an earlier load may have attached a model in
    /// the meantime.
    /// </summary>
    public void onLoadABDone(string abName){
        string raceString = abName.Replace(".unity3d", string.Empty);
        string assetTypePath = "_Character_";
        string assetPath = "Assets/Media/Ingame/Character/" + raceString + "/{0}.prefab";

        GameObject heroModel = DorvimexAssetBundleReader.LoadAsset<GameObject>(assetTypePath, assetPath, abName);

        GameObject heroSprite = GameObject.Instantiate(heroModel) as GameObject;
        if(heroSprite != null){
            if (HeroModel.transform.childCount > 0) {
                foreach (Transform child in HeroModel.transform) {
                    UI_PrefabLoader.DestroyGameObject(child.gameObject);
                }
            }
            heroSprite.transform.SetParent (HeroModel.transform);
            heroSprite.transform.localScale = CharacterModelScaleSize;
            heroSprite.transform.localPosition = Vector3.zero;

            BattleUnitAI bua = heroSprite.GetComponent<BattleUnitAI>();
            // The animator is taken before BattleUnitAI is destroyed below. The UI sorting layer
            // and order 29 place the model among the UI elements.
            this.characterAnimator = bua.m_animator;
            bua.setSortingLayer("UI");
            bua.setSortingLayerOrder(29);

            Renderer[] meshRenderer = heroSprite.GetComponentsInChildren<Renderer>();
            foreach(var item in meshRenderer){
                // Each shared material's shader is replaced by the one Shader.Find returns for the
                // same shader name.
                Material[] mat = item.sharedMaterials;
                for (var i = 0; i < mat.Length; i++) {
                    mat[i].shader = Shader.Find(mat[i].shader.name);
                }
            }

            // Skins are tried in list order and each one found is set, so the last existing skin
            // in the list is the one left on the skeleton.
            List<string> skin = m_currentHero.heroAwakenExcelEntity.skin;
            SkeletonRenderer sr = bua.getSkeleton();
            for (int i = 0; i < skin.Count; ++i) {
                Spine.Skin skinCheck = sr.skeleton.Data.FindSkin(skin[i]);
                if(skinCheck != null){
                    sr.skeleton.SetSkin(skin[i]);
                }
            }
            // Physics and AI components are removed so the model only displays and animates in the
            // panel.
            Destroy(heroSprite.GetComponent<Rigidbody2D>());
            Destroy(heroSprite.GetComponent<BoxCollider2D>());
            Destroy(heroSprite.GetComponent<BattleUnitAI>());
        }
        // The bundle is unloaded once the instance exists; delayShow then reveals the model.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);
        StartCoroutine(delayShow(heroSprite));
    }
    /// <summary>
    /// Parks the model far off screen at (1000, 1000) for one fixed update, then moves it back to
    /// the origin. The null check covers a model destroyed during that wait.
    /// </summary>
    public IEnumerator delayShow(GameObject charObj){
        charObj.transform.localPosition = new Vector3(1000f, 1000f, 0);
        yield return new WaitForFixedUpdate();
        if(charObj != null){
            charObj.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Picks one of three triggers at random. The integer Range(0, 2) gives 0 or 1, so SkillIndex
    /// is 0 or 0.5.
    /// </summary>
    public void HeroModel_OnClick() {
        if (characterAnimator != null) {
            string[] actions = {"Attack", "Skill", "Victory"};
            int pickIndex = UnityEngine.Random.Range(0, actions.Length);
            float skillIndex = UnityEngine.Random.Range(0, 2) * 0.5f;
            characterAnimator.SetFloat("SkillIndex", skillIndex);
            characterAnimator.SetTrigger(actions[pickIndex]);
        }
    }

    /// <summary>
    /// Opens the awaken panel for the shown hero unless an upgrade effect is still playing.
    /// </summary>
    public void onClickAwaken() {
        if (isAnimation == false) {
            UI_MainUIManager.Instance.switchPanels(
                PanelName.HeroAwakenPanel, true,
                m_currentHero, null, null, null, null, null);
        }
    }

    /// <summary>
    /// Full refresh, including the resource panel and a model reload.
    /// </summary>
    public void EquipAction() {
        RenewData();
    }

    public void itemNotEnoughAction() {
    }


    public void showMidasAfterResponseConfirm() {
        UI_YesOrNoPopUp.Instance.Hide(true);
        UI_MidasHandPopUp.Instance.Show(true);
    }

    public void showMidasAfterResponseCancel() {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void onClickSetLeader() {
        SetLeaderClientRequest opcr = new SetLeaderClientRequest(CurrentHero.heroId, setLeaderCallback);
        opcr.doGopSendRequest();
    }

    /// <summary>
    /// Every result code is shown as an alert. On success the leader id is updated locally so
    /// renewLeader shows the new state without waiting for a fresh fetch.
    /// </summary>
    public void setLeaderCallback(SetLeaderResponse response) {
        TextAlertSystem.Instance.Show(response.resultCode);

        if (response.resultCode.IsGeneralSuccsess()) {
            DataManager.Instance.GetPlayerData.playerDBEntity.LeaderHeroId = m_currentHero.heroId;
            renewLeader();
        }
    }

    /// <summary>
    /// Sets the instance as soon as the object wakes, so Instance needs no manager lookup while
    /// this panel exists.
    /// </summary>
    private void Awake() {
        m_instance = this;
    }

    private void OnDestroy() {
        m_instance = null;
    }

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
        if (eventToSendList.Count > 0) {
        }
    }
}
