using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

/// <summary>
/// The red marks of the main screen's buttons. Each check works its mark out again from the
/// player data, with the same rule as the mark inside the matching pop-up or list, and the pop-ups
/// call the checks when they close. A mark that is not assigned is skipped.
/// </summary>
public class NewContentReminder : MonoBehaviour
{
    /// <summary>
    /// Operation 20000 holds the tutorial missions, as in UI_MainPagePanel.checkTutorialMissionButton.
    /// </summary>
    public const int TUTORIAL_MISSION_XOP_KEY = 20000;

    public GameObject dailyMissionReminder;
    public GameObject missionReminder;
    public GameObject tutorialMissionReminder;
    public GameObject heroReminder;
    public GameObject itemListReminder;
    public GameObject mailReminder;
    public GameObject guardianChestReminder;
    public GameObject signInReminder;
    public GameObject xopGiftReminder;
    public GameObject xopOtherReminder;
    public GameObject decorationReminder;
    public GameObject friendReminder;

    /// <summary>
    /// The mark of the button that folds the extend list out.
    /// </summary>
    public GameObject extendListReminder;
    /// <summary>
    /// The marks of the buttons inside the extend list: while one of them shows, the folded list
    /// shows its own mark.
    /// </summary>
    public List<GameObject> extendListContentReminders = new List<GameObject>();

    static NewContentReminder m_instance;
    public static NewContentReminder Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    static void setReminder(GameObject reminder, bool isActive)
    {
        if (reminder != null)
        {
            reminder.SetActive(isActive);
        }
    }

    /// <summary>
    /// An available, unfinished mission of the type whose progress has reached its target, as the
    /// finish-all button of UI_DailyAndAchievementPopUp counts it.
    /// </summary>
    static bool hasMissionToFinish(PlayerData playerData, MissionType type)
    {
        foreach (MissionRecordDBEntity record in playerData.missionController.recordTable.Values)
        {
            if (record.excelData != null && !record.isFinished && record.excelData.missionType == type
                && record.excelData.checkAvalible(playerData, playerData.missionController, false))
            {
                DorvimexTuple<int, int> progress = record.getCurrentProgress(playerData);
                if (progress.item1 >= progress.item2)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void checkDailyMission()
    {
        setReminder(dailyMissionReminder, hasMissionToFinish(DataManager.Instance.GetPlayerData, MissionType.Daily));
    }

    public void checkMission()
    {
        setReminder(missionReminder, hasMissionToFinish(DataManager.Instance.GetPlayerData, MissionType.Normal));
    }

    /// <summary>
    /// The rule of TMissionDayButton: an unlocked day (enabled and Working) with an unfinished
    /// mission whose progress has reached its target.
    /// </summary>
    public void checkTutorialMission()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        bool hasReminder = false;
        XOperationBase xopMain = XOperationBaseManager.Instance.GetDataByID(TUTORIAL_MISSION_XOP_KEY);
        if (xopMain != null)
        {
            foreach (var xopS in xopMain.subTable.Values)
            {
                XOperationBase xopSub = XOperationBaseManager.Instance.GetDataByID(xopS.subXOPKey);
                if (xopSub == null || !xopSub.isEnable
                    || xopSub.getOperationStatus(playerData.synchronizedNowTime, playerData) != XOperationStatus.Working)
                {
                    continue;
                }
                foreach (var xOpMiss in xopSub.missionExtendList)
                {
                    if (playerData.missionController.recordTable.ContainsKey(xOpMiss.missionId))
                    {
                        MissionRecordDBEntity record = playerData.missionController.recordTable[xOpMiss.missionId];
                        if (!record.isFinished)
                        {
                            DorvimexTuple<int, int> progress = record.getCurrentProgress(playerData);
                            if (progress.item1 >= progress.item2)
                            {
                                hasReminder = true;
                            }
                        }
                    }
                }
            }
        }
        setReminder(tutorialMissionReminder, hasReminder);
    }

    /// <summary>
    /// The rule of the hero list entries: a shown hero not yet summoned with enough soul gems to
    /// summon it; a summoned hero with an equipment that it can put on (or with every slot filled)
    /// or that can star up.
    /// </summary>
    public void checkHero()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        bool hasReminder = false;
        foreach (HeroExcelEntity heroExcel in HeroExcelManager.Instance.GetList)
        {
            if (!heroExcel.isAbleToShow(playerData))
            {
                continue;
            }
            if (playerData.heroDictionary.ContainsKey(heroExcel.id))
            {
                HeroDBEntity hero = playerData.heroDictionary[heroExcel.id];
                bool hasGreen = false;
                bool isAllEquip = true;
                foreach (var kV in hero.equipItemDict)
                {
                    bool hasEquip;
                    bool canEquip;
                    bool hasOtherRankEq;
                    UI_Utility.checkEquipIconStatus(hero, kV.Key, out hasEquip, out canEquip, out hasOtherRankEq);
                    if (!hasEquip)
                    {
                        isAllEquip = false;
                        if (hasOtherRankEq && canEquip)
                        {
                            hasGreen = true;
                        }
                    }
                }
                if (hasGreen || isAllEquip)
                {
                    hasReminder = true;
                }
                else if (new HeroStarUpGOP(heroExcel.id).checkStarUp(playerData).IsGeneralSuccsess())
                {
                    hasReminder = true;
                }
            }
            else
            {
                HeroDBEntity hero = new HeroDBEntity();
                hero.heroId = heroExcel.id;
                hero.rank = 1;
                hero.exp = 0;
                hero.star = heroExcel.startingStar;
                if (playerData.getItemQuantity(heroExcel.soulGemItemId) >= hero.getHeroFirstSummonSoulGemAmount())
                {
                    hasReminder = true;
                }
            }
            if (hasReminder)
            {
                break;
            }
        }
        setReminder(heroReminder, hasReminder);
    }

    /// <summary>
    /// The rule of UI_ItemListPanel: the player holds a player consumable.
    /// </summary>
    public void checkItemListReminder()
    {
        bool hasReminder = DataManager.Instance.GetPlayerData.itemDictionary.Values.Any(
            item => item.excelData != null && item.excelData.itemType == ItemType.PlayerConsumable && item.quantity > 0);
        setReminder(itemListReminder, hasReminder);
    }

    public void checkExtendList()
    {
        setReminder(extendListReminder, extendListContentReminders.Any(reminder => reminder != null && reminder.activeSelf));
    }

    /// <summary>
    /// Every mark that the main screen shows, worked out again, and the friend mark: pending
    /// friend invitations, as the friend list's invite tab shows them.
    /// </summary>
    public void checkForSpecificReminder()
    {
        checkDailyMission();
        checkMission();
        checkTutorialMission();
        checkHero();
        checkItemListReminder();
        checkNewMailResponse();
        checkGuardianChest();
        checkSignIn();
        checkXOPGift();
        checkXOPOther();
        checkDecoration();
        setReminder(friendReminder, DataManager.Instance.inviteFriendCount > 0);
        checkExtendList();
    }

    /// <summary>
    /// A mail in the mailbox that is not read yet.
    /// </summary>
    public void checkNewMailResponse()
    {
        setReminder(mailReminder, DataManager.Instance.GetPlayerData.mailDictionary.Values.Any(mail => mail.isRead == false));
    }

    /// <summary>
    /// A guardian chest holding charges to take, once the guardian chest system is open.
    /// </summary>
    public void checkGuardianChest()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        bool hasReminder = playerData.isSubSystemAvalible(SubSystemType.GuardianChest)
            && playerData.guardianChestTable.Values.Any(chest => chest.currentCount > 0);
        setReminder(guardianChestReminder, hasReminder);
    }

    /// <summary>
    /// Today's sign-in reward is not taken yet.
    /// </summary>
    public void checkSignIn()
    {
        setReminder(signInReminder, !DataManager.Instance.GetPlayerData.playerDBEntity.isNormalDailyBonusGot);
    }

    /// <summary>
    /// An event of the pop-up's type for which XDataHelper.getReminderStatus shows a mark.
    /// </summary>
    static bool hasXOPReminder(XOP_PopupType popupType)
    {
        HashSet<XOpeartionType> types = XDataHelper.getXOP_PopupType(popupType);
        return XOperationBaseManager.Instance.GetList.Any(xop => xop.isEnable && types.Contains(xop.opeationType) && XDataHelper.getReminderStatus(xop));
    }

    public void checkXOPGift()
    {
        setReminder(xopGiftReminder, hasXOPReminder(XOP_PopupType.Gift));
    }

    public void checkXOPOther()
    {
        setReminder(xopOtherReminder, hasXOPReminder(XOP_PopupType.Others));
    }

    /// <summary>
    /// The rule of UI_ChangeDecorationPopup's two tab marks: a main character or main background
    /// decoration that is still NotUnlock.
    /// </summary>
    public void checkDecoration()
    {
        setReminder(decorationReminder, DataManager.Instance.GetPlayerData.decorationTable.Any(a => a.Value.decorationUnlock == DecorationUnlockType.NotUnlock
            && (a.Value.excelData.decorationType == DecorationType.Main_Char || a.Value.excelData.decorationType == DecorationType.Main_BG)));
    }
}
