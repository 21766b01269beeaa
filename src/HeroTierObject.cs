/*
 * Builds one awakening tier row of a hero's awakening panel and handles its action button. setData
 * reads the tier's table entry by the key "heroId_tier", then picks one of four layouts: globally
 * locked, already unlocked (detail, skill, attribute and material rows), next to unlock (condition
 * rows), or further ahead (locked). The chosen layout stores a ButtonCondition that
 * onClickFunctionButton later uses to send a request or toggle the model preview. A successful
 * request plays the material and equipment animations, then redraws this row or the whole panel
 * through UI_HeroAwakenPanel.Instance.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class HeroTierObject : MonoBehaviour
{
    public Text title;
    public Image equipImage;
    public Text equipLevel;

    public Image skillImage;
    public Text skillTitle;
    public Text skillContent;

    public Text buttonText;
    public Text lockText;

    public GameObject attributeGrid;
    public GameObject materialGrid;

    public GameObject detailPanel;
    public GameObject conditionPanel;
    public GameObject lockPanel;
    public GameObject functionButton;
    public GameObject awakenEquipAnimation;

    public Color oddColor = Color.white;
    public Color evenColor = Color.cyan;
    
    /// <summary>
    /// Stored by setData and reused by refreshUnlock, onClickFunctionButton and endAnimation, so
    /// setData must run before any of them.
    /// </summary>
    HeroDBEntity hero;
    int tier;

    /// <summary>
    /// Rows spawned into attributeGrid, materialGrid and conditionPanel; each list is passed to
    /// ListTool.resetList before it is filled again.
    /// </summary>
    List<GameObject> attributeObjectList = new List<GameObject>();
    List<GameObject> materialObjectList = new List<GameObject>();
    List<GameObject> conditionObjectList = new List<GameObject>();

    /// <summary>
    /// Set only in the unlocked and next-tier branches; read by onClickFunctionButton and by
    /// endAnimation to choose how much to redraw.
    /// </summary>
    ButtonCondition condition;
    /// <summary>
    /// Cleared only at the start of setData; refreshUnlock can set it but never clears it.
    /// </summary>
    bool notReadyYet = false;
    public void setData(HeroDBEntity hero, int tier)
    {
        // Hides any equipment animation still showing from an earlier request before the row is
        // redrawn.
        awakenEquipAnimation.SetActive(false);
        notReadyYet = false;
        this.hero = hero;
        this.tier = tier;
        // Table key is the hero id and tier joined by an underscore, so hero 12 at tier 3 reads
        // entry "12_3".
        HeroAwakenExcelEntity heroExcel = HeroAwakenExcelManager.Instance.GetDataByID(hero.heroId.ToString() + "_" + tier.ToString());
        int skillID = 0;
        functionButton.SetActive(true);
        title.text = heroExcel.getName;
        // Adds the stored rank only when the hero has an awaken record for this tier.
        if (hero.awakenDic.ContainsKey(tier))
        {
            title.text = title.text + "+" + hero.awakenDic[tier].rank.ToString();
        }
        equipImage.sprite = ImageLoader.LoadHeroAwakenEquip(hero.heroId, tier);
        // Starts with the normal material; the locked branches below replace it with the greyscale
        // one.
        equipImage.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_Normal);
        // A single NotYet entry among the tier's unlock conditions is enough to lock the whole
        // tier.
        for (int i = 0; i < heroExcel.tierUnlock.Count; i++)
        {
            if (heroExcel.tierUnlock[i].condition == AwakenCondition.NotYet)
            {
                notReadyYet = true;
            }
        }

        if (notReadyYet)
        {
            lockPanel.SetActive(true);
            lockText.text = PanelContentExcelManager.GetContentText("Awaken_NotOpenYet");
            detailPanel.SetActive(false);
            conditionPanel.SetActive(false);
            functionButton.SetActive(false);
            equipImage.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_GreyScale);
        }
        else 
        {
            //set current skill
            if (hero.awakenTier - tier >= 0)
            {
                detailPanel.SetActive(true);
                conditionPanel.SetActive(false);
                lockPanel.SetActive(false);
                
                // This branch relies on awakenDic holding an entry for every tier up to
                // awakenTier.
                equipLevel.text = "Lv." + hero.awakenDic[tier].Level.ToString();
                // Reads the previous tier's skill list so the skill added at this tier can be
                // found.
                List<int> lastSkillList = HeroAwakenExcelManager.Instance.GetDataByID(hero.heroId.ToString() + "_" + (tier - 1).ToString()).newSkillList;
                //get new skill
                for (int i = 0; i < lastSkillList.Count; i++)
                {
                    if (heroExcel.newSkillList[i] != lastSkillList[i])
                    {
                        skillID = heroExcel.newSkillList[i];
                    }
                }

                HeroSkillExcelEntity skillExcel = Dorvimex.Core.Data.DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(skillID);

                skillImage.sprite = ImageLoader.LoadSkillPicture(skillExcel.skillIcon);
                skillTitle.text = skillExcel.getName;
                // Uses the hero's own level for the skill when it has one, otherwise shows the
                // level 1 description.
                if (hero.skillDict.ContainsKey(skillExcel.id))
                {
                    skillContent.text = skillExcel.getDescriptionWithLevel(hero.skillDict[skillExcel.id].level);
                }
                else
                {
                    skillContent.text = skillExcel.getDescriptionWithLevel(1);
                }
                ListTool.resetList(attributeObjectList);
                bool isOddColor = true;
                foreach (var item in heroExcel.awakenAttribute)
                {
                    // The hero's total attributes are recalculated on every pass of the loop, once
                    // for each awakened attribute.
                    HeroTotalAttribute heroAttribute = hero.getHeroAttributes(false, null);

                    HeroSingleAttribute attribute = heroAttribute.attributes[item.Key];
                    GameObject awakenAttribute = UI_PrefabLoader.Load(PrefabName.AwakenAttributeObject, attributeGrid, this.GetType());
                    // Rows alternate colors starting with oddColor: the first row gets oddColor,
                    // the second evenColor, and so on.
                    Color attributeColor = (!isOddColor) ? evenColor : oddColor;
                    awakenAttribute.GetComponent<AwakenAttributeObject>().setData(attribute, attributeColor, item.Value, hero.awakenDic[tier]);
                    attributeObjectList.Add(awakenAttribute);
                    isOddColor = !isOddColor;
                }

                // At the highest rank the material grid is only emptied, because nothing is left
                // to spend.
                if (hero.awakenDic[tier].rank == GameDefinitions.Instance.MAX_AWAKEN_RANK)
                {
                    ListTool.resetList(materialObjectList);
                }
                else
                {
                    ListTool.resetList(materialObjectList);
                    List<ItemDBEntity> itemList = null;
                    // At the highest level the next step is a rank up, so rank-up materials are
                    // listed; otherwise level-up materials.
                    if (hero.awakenDic[tier].Level == GameDefinitions.Instance.MAX_AWAKEN_LEVEL)
                    {
                        itemList = HeroAwakenExcelManager.Instance.getRankUpMaterialList(hero.heroId, tier, hero.awakenDic[tier].rank, hero.awakenDic[tier].Level);
                    }
                    else
                    {
                        itemList = HeroAwakenExcelManager.Instance.getLevelUpMaterialList(hero.heroId, tier, hero.awakenDic[tier].rank, hero.awakenDic[tier].Level);
                    }

                    for (int i = 0; i < itemList.Count; i++)
                    {
                        GameObject materialObject = UI_PrefabLoader.Load(PrefabName.AwakenItemObject, materialGrid, this.GetType());
                        materialObject.GetComponent<AwakenMaterialObject>().setItem(itemList[i]);
                        materialObjectList.Add(materialObject);
                    }
                }
                // The button follows the same order as the material choice: highest rank means no
                // action, highest level means rank up, anything else means level up.
                if (hero.awakenDic[tier].rank == GameDefinitions.Instance.MAX_AWAKEN_RANK)
                {
                    buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_FullText");
                    condition = ButtonCondition.None;
                }
                else if (hero.awakenDic[tier].Level == GameDefinitions.Instance.MAX_AWAKEN_LEVEL)
                {
                    buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_RankUpText");
                    condition = ButtonCondition.RankUp;
                }
                else
                {
                    buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_LevelUpText");
                    condition = ButtonCondition.LevelUp;
                }
            }
            else if (hero.awakenTier - tier == -1)
            {
                //can be unlock
                detailPanel.SetActive(false);
                conditionPanel.SetActive(true);
                lockPanel.SetActive(false);

                ListTool.resetList(conditionObjectList);

                // Descriptions and per-condition results come from separate calls. If fewer
                // results than descriptions return, the extra rows are shown as not met.
                List<string> stringTierUnlock = heroExcel.getTierUnlockDescription(DataManager.Instance.GetPlayerData);
                List<bool> singleUnlockList = heroExcel.checkSingleUnlock(hero, DataManager.Instance.GetPlayerData);
                for (int i = 0; i < stringTierUnlock.Count; i++)
                {
                    GameObject awakenCondition = UI_PrefabLoader.Load(PrefabName.AwakenConditionObject, conditionPanel, this.GetType());
                    if (i < singleUnlockList.Count)
                    {
                        awakenCondition.GetComponent<AwakenConditionObject>().setData(heroExcel.getName, stringTierUnlock[i], singleUnlockList[i]);
                    }
                    else
                    {
                        awakenCondition.GetComponent<AwakenConditionObject>().setData(heroExcel.getName, stringTierUnlock[i], false);
                    }
                    conditionObjectList.Add(awakenCondition);
                }
                // When every condition passes, the button sends the unlock request. Otherwise it
                // only toggles the model preview.
                bool canUnlockFromServer = heroExcel.checkUnlock(hero, DataManager.Instance.GetPlayerData);
                if (canUnlockFromServer)
                {
                    buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_UnlockText");
                    condition = ButtonCondition.Unlock;
                }
                else
                {
                    buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_ShowModelText");
                    condition = ButtonCondition.ShowModel;
                }
            }
            else
            {
                // Tiers two or more past the current one are locked and the button is hidden.
                // condition is not reassigned here.
                detailPanel.SetActive(false);
                conditionPanel.SetActive(false);
                lockPanel.SetActive(true);
                functionButton.SetActive(false);
                equipImage.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_GreyScale);
                lockText.text = PanelContentExcelManager.GetContentText("Awaken_NotReachYet");
            }
        }

    }

    /// <summary>
    /// Redraws only the lock state and the next-tier condition rows. Rows that are already unlocked
    /// or are further ahead are left as setData drew them.
    /// </summary>
    public void refreshUnlock()
    {
        HeroAwakenExcelEntity heroExcel = HeroAwakenExcelManager.Instance.GetDataByID(hero.heroId.ToString() + "_" + tier.ToString());
        for (int i = 0; i < heroExcel.tierUnlock.Count; i++)
        {
            if (heroExcel.tierUnlock[i].condition == AwakenCondition.NotYet)
            {
                notReadyYet = true;
            }
        }
        if (notReadyYet)
        {
            lockPanel.SetActive(true);
            lockText.text = PanelContentExcelManager.GetContentText("Awaken_NotOpenYet");
            detailPanel.SetActive(false);
            conditionPanel.SetActive(false);
            functionButton.SetActive(false);
            equipImage.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_GreyScale);
        }
        else if (hero.awakenTier - tier == -1)
        {
            //can be unlock
            detailPanel.SetActive(false);
            conditionPanel.SetActive(true);
            lockPanel.SetActive(false);

            ListTool.resetList(conditionObjectList);

            List<string> stringTierUnlock = heroExcel.getTierUnlockDescription(DataManager.Instance.GetPlayerData);
            List<bool> singleUnlockList = heroExcel.checkSingleUnlock(hero, DataManager.Instance.GetPlayerData);
            for (int i = 0; i < stringTierUnlock.Count; i++)
            {
                GameObject awakenCondition = UI_PrefabLoader.Load(PrefabName.AwakenConditionObject, conditionPanel, this.GetType());
                if (i < singleUnlockList.Count)
                {
                    awakenCondition.GetComponent<AwakenConditionObject>().setData(heroExcel.getName, stringTierUnlock[i], singleUnlockList[i]);
                }
                else
                {
                    awakenCondition.GetComponent<AwakenConditionObject>().setData(heroExcel.getName, stringTierUnlock[i], false);
                }
                conditionObjectList.Add(awakenCondition);
            }
            bool canUnlockFromServer = heroExcel.checkUnlock(hero, DataManager.Instance.GetPlayerData);
            if (canUnlockFromServer)
            {
                buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_UnlockText");
                condition = ButtonCondition.Unlock;
            }
            else
            {
                buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_ShowModelText");
                condition = ButtonCondition.ShowModel;
            }
        }
    }

    /// <summary>
    /// Dispatches on the stored condition; ButtonCondition.None, used at the highest rank, does
    /// nothing.
    /// </summary>
    public void onClickFunctionButton()
    {
        if (condition == ButtonCondition.Unlock)
        {
            HeroAwaken_ClientRequest clientRequest = new HeroAwaken_ClientRequest(hero.heroId);
            clientRequest.DoGOp_SendRequest(successAwaken);
        }
        else if (condition == ButtonCondition.ShowModel)
        {
            // The first press previews this tier's model on the panel. A second press, while this
            // tier is still shown, returns the preview to the hero's current awakenTier.
            if (UI_HeroAwakenPanel.Instance.showTier != tier)
            {
                UI_HeroAwakenPanel.Instance.showTier = tier;
            }
            else
            {
                UI_HeroAwakenPanel.Instance.showTier = hero.awakenTier;
            }
            UI_HeroAwakenPanel.Instance.renewHeroModel();
        }
        else if (condition == ButtonCondition.LevelUp)
        {
            AwakenLevelUp_ClientRequest client = new AwakenLevelUp_ClientRequest(hero.heroId, tier);
            client.DoGOp_SendRequest(successLevelUp);
        }
        else if (condition == ButtonCondition.RankUp)
        {
            AwakenRankUp_ClientRequest client = new AwakenRankUp_ClientRequest(hero.heroId, tier);
            client.DoGOp_SendRequest(successRankUp);
        }
    }

    /// <summary>
    /// All three success callbacks do the same thing. They play each material row's animation, then
    /// start the equipment animation sequence.
    /// </summary>
    public void successAwaken()
    {
        for (int i = 0; i < materialObjectList.Count; i++)
        {
            materialObjectList[i].GetComponent<AwakenMaterialObject>().playAnimation();
        }
        StartCoroutine(playEquipAnimation());
    }
    public void successLevelUp()
    {
        for (int i = 0; i < materialObjectList.Count; i++)
        {
            materialObjectList[i].GetComponent<AwakenMaterialObject>().playAnimation();
        }
        StartCoroutine(playEquipAnimation());
    }
    public void successRankUp()
    {
        for (int i = 0; i < materialObjectList.Count; i++)
        {
            materialObjectList[i].GetComponent<AwakenMaterialObject>().playAnimation();
        }
        StartCoroutine(playEquipAnimation());
    }

    /// <summary>
    /// Waits 0.4 seconds before showing the equipment animation, then chains endAnimation.
    /// </summary>
    public IEnumerator playEquipAnimation()
    {
        yield return new WaitForSeconds(0.4f);
        awakenEquipAnimation.SetActive(true);
        StartCoroutine(endAnimation());
    }

    /// <summary>
    /// After another 0.5 seconds the hero record is read again from the player data's
    /// heroDictionary, so the redraw uses the current entry and not the one passed in earlier.
    /// </summary>
    public IEnumerator endAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        hero = DataManager.Instance.GetPlayerData.heroDictionary[hero.heroId];
        // An unlock changes which tier is next for every row, so the whole panel is rebuilt. Level
        // and rank changes redraw only this row. Both paths then re-check unlock rows and fight
        // power.
        if (condition == ButtonCondition.Unlock)
        {
            //unlock need to refresh other unlock button but single tier
            UI_HeroAwakenPanel.Instance.refreshHero(hero);
        }
        else
        {
            setData(hero, tier);
        }
        UI_HeroAwakenPanel.Instance.onRefreshUnlock();
        UI_HeroAwakenPanel.Instance.refreshFightPower();
    }
}
