/*
 * Builds and refreshes one campaign chapter page. setData loads the chapter data and creates or
 * reuses pooled stage-block objects, split between a normal grid and an extra grid. It registers
 * those blocks with the campaign panel and fills the chapter bonus reward, the quota counter and
 * the display-mode toggle. A hero reward is shown as a model loaded asynchronously from an asset
 * bundle into modelArea. After a won fight, campaignWinAnimation runs a chain of coroutines:
 * showStar, starFly, the bonus area's fill animation with startCompleteAndUnlock as callback, then
 * renewAfterAnimation. The effects this chain spawns are tracked in deleteList and cleared before
 * the panel refreshes, and because the chain indexes stageBlockList by stage id, it needs setData
 * to have filled that list for the same chapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class NewCampaignChapter : MonoBehaviour {

    /// <summary>
    /// Local scale given to the instantiated hero model inside the UI.
    /// </summary>
    Vector3 CharacterModelScaleSize = new Vector3(30, 30, 1);
    public string chapterId;
    public CampaignChapterExcelEntity excelEntity;
    /// <summary>
    /// Stages keyed by the int that setData treats as a 1-based slot: keys 1 to normalNum hold
    /// normal stages, and the keys after them hold extra stages.
    /// </summary>
    public SortedDictionary<int, CampaignStageExcelEntity> stageBlocks;
    /// <summary>
    /// Filled by setData with normal blocks in key order, then extra ones; the win animation
    /// indexes it by stageId - 1.
    /// </summary>
    List<NewCampaignStageBlock> stageBlockList = new List<NewCampaignStageBlock>();
    public Text txtChapterName;
    public Image imgBackground;
    public Image titleImage;
    public Image titleIcon;
    public NewCampaignChapterBonus bonusArea;
    public GameObject allBlockGrid;
    public GameObject additionalGrid;
    public GameObject additionalLabel;
    /// <summary>
    /// Pools of block objects reused across chapters; setData only adds to them and hides the
    /// surplus.
    /// </summary>
    List<GameObject> normalObjList = new List<GameObject>();
    List<GameObject> additionalObjList = new List<GameObject>();
    public GameObject stageBonusArea;
    public Image attributeImage;
    public GameObject modelArea;
    public Text stageBonusContent;
    public Text difficulty;
    public GameObject check;
    public ItemObject stageBonusItem;
    public GameObject qutaArea;
    public Text qutaQuantity;
    public Transform starDestination;

    private NormalFightData m_fightData;
    /// <summary>
    /// Temporary effect objects spawned by the win animation, handed to deleteUseless at the end of
    /// the chain.
    /// </summary>
    List<GameObject> deleteList = new List<GameObject>();
    /// <summary>
    /// Animator of the shown hero model; while it is null, clicks on the model do nothing.
    /// </summary>
    private Animator characterAnimator;



    /// <summary>
    /// Creates one block per stage in stageBlocks, under allBlockGrid for normal stages and under
    /// additionalGrid for extra ones; setData calls it only when the normal pool is empty.
    /// </summary>
    public void initPrefab() {
        foreach (var item in stageBlocks) {
            if (!item.Value.isExtra) {
                GameObject tempBlock = UI_PrefabLoader.Load(PrefabName.CampaignStageBlock, allBlockGrid, this.GetType());
                normalObjList.Add(tempBlock);
            } else {
                GameObject tempBlock = UI_PrefabLoader.Load(PrefabName.CampaignStageBlock, additionalGrid, this.GetType());
                additionalObjList.Add(tempBlock);
            }
        }
    }
    /// <summary>
    /// Adds num blocks to the normal or the extra pool so the pool has at least as many objects as
    /// the chapter needs.
    /// </summary>
    public void repairPrefab(bool isExtra, int num) {
        for (int i = 0; i < num; i++) {
            if (!isExtra) {
                GameObject tempBlock = UI_PrefabLoader.Load(PrefabName.CampaignStageBlock, allBlockGrid, this.GetType());
                normalObjList.Add(tempBlock);
            } else {
                GameObject tempBlock = UI_PrefabLoader.Load(PrefabName.CampaignStageBlock, additionalGrid, this.GetType());
                additionalObjList.Add(tempBlock);
            }
        }
    }


    /// <summary>
    /// Display mode for the stage blocks; the condition button toggles it and each block receives
    /// it.
    /// </summary>
    public enum ShowType {
        Normal,
        Star
    }
    public Text showTypeButtonText;
    public Image showTypeButtonImage;
    public Sprite starImage;
    public Sprite normalImage;
    private ShowType m_showType;

    /// <summary>
    /// Resets the mode to Normal on every call. Only when the chapter entity differs from the
    /// current one do the names and images reload and stageBlockList get emptied; the stage, bonus
    /// and quota parts refresh every time.
    /// </summary>
    public void setData(string chapterId) {
        m_showType = ShowType.Normal;
        UpdateShowType();

        this.chapterId = chapterId;
        var chapterEntity = CampaignChapterExcelManager.Instance.GetDataByID(chapterId);
        bool isRenew = false;
        if (chapterEntity != excelEntity) {
            stageBlockList.Clear();
            excelEntity = chapterEntity;
            isRenew = true;
        }
        // A chapter id with no entity leaves the rest of the view as it was.
        if (excelEntity != null) {
            if (isRenew) {
                txtChapterName.text = excelEntity.getName + " " + excelEntity.getSubName;
                difficulty.text = excelEntity.difficulty;
                imgBackground.sprite = ImageLoader.LoadChapterBackground(excelEntity.bgPic);
                titleImage.sprite = ImageLoader.LoadStagePic(excelEntity.getEpisodeExcelEntity.titleImage);
                titleIcon.sprite = ImageLoader.LoadStagePic(excelEntity.getEpisodeExcelEntity.titleIcon);
            }
            stageBlocks = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterId);

            // Counts both kinds of stages so the pools can be topped up and the first extra key
            // can be computed.
            int normalNum = 0;
            int additionalNum = 0;
            foreach (var item in stageBlocks) {
                if (!item.Value.isExtra) {
                    normalNum++;
                } else {
                    additionalNum++;
                }
            }
            // An empty normal pool gets one block per stage; the repair calls then top up pools
            // that are still too small for this chapter.
            if (normalObjList.Count == 0) {
                initPrefab();
            }
            if (normalObjList.Count < normalNum) {
                repairPrefab(false, normalNum - normalObjList.Count);
            }
            if (additionalObjList.Count < additionalNum) {
                repairPrefab(true, additionalNum - additionalObjList.Count);
            }
            // Normal block i reads key i + 1, and a missing key or an extra stage at that key
            // hides the block; with 5 normal stages and a pool of 7, blocks 5 and 6 are hidden.
            for (int i = 0; i < normalObjList.Count; i++) {
                if (stageBlocks.ContainsKey(i + 1) && !stageBlocks[i + 1].isExtra) {
                    normalObjList[i].GetComponent<NewCampaignStageBlock>().setData(excelEntity, stageBlocks[i + 1]);
                    stageBlockList.Add(normalObjList[i].GetComponent<NewCampaignStageBlock>());
                    UI_NewCampaignPanel.Instance.addStageBlocks(normalObjList[i], normalObjList[i].GetComponent<NewCampaignStageBlock>().chapter.chapterId, normalObjList[i].GetComponent<NewCampaignStageBlock>().stage.stageId);
                    normalObjList[i].SetActive(true);
                } else {
                    normalObjList[i].SetActive(false);
                }
            }
            additionalLabel.SetActive(false);
            for (int i = 0; i < additionalObjList.Count; i++) {
                // Extra block i reads key i + 1 + normalNum, so with 5 normal stages the first
                // extra block reads key 6.
                int index = i + 1 + normalNum;
                if (stageBlocks.ContainsKey(index) && stageBlocks[index].isExtra) {
                    additionalObjList[i].GetComponent<NewCampaignStageBlock>().setData(excelEntity, stageBlocks[index]);
                    stageBlockList.Add(additionalObjList[i].GetComponent<NewCampaignStageBlock>());
                    UI_NewCampaignPanel.Instance.addStageBlocks(additionalObjList[i], additionalObjList[i].GetComponent<NewCampaignStageBlock>().chapter.chapterId, additionalObjList[i].GetComponent<NewCampaignStageBlock>().stage.stageId);
                    // The extra label shows only when at least one extra block is shown.
                    additionalLabel.SetActive(true);
                    additionalObjList[i].SetActive(true);
                } else {
                    additionalObjList[i].SetActive(false);
                }
            }
            bonusArea.setData(excelEntity);

            // Walks the chapter's bonus stages in list order and stops at the first one that is
            // unpassed or below 3 stars; passed 3-star stages of this chapter met before that stop
            // are collected.
            List<CampaignStageExcelEntity> clearedBonusStages = new List<CampaignStageExcelEntity>();
            CampaignStageExcelEntity notClearStageEntity = null;
            List<CampaignStageExcelEntity> bonusStageList = CampaignStageExcelManager.Instance.getBonusStageDataByChapter(chapterEntity.ID);
            for (int i = 0; i < bonusStageList.Count; i++) {
                bool isPass = DataManager.Instance.GetPlayerData.campaignQuotaContainer.checkStagePassed(bonusStageList[i].ID, DataManager.Instance.GetPlayerData);
                int star = DataManager.Instance.GetPlayerData.starContainer.getData(bonusStageList[i], DataManager.Instance.GetPlayerData).star;
                if (!isPass || star < 3) {
                    notClearStageEntity = bonusStageList[i];
                    break;
                } else if (isPass && bonusStageList[i].chapterId == chapterId && star == 3) {
                    clearedBonusStages.Add(bonusStageList[i]);
                }
            }

            // The pending reward shows only when the first uncleared bonus stage belongs to this
            // chapter. Otherwise the last cleared reward shows with the check mark, and with no
            // cleared reward the area is hidden.
            if (notClearStageEntity != null && notClearStageEntity.chapterId == chapterId) {
                stageBonusArea.SetActive(true);
                check.SetActive(false);

                // Only the first reward item is checked. An item with a hero attribute is shown as
                // a hero model with its element icon, and any other item goes in the item slot.
                if (notClearStageEntity.clearBonusItems[0].excelData.itemAttributes.ContainsKey(AttributeType.ItemHero)) {
                    modelArea.SetActive(true);
                    stageBonusItem.gameObject.SetActive(false);
                    attributeImage.gameObject.SetActive(true);
                    // The hero attribute's base value is used as the hero id for the prefab and
                    // element lookups.
                    int id = notClearStageEntity.clearBonusItems[0].excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    string heroPrefabName = HeroExcelManager.Instance.GetDataByID(id).heroPrefab;
                    renewHeroModel(heroPrefabName);
                    Sprite tempHeroAttributeIcon = ImageLoader.LoadHeroAttributeIcon(HeroExcelManager.Instance.GetDataByID(id).elementType);
                    attributeImage.sprite = tempHeroAttributeIcon;
                } else {
                    stageBonusItem.setItem(notClearStageEntity.clearBonusItems[0]);
                    attributeImage.gameObject.SetActive(false);
                    stageBonusItem.gameObject.SetActive(true);
                    modelArea.SetActive(false);
                }
                stageBonusContent.text = notClearStageEntity.getBonusText;
            } else {
                stageBonusArea.SetActive(true);
                check.SetActive(true);
                if (clearedBonusStages.Count > 0) {
                    // Same display as the pending case, using the last collected stage's first
                    // reward item.
                    if (clearedBonusStages[clearedBonusStages.Count - 1].clearBonusItems[0].excelData.itemAttributes.ContainsKey(AttributeType.ItemHero)) {
                        modelArea.SetActive(true);
                        stageBonusItem.gameObject.SetActive(false);
                        attributeImage.gameObject.SetActive(true);
                        int id = clearedBonusStages[clearedBonusStages.Count - 1].clearBonusItems[0].excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                        string heroPrefabName = HeroExcelManager.Instance.GetDataByID(id).heroPrefab;
                        renewHeroModel(heroPrefabName);
                        Sprite tempHeroAttributeIcon = ImageLoader.LoadHeroAttributeIcon(HeroExcelManager.Instance.GetDataByID(id).elementType);
                        attributeImage.sprite = tempHeroAttributeIcon;
                    } else {
                        stageBonusItem.setItem(clearedBonusStages[clearedBonusStages.Count - 1].clearBonusItems[0]);
                        attributeImage.gameObject.SetActive(false);
                        stageBonusItem.gameObject.SetActive(true);
                        modelArea.SetActive(false);
                    }
                    stageBonusContent.text = clearedBonusStages[clearedBonusStages.Count - 1].getBonusText;
                } else {
                    stageBonusArea.SetActive(false);
                }
            }


            // The counter shows only for chapters whose episode location is specialStage and whose
            // maximum quota is positive. It reads the current quota from the chapter's stage 1, so
            // a quota of 2 with a maximum of 5 shows 2/5.
            qutaArea.SetActive(false);
            if (excelEntity.getEpisodeExcelEntity.location == "specialStage" && excelEntity.maximumQuota > 0) {
                qutaArea.SetActive(true);
                CampaignStageExcelEntity stageEntity = CampaignStageExcelManager.Instance.getStage(excelEntity.episodeId, excelEntity.chapterId, 1);

                qutaQuantity.text = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(stageEntity, DataManager.Instance.GetPlayerData).quota.ToString() + "/" + excelEntity.maximumQuota.ToString();
            }
            
        }
    }
    /// <summary>
    /// Re-feeds data to existing blocks, pairing list position i with key i + 1, and skips keys
    /// beyond the list.
    /// </summary>
    public void refreshStageBlockDatas() {
        if (stageBlocks != null) {
            for (int i = 0; i < stageBlocks.Count; i++) {
                if (i < stageBlockList.Count) {
                    stageBlockList[i].setData(excelEntity, stageBlocks[i + 1]);
                }
            }
        }
    }
    public void refreshChapterChestDatas() {
    }

    /// <summary>
    /// Clears the animator and destroys the current model children. It then starts an async load of
    /// the bundle named after the prefab plus .unity3d, using the version and CRC from the
    /// patcher's table; a name absent from that table loads nothing and leaves the area empty.
    /// </summary>
    private void renewHeroModel(string heroPrefabName) {
        characterAnimator = null;
        if (modelArea.transform.childCount > 0) {
            for (int i = 0; i < modelArea.transform.childCount; i++) {
                UI_PrefabLoader.DestroyGameObject(modelArea.transform.GetChild(i).gameObject);
            }
        }
        string abName = heroPrefabName;
        string tempfullName = abName + ".unity3d";
        if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(tempfullName)) {
            SingleBundleVersion tempVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[tempfullName];
            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(tempfullName, tempVersion.version, tempVersion.crcCode, true, onLoadABDone));
        }
    }
    public void onLoadABDone(string abName) {
        // Strips the .unity3d suffix to get the hero folder and prefab name used in the asset
        // path.
        string heroName = abName.Replace(".unity3d", string.Empty);
        string partialPathName = "_Character_";
        GameObject characterPrefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(partialPathName, "Assets/Media/Ingame/Character/" + heroName + "/{0}.prefab", abName);

        GameObject clone = (GameObject)UnityEngine.Object.Instantiate(characterPrefab);
        if (clone != null) {
            //clear object
            if (modelArea.transform.childCount > 0) {
                // Removes any model already present, so only the newest loaded model stays under
                // modelArea.
                foreach (Transform item in modelArea.transform) {
                    UI_PrefabLoader.DestroyGameObject(item.gameObject);
                }
            }

            clone.transform.SetParent(modelArea.transform);
            clone.transform.localScale = CharacterModelScaleSize;
            clone.transform.localPosition = Vector3.zero;

            // The battle AI component is read for the animator and the skeleton and is set to the
            // UI sorting layer with order 29, all before it is destroyed below.
            BattleUnitAI battleUnitAILogic = clone.GetComponent<BattleUnitAI>();
            characterAnimator = battleUnitAILogic.m_animator;
            battleUnitAILogic.setSortingLayer("UI");
            battleUnitAILogic.setSortingLayerOrder(29);

            foreach (Renderer ren in clone.GetComponentsInChildren<Renderer>()) {
                // Each shared material's shader is replaced by the shader that Shader.Find returns
                // for the same name.
                Material[] mats = ren.sharedMaterials;
                for (int j = 0; j < mats.Length; j++) {
                    mats[j].shader = Shader.Find(mats[j].shader.name);
                }
            }

            SkeletonRenderer skeletonRenderer = battleUnitAILogic.getSkeleton();
            // Switches to the Normal skin only when the skeleton data defines one.
            var skin = skeletonRenderer.skeleton.data.FindSkin("Normal");
            if (skin != null)
                skeletonRenderer.skeleton.SetSkin("Normal");

            // The 2D physics parts and the AI component are removed so the model stays a static
            // display in the UI.
            UnityEngine.Object.Destroy(clone.GetComponent<Rigidbody2D>());
            UnityEngine.Object.Destroy(clone.GetComponent<BoxCollider2D>());
            UnityEngine.Object.Destroy(clone.GetComponent<BattleUnitAI>());

        }

        // The bundle is unloaded after the clone is made, and the clone is then held off-screen
        // for a step.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);
        StartCoroutine(delayShow(clone));
    }
    public IEnumerator delayShow(GameObject charObj) {
        // Parks the model at (1000, 1000) for one fixed update and then returns it to the origin,
        // so it appears only after that step.
        charObj.transform.localPosition = new Vector3(1000, 1000, 0);
        yield return new WaitForFixedUpdate();
        // The model can be destroyed during the wait, for example by a newer load clearing
        // modelArea.
        if (charObj != null) {
            charObj.transform.localPosition = Vector3.zero;
        }
    }
    public void HeroModel_OnClick() {
        if (characterAnimator != null) {
            // Fires one of three random action triggers; Range(0, 2) yields 0 or 1, so SkillIndex
            // is 0 or 0.5.
            string[] action = new string[] { "Attack", "Skill", "Victory" };
            var actIndex = UnityEngine.Random.Range(0, action.Length);
            var skillIndex = (float)UnityEngine.Random.Range(0, 2) * 0.5f;
            characterAnimator.SetFloat("SkillIndex", skillIndex);
            characterAnimator.SetTrigger(action[actIndex]);
        }
    }

    public void onClickIformation() {
        // Opens the unlock info panel with the Normal option and all other arguments left empty.
        UI_MainUIManager.Instance.switchPanels(PanelName.UnlockInfo, true, null, null, null, null, null, null, -1, "Normal");
    }



    public void onClickTest() {
        // Sample result of 3 stars with 1 star held before, so the slots for stars 2 and 3
        // animate.
        NormalFightData tempData = new NormalFightData();
        tempData.id = "Normal_2_3";
        tempData.star = 3;

        campaignWinAnimation(tempData, 1);
    }

    /// <summary>
    /// Stores the result for the coroutine chain; only episodes located at campaign animate, and
    /// any other episode just refreshes the panel.
    /// </summary>
    public void campaignWinAnimation(NormalFightData fightData, int oriStar) {
        m_fightData = fightData;
        deleteList.Clear();
        if (fightData.stageData.getChapterExcelEntity.getEpisodeExcelEntity.location == "campaign") {
            StartCoroutine(showStar(oriStar));
        } else {
            UI_NewCampaignPanel.Instance.refreshData();
        }
    }
    /// <summary>
    /// Creates a star effect for each slot from oriStar up to the new star count on block stageId -
    /// 1; oriStar 1 with 3 stars uses slots 1 and 2. The stars appear 0.1 s apart and scale in,
    /// then all of them shine together before starFly starts.
    /// </summary>
    public IEnumerator showStar(int oriStar) {
        List<GameObject> tempStarList = new List<GameObject>();
        for (int i = 0; i < m_fightData.star; i++) {
            if (i >= oriStar) {
                GameObject go = UI_PrefabLoader.Load(PrefabName.CampaignStarAnimation, stageBlockList[m_fightData.stageData.stageId - 1].imgSlot[i].gameObject, GetType());
                go.SetActive(false);
                tempStarList.Add(go);
                deleteList.Add(go);

            }
        }
        for (int i = 0; i < tempStarList.Count; i++) {
            yield return new WaitForSeconds(0.1f);
            tempStarList[i].SetActive(true);
            tempStarList[i].GetComponent<CampaignStarAnimation_SItem>().animator.SetTrigger("Scale");
        }

        for (int i = 0; i < tempStarList.Count; i++) {
            tempStarList[i].GetComponent<CampaignStarAnimation_SItem>().animator.SetTrigger("Shine");
        }
        StartCoroutine(starFly(oriStar));
    }
    /// <summary>
    /// After 0.3 s, spawns a second set of stars on the same slots and flies them to
    /// starDestination.
    /// </summary>
    public IEnumerator starFly(int oriStar) {
        yield return new WaitForSeconds(0.3f);
        List<GameObject> flyList = new List<GameObject>();
        for (int i = 0; i < m_fightData.star; i++) {
            if (i >= oriStar) {
                GameObject go = null;
                go = UI_PrefabLoader.Load(PrefabName.CampaignStarAnimation, stageBlockList[m_fightData.stageData.stageId - 1].imgSlot[i].gameObject, GetType());
                go.SetActive(false);
                flyList.Add(go);
                deleteList.Add(go);
            }
        }
        for (int i = 0; i < flyList.Count; i++) {
            flyList[i].SetActive(true);
            flyList[i].GetComponent<CampaignStarAnimation_SItem>().startAnimation(starDestination.position, this);

        }
        // The wait length comes from the first flying star, so this step needs at least one new
        // star.
        yield return new WaitForSeconds(flyList[0].GetComponent<CampaignStarAnimation_SItem>().flyingTime);
        bonusArea.starShine();
        var chapterBonusExcel = ChapterBonusExcelManager.Instance.getBonusInOneChapter(excelEntity.ID);
        // Sums the player's stars across this chapter's star table.
        int star = 0;
        var starTable = DataManager.Instance.GetPlayerData.starContainer.getChapterTable(excelEntity.episodeId, excelEntity.chapterId);
        foreach (var element in starTable) {
            star += element.Value.star;
        }
        // The bar total counts the per-stage maximum for each replayable stage; 4 replayable
        // stages with a maximum of 3 give 12.
        int totalStar = 0;
        var stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(excelEntity.ID);
        foreach (var element in stages) {
            if (element.Value.campaignReplayAbleType != CampaignReplayAbleType.CannotReplay) {
                totalStar += GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
            }
        }
        // The last argument is true only when the stage had no stars before, that is, on a first
        // clear.
        if (oriStar == 0) {
            bonusArea.setFillAmountWithAnimation(star, m_fightData.star, totalStar, startCompleteAndUnlock, true);
        } else {
            bonusArea.setFillAmountWithAnimation(star, m_fightData.star, totalStar, startCompleteAndUnlock, false);
        }
    }
    /// <summary>
    /// When isShow is true, places a clear effect over the won stage's status image. If the next
    /// block exists and holds a normal stage, it also hides that block's status image and places an
    /// unlock effect there; stageId indexes that next block because the list is 0-based.
    /// </summary>
    public void startCompleteAndUnlock(bool isShow) {
        if (isShow) {
            GameObject clearStage = UI_PrefabLoader.Load(PrefabName.CampaignStageClear, stageBlockList[m_fightData.stageData.stageId - 1].gameObject, GetType());
            clearStage.transform.position = stageBlockList[m_fightData.stageData.stageId - 1].statusImage.gameObject.transform.position;
            deleteList.Add(clearStage);
            if (m_fightData.stageData.stageId < stageBlockList.Count && !stageBlockList[m_fightData.stageData.stageId].stage.isExtra) {
                GameObject unlockStage = UI_PrefabLoader.Load(PrefabName.CampaignUnlock, stageBlockList[m_fightData.stageData.stageId].gameObject, GetType());
                stageBlockList[m_fightData.stageData.stageId].statusImage.gameObject.SetActive(false);
                unlockStage.transform.position = stageBlockList[m_fightData.stageData.stageId].statusImage.gameObject.transform.position;
                deleteList.Add(unlockStage);
            }
        }
        // Runs after the effects are placed so the popups and the refresh follow them.
        StartCoroutine(renewAfterAnimation(isShow));
    }
    /// <summary>
    /// Waits 0.3 s and then shows the stage's clear bonus popup for a 3-star result.
    /// </summary>
    public IEnumerator renewAfterAnimation(bool isFirstClear) {
        yield return new WaitForSeconds(0.3f);
        var stage = m_fightData.stageData;
        if (m_fightData.star == 3) {
            var Title = PanelContentExcelManager.GetContentText("Campaign_ChapterBonusTitle");
            UI_ConfirmOnlyPopUp.Instance.Show(Title, stage.clearBonusItems, null);
        }
        // On a first clear, searches the diamond single-gacha pool for the first item unlocked by
        // this stage that is a full hero or a hero soul gem, and announces that hero.
        if (isFirstClear) {
            var gItemList = DataWithIDManager<GachaExcelEntity, String>.Instance.GetDataByID(GameDefinitions.Instance.DIAMOND_GACHA_ONCE_ID).normalGachaPool.getAllItems();
            HeroExcelEntity hero = null;
            foreach (var gItem in gItemList) {
                if (gItem.unlockNormalStage == stage.ID) {
                    if (gItem.itemDBEntity.excelData.itemType == ItemType.FullHero) {
                        var attr = (gItem.itemDBEntity.excelData.itemAttributes[AttributeType.ItemHero]);
                        int heroId = attr.baseValue;
                        hero = HeroExcelManager.Instance.GetDataByID(heroId);
                    } else if (gItem.itemDBEntity.excelData.itemType == ItemType.HeroSoulGem) {
                        var attr = (gItem.itemDBEntity.excelData.itemAttributes[AttributeType.ItemHeroSoulGem]);
                        int heroId = attr.baseValue;
                        hero = HeroExcelManager.Instance.GetDataByID(heroId);
                    }
                }
                if (hero != null) {
                    break;
                }
            }
            if (hero != null) {
                UI_NewHeroJoinPopUp.Instance.Show(hero, true);
            }

        }
        // The temporary effects are handed off before the panel refresh rebuilds the chapter view.
        deleteUseless();
        UI_NewCampaignPanel.Instance.refreshData();
    }
    public void deleteUseless() {
        // Passes every tracked effect object to ListTool.resetList.
        ListTool.resetList(deleteList);
    }

    public void OnShowConditionButtonClick() {
        // Flips between Normal and Star.
        if (m_showType == ShowType.Normal) {
            m_showType = ShowType.Star;
        } else {
            m_showType = ShowType.Normal;
        }
        UpdateShowType();
    }

    private void UpdateShowType() {
        // The label key is CampaignPanel_ShowType_ plus the enum name, and the button shows the
        // other mode's icon, the star icon while in Normal.
        showTypeButtonText.text = PanelContentExcelManager.GetContentText("CampaignPanel_ShowType_" + m_showType.ToString());
        if (m_showType == ShowType.Normal) {
            showTypeButtonImage.sprite = starImage;
        } else {
            showTypeButtonImage.sprite = normalImage;
        }
        // Passes the mode to every block currently in stageBlockList.
        foreach (var item in stageBlockList) {
            item.UpdateShowType(m_showType);
        }
    }

}
