/*
 * Drives the far quest stage map. Enemy and chest items are found as children of two parents, and
 * child i stands for enemy or chest ID i + 1. RenewData places and scrolls to the progress hint,
 * refreshes enemy pictures and chest states, sizes the fog over unreached ground and shows the
 * reset quota. Progress is kept as two counters: farQuestProgress for enemies and
 * farQuestChestProgress for chests. FarQuestStatusCheck turns these into Clear, Current or
 * NotCurrent, and the same statuses steer what clicks do. Server replies to reset and chest-open
 * requests call RenewData again. Heroes won from a chest are queued and shown one popup at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using UnityEngine;
using UnityEngine.UI;
public class UI_NewFarQuestPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and never cleared; Instance returns null until Awake has run.
    /// </summary>
    private static UI_NewFarQuestPanel m_instance;

    public GameObject progressHint;
    public float hintOffset;
    public Transform enemyParent;
    public Transform boxParent;
    
    public ItemObject itemObjectShopPrice;
    public Text txtResetCount;
    public Image imgResetButton;

    public ScrollRect scrollRect;
    public RectTransform gridStage;
    public RectTransform rectFog;
    public Image bg;

    private List<FarQuestEnemyItem> enemyList = new List<FarQuestEnemyItem>();
    private List<FarQuestBoxItem> boxList = new List<FarQuestBoxItem>();
    /// <summary>
    /// Extra width added past the furthest reached item before the fog edge is snapped to whole
    /// FOG_PER_SLOT steps.
    /// </summary>
    public float ITEM_OFFSET_FOR_FOG = 100f;//最後一個item的尾巴要比實際離開位置更後面
    public float FOG_PER_SLOT = 500f;
    /// <summary>
    /// A stack, so heroes from one chest are shown in reverse of their order in the reply.
    /// </summary>
    Stack<HeroDBEntity> newHeroList = new Stack<HeroDBEntity>();

    public static UI_NewFarQuestPanel Instance {
        get { return m_instance; }
    }

    /// <summary>
    /// Must run before RenewData, because the item lists that every renew method walks are filled
    /// here. Child order under each parent fixes each item's index.
    /// </summary>
    public void Initialize()
    {
        itemObjectShopPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_FARQUEST_POINT_ID, 0));
        itemObjectShopPrice.setCallback(delegate(ItemObject item) { onClick_FarQuestShop(); });

        enemyList = new List<FarQuestEnemyItem>();
        for (int i = 0; i < enemyParent.childCount; i++)
        {
            var child = enemyParent.GetChild(i);
            FarQuestEnemyItem fqei = child.GetComponent<FarQuestEnemyItem>();
            enemyList.Add(fqei);
            fqei.InitializeSItem(i, onClick_EnemySItem);
            fqei.SetClickable(true);
        }
        for (int i = 0; i < boxParent.childCount; i++)
        {
            var child = boxParent.GetChild(i);
            FarQuestBoxItem fqbi = child.GetComponent<FarQuestBoxItem>();
            boxList.Add(fqbi);
            fqbi.InitializeSItem(i, onClick_BoxSItem);
        }
    }

    public void RenewData()
    {
        renewHint();
        renewEnemyAndBox();
        renewFog();

        var quota = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestRefreshQuota;
        txtResetCount.text = quota.ToString();
        // A positive quota shows the reset button in normal colour; zero shows it greyed out.
        if (quota > 0)
        {
            UI_Utility.ChangeImageMaterial(imgResetButton, MaterialName.GreyScaleMat_Normal);
        }
        else
        {
            UI_Utility.ChangeImageMaterial(imgResetButton, MaterialName.GreyScaleMat_GreyScale);
        }
    }

    /// <summary>
    /// 把Hint放到正確位置上.
    /// </summary>
    private void renewHint()
    {
        bool farQuestEnable = DataManager.Instance.GetPlayerData.playerDBEntity.isFarQuestEnable;
        progressHint.SetActive(farQuestEnable);
        if (farQuestEnable)
        {
            int farQuestProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress;
            int farQuestCBProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress;
            Vector3 itemPos = new Vector3();
            // When enemy progress is ahead of chest progress, a chest is waiting to be opened, so
            // the hint goes on that chest. With progress 3 and chest progress 2, it goes to
            // boxList[1]. With both at 3, it goes to enemyList[2].
            if (farQuestProgress > farQuestCBProgress)
            {
                //hint應該在box上面
                if (farQuestCBProgress - 1 < boxList.Count) {
                    // If the index is past the list, the hint is hidden, but itemPos stays at zero
                    // and the scroll below is still computed from it.
                    itemPos = boxList[farQuestCBProgress - 1].GetComponent<RectTransform> ().anchoredPosition3D;
                } else {
                    progressHint.SetActive(false);
                }
            }
            else
            {
                //hint應該在enemy上面
                if (farQuestProgress - 1 < enemyList.Count) {
                    itemPos = enemyList[farQuestProgress - 1].GetComponent<RectTransform> ().anchoredPosition3D;
                } else {
                    progressHint.SetActive(false);
                }
            }
            RectTransform hintRect = progressHint.GetComponent<RectTransform>();
            hintRect.anchoredPosition3D = new Vector3(itemPos.x, itemPos.y + hintOffset, 0);
            RectTransform scrollRec = scrollRect.GetComponent<RectTransform>();
            RectTransform gridRect = gridStage.GetComponent<RectTransform>();
            // Adding half the grid width converts the hint's x into a distance from the grid's
            // left edge. Taking away half the view centres it, and dividing by the scrollable
            // width gives 0 to 1. For example, grid 3000, view 1000 and hint x 500 give (1500 +
            // 500 - 500) / 2000 = 0.75.
            float normalizedPosition = (gridRect.rect.width * 0.5f + hintRect.anchoredPosition3D.x);//計算出浮起來討的位置，然後算出ScrollRect要移到的normalizedPosition
            normalizedPosition -= (scrollRec.rect.width * 0.5f);
            normalizedPosition /= (gridRect.rect.width - scrollRec.rect.width);//除以可滑動的最大範圍
            normalizedPosition = Mathf.Clamp01(normalizedPosition);
            scrollRect.horizontalNormalizedPosition = normalizedPosition;
        }
        else
        {
            // With far quest disabled, the hint is hidden and the view scrolls back to the start.
            scrollRect.horizontalNormalizedPosition = 0;
        }
    }
    
    /// <summary>
    /// 把enemy和box的顯示狀態正常化.
    /// </summary>
    private void renewEnemyAndBox()
    {
        bool farQuestEnable = DataManager.Instance.GetPlayerData.playerDBEntity.isFarQuestEnable;
        if (farQuestEnable)
        {
            int farQuestProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress;
            int farQuestCBProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress;
            // Counting from 1 matches the enemy table's keys. Enemies without a table entry keep
            // whatever sprite they already had.
            int idCounter = 1;
            //把enemy的SPRITE更新
            foreach(var enemy in enemyList)
            {
                if (DataManager.Instance.GetPlayerData.farQuestEnemyTable.ContainsKey(idCounter))
                {
                    Sprite bossPic = ImageLoader.LoadStagePic(DataManager.Instance.GetPlayerData.farQuestEnemyTable[idCounter].stageExcelEntity.stagePic);
                    enemy.SetParameter(bossPic);
                }
                
                ++idCounter;
            }
            //把box的狀態更新
            foreach (var box in boxList)
            {
                // Adding one to the item's index gives the chest ID that getStatusBox compares
                // against chest progress.
                int index = box.m_Index + 1;
                FarQuestStatus status = FarQuestStatusCheck.getStatusBox(index);
                box.Renew(status);
            }
            
        }
        else
        {
            // When disabled, enemies are left untouched and every chest is drawn as NotCurrent.
            foreach(var enemy in enemyList)
            {
            }
            foreach (var box in boxList)
            {
                box.Renew(FarQuestStatus.NotCurrent);
            }
        }
    }
    
    private void renewFog()
    {
        RectTransform gridRect = gridStage.GetComponent<RectTransform>();
        bool farQuestEnable = DataManager.Instance.GetPlayerData.playerDBEntity.isFarQuestEnable;
        if (farQuestEnable)
        {
            rectFog.gameObject.SetActive(true);
            // Starts far below any real position, so the first reached item's x replaces it. The
            // two loops keep the rightmost x among reached enemies and chests.
            float maxOffset = -1000000f;//取最遠的一塊
            for (int i = 1; i <= DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress; ++i)//現在解鎖到那一關
            {
                if (i-1 < enemyList.Count)
                {
                    var enemy = enemyList[i - 1];
                    float newOffset = enemy.GetComponent<RectTransform>().anchoredPosition3D.x;
                    if (newOffset > maxOffset)
                    {
                        maxOffset = newOffset;
                    }
                }
            }
            for (int i = 1; i <= DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress; ++i)
            {
                if (i - 1 < boxList.Count)
                {
                    var box = boxList[i - 1];
                    float newOffset = box.GetComponent<RectTransform>().anchoredPosition3D.x;
                    if (newOffset > maxOffset)
                    {
                        maxOffset = newOffset;
                    }
                }
            }
            RectTransform hintRect = progressHint.GetComponent<RectTransform>();
            // Example: grid 3000, furthest x 400 gives 1900, plus 100 is 2000, and 2000 / 500
            // rounds up to 4, so the fog is 3000 - 2000 = 1000 wide. A furthest x of 450 gives
            // 2050, which rounds up to 5 and leaves a fog 500 wide.
            maxOffset = gridRect.rect.width * 0.5f + maxOffset;//迷霧的pivot在最左，因此要修正到實際座標;
            maxOffset += ITEM_OFFSET_FOR_FOG;//加上一個鳥頭的修正
            float curStage = Mathf.Ceil(maxOffset / FOG_PER_SLOT);
            float newX = gridRect.rect.width - curStage * FOG_PER_SLOT;
            rectFog.sizeDelta = new Vector2(newX, rectFog.rect.height);
        }
        else
        {
            // When disabled, the fog covers the full grid width.
            rectFog.gameObject.SetActive(true);
            rectFog.sizeDelta = new Vector2(gridRect.rect.width, rectFog.rect.height);
        }
    }
 
    public void onClick_CheckRule()
    {
         UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.Farquest);
    }
    
    public void onClick_FarQuestShop()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.FarQuestShop);
    }

    public void onClick_ResetFarQuest()
    {
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, yesOrNoPopUpConfirmAction, yesOrNoPopUpCancelAction, "FarQuestReset");
    }

    void yesOrNoPopUpConfirmAction()
    {
        // The request is told whether the main UI is in debugging mode.
        bool isDebugging = false;
        if (UI_MainUIManager.Instance.Mode == UI_Mode.Debugging)
        {
            isDebugging = true;
        }
        // On reply the map is renewed, the confirm popup closed and the result code shown as an
        // alert for 1.5 seconds.
        RefreshFarQuest_ClientRequest request = new RefreshFarQuest_ClientRequest((RefreshFarQuestResponse response) =>
        {
            RenewData();
            UI_YesOrNoPopUp.Instance.Hide(true);
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        });
        request.DoGop_AndSendRequest(isDebugging);
    }

    void yesOrNoPopUpCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    private void onClick_EnemySItem(int index, GameObject item)
    {
        FarQuestEnemyItem comp = enemyList[index];//exceltId = index + 1
        int excelId = index + 1;
        // A missing table entry shows the not-enabled alert. Clear and Current both open the enemy
        // team popup, and NotCurrent shows the not-reached alert.
        FarQuestStatus enemystatus = FarQuestStatusCheck.getStatusProgress(excelId);
        if (DataManager.Instance.GetPlayerData.farQuestEnemyTable.ContainsKey(excelId))
        {
            FarQuestEnemyDBEntity target = DataManager.Instance.GetPlayerData.farQuestEnemyTable[excelId];
            if (enemystatus == FarQuestStatus.Clear)
            {
                UI_FarQuestEnemyTeamInformationPopup.Instance.Show(target, excelId);
            }
            else if (enemystatus == FarQuestStatus.Current)
            {
                UI_FarQuestEnemyTeamInformationPopup.Instance.Show(target, excelId);
            }
            else if (enemystatus == FarQuestStatus.NotCurrent)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestIsNotReach, 1.5f);
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestIsNotEnable, 1.5f);
        }
    }

    private void onClick_BoxSItem(int index, GameObject item)
    {
        FarQuestBoxItem comp = boxList[index];//exceltId = index + 1
        int excelId = index + 1;
        // A Clear chest does nothing, a Current chest sends the open request, and a NotCurrent
        // chest previews its contents.
        FarQuestStatus boxstatus = FarQuestStatusCheck.getStatusBox(excelId);
        if (DataManager.Instance.GetPlayerData.farQuestChestTable.ContainsKey(excelId))
        {
            FarQuestChestDBEntity target = DataManager.Instance.GetPlayerData.farQuestChestTable[excelId];
            if (boxstatus == FarQuestStatus.Clear)
            {
            }
            else if (boxstatus == FarQuestStatus.Current)                          //開啟寶箱，新物品獲得宣示
            {
                OpenFarQuestChest_ClientRequest request = new OpenFarQuestChest_ClientRequest(excelId, openBoxSuccessAction);
                request.DoGop_AndSendRequest();
            }  
            else if (boxstatus == FarQuestStatus.NotCurrent)                       //尚未解鎖之寶箱
            {
                List<ItemDBEntity> targetlist = target.chestItemList;
                UI_BoxInformationPopup.Instance.Show(targetlist);
            }                    
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestIsNotEnable, 1.5f);
        }

    }
    void openBoxSuccessAction(OpenFarQuestChestResponse response)
    {
        // After the map and resource bar are refreshed and the reward popup is shown, any
        // full-hero items are queued and their popups start.
        RenewData();
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        string title = PanelContentExcelManager.GetContentText("GetRewardTitle");
        UI_ConfirmOnlyPopUp.Instance.Show(title, response.itemList);
        
        for (int i = 0; i < response.itemList.Count; i++)
        {
            if (response.itemList[i].excelData.itemType == ItemType.FullHero)
            {
                // The hero ID is read from the base value of the item's ItemHero attribute; only
                // that field is filled on the new entity.
                ItemAttribute itemHeroAttr = response.itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                HeroDBEntity hero = new HeroDBEntity();
                hero.heroId = itemHeroAttr.baseValue;
                this.newHeroList.Push(hero);
            }
        }

        showNewHero();
    }
    /// <summary>
    /// Each call pops one hero and passes showNewHeroAction as the popup's callback. That callback
    /// hides the popup and shows the next hero, or hides with true after the last one, so the queue
    /// drains one popup at a time.
    /// </summary>
    public void showNewHero()
    {
        if (this.newHeroList.Count == 0)
        {
            return;
        } else {
            HeroDBEntity hero = this.newHeroList.Pop();
            UI_HeroBigPicturePopUp.Instance.Show(hero, showNewHeroAction);
        }
    }
    public void showNewHeroAction()
    {
        if (this.newHeroList.Count != 0)
        {
            UI_HeroBigPicturePopUp.Instance.Hide();
            showNewHero();
        } else
        {
            UI_HeroBigPicturePopUp.Instance.Hide(true);
        }
    }
    void Awake () {
        m_instance = this;
    }
	
	void Start () {
		
	}
    void Update () {
    }
}

/// <summary>
/// Enemy and chest progress leapfrog. With progress 3 and chest progress 2, enemies 1–2 and chest 1
/// are Clear, chest 2 is Current and enemy 3 is NotCurrent. Once chest progress reaches 3, enemy 3
/// becomes Current and chest 3 NotCurrent.
/// </summary>
public static class FarQuestStatusCheck
{
    public static FarQuestStatus getStatusProgress(int index)
    {
        if (index < DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress)
        {
            return FarQuestStatus.Clear;
        }
        else if (index == DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress)
        {
            // The enemy at the progress index is playable only once chest progress has caught up
            // with it.
            if (DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress <= DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress)
            {
                return FarQuestStatus.Current;
            }
            else
            {
                return FarQuestStatus.NotCurrent;   
            }
        }
        else if (index > DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress)
        {
            return FarQuestStatus.NotCurrent;
        }
        return FarQuestStatus.NotCurrent;
    }

    public static FarQuestStatus getStatusBox(int index)
    {
        if (index < DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress)
        {
            return FarQuestStatus.Clear;
        }
        else if (index == DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress)
        {
            // The chest at the chest progress index opens only while enemy progress is ahead of
            // it.
            if (DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress > DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress)
            {
                return FarQuestStatus.Current;
            }
            else
            {
                return FarQuestStatus.NotCurrent;   
            }
        }
        else if (index > DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress)
        {
            return FarQuestStatus.NotCurrent;
        }
        return FarQuestStatus.NotCurrent;
    }

    public static FarQuestStatus getStatusWave(int progress, int wave)
    {
        // Waves are compared with farQuestProgressWave only inside the Current stage; for any
        // other stage, the stage's own status is returned for every wave.
        FarQuestStatus status = getStatusProgress(progress);
        if (status == FarQuestStatus.Current)
        {
            if (wave < DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgressWave)
            {
                return FarQuestStatus.Clear;
            }
            else if (wave == DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgressWave)
            {
                return FarQuestStatus.Current;
            }
            else if (wave > DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgressWave)
            {
                return FarQuestStatus.NotCurrent;
            }
            return FarQuestStatus.NotCurrent;
        }
        else
        {
            return status;
        }
    }
}
