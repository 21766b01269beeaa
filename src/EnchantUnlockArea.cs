/*
 * Lists the unlock conditions of one hero enchant and tells the caller whether all of them are
 * met. init rebuilds one condition row per configured condition and checks each one against the
 * hero and the player data. onClickUnlock asks the server to unlock the slot, and when that
 * succeeds the enchant panel refreshes the current hero.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;


public class EnchantUnlockArea : MonoBehaviour
{
    #region References
    public GameObject unlockGrid;
    #endregion
    #region Variable
    private HeroDBEntity hero;
    private int currentEnchantId;
    private List<GameObject> conditionList = new List<GameObject>();
    #endregion

    /// <summary>
    /// Returns the AND of every condition, so a slot with no conditions reports true. The result
    /// only controls what the caller shows, because the unlock itself is sent to the server.
    /// </summary>
    public bool init(int heroId, int enchantId)
    {
        bool isAllUnlock = true;
        // Clears the condition rows from any earlier init before new rows are added.
        ListTool.resetList(conditionList);
        currentEnchantId = enchantId;
        hero = DataManager.Instance.GetPlayerData.heroDictionary[heroId];
        HeroEnchantExcelEntity enchantEntity = HeroEnchantExcelManager.Instance.GetDataByID(heroId.ToString() + "_" + enchantId.ToString());
        for (int i = 0; i < enchantEntity.unlock.Count; i++)
        {
            GameObject conditionUnit = UI_PrefabLoader.Load(PrefabName.EnchantUnlockCondition, unlockGrid, this.GetType());
            conditionList.Add(conditionUnit);
            bool isUnlock = enchantEntity.unlock[i].isUnlock(hero, DataManager.Instance.GetPlayerData);
            conditionUnit.GetComponent<EnchantUnlockObject>().init(enchantEntity.unlock[i].getDisplayString(DataManager.Instance.GetPlayerData), isUnlock);
            isAllUnlock &= isUnlock; 
        }
        return isAllUnlock;
    }


    public void onClickUnlock()
    {
        HeroEnchantUnlock_CleintRequest request = new HeroEnchantUnlock_CleintRequest(hero.heroId, currentEnchantId);
        request.DoGOp_SendRequest(onSuccessUnlock);
    }
    /// <summary>
    /// Refreshing the whole hero lets the panel switch from this unlock view to the enchant view.
    /// </summary>
    public void onSuccessUnlock()
    {
        UI_EnchantPanel.Instance.refreshCurrentHero();
    }
}
