using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What each scene of the game holds at its root, and the prefabs that the game loads from
    /// Resources by path, registered with the Unity stand-in. No scene file exists: each scene is its
    /// root objects with their controller components; the stand-in fills the controllers' other
    /// serialized fields with blank objects.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The scenes that the start does not reach, with the controller that each one holds; added
        /// by name, so that a controller left out of the build leaves its scene empty.
        /// </summary>
        static readonly string[,] OtherScenes =
        {
            { "Temp_FakeData", "IngameFakeDataPrepare" },
            { "FakeInGame", "UI_FakeInGameController" },
            { "Temp_FakePVP", "PVPFakeDataPrepare" },
            { "TutorialStartingScene", "TutorialStartingSceneController" },
            { "Temp_FakeFarQuest", "FarQuestFakeDataPreparer" },
            { "Temp_FakeSummitPVP", "SummitPVPDataPrepare" },
            { "CoopDisconnect", "CoopDisconnectManager" },
            { "TimeOutDisconnect", "TimeoutReconnect_Manager" },
        };

        /// <summary>
        /// The PrefabLoader/ rows whose component is not named as the row: the component (or
        /// components) that the game's callers ask of the loaded object.
        /// </summary>
        static readonly Dictionary<string, Type[]> PrefabComponents = new Dictionary<string, Type[]>
        {
            { "Equipment_PopUpSubPanel_GetFromSubPanel_SItem", new[] { typeof(Equipment_PopUpPanel_GetFromSubPanel_SItem) } },
            { "Equipment_PopUpSubPanel_CombineSubPanel_SItem", new[] { typeof(Equipment_PopUpPanel_CombineSubPanel_SItem) } },
            { "Equipment_PopUpSubPanel_CombineAndGetFrom_SItem", new[] { typeof(EquipmentSubPanel_CombineAndGetFrom_SItem) } },
            { "MailListItem", new[] { typeof(MailPrefab) } },
            { "GuildRequestMember", new[] { typeof(GuildMember) } },
            { "GuildMemberDetail", new[] { typeof(GuildMember) } },
            { "InvitedPlayer", new[] { typeof(FriendListSItem) } },
            { "InvitedListSItem", new[] { typeof(FriendListSItem) } },
            { "FriendListAcceptSItem", new[] { typeof(FriendListSItem) } },
            { "SelectGuildIconItem", new[] { typeof(IconPrefab) } },
            { "MyMercenaryListItem", new[] { typeof(MercenaryList) } },
            { "AllyMercenaryListItem", new[] { typeof(AllMercenaryDetail) } },
            { "DailyBonusItem", new[] { typeof(SignInItem) } },
            { "FeedExpItem", new[] { typeof(ExpItemObject) } },
            { "GachaInfo_SItem", new[] { typeof(GachaInfoSItem) } },
            { "ChatSystem_PopUpPanelGeneral_SItem", new[] { typeof(ChatSystem_PopUpPanel_SItem) } },
            { "CampaignEpisodeItem", new[] { typeof(CampaignEpisode_SItem) } },
            { "campaignBonusItem", new[] { typeof(CampaignBonusItem) } },
            { "BattleResultItem", new[] { typeof(ItemObject) } },
            { "EnchantUnlockCondition", new[] { typeof(EnchantUnlockObject) } },
            { "ChatSystem_QuickWindow_SItem", new[] { typeof(ChatSystem_QuckWindow_SItem) } },
            { "AwakenItemObject", new[] { typeof(AwakenMaterialObject) } },
            { "XopRankMember", new[] { typeof(RankMember) } },
            { "TextOnlySItem", new[] { typeof(TextOnly_SItem) } },
            { "CampaignStageBlock", new[] { typeof(NewCampaignStageBlock), typeof(Image) } },
            { "CampaignStarAnimation", new[] { typeof(CampaignStarAnimation_SItem) } },
            { "EpisodeTab", new[] { typeof(TabButton) } },
            { "CoopTab", new[] { typeof(TabButton) } },
            { "XOperation_TutorialMission_SItem", new[] { typeof(XOperation_Mission_SItem) } },
            { "HeroRaiseUpAnimationText", new[] { typeof(Text), typeof(Animator) } },
            { "GetEquippedEffect", new[] { typeof(Animator) } },
            { "SpecialGacha", new[] { typeof(Animator) } },
            // The draw's effects, each with the receiver of its clip's events (Events).
            { "Gacha_Start_effect_01", new[] { typeof(UI_GachaStartEffect) } },
            { "Gacha_Start_effect_02", new[] { typeof(UI_GachaStartEffect) } },
            { "Gacha_Start_effect_03", new[] { typeof(UI_GachaStartEffect) } },
            { "Gacha_open_effect_N", new[] { typeof(UI_GachaOpenEffect) } },
            { "Gacha_open_effect_R", new[] { typeof(UI_GachaOpenEffect) } },
            { "Gacha_open_effect_SR", new[] { typeof(UI_GachaOpenEffect) } },
            { "Gacha_open_effect_UR", new[] { typeof(UI_GachaOpenEffect) } },
        };

        /// <summary>
        /// What the scene's and prefabs' objects hold beyond the filler's blank objects, which the
        /// game's code finds there by GetComponent or by their own Instance: on the object of the
        /// owner's field (a component's or a GameObject's; its own object when the field is null) the component itself (children 0),
        /// or that many children holding it (a panel's sub-panels, a row of button slots), added to
        /// the owner's list when the field is one (the slots of a list the prefab fills).
        /// </summary>
        static readonly (Type owner, string field, Type component, int children)[] Holds =
        {
            (typeof(RankMember), "txtRank", typeof(global::Gradient), 0),
            (typeof(UI_RankingPanel), "xopButtonArea", typeof(XOPLeaderBoardSItem), 3),
            (typeof(XOPLeaderBoardSItem), null, typeof(Button), 0),
            (typeof(XOPLeaderBoardSItem), "activityTime", typeof(UI_XOperation_Timer), 0),
            (typeof(UI_ScrapCombinePanel), null, typeof(UI_ScrapCombineSubPanel), 1),
            (typeof(InsideMovingPanel), "leftArea", typeof(NewCampaignChapter), 0),
            (typeof(InsideMovingPanel), "middleArea", typeof(NewCampaignChapter), 0),
            (typeof(InsideMovingPanel), "rightArea", typeof(NewCampaignChapter), 0),
            (typeof(ShopPanel_SItem), "soldOutObj", typeof(Image), 0),
            (typeof(UI_ChatSystemPopUp), "Grid", typeof(GridLayoutGroup), 0),
            (typeof(HeroListPanel_SummonedSItem), "reminder", typeof(Image), 0),
            (typeof(HeroListPanel_SummonedSItem), "evoBar", typeof(Image), 0),
            (typeof(HeroListPanel_UnsummonedSItem), "reminder", typeof(Image), 0),
            (typeof(HeroListPanel_UnsummonedSItem), "SoulChipBar", typeof(Image), 0),
            (typeof(UI_HeroDetailPanel), "m_equipHandler", typeof(SingleEquipment), 6),
            (typeof(UI_EnchantPanel), "unlockPanel", typeof(EnchantUnlockArea), 0),
            (typeof(UI_EnchantPanel), "attributePanel", typeof(EnchantAttributeArea), 0),
            (typeof(UI_PaymentPopUp), null, typeof(UI_PaymentPopUp_VIP), 1),
            (typeof(UI_PaymentPopUp), null, typeof(UI_PaymentPopUp_OnSale), 1),
            (typeof(InsideMovingPanel), "leftArea", typeof(VIP_Rule_SItem), 0),
            (typeof(InsideMovingPanel), "middleArea", typeof(VIP_Rule_SItem), 0),
            (typeof(InsideMovingPanel), "rightArea", typeof(VIP_Rule_SItem), 0),
            (typeof(ChapterBonusBar), null, typeof(Animator), 0),
            (typeof(ChapterBonusChest), null, typeof(Animator), 0),
            // The sweep result's scroll view, which its rows' looper scrolls (from its placed behaviour).
            (typeof(UI_NewSweepResultPopUp), "scrollViewObject", typeof(ScrollRect), 0),
            // The far quest's map: its places of opponents and of the chests between them.
            (typeof(UI_NewFarQuestPanel), "enemyParent", typeof(FarQuestEnemyItem), 3),
            (typeof(UI_NewFarQuestPanel), "boxParent", typeof(FarQuestBoxItem), 3),
            // A guild row's button; a guild member's detail buttons, each checked by guild position.
            (typeof(GuildListItem), null, typeof(Button), 0),
            (typeof(UI_FriendDetailPopUp), "addButton", typeof(UI_GuildCheck), 0),
            (typeof(UI_FriendDetailPopUp), "giveMasterButton", typeof(UI_GuildCheck), 0),
            (typeof(UI_FriendDetailPopUp), "changeRankButton", typeof(UI_GuildCheck), 0),
            // The friend pop-up's invite tab.
            (typeof(UI_FriendListPopUp), "inviteArea", typeof(InviteArea), 0),
            // The win panel's data, whose level a level-up after the fight resets.
            (typeof(UI_NewBattleResultWin), "dataObject", typeof(UI_BattleWinData), 0),
        };

        /// <summary>
        /// The lists of objects that a scene or prefab holds in a list field (the enchant panel's
        /// weapon pictures, the awaken panel's tiers): that many children of the owner, each with
        /// the list's component, in the list.
        /// </summary>
        static readonly (Type owner, string field, int count)[] Lists =
        {
            (typeof(UI_EnchantPanel), "weaponImage", 3),
            (typeof(UI_HeroAwakenPanel), "tierList", 1),
            (typeof(UI_GuardianChestPopup), "sitemList", 2),
            // The summit fight's team places (a hero each, HEROES_PER_TEAM) and its round numbers (three teams).
            (typeof(SummitPVPMemberInfoController), "myTeam", 3),
            (typeof(SummitPVPMemberInfoController), "enemyTeam", 3),
            (typeof(SummitWaveController), "numTextList", 3),
            // The arena's and the summit arena's opponent places (a set of three opponents).
            (typeof(UI_PvPPanel), "uiOpponents", 3),
            (typeof(UI_SummitPVPPanel), "uiOpponents", 3),
            // The summit's three teams of three: the player's defence, the team arrange's places.
            (typeof(UI_SummitPVPPanel), "heroTeamList", 3),
            (typeof(NewToolTip_SummitPVPHeroTeam), "heroObjects", 3),
            (typeof(UI_SummitTeamArrangePanel), "enemeyHeroObjects", 3),
            (typeof(UI_SummitTeamArrangePanel), "yourHeroObjects", 3),
            (typeof(UI_PVPResultWinPopup), "heroObjects", 3),
        };

        /// <summary>
        /// The prefabs' buttons: a component whose object's click calls that public handler of it
        /// (a row's or slot's item, tapped).
        /// </summary>
        static readonly (Type owner, string handler)[] Buttons =
        {
            (typeof(ItemObject), "OnClick"),
            (typeof(RealHeroObject), "onClick"),
        };

        /// <summary>
        /// Objects of a scene's or prefab's field (null: the owner's own object) that sit in the tree
        /// as the first child of another field's object, which takes their place when the filler put
        /// it inside them: the hero detail's equipment slots inside the Equipments that its rank-up
        /// animation copies, a self-sizing grid inside its scroll view (the grid empties its children).
        /// </summary>
        static readonly (Type owner, string field, string parent)[] Under =
        {
            (typeof(UI_HeroDetailPanel), "m_equipHandler", "Equipments"),
            (typeof(GridLayoutAutoAdjust), null, "scrollRect"),
            // The friend pop-up's list inside the area that its friend and asking tabs show.
            (typeof(UI_FriendListPopUp), "friendListArea", "friendArea"),
        };

        /// <summary>
        /// The tabs of the tab lists (UI_RefreshScrollView_TabPanel), which build their rows when a
        /// tab activates: each tab a TabButton under the list's TabButtons, named and with the
        /// Parameter that its TabButton_OnClick reads, in its TabSwitcher's list.
        /// </summary>
        static readonly (Type panel, string[] tabs)[] Tabs =
        {
            (typeof(UI_HeroListSubPanel), new[] { "All" }),
            (typeof(UI_ItemListSubPanel), new[] { "All" }),
            (typeof(UI_ScrapCombineSubPanel), new[] { "All" }),
        };

        /// <summary>
        /// The panels whose prefab holds its sub panels or tabs as children, listed in a field in the
        /// order that the panel reads them (the owner's type, its field, the children's types).
        /// </summary>
        static readonly (Type owner, string field, Type[] children)[] ChildLists =
        {
            (typeof(UI_GuildCreateOrJoinPanel), "subPanels", new[] { typeof(UI_GuildPartialInfoSubPanel), typeof(UI_GuildListSubpanel) }),
            (typeof(UI_Guild_NewPanel), "subPanels", new[] { typeof(UI_GuildInfoPanel), typeof(UI_GuildMembersPanel),
                typeof(UI_GuildMissionsPanel), typeof(UI_GuildDungeonsPanel), typeof(UI_GuildSettingsPanel) }),
            (typeof(UI_GuildPartialInfoSubPanel), "tabs", new[] { typeof(UI_GuildPanelTabs), typeof(UI_GuildPanelTabs) }),
            // A campaign stage's three star places; a chapter's star bar, a bar and a chest per
            // bonus (three at most); the win panel's three star rules.
            (typeof(NewCampaignStageBlock), "imgSlot", new[] { typeof(Image), typeof(Image), typeof(Image) }),
            (typeof(NewCampaignChapterBonus), "chapterBonusBars", new[] { typeof(ChapterBonusBar), typeof(ChapterBonusBar), typeof(ChapterBonusBar) }),
            (typeof(NewCampaignChapterBonus), "chapterBonusChests", new[] { typeof(ChapterBonusChest), typeof(ChapterBonusChest), typeof(ChapterBonusChest) }),
            (typeof(UI_NewBattleResultWin), "conditionString", new[] { typeof(Text), typeof(Text), typeof(Text) }),
            // The coop room's panel per player of a room (its MaxPlayers: 3).
            (typeof(UI_CoopRoomPanel), "coopPlayerInfoPanel", new[] { typeof(CoopPlayerInfoPanelController), typeof(CoopPlayerInfoPanelController), typeof(CoopPlayerInfoPanelController) }),
        };

        /// <summary>
        /// The state machine behaviours that no code asks an animator for, each on the animator of
        /// the object whose code plays it (the owner's field's object: a pop-up's container, an
        /// effect; the owner's own object with no field), on the state of that prefab's controller
        /// asset that it sits on: the state that the code sends the animator to (its trigger), or,
        /// none named, the entry state of an effect that plays once when the code shows it (hidden
        /// in the prefab until then).
        /// </summary>
        static readonly (Type owner, string field, Type behaviour, string state)[] Placed =
        {
            (typeof(UI_HeroDetailPanel), "rankUpEffectArea", typeof(RankUpAnimationExitState), null),
            (typeof(UI_HeroDetailPanel), "starUpEffectArea", typeof(StarUpAnimationExitState), null),
            (typeof(UI_NewBattleResultWin), "dataGroup", typeof(BattleResultAfterStar), null),
            (typeof(AwakenMaterialObject), "materialAnimation", typeof(AnimationEnter_AwakenMaterial), null),
            (typeof(UI_EnchantPanel), "effectUnit", typeof(AnimationEnter_InActiveGameObjectState), null),
            (typeof(HeroLevelUpAnimator), null, typeof(AnimationEnter_DestroyGameObjectBehavior), "Start"),
            (typeof(GachaResultSItem), null, typeof(AnimationEnter_GachaAfterFlip), "Show"),
            (typeof(DailyAndAchievement_SItem), "completeCheck", typeof(AnimationEnter_RenewDaily), "Show"),
            (typeof(UI_NewSweepResultPopUp), "container", typeof(NewSweepResult_ShowOverBehavior), "Show"),
            (typeof(UI_FarquestResult), "container", typeof(AnimationEnter_FarquestAnimation), "Show"),
            (typeof(PVPTrophyRankUPPopup), "container", typeof(AnimationEnter_PVPTrophy), "Show"),
            (typeof(UI_PlayerLevelUpAnimationPopUp), "container", typeof(TeamUpEnterInactive), "Show"),
            // The pop-ups that their closing state (Hide(true): the "Hide" trigger) hides.
            (typeof(UI_ChapterOpenPopUp), "container", typeof(AnimationEnter_ChapterOpen), "Hide"),
            (typeof(UI_ChapterClearPopUp), "container", typeof(AnimationEnter_ChapterClear), "Hide"),
            (typeof(UI_GachaShowHeroPopUp), "container", typeof(AnimationEnter_GachaAnimationDone), "Hide"),
            (typeof(UI_GetDiamondPopup), "container", typeof(UI_AnimatonEnter_GetDiamondPopup), "Hide"),
            (typeof(UI_GetVIPItemPopUp), "container", typeof(UI_AnimatonEnter_GetVIPItemPopUp), "Hide"),
            // A pop-up's closing state that hides its container and updates the dimmed background
            // once left (MultiUIPopUpPanel leaves both to an animator), where no other behaviour does.
            (typeof(UI_NewSweepResultPopUp), "container", typeof(AnimationExit_InActiveGameObjectState), "Hide"),
            (typeof(UI_NewSweepResultPopUp), "container", typeof(AnimationExit_UpdateBlackBackground), "Hide"),
            (typeof(UI_FarquestResult), "container", typeof(AnimationExit_InActiveGameObjectState), "Hide"),
            (typeof(UI_FarquestResult), "container", typeof(AnimationExit_UpdateBlackBackground), "Hide"),
        };

        /// <summary>
        /// The animation events of the effects' clips (engine content): each calls the owner's public
        /// receiver of that name, on the animator of the owner's object, when that state (none named:
        /// the entry state, which the effect plays once loaded) plays out, in this order.
        /// </summary>
        static readonly (Type owner, string function, string state)[] Events =
        {
            (typeof(UI_GachaStartEffect), "eventTriggerShowNext", null),
            (typeof(UI_GachaOpenEffect), "eventTriggerShowItems", null),
            (typeof(UI_GachaOpenEffect), "eventTriggerCloseAnimation", null),
        };

        /// <summary>
        /// What a panel, or a PrefabLoader row, holds in its scene or prefab beyond the filler's blank
        /// objects: lists of places that its code fills by index.
        /// </summary>
        static readonly Dictionary<Type, Action<Component>> PanelParts = new Dictionary<Type, Action<Component>>
        {
            // A draw's card's blank pictures for each hero rarity and each item rank (EquipRankExcelEntity).
            { typeof(GachaResultSItem), c =>
                {
                    GachaResultSItem card = (GachaResultSItem)c;
                    foreach (HeroRarity rarity in Enum.GetValues(typeof(HeroRarity)))
                        card.heroPics.Add(new GachaSItemPicGroupByHero { rarity = rarity });
                    foreach (EquipRankExcelEntity rank in EquipRankExcelManager.Instance.GetList)
                        card.itemPics.Add(new GachaSItemPicGroupByItem { itemRank = rank.itemRank });
                } },
            // The team's places, one per hero of a team (HEROES_PER_TEAM of the param table: 3).
            { typeof(UI_TeamArrangePanel), p => ((UI_TeamArrangePanel)p).currentTeamItemParentList.AddRange(
                Enumerable.Range(0, 3).Select(i => Child(p.gameObject, "TeamPlace" + i).transform)) },
            // The win panel's three stars and a place per hero of the team.
            { typeof(UI_NewBattleResultWin), p =>
                {
                    UI_NewBattleResultWin win = (UI_NewBattleResultWin)p;
                    win.stars = Enumerable.Range(0, 3).Select(i => Child(p.gameObject, "Star" + i)).ToList();
                    win.stars.ForEach(star => star.AddComponent<Image>());
                    win.heroObject = Enumerable.Range(0, 3).Select(i => Child(p.gameObject, "Hero" + i).AddComponent<HeroResultObject>()).ToArray();
                } },
            // The rank-up pop-up's two rows of attribute texts: the name, before, after and the gain.
            { typeof(UI_HeroRankUpPopUp), p =>
                {
                    UI_HeroRankUpPopUp rankUp = (UI_HeroRankUpPopUp)p;
                    foreach (UI_HeroRankUpPopUp.RankUpAttributeText row in new[] { rankUp.lifeAttrText, rankUp.battlePointAttrText })
                    {
                        row.name = Child(p.gameObject, "AttrName").AddComponent<Text>();
                        row.attrFrom = Child(p.gameObject, "AttrFrom").AddComponent<Text>();
                        row.attrTo = Child(p.gameObject, "AttrTo").AddComponent<Text>();
                        row.attrAdd = Child(p.gameObject, "AttrAdd").AddComponent<Text>();
                    }
                } },
            // The arena win's rank pictures, one per hero left standing (three at most), blank.
            { typeof(UI_PVPResultWinPopup), p =>
                {
                    UI_PVPResultWinPopup win = (UI_PVPResultWinPopup)p;
                    foreach (List<Sprite> pictures in new[] { win.sptRankFront, win.sptRankBack })
                        pictures.AddRange(Enumerable.Range(0, 3).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)));
                } },
        };

        /// <summary>
        /// Adds what Holds names, then ChildLists', Lists', Buttons', Under's, Tabs', Placed's and
        /// Events' parts, to the components of that tree, in their order, and to each input field the text
        /// that shows what is typed (its child "Text").
        /// </summary>
        static void Complete(GameObject root)
        {
            foreach (InputField input in root.GetComponentsInChildren<InputField>(true))
            {
                if (input.textComponent == null)
                    input.textComponent = Child(input.gameObject, "Text").AddComponent<Text>();
            }
            AddHolds(root, true);
            foreach ((Type owner, string field, Type[] children) in ChildLists)
            {
                foreach (Component c in root.GetComponentsInChildren(owner, true))
                {
                    object holder = owner.GetField(field).GetValue(c);
                    GameObject parent = holder is Component ? ((Component)holder).gameObject : holder as GameObject ?? c.gameObject;
                    foreach (Type type in children)
                    {
                        Component child = Child(parent, type.Name).AddComponent(type);
                        (holder as System.Collections.IList)?.Add(child);
                    }
                }
            }
            // The components that Holds names on what ChildLists has just added (a list's rows).
            AddHolds(root, false);
            foreach ((Type owner, string field, int count) in Lists)
            {
                foreach (Component c in root.GetComponentsInChildren(owner, true))
                {
                    System.Collections.IList list = (System.Collections.IList)owner.GetField(field).GetValue(c);
                    Type component = list.GetType().GetGenericArguments()[0];
                    for (int i = 0; i < count; i++)
                        list.Add(Child(c.gameObject, component.Name).AddComponent(component));
                }
            }
            foreach ((Type owner, string handler) in Buttons)
            {
                foreach (Component c in root.GetComponentsInChildren(owner, true))
                {
                    PrefabButton button = c.gameObject.AddComponent<PrefabButton>();
                    button.target = c;
                    button.handler = handler;
                }
            }
            foreach ((Type owner, string field, string parent) in Under)
            {
                foreach (Component c in root.GetComponentsInChildren(owner, true))
                {
                    Transform moved = field == null ? c.transform : FieldObject(c, field).transform;
                    Transform place = FieldObject(c, parent).transform;
                    if (place.IsChildOf(moved))
                        place.SetParent(moved.parent, false);
                    moved.SetParent(place, false);
                    moved.SetAsFirstSibling();
                }
            }
            foreach ((Type panel, string[] tabs) in Tabs)
            {
                foreach (Component c in root.GetComponentsInChildren(panel, true))
                {
                    TabSwitcher switcher = (TabSwitcher)panel.GetField("TabSwitcherInstance").GetValue(c);
                    foreach (string tab in tabs)
                    {
                        GameObject button = Child(FieldObject(c, "TabButtons"), tab);
                        button.AddComponent<Image>();
                        button.AddComponent<TabButton>().Parameter = tab;
                        switcher.ButtonList.Add(button.GetComponent<TabButton>());
                    }
                }
            }
            foreach ((Type owner, string field, Type behaviour, string state) in Placed)
            {
                foreach (Component c in root.GetComponentsInChildren(owner, true))
                {
                    GameObject target = field == null ? c.gameObject : FieldObject(c, field);
                    Host.PlaceBehaviour(target.GetComponent<Animator>() ?? target.AddComponent<Animator>(), behaviour, state);
                    if (state == null)
                        target.SetActive(false);
                }
            }
            foreach ((Type owner, string function, string state) in Events)
            {
                foreach (Component c in root.GetComponentsInChildren(owner, true))
                    Host.PlaceEvent(c.GetComponent<Animator>() ?? c.gameObject.AddComponent<Animator>(), function, state);
            }
        }

        /// <summary>Adds what Holds names to that tree: all of it, or only its components (not its children, made once).</summary>
        static void AddHolds(GameObject root, bool withChildren)
        {
            foreach ((Type owner, string field, Type component, int children) in Holds)
            {
                if (children > 0 && !withChildren)
                    continue;
                foreach (Component c in root.GetComponentsInChildren(owner, true))
                {
                    GameObject target = field == null ? c.gameObject : FieldObject(c, field);
                    if (target == null)
                        continue;
                    if (children == 0 && target.GetComponent(component) == null)
                        target.AddComponent(component);
                    for (int i = 0; i < children; i++)
                        Child(target, component.Name).AddComponent(component);
                }
            }
        }

        /// <summary>The object of a component's field (a GameObject or a Component field).</summary>
        static GameObject FieldObject(Component c, string field)
        {
            object value = c.GetType().GetField(field).GetValue(c);
            return value is GameObject ? (GameObject)value : (value as Component)?.gameObject;
        }

        public static void Register()
        {
            RegisterPrefabs();

            // The start: StartingSceneController, the start screen whose mode selection holds both the
            // offline and the online button, with its panels as children (it hides and shows its
            // children, and the scene wires each panel to it); both patchers, as the controller reads
            // both; the pop-up it shows errors in.
            Host.RegisterScene(SceneName.StartingSceneNew.ToString(), () =>
            {
                MainCamera();
                PopUp(new GameObject("UI_RealConfirmOnlyPopUp"), typeof(UI_RealConfirmOnlyPopUp));

                GameObject ui = new GameObject("StartingSceneController");
                StartingSceneController controller = ui.AddComponent<StartingSceneController>();
                controller.nextScene = SceneName.GameHall.ToString();
                SUI_ModeSelectionPanel modeSelection = Child(ui, "SUI_ModeSelectionPanel").AddComponent<SUI_ModeSelectionPanel>();
                modeSelection.shouldCloseButtons.Add(NewButton(modeSelection.gameObject, "OfflineButton", modeSelection.onOffLineModeClick));
                modeSelection.shouldCloseButtons.Add(NewButton(modeSelection.gameObject, "OnlineButton", modeSelection.onOnlineModeClick));
                controller.registerPanel(modeSelection);
                controller.registerPanel(Child(ui, "SUI_ServerSelectionPanel").AddComponent<SUI_ServerSelectionPanel>());
            });

            Host.RegisterScene(SceneName.SceneLoading.ToString(), () =>
            {
                MainCamera();
                new GameObject("SceneLoadingSystem").AddComponent<SceneLoadingSystem>();
            });

            // The hall: its manager, with the panels that the scene holds under its Panels (those
            // whose Instance their own Awake sets, which nothing loads); the other panels and
            // pop-ups come from Resources as they are asked for.
            Host.RegisterScene(SceneName.GameHall.ToString(), () =>
            {
                MainCamera();
                UI_MainUIManager manager = new GameObject("UI_MainUIManager").AddComponent<UI_MainUIManager>();
                // The panel and pop-up that only the scene holds (nothing loads them: their Instance
                // is set by their own Awake), under the manager's panels and pop-ups.
                foreach ((string prefab, GameObject parent) in new[] { ("Panel/UI_IndexBookPanel", manager.Panels), ("Popup/UI_GuildDiaryPopup", manager.PopUps) })
                    UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab), parent.transform).name = System.IO.Path.GetFileName(prefab);
                new GameObject("NewToolTip").AddComponent<NewToolTip>();
                new GameObject("NewContentReminder").AddComponent<NewContentReminder>();
            });

            Host.RegisterScene(SceneName.Real_NormalFight.ToString(), FightScene);

            // The skill test: the fight scene's objects, its BattleContorller in its default
            // SkillTest mode with the test hero that its inspector names (the first hero row's
            // model), beside the test's controller.
            Host.RegisterScene("SkillTest", () =>
            {
                FightScene();
                BattleContorller.Instance.m_tempCharName = Dorvimex.Game.Entity.HeroExcelManager.Instance.GetList.First().heroPrefab;
                new GameObject("SkillTestController").AddComponent<SkillTestController>();
            });

            for (int i = 0; i < OtherScenes.GetLength(0); i++)
            {
                string controller = OtherScenes[i, 1];
                Host.RegisterScene(OtherScenes[i, 0], () =>
                {
                    MainCamera();
                    Type type = typeof(StartingSceneController).Assembly.GetType(controller);
                    GameObject root = new GameObject(controller);
                    if (type != null)
                        HeroPanels(root.AddComponent(type));
                    else
                        Debug.LogWarning("[Player] " + controller + " is not in the build");
                    TutorialTeam(root.GetComponent<TutorialStartingSceneController>());
                });
            }
        }

        /// <summary>
        /// The fight: its controller, the prefab handler holding a unit model for each hero's and
        /// monster's prefab name (the scene's inspector list), and the scene's other singletons
        /// that the controller calls.
        /// </summary>
        static void FightScene()
        {
            MainCamera();
            GameplayPrefabHandler prefabs = new GameObject("GameplayPrefabHandler").AddComponent<GameplayPrefabHandler>();
            prefabs.m_heroPrefabs = Dorvimex.Game.Entity.HeroExcelManager.Instance.GetList.Select(h => h.heroPrefab)
                .Concat(Dorvimex.Game.Entity.MonsterExcelManager.Instance.GetList.Select(m => m.prefab))
                .Distinct().Select(UnitModel).ToArray();
            prefabs.m_hpBarPreFab = FightPrefab("HPBar", typeof(HPBarControl));
            prefabs.m_DamageNumberPrefab = FightPrefab("DamageNumber", typeof(DamageTextController));
            prefabs.m_buffTextPrefab = FightPrefab("BuffText", typeof(BuffTextControl));
            prefabs.m_shadowPrefab = FightPrefab("Shadow", typeof(ShadowController));
            // The controller's Awake reads the unit models from the prefab handler, awake before it.
            // Its PhotonView carries the coop fight's calls (RPC) to the room's players. It wakes
            // once its summit places (the round tags, Lists' team places) are there for its Awake.
            GameObject battle = new GameObject("BattleContorller");
            battle.SetActive(false);
            battle.AddComponent<PhotonView>();
            battle.AddComponent<BattleContorller>();
            // The summit fight's round tags, a win or lose tag per round (three teams, three rounds).
            SummitWaveController rounds = battle.GetComponent<BattleContorller>().summitWaveController;
            for (int i = 0; i < 3; i++)
            {
                GameObject tag = Child(rounds.gameObject, "Tag" + i);
                rounds.tagList.Add(new WinLoseTag { obj = tag, tagText = Child(tag, "Text").AddComponent<Text>(), tagImage = tag.AddComponent<Image>() });
            }
            Complete(battle);
            battle.SetActive(true);
            // The gem board and the fight's other controllers that the battle calls.
            foreach (Type controller in new[] { typeof(RG_Ingame_BattleToGemBridge), typeof(ReGemController), typeof(EnergyBarController),
                typeof(ChainTextController), typeof(ComboTextController), typeof(FeverUIController), typeof(FXHandler),
                typeof(PSkillController), typeof(EnvironmentBuffController), typeof(PVPAutoSkillController),
                typeof(ReGemLineController), typeof(ReGemEffectController) })
                new GameObject(controller.Name).AddComponent(controller);
            // The gem bridge's PhotonView carries the coop fight's gems; the coop fight's delegate manager.
            RG_Ingame_BattleToGemBridge.Instance.gameObject.AddComponent<PhotonView>();
            new GameObject("CoopDelegateManager").AddComponent<CoopDelegateManager>();
            ReGemController gems = ReGemController.Instance;
            gems.gemPool.parentTransform = Child(gems.gameObject, "GemPool").transform;
            gems.gemPool.componentPrefab = FightPrefab("Gem", typeof(ReGemContainer)).GetComponent<ReGemContainer>();
            // The board's art: a gem and a skill picture per team place, blank.
            foreach (List<Sprite> pictures in new[] { gems.SPRITE_NORMAL_GEMS, gems.SPRITE_NORMAL_SKILLS, gems.SPRITE_ULTIMATE_GEMS, gems.SPRITE_ULTIMATE_SKILLS })
                pictures.AddRange(Enumerable.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)));
            new GameObject("BackgroundManager").AddComponent<BackgroundManager>();
            new GameObject("OSkillController").AddComponent<OSkillController>();
            new GameObject("TargetObjectPoolController").AddComponent<TargetObjectPoolController>();
            IngameUIController ui = new GameObject("IngameUIController").AddComponent<IngameUIController>();
            // The banners that play when shown (wave information, warnings, the fever's start) are hidden in the scene.
            foreach (Animator banner in new[] { ui.m_waveInfo, ui.m_warningPanel, ui.m_raidWarningPanel, ui.m_bigWarningPanel, ui.feverStartEffect })
                banner.gameObject.SetActive(false);
            // The wave text sits in the scene's wave group, which an arena fight hides.
            ui.m_wave.transform.SetParent(Child(ui.gameObject, "WaveGroup").transform, false);
            // The pause panel's three star rules, each a picture and a text.
            for (int i = 0; i < 3; i++)
            {
                ui.starImageList.Add(Child(ui.gameObject, "Star" + i).AddComponent<Image>());
                ui.starTextList.Add(Child(ui.gameObject, "StarText" + i).AddComponent<Text>());
            }
            GemTouch(gems);
            FeverButton(EnergyBarController.Instance);
            BattleTutorial(gems);
            new GameObject("UIHandler").AddComponent<UIHandler>();
        }

        /// <summary>
        /// A developer scene's hero panel (the scene holds one per hero it sets up; one here), and
        /// for the versus scenes the opponent's; the summit scene's ally and enemy team, each with
        /// its hero panel.
        /// </summary>
        static void HeroPanels(Component controller)
        {
            IngameFakeDataPrepare prepare = controller as IngameFakeDataPrepare;
            if (prepare != null)
            {
                prepare.heroPanels.Add(FakeHeroPanel(prepare.gameObject, "FakeHeroPanel"));
                if (prepare is PVPFakeDataPrepare)
                    prepare.enemyPanels.Add(FakeHeroPanel(prepare.gameObject, "FakeEnemyPanel"));
            }
            SummitPVPDataPrepare summit = controller as SummitPVPDataPrepare;
            if (summit != null)
            {
                foreach ((List<SummitPVPHeroTeam> teams, string name) in new[] { (summit.allyHeroTeam, "AllyTeam"), (summit.enemyHeroTeam, "EnemyTeam") })
                {
                    SummitPVPHeroTeam team = Child(summit.gameObject, name).AddComponent<SummitPVPHeroTeam>();
                    team.heroes.Add(FakeHeroPanel(team.gameObject, "FakeHeroPanel"));
                    teams.Add(team);
                }
            }
        }

        /// <summary>
        /// The intro fight's team that the tutorial scene's inspector lists (TutorialStartingScene's
        /// characterDatas, at most three): heroes 1, 2 and 3 of the hero table, at level, rank and star 1.
        /// </summary>
        static void TutorialTeam(TutorialStartingSceneController tutorial)
        {
            if (tutorial != null)
                tutorial.characterDatas.AddRange(Enumerable.Range(1, 3).Select(id => new TutorialCharacterData { id = id }));
        }

        /// <summary>
        /// What a touch on the gem board (ReGemGridSlot) reaches beside the board: the cancel area
        /// that a touched gem switches on, the combo counter, the combo text and its damage ratios
        /// (LittleCubeManager), and the gems' explosions' pools with their effect prefab.
        /// </summary>
        static void GemTouch(ReGemController gems)
        {
            new GameObject("ReGemCancelArea").AddComponent<ReGemCancelArea>();
            new GameObject("GemComboController").AddComponent<GemComboController>();
            new GameObject("LittleCubeManager").AddComponent<LittleCubeManager>();
            gems.comboTextController = ComboTextController.Instance;
            ReGemEffectController effects = ReGemEffectController.Instance;
            RE_GenericEffect explosion = FightPrefab("GemExplosion", typeof(RE_GenericEffect)).GetComponent<RE_GenericEffect>();
            foreach (RE_GenericEffectPool pool in new[] { effects.normalGemExplositon, effects.specialGemExplositon })
            {
                pool.parentTransform = effects.transform;
                pool.componentPrefab = explosion;
            }
        }

        /// <summary>
        /// What the fever button (EnergyBarController.FeverStart) reaches in the scene: the energy
        /// bar's numbers per level of its gauge (its drain per second, in and out of fever) and per
        /// combo (its charge), plain placeholders of the inspector's, the friend's ultimate that
        /// the fever closes and the board's auto play that the fever switches off.
        /// </summary>
        static void FeverButton(EnergyBarController energy)
        {
            energy.decreasePerSecByCount = Enumerable.Repeat(0.1f, energy.maxCount).ToArray();
            energy.feverDecreasePerSecByCount = Enumerable.Repeat(0.2f, energy.maxCount).ToArray();
            energy.increaseListByCombo = new[] { 0.1f, 0.2f, 0.3f };
            new GameObject("FriendUltimateController").AddComponent<FriendUltimateController>();
            new GameObject("ReGem_AIController").AddComponent<ReGem_AIController>();
        }

        /// <summary>
        /// The fight's battle tutorial (NewBattleTutorialController) with the step objects that the
        /// scene holds in its lists: three input blockers (shown by a tap's or a timed step, a skill
        /// step and the fever step), each a foreground whose tap calls OnForegroundClick (the text's
        /// next line, then the step's end), and a gem block over each cell of the gem board, all hidden
        /// until a step shows them; its finger and text are the filler's.
        /// </summary>
        static void BattleTutorial(ReGemController gems)
        {
            NewBattleTutorialController tutorial = new GameObject("NewBattleTutorialController").AddComponent<NewBattleTutorialController>();
            for (int i = 0; i < 3; i++)
            {
                GameObject blocking = Child(tutorial.gameObject, "BattleTutorialBlocking" + i);
                blocking.AddComponent<Image>();
                blocking.AddComponent<Button>().onClick.AddListener(tutorial.OnForegroundClick);
                blocking.SetActive(false);
                tutorial.blockingList.Add(blocking);
            }
            for (int i = 0; i < gems.GEM_GRID_WIDTH * gems.GEM_GRID_HEIGHT; i++)
            {
                GameObject block = Child(tutorial.gameObject, "GemBlock" + i);
                block.AddComponent<Image>();
                block.SetActive(false);
                tutorial.gemBlocks.Add(block);
            }
        }

        /// <summary>A hero panel with its five skill level fields.</summary>
        static FakeHeroPanel FakeHeroPanel(GameObject parent, string name)
        {
            FakeHeroPanel panel = Child(parent, name).AddComponent<FakeHeroPanel>();
            panel.skillLevel = Enumerable.Range(0, 5).Select(i => Child(panel.gameObject, "SkillLevel" + i).AddComponent<InputField>()).ToArray();
            return panel;
        }

        /// <summary>
        /// Prefab/DontDestroy (the objects kept for the whole game, made by DontDestroy.createIfNotExist),
        /// every panel (Panel/{type}) and pop-up (Popup/{type}) that UI_MainUIManager.tryGetInstance
        /// loads, and the rule for the rows that UI_PrefabLoader loads (PrefabLoader/{name}): the
        /// object with the game's component of that name (PrefabName's rows and the classes loaded
        /// by their own names), or with the components of PrefabComponents; a blank object else
        /// (effects and the like, of which no caller asks a component).
        /// </summary>
        static void RegisterPrefabs()
        {
            Host.RegisterPrefab("Prefab/DontDestroy", g =>
            {
                // The stand-in gives the canvas field its own child; the prefab's canvas also adjusts itself.
                DontDestroy dontDestroy = g.AddComponent<DontDestroy>();
                dontDestroy.CanvasInDontDestory.gameObject.AddComponent<CanvasAutoAdjust>();
                g.AddComponent<DataManager>();
                // The patchers outlive the start: the loading scene reads their bundle lists.
                g.AddComponent<DorvimexAssetBundlePatcher>();
                g.AddComponent<DorvimexAssetBundlePatcher_New>();
                g.AddComponent<AssetBundleCacheManager>();
                g.AddComponent<CoroutineRunner>();
                g.AddComponent<UI_PrefabLoader>();
                // The alert system with one alert object of each kind, as the prefab's list holds them.
                TextAlertSystem alerts = g.AddComponent<TextAlertSystem>();
                foreach (TextAlertMessageType type in Enum.GetValues(typeof(TextAlertMessageType)))
                    alerts.alertList.Add(new TextAlertData { textAlertMessageType = type, textAlertObject = Child(g, type.ToString()).AddComponent<TextAlertObject>() });
                g.AddComponent<FacebookManager>();
                g.AddComponent<UI_LoadingPageSystem>();
                g.AddComponent<CoopPhotonManager>();
                g.AddComponent<AudioManager>();
                Child(g, "UI_LoadingPage").AddComponent<UI_LoadingPage>();
            });

            foreach (Type type in typeof(MultiUIPanelBase).Assembly.GetTypes())
            {
                if (type.IsAbstract || !type.IsSubclassOf(typeof(MultiUIPanelBase)))
                    continue;
                bool popUp = type.BaseType == typeof(MultiUIPopUpPanel)
                    || type == typeof(UI_DailyAndAchievementPopUp) || type == typeof(UI_ChatSystemPopUp);
                Type panelType = type;
                Host.RegisterPrefab((popUp ? "Popup/" : "Panel/") + type.ToString(), g =>
                {
                    if (popUp)
                        PopUp(g, panelType);
                    else
                        g.AddComponent(panelType);
                    Action<Component> parts;
                    if (PanelParts.TryGetValue(panelType, out parts))
                        parts(g.GetComponent(panelType));
                    Complete(g);
                });
            }

            // The model in each hero row's model bundle (ArtBundles), which the hall's screens load.
            foreach (string name in ArtBundles.HeroModels(System.IO.Path.Combine(Host.ResourcesRoot, "CSVData")))
                Host.RegisterPrefab(string.Format(ArtBundles.HeroModel, name), UnitBody);

            Dictionary<string, Type> components = new Dictionary<string, Type>();
            foreach (Type type in typeof(UI_PrefabLoader).Assembly.GetTypes())
            {
                if (!type.IsAbstract && type.IsSubclassOf(typeof(Component)))
                    components[type.ToString()] = type;
            }
            Host.RegisterPrefabRule("PrefabLoader", name =>
            {
                Type[] types;
                Type type;
                if (!PrefabComponents.TryGetValue(name, out types))
                    types = components.TryGetValue(name, out type) ? new[] { type } : null;
                if (types == null)
                    return null;
                return g =>
                {
                    foreach (Type t in types)
                    {
                        Action<Component> parts;
                        Component c = g.AddComponent(t);
                        if (PanelParts.TryGetValue(t, out parts))
                            parts(c);
                    }
                    Complete(g);
                };
            });
        }

        /// <summary>The prefab handler's unit model of that prefab name.</summary>
        static PrefabOfNameToModel UnitModel(string name)
        {
            return new PrefabOfNameToModel { name = name, model = Host.RegisterPrefab("Character/" + name, UnitBody) };
        }

        /// <summary>A unit's model as its prefab holds it: the collider, the body, the photon view and the unit controller.</summary>
        static void UnitBody(GameObject g)
        {
            g.AddComponent<BoxCollider2D>();
            g.AddComponent<Rigidbody2D>();
            // Its PhotonView, which a coop fight numbers for the room's players.
            g.AddComponent<PhotonView>();
            // The model's animator has its controller asset, here a blank one (no clips).
            g.AddComponent<BattleUnitAI>().m_animator.runtimeAnimatorController = new RuntimeAnimatorController();
        }

        /// <summary>A prefab of the fight scene's prefab handler: the object with the component its users ask for.</summary>
        static GameObject FightPrefab(string name, Type component)
        {
            return Host.RegisterPrefab("Fight/" + name, g => g.AddComponent(component));
        }

        static void MainCamera()
        {
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
        }

        /// <summary>
        /// A pop-up is a canvas of its own (its sorting order sets it above the others), its
        /// container hidden until it is shown (a pop-up loaded and not shown is not on screen).
        /// </summary>
        static void PopUp(GameObject g, Type popUpType)
        {
            g.AddComponent<Canvas>();
            GameObject container = ((MultiUIPanelBase)g.AddComponent(popUpType)).container;
            if (container != null)
                container.SetActive(false);
        }

        /// <summary>A button child whose onClick calls the handler, as the scene's button does.</summary>
        static Button NewButton(GameObject parent, string name, UnityEngine.Events.UnityAction handler)
        {
            Button button = Child(parent, name).AddComponent<Button>();
            button.onClick.AddListener(handler);
            return button;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
