/*
 * Keeps per-battle statistics keyed by StarRecordType in one lazily created shared instance and
 * judges campaign star rules against them and against the live BattleContorller state. Values are
 * gathered with addRecordValue (running totals) or setRecordAsMax (peaks). They stay until
 * clearAllRecords runs, so it must be called before a new battle's values are gathered.
 * computeStar judges one CampaignStarData rule, getTotalStar counts how many results are true, and
 * getDisplayText builds the localized requirement text for a rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;

public class BattleStarManager
{
    public static string s_LocalizationCampaginStarRequire = "CampaignStarRequireCategory";
    /// <summary>
    /// Created on the first read of Instance; the private constructor stops other code from making
    /// a second one.
    /// </summary>
    private static BattleStarManager instance;

    /// <summary>
    /// Types never written read back as 0 through getRecord; values are floats even though the
    /// rules compare them with parsed ints.
    /// </summary>
    private Dictionary<StarRecordType, float> starRecords = new Dictionary<StarRecordType, float>();

    private BattleStarManager()
    {
    }

    //=========================================
    #region 屬性
    public static BattleStarManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BattleStarManager();
            }
            return instance;
        }
    }
    #endregion


    //=========================================
    public void clearAllRecords()
    {
        starRecords.Clear();
    }

    /// <summary>
    /// Gives 0 for a type that was never recorded or was wiped by clearAllRecords.
    /// </summary>
    public float getRecord(StarRecordType recordType)
    {
        if (starRecords.ContainsKey(recordType))
        {
            return starRecords[recordType];
        }
        return 0;
    }

    //數值記錄為最大
    public float setRecordAsMax(StarRecordType recordType, float value)
    {
        float existValue = 0;
        if (starRecords.ContainsKey(recordType))
        {
            existValue = starRecords[recordType];
        }

        // A missing key counts as 0, so a first negative value is stored as 0; after 5 then 3 the
        // record stays 5.
        starRecords[recordType] = Mathf.Max(existValue, value);
        return starRecords[recordType];
    }

    /// <summary>
    /// The first call stores the value as given and later calls add to it, e.g. adding 2 then 3
    /// returns 5.
    /// </summary>
    public float addRecordValue(StarRecordType recordType, float value)
    {
        if (!starRecords.ContainsKey(recordType))
        {
            starRecords.Add(recordType, value);
        }
        else
        {
            starRecords[recordType] += value;
        }

        return starRecords[recordType];
    }

    /// <summary>
    /// Counts the true entries, e.g. [true, false, true] gives 2; a null list makes the LINQ Count
    /// call throw.
    /// </summary>
    public int getTotalStar(List<bool> starBooleans)
    {
        int count = 0;
        count = starBooleans.Count((bool a) =>
        {
            bool getValue = true;
            return a == getValue;
        });
        return count;
    }

    /// <summary>
    /// True only when the rule holds. It is false when no battle controller exists, for an
    /// unhandled rule type, or when any exception is thrown, such as a missing or non-numeric
    /// requiementParams[0] failing int.Parse.
    /// </summary>
    public bool computeStar(CampaignStarData starData)
    {
        if (BattleContorller.Instance == null)
        {
            return false;
        }

        try
        {
            if (starData.ruleType == CampaignStarRuleType.AlwaysFalse)
            {
                return false;
            }
            else if (starData.ruleType == CampaignStarRuleType.BattleWin)
            {
                return true;
            }
            else if (starData.ruleType == CampaignStarRuleType.AllAlive)
            {
                for (int i = 0; i < BattleContorller.Instance.CharaList.Count; i++)
                {
                    if (BattleContorller.Instance.CharaList[i].IsDead)
                    {
                        // With exactly four characters, a dead one at index 3 is tolerated and any
                        // other death fails the rule. With any other count, a single death fails
                        // it. For example, four characters with only index 3 dead still gives
                        // true.
                        if (BattleContorller.Instance.CharaList.Count == 4 && i != 3)
                        {
                            return false;
                        }
                        else if (BattleContorller.Instance.CharaList.Count != 4)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            else if (starData.ruleType == CampaignStarRuleType.RemainTimeLargerThan)
            {
                // Holds when GameTime is at least the parsed value, e.g. a parameter of "60" with
                // GameTime 75 passes.
                int time = int.Parse(starData.requiementParams[0]);
                if (BattleContorller.Instance.GameTime >= time)
                {
                    return true;
                }
            }
            else if (starData.ruleType == CampaignStarRuleType.FeverCountLargerEThan)
            {
                int count = int.Parse(starData.requiementParams[0]);
                // The int is widened to float, so a FeverCount of 3 meets a parameter of "3".
                if (getRecord(StarRecordType.FeverCount) >= count)
                {
                    return true;
                }
            }
            else if (starData.ruleType == CampaignStarRuleType.FeverCountLessEThan)
            {
                int count = int.Parse(starData.requiementParams[0]);
                if (getRecord(StarRecordType.FeverCount) <= count)
                {
                    return true;
                }
            }
            else if (starData.ruleType == CampaignStarRuleType.SingleChainLargerEThan)
            {
                int count = int.Parse(starData.requiementParams[0]);
                if (getRecord(StarRecordType.SingleChainClearGems) >= count)
                {
                    return true;
                }
            }
            else if (starData.ruleType == CampaignStarRuleType.ChainComboLargerEThan)
            {
                int count = int.Parse(starData.requiementParams[0]);
                if (getRecord(StarRecordType.ChainCombo) >= count)
                {
                    return true;
                }
            }
            else if (starData.ruleType == CampaignStarRuleType.FeverGemClearLargerEThan)
            {
                int count = int.Parse(starData.requiementParams[0]);
                if (getRecord(StarRecordType.FeverGemClear) >= count)
                {
                    return true;
                }
            }
            else if (starData.ruleType == CampaignStarRuleType.ChainCountLargerEThan)
            {
                int count = int.Parse(starData.requiementParams[0]);
                if (getRecord(StarRecordType.ChainCount) >= count)
                {
                    return true;
                }
            }
            else if (starData.ruleType == CampaignStarRuleType.BigBossWin)
            {
                // Holds once CurrentWave has reached MaxWaveIncludeBigBoss.
                if (BattleContorller.Instance.CurrentWave >= BattleContorller.Instance.MaxWaveIncludeBigBoss)
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }

        // Threshold rules whose condition is not met fall through to this false.
        return false;
    }

    public string getDisplayText(CampaignStarData starData)
    {
        // The rule type's enum name is the entry key inside the star-requirement category.
        string localize = Localizer.GetLocalization(BattleStarManager.s_LocalizationCampaginStarRequire, starData.ruleType.ToString(), true);
        try
        {
            if (starData.ruleType == CampaignStarRuleType.BattleWin ||
                starData.ruleType == CampaignStarRuleType.AllAlive ||
                starData.ruleType == CampaignStarRuleType.AlwaysFalse)
            {
                return localize;
            }
            else if (starData.ruleType == CampaignStarRuleType.RemainTimeLargerThan ||
                starData.ruleType == CampaignStarRuleType.FeverCountLargerEThan ||
                starData.ruleType == CampaignStarRuleType.FeverCountLessEThan ||
                starData.ruleType == CampaignStarRuleType.SingleChainLargerEThan ||
                starData.ruleType == CampaignStarRuleType.ChainComboLargerEThan ||
                starData.ruleType == CampaignStarRuleType.FeverGemClearLargerEThan)
            {
                // Rules with a threshold put requiementParams[0] into the localized text's {0}
                // slot. Any exception, such as a missing parameter or a malformed format string,
                // makes the method return an empty string.
                return string.Format(localize, starData.requiementParams[0]);
            }

            // ChainCountLargerEThan and BigBossWin are in neither list and reach this empty
            // result.
            return string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
