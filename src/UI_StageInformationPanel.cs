/*
 * Shows the details of one campaign stage: chapter and stage names, a star fill bar, energy cost,
 * sweep ticket count, enemy portraits, drop items and extra cost items, and turns the sweep,
 * quota, coop and enter controls on or off. CreateConfig packs the stage and fight data into a
 * config. OnLoadConfig reads them back by Parameter index into m_stage and m_fightData, then calls
 * RenewData, which rebuilds all three grids from scratch. Pressing an enemy or item cell opens a
 * tooltip and releasing it closes all tooltips. Button handlers check entry conditions locally
 * before switching panels, opening the coop room popup, or sending sweep and quota reset requests.
 * The sweep callback applies the result to player data, refreshes the panel and sends analytics
 * events.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using Dorvimex.Game.Photon.Operations;
using UnityEngine.EventSystems;
using UnityEngine.Events;
/// <summary>
/// 關卡資料面板
/// </summary>
public partial class UI_StageInformationPanel : MultiUIPanelBase
{
    /// <summary>
    /// 面板背景
    /// </summary>
    public Image Background;
    /// <summary>
    /// 三個星星
    /// </summary>
	public Image Star;
	/// <summary>
	/// 章節名稱
	/// </summary>
	public Text ChapterName;
	/// <summary>
	/// 關卡名稱
	/// </summary>
	public Text StageName;
	/// <summary>
	/// 關卡介紹
	/// </summary>
	public Text StageDescription;
	/// <summary>
	/// 消耗Ep
	/// </summary>
	public Text EnergyCost;
    /// <summary>
    /// 讀取體力Item物件
    /// </summary>
    public ItemObject energyItem;
	/// <summary>
	/// 敵人Grid (直接放入 "UI_StageInformation_PopUpPanel_SItem")
	/// </summary>
	public ImageLayout EnemyTeamGrid;

	/// <summary>
	/// Grid whose children are destroyed and rebuilt by addToDropItemGrid on every RenewData call.
	/// </summary>
	public UnityEngine.UI.GridLayoutGroup dropItemGrid;

	/// <summary>
	/// 掃蕩Panel
	/// </summary>
	public GameObject SweepPanel;
    /// <summary>
    /// 掃蕩券物件
    /// </summary>
    public ItemObject ticketItem;
    /// <summary>
    /// 掃蕩券數量
    /// </summary>
    public Text SweepTicketAmount;

	/// <summary>
	/// 剩餘次數Panel
	/// </summary>
	public GameObject LeftQuotaPanel;
	/// <summary>
	/// 目前剩餘次數
	/// </summary>
	public Text NowLeftQuota;
	/// <summary>
	/// 最大剩餘次數
	/// </summary>
	public Text MaxQuota;
	/// <summary>
	/// 重置次數按鈕
	/// </summary>
	public Button ResetQuotaButton;
	/// <summary>
	/// 重置次數按鈕內容名稱
	/// </summary>
	public string ResetQuotaContentName;

    /// <summary>
    /// 敵人標題
    /// </summary>
	public Text enemyTeamTitle;
    /// <summary>
    /// 掉落標題
    /// </summary>
	public Text gainTitle;

    /// <summary>
    /// 合作按鈕
    /// </summary>
    public GameObject coopButton;
    /// <summary>
    /// 進入按鈕
    /// </summary>
    public GameObject enterButton;

    /// <summary>
    /// 額外道具物件
    /// </summary>
    public GameObject extraCostObj;
    /// <summary>
    /// 額外道具容器
    /// </summary>
    public GridLayoutGroup extraCostItemGrid;

    public Vector2 IsBossScale = Vector2.zero;
    public Vector2 IsBossImageOffset = Vector2.zero;

}

public partial class UI_StageInformationPanel : MultiUIPanelBase
{
    /// <summary>
    /// Shared by Awake, OnDestroy and the Instance getter; it holds whichever panel object most
    /// recently woke up.
    /// </summary>
    private static UI_StageInformationPanel m_instance;
    public static UI_StageInformationPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                // Used only when no panel has registered itself yet, or after OnDestroy cleared
                // it; the main UI manager then supplies the instance.
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_StageInformationPanel>();
            }
            return m_instance;
        }
    }
}

public partial class UI_StageInformationPanel : MultiUIPanelBase
{
    /// <summary>
    /// Registers this object so that Instance returns it without asking the UI manager.
    /// </summary>
    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Clears the static reference so Instance does not hand out a destroyed panel and falls back
    /// to the UI manager lookup.
    /// </summary>
    void OnDestroy()
    {
        m_instance = null;
    }
}

public partial class UI_StageInformationPanel : MultiUIPanelBase
{
    /// <summary>
    /// Set only in OnLoadConfig; RenewData does nothing while it is null, and the sweep and reset
    /// handlers dereference it without checking.
    /// </summary>
    private CampaignStageExcelEntity m_stage;
    public CampaignStageExcelEntity Stage { get { return m_stage; } }

    /// <summary>
    /// Read by RenewData to pick the battle type and by the Ready and Coop handlers, which act only
    /// when its exact runtime type is NormalFightData.
    /// </summary>
    private FightDataBase m_fightData;

    private Dictionary<int, ItemDBEntity> m_index_itemDict;

    /// <summary>
    /// Maps an enemy cell's m_Index (its position j in displayMonsterDataList) to the monster shown
    /// there; filled in addToEnemyTeamGrid and read by getMonster when a cell is pressed.
    /// </summary>
    private Dictionary<int, MonsterExcelEntity> m_index_monsterDict;

    /// <summary>
    /// Each value is a position in UIWidgetConfig.paramList. CreateConfig and SaveConfig add the
    /// stage first and the fight data second, matching 0 and 1, so reordering either the enum or
    /// those Add calls makes OnLoadConfig read the wrong objects.
    /// </summary>
    private enum Parameter
    {
        CampaignStageExcelEntity_stage,
        FightDataBase_fightData,
    }


    /// <summary>
    /// Creates both lookup dictionaries before any RenewData call needs them, and gives the energy
    /// and ticket icons their item ids with quantity 0 so they show only the icon.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        m_index_itemDict = new Dictionary<int, ItemDBEntity>();
        m_index_monsterDict = new Dictionary<int, MonsterExcelEntity>();

        //設定道具圖示
        energyItem.setItem( new ItemDBEntity(GameDefinitions.Instance.ITEM_PLAYER_ENERGY_ID, 0));
        ticketItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_SWEEP_TICKET_ID, 0));
        
        
    }


    
    /// <summary>
    /// Does nothing until OnLoadConfig has set m_stage. It fills the texts first, then rebuilds the
    /// enemy, drop and extra cost grids in that order, and then decides whether the sweep panel and
    /// the quota panel are visible.
    /// </summary>
    public override void RenewData()
    {
        base.RenewData();

        if (m_stage != null)
        {
            int chapter = m_stage.getChapterExcelEntity.chapterId;
            string chapterID = chapter.ToString();
            PlayerData playerdata = DataManager.Instance.GetPlayerData;
            // Star data comes from the player's star container for this stage; star is the
            // cleared-star count used both for the fill bar and for the sweep condition below.
            StarDBEntity starData = playerdata.starContainer.getData(m_stage, playerdata);
            int star = starData.star;
            // 0.142857149f is 1/7 as a float, so each star fills one seventh of the image: 3 stars
            // gives about 0.43 and 7 stars gives 1.0.
            float _starFillAmount = (float)(star * 0.142857149f);
            string _chapterName = m_stage.getChapterExcelEntity.getSubName;
            string _stageName = m_stage.getName;
            string _stageDescription = m_stage.getDescription;
            string _energyCost = m_stage.totalEnergy.ToString();
            // Shows the player's current sweep ticket count, read fresh on every renewal so it
            // drops after a sweep.
            string _sweepTicketAmount = playerdata.getItemQuantity(GameDefinitions.Instance.ITEM_SWEEP_TICKET_ID).ToString();

            //改成當合作關卡存在時  顯示合作和進入按鈕  否則隱藏
            coopButton.SetActive(m_stage.isAbleToCoop != CampaignCoopType.None);
            //改成當關卡只有合作模式時  顯示合作按鈕  否則進入按鈕
            enterButton.SetActive(m_stage.isAbleToCoop != CampaignCoopType.OnlyCoop);

            // Passes a null background. The other values go straight into the text fields, and any
            // unassigned text field is skipped.
            setParameter(null, _starFillAmount, _chapterName, _stageName, _stageDescription, _energyCost, _sweepTicketAmount);

            // Each add method clears its own grid first, so repeated RenewData calls do not stack
            // duplicate cells.
            addToEnemyTeamGrid();
            addToDropItemGrid();
            addToExtraCostItemGrid();

            //掃蕩Panel顯示
            if (m_stage.isAllowToSweep && star > 0 &&
                (m_stage.campaignReplayAbleType == CampaignReplayAbleType.NoLimit ||
                m_stage.campaignReplayAbleType == CampaignReplayAbleType.ByStage ||
                m_stage.campaignReplayAbleType == CampaignReplayAbleType.ByChapter))
            {
                // Reached only when the stage allows sweeping, the player has at least one star on
                // it, and its replay type is NoLimit, ByStage or ByChapter; every other
                // combination hides the panel.
                SweepPanel.SetActive(true);
            }
            else
            {
                SweepPanel.SetActive(false);
            }

            //關卡次數顯示與否
            int maxQuota = m_stage.maximumQuota;
            // Quota data may be missing; the left count then stays 0, which also makes
            // showLeftQuotaPanel show the reset button.
            var data = playerdata.campaignQuotaContainer.getData(m_stage, playerdata);
            int NowLeftQuota = 0;
            if (data != null)
            {
                NowLeftQuota = data.quota;
            }
            bool isShow = false;
            // The battle type comes from the fight data, not the stage. Only PVE_Elite shows the
            // quota panel, but the quota texts are still written when the panel is hidden.
            BattleType battleType = UI_FightDataConverter.GetBattleType(m_fightData);
            if (battleType==BattleType.PVE_Elite)//菁英關卡，才顯示次數，一般關卡都是無限次
            {
                isShow = true;
            }
            showLeftQuotaPanel(isShow, NowLeftQuota, maxQuota);
        }
    }

    /// <summary>
    /// 設定面板資料  可傳入NULL跳過此次面板資料更新
    /// </summary>
    /// <param name="_background"></param>
    /// <param name="_starFillAmount"></param>
    /// <param name="_chapterName"></param>
    /// <param name="_stageName"></param>
    /// <param name="_stageDescription"></param>
    /// <param name="_energyCost"></param>
    /// <param name="_sweepTicketAmount"></param>
    private void setParameter(Sprite _background, float _starFillAmount, string _chapterName, string _stageName, string _stageDescription, string _energyCost, string _sweepTicketAmount, Sprite _energyPicture = null, Sprite _sweepTicketPicture = null)
    {
        // A negative fill is forced to 0. Values above 1 are passed through, and Unity's
        // Image.fillAmount clamps them to 1.
        if (Star != null)
        {
            if (_starFillAmount >= 0.0f)
            {
                Star.fillAmount = _starFillAmount;
            }
            else
            {
                Star.fillAmount = 0.0f;
            }
        }
        if (ChapterName != null)
        {
            ChapterName.text = _chapterName;
        }
        if (StageName != null)
        {
            StageName.text = _stageName;
        }
        if (StageDescription != null)
        {
            StageDescription.text = _stageDescription;
        }
        if (EnergyCost != null)
        {
            EnergyCost.text = _energyCost;
        }
        if (SweepTicketAmount != null)
        {
            SweepTicketAmount.text = _sweepTicketAmount;
        }
        // Re-applied on every renewal: quantity 0, the same display flags for both icons, and null
        // callbacks so pressing these icons opens no tooltip.
        energyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_PLAYER_ENERGY_ID, 0));
        energyItem.setDisplayParameter(false, true, false, false);
        energyItem.setCallback(null, null, null);
        ticketItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_SWEEP_TICKET_ID, 0));
        ticketItem.setDisplayParameter(false, true, false, false);
        ticketItem.setCallback(null, null, null);
    }

	/// <summary>
	/// Returns at once if the quota panel is not assigned, so none of its child texts or the reset
	/// button are touched in that case.
	/// </summary>
	private void showLeftQuotaPanel(bool isShow, int LeftQuota, int maxQuota){
		if(LeftQuotaPanel == null)
			return;

		LeftQuotaPanel.SetActive(isShow);

		// NowLeftQuota here is the Text field, not the local int of the same name in RenewData.
		if (NowLeftQuota != null){
			NowLeftQuota.text = LeftQuota.ToString();
		}
		if (MaxQuota != null){
			// The max value gets a "/" prefix so the two texts read together; for example, 2 left
			// of 3 shows "2" and "/3".
			MaxQuota.text = "/" + maxQuota.ToString();
		}
		if (ResetQuotaButton != null){
			// The reset button appears only when no attempts are left (0 or fewer), for example
			// when no quota data was found.
			ResetQuotaButton.gameObject.SetActive(LeftQuota <= 0);
		}
	}
    /// <summary>
    /// Empties both the visual grid and the index-to-monster map so that stale indexes cannot
    /// resolve to monsters from a previous stage.
    /// </summary>
    private void clearEnemyGrid()
    {
        EnemyTeamGrid.ClearAllItem();
        if (m_index_monsterDict.Count > 0)
        {
            m_index_monsterDict.Clear();
        }
    }

	/// <summary>
	/// Returns null for an index that has no entry; the tooltip then receives a null monster.
	/// </summary>
	private MonsterExcelEntity getMonster(int index)
    {
        if (m_index_monsterDict.ContainsKey(index))
        {
            return m_index_monsterDict[index];
        }
        return null;
    }

    /// <summary>
    /// Destroys every spawned drop item cell and empties the item map.
    /// </summary>
    private void clearItemGrid()
    {
        DestroyAllChildGameObject(dropItemGrid.gameObject);

        if (m_index_itemDict.Count > 0)
        {
            m_index_itemDict.Clear();
        }
    }

    /// <summary>
    /// Only destroys the spawned cells; the visibility of extraCostObj is decided afterwards by
    /// addToExtraCostItemGrid.
    /// </summary>
    private void clearExtraCostItemGrid()
    {
        DestroyAllChildGameObject(extraCostItemGrid.gameObject);
    }

    private ItemDBEntity getItem(int index)
    {
        if (m_index_itemDict.ContainsKey(index))
        {
            return m_index_itemDict[index];
        }
        return null;
    }

    /// <summary>
    /// Returns early without clearing anything if the grid or the stage is missing, so old cells
    /// remain in that case.
    /// </summary>
    private void addToEnemyTeamGrid()
    {
        if (EnemyTeamGrid == null || m_stage == null)
            return;

        //Create Enemy Group

        clearEnemyGrid();

        var monsterList = m_stage.displayMonsterDataList;

        // For each displayed monster, the waves are scanned in order and the first wave entry with
        // the same id sets monster.level to its realLevel. If no wave contains the id, the level
        // stays unchanged.
        for (int j = 0; j < monsterList.Count; j++)
        {
            MonsterExcelEntity monster = monsterList[j];
            var localWaveList = m_stage.stageWaveList;

            foreach (var wave in localWaveList)
            {
                bool isfind = false;
                foreach (var monsterInfo in wave.stageWaveData)
                {
                    if (monsterInfo.id == monster.id)
                    {
                        monster.level = monsterInfo.realLevel;
                        isfind = true;
                        break;
                    }
                }

                // Stops the wave scan at the first wave that matched, so later waves cannot
                // overwrite the level.
                if (isfind)
                {
                    break;
                }
            }

            Sprite monsterArtistSprite = null;
            Sprite monsterFrame = null;
            string monsterArtistSpriteName = monster.picture;
            string monsterFrameSpriteName = monster.frame;

            // Loads both the portrait and the frame sprite from the names stored on the monster
            // entity.
            ImageLoader.LoadMonsterPictureAndFrame(monsterArtistSpriteName, monsterFrameSpriteName, out monsterArtistSprite, out monsterFrame);

            // Instantiates the small enemy cell prefab under the grid's GameObject.
            GameObject newObj = UI_PrefabLoader.Load(PrefabName.StageInformation_PopUpPanel_SItem, EnemyTeamGrid.gameObject, GetType());

            StageInformation_PopUpPanel_SItem script_SItem = newObj.GetComponent<StageInformation_PopUpPanel_SItem>();
            // Stores the loop position on the cell. The same number is the dictionary key, which
            // lets the pointer handlers find the monster again.
            script_SItem.m_Index = j;
            script_SItem.SetAction(EnemyTeamItem_OnPointerDown, EnemyTeamItem_OnPointerUp);

            Sprite elemental = ImageLoader.LoadHeroAttributeIcon(monster.elementType);

            // Both branches differ only in the boss flag passed to the cell.
            if (monster.isBoss)
            {
                script_SItem.SetInformation(monsterArtistSprite, monsterFrame, true, elemental);
            }
            else
                script_SItem.SetInformation(monsterArtistSprite, monsterFrame, false, elemental);

            // Guards against a duplicate key; within one pass j is unique because the map was just
            // cleared.
            if (!m_index_monsterDict.ContainsKey(script_SItem.m_Index))
            {
                m_index_monsterDict.Add(script_SItem.m_Index, monster);
            }

            // Registers the cell with the image layout using a 1 by 1 size and zero offsets.
            EnemyTeamGrid.AddItem(newObj, 1, 1, 0, 0);
        }
    }

    /// <summary>
    /// Does no null check on m_stage; it relies on RenewData calling it only after m_stage is known
    /// to be set.
    /// </summary>
    private void addToDropItemGrid()
    {
        clearItemGrid();

        //設置Drop Item 
        var displayItemList = m_stage.displayDropItemsEntity;

        for (int i = 0; i < displayItemList.Count; i++)
        {
            ItemDBEntity dropItem = displayItemList[i];

            GameObject dropItemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, dropItemGrid.gameObject, GetType());
            var itemScript = dropItemObj.GetComponent<ItemObject>();
            itemScript.setItem(dropItem);
            // Drop items use the same flags as extra cost items except the last one, which is
            // false here and true for cost items.
            itemScript.setDisplayParameter(true, true, true, false);
            itemScript.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
        }
    }

    /// <summary>
    /// 額外道具顯示
    /// </summary>
    private void addToExtraCostItemGrid()
    {
        // Cells are rebuilt from the stage's totalItem list. The extra cost block is shown only
        // when that list has at least one entry, so a stage with no item cost hides it.
        clearExtraCostItemGrid();
        var costItemList = m_stage.totalItem;
        if (costItemList.Count > 0)
        {
            for (int i = 0; i < costItemList.Count; i++)
            {
                ItemDBEntity costItem = costItemList[i];
                GameObject costItemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, extraCostItemGrid.gameObject, GetType());
                var itemScript = costItemObj.GetComponent<ItemObject>();
                itemScript.setItem(costItem);
                itemScript.setDisplayParameter(true, true, true, true);
                // Cost items reuse the drop item tooltip handlers.
                itemScript.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
            }
            extraCostObj.SetActive(true);
        }
        else
        {
            extraCostObj.SetActive(false);
        }
    }

    /// <summary>
    /// Looks up the monster by the cell index and shows its tooltip at the cell's RectTransform.
    /// The list gives the placement sides to try, top first and screen center last.
    /// </summary>
    public void EnemyTeamItem_OnPointerDown(GameObject itemObj, int index)
    {
        MonsterExcelEntity monster = getMonster(index);
        RectTransform monsterRect = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Monster cont = NewToolTip.instance.getContent<NewToolTipContent_Monster>();
        cont.monster = monster;
        NewToolTip.instance.Show(monsterRect, cont, new List<ToolTipSide>() {
			ToolTipSide.Top,
			ToolTipSide.Bottom,
			ToolTipSide.Right,
			ToolTipSide.Left,
			ToolTipSide.CenterOfRect,
			ToolTipSide.CenterOfScreen
		});
    }

    /// <summary>
    /// Closes every open tooltip, not only the one opened by this cell.
    /// </summary>
    public void EnemyTeamItem_OnPointerUp(GameObject itemObj, int index)
    {
        NewToolTip.instance.closeAll();
    }

    /// <summary>
    /// Uses the item already set on the pressed ItemObject, so no index map is needed here. Unlike
    /// the enemy tooltip, its side list has no Bottom entry.
    /// </summary>
    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform itemRect = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item cont = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        cont.item = itemObj.item;
        NewToolTip.instance.Show(itemRect, cont, new List<ToolTipSide>() {
			ToolTipSide.Top,
			ToolTipSide.Right,
			ToolTipSide.Left,
			ToolTipSide.CenterOfRect,
			ToolTipSide.CenterOfScreen
		});
    }

    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }

    private void setToolTipItemParameter(GameObject content)
    {
        if (content == null)
            return;
        var itemDetails = content.GetComponent<StageInformation_ToolTip_Content>();
    }

    /// <summary>
    /// Sends the sweep request for the current stage with the given count; the outcome arrives
    /// asynchronously in sweepResultCallback.
    /// </summary>
    void doSweepAndShowResult(int sweepCount)
    {
        //檢查後送出掃蕩要求
        SweepCampaignStage_ClientRequest newSweepRequest = new SweepCampaignStage_ClientRequest(m_stage.ID, true, sweepCount, sweepResultCallback);
        newSweepRequest.DoGOP_SendRequest();
    }


    /// <summary>
    /// On success, applies the sweep to local player data, shows the result popup, refreshes the
    /// resource bar and re-runs RenewData so the ticket count, quota and grids match the new state.
    /// On failure, it only shows the result code as an alert.
    /// </summary>
    void sweepResultCallback(SweepCampaignResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            SweepCampaignStageGOP sweepGOP = new SweepCampaignStageGOP(response.id, response.isUsingTicket, response.sweepCount);
            sweepGOP.execute(DataManager.Instance.GetPlayerData);
            UI_NewSweepResultPopUp.Instance.Show(response);
            UI_MainUIManager.Instance.RenewResourcesPanelAction();

            RenewData();
            UI_MainUIManager.Instance.RenewResourcesPanelAction();

            // Opens the level-up popup when the sweep left entries in the data manager's level
            // queue.
            if (DataManager.Instance.levelQueue != null && DataManager.Instance.levelQueue.Count != 0)
                UI_PlayerLevelUpPopUp.Instance.Show(null);

            //======================================================================================================================
            //  [GA] - 掃蕩結束記錄
            //======================================================================================================================
            CampaignStageExcelEntity quotaStage = CampaignStageExcelManager.Instance.GetDataByID(response.id);
            // Builds the analytics dimensions from the stage named in the response, not from
            // m_stage.
            Dictionary<DimensionName, string> campaignDimensionDic = DataManager.Instance.GetDimensionDic();
            campaignDimensionDic.Add(DimensionName.ChapterId, quotaStage.chapterId.ToString());
            campaignDimensionDic.Add(DimensionName.StageId, quotaStage.ID);

            // Maps the chapter's episode id to an analytics path. A null or unlisted episode adds
            // no Path dimension.
            string path = quotaStage.getChapterExcelEntity.episodeId;
            if (path != null)
            {
                //[Excel] Campaign [CHP] - Episode
                switch (path)
                {
                    case "Normal": //[NOR] - 一般關
                        campaignDimensionDic.Add(DimensionName.Path, PathName.PVE_Normal.ToString());
                        break;
                    case "Elite": //[ELT] - 菁英關
                        campaignDimensionDic.Add(DimensionName.Path, PathName.PVE_Elite.ToString());
                        break;
                    case "Weekday": //[DYL] - 每日關
                        campaignDimensionDic.Add(DimensionName.Path, PathName.Weekday.ToString());
                        break;
                    case "GuildDungeon": //[GDD] - 公會關
                        campaignDimensionDic.Add(DimensionName.Path, PathName.PVE_Guild.ToString());
                        break;
                    case "RaidBoss": //[RDB] - 世界boss
                        campaignDimensionDic.Add(DimensionName.Path, PathName.PVE_RaidBoss.ToString());
                        break;
                    case "ExtraCampaign": //[EXR] - 額外
                        campaignDimensionDic.Add(DimensionName.Path, PathName.ExtraCampaign.ToString());
                        break;
                }
            }


            campaignDimensionDic.Add(DimensionName.Operation, "SweepCampaignOperation");
            // Copies the dimensions before OperationType is added, so the Gain and Delete events
            // share every other dimension and differ only in that value.
            var campaignDeleteDic = new Dictionary<DimensionName, string>(campaignDimensionDic);
            //==========Gain==========
            campaignDimensionDic.Add(DimensionName.OperationType, "Gain");
            //==========Delete==========
            campaignDeleteDic.Add(DimensionName.OperationType, "Delete");

            // Flattens the drop and sweep item lists of every sweep round in the response into one
            // list.
            List<ItemDBEntity> realGain = new List<ItemDBEntity>();
            foreach (var j in response.realItems)
            {
                realGain.AddRange(j.dropItemList);
                realGain.AddRange(j.sweepItemList);
            }
            Dictionary<MetricName, string> campaignGainMetricDic = Utility.GetMetricDicByItemList(realGain);
            Dictionary<MetricName, string> campaignDeleteMetricDic = new Dictionary<MetricName, string>();
            // Costs are logged as negatives: a stage costing 6 energy gives "-6", and a sweep
            // count of 10 gives "-10" tickets.
            campaignDeleteMetricDic.Add(MetricName.EpCost, (-1 * quotaStage.totalEnergy).ToString());
            campaignDeleteMetricDic.Add(MetricName.SweepTicket, (-1 * response.sweepCount).ToString());

            //送出LOG
            GoogleAnalyticsV4.instance.LogEvent("SweepCampaignGain", "Sweep", quotaStage.ID, response.sweepCount, campaignDimensionDic, campaignGainMetricDic);
            GoogleAnalyticsV4.instance.LogEvent("SweepCampaignDelete", "Sweep", quotaStage.ID, response.sweepCount, campaignDeleteDic, campaignDeleteMetricDic);
            //----- 抽眷屬
            if (realGain.Count > 0)
            {
                // Sends one extra Gain event per FullHero or HeroSoulGem item. Each event copies
                // the Gain dimensions, which already include OperationType, and adds the hero id.
                foreach (var item in realGain)
                {
                    if (item.excelData.itemType == ItemType.FullHero)
                    {
                        Dictionary<DimensionName, string> campaignGainTicketDic = new Dictionary<DimensionName, string>(campaignDimensionDic);
                        // For a full hero, the hero id comes from the item's ItemHero attribute,
                        // and the logged soul gem value is the summon price for that hero's
                        // starting star.
                        int heroID = item.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                        campaignGainTicketDic.Add(DimensionName.HeroId, heroID.ToString());
                        Dictionary<MetricName, string> ticketGainMetricDic = new Dictionary<MetricName, string>();
                        HeroExcelEntity hero = HeroExcelManager.Instance.GetDataByID(heroID);
                        HeroStarPriceExcelEntity price = HeroStarPriceExcelManager.Instance.GetDataByID(hero.startingStar);
                        ticketGainMetricDic.Add(MetricName.HeroSoulGem, price.summonPrice.ToString());

                        //送出LOG
                        GoogleAnalyticsV4.instance.LogEvent("SweepCampaignGain", "Sweep", quotaStage.ID, response.sweepCount, campaignGainTicketDic, ticketGainMetricDic);

                    }
                    //----- 抽碎片
                    else if (item.excelData.itemType == ItemType.HeroSoulGem)
                    {
                        Dictionary<DimensionName, string> campaignGainTicketDic = new Dictionary<DimensionName, string>(campaignDimensionDic);
                        // For soul gems, the hero id comes from the ItemHeroSoulGem attribute and
                        // the metric is the item quantity.
                        campaignGainTicketDic.Add(DimensionName.HeroId, item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue.ToString());
                        Dictionary<MetricName, string> ticketGainMetricDic = new Dictionary<MetricName, string>();
                        ticketGainMetricDic.Add(MetricName.HeroSoulGem, item.quantity.ToString());
                        //送出LOG
                        GoogleAnalyticsV4.instance.LogEvent("SweepCampaignGain", "Sweep", quotaStage.ID, response.sweepCount, campaignGainTicketDic, ticketGainMetricDic);
                    }
                }
            }
            //======================================================================================================================
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }


    void sweepResultAction()
    {
    }
}

//Button action
public partial class UI_StageInformationPanel : MultiUIPanelBase
{
    /// <summary>
    /// Acts only when the fight data's exact runtime type is NormalFightData; any other type,
    /// including a subclass, makes the click do nothing.
    /// </summary>
    public void Ready_OnClick()
    {
        if (m_fightData.GetType() == typeof(NormalFightData))
        {
            NormalFightData nomalFightData = (NormalFightData)m_fightData;
            // This GOP is built only to run checkChapterAndStage against the player data; nothing
            // is executed here.
            EnterCampaignStageGOP checkEC = new EnterCampaignStageGOP(nomalFightData.id, null);//檢查關卡是否可進入用
            GameOPResultCode readycode = checkEC.checkChapterAndStage(DataManager.Instance.GetPlayerData);
            if (readycode.IsGeneralSuccsess())
            {
                // Hands the stage and fight data to the team arrangement panel, then hides this
                // panel. If the check fails, only an alert is shown.
                UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, m_stage, m_fightData);
                Hide();
            }
            else
            {
                TextAlertSystem.Instance.Show(readycode);
            }
        }
    }

    /// <summary>
    /// 合作點擊事件
    /// </summary>
    public void Coop_OnClick()
    {
        //判斷關卡
        if (m_fightData.GetType() == typeof(NormalFightData))
        {
            NormalFightData norFightData = (NormalFightData)m_fightData;
            // The coop check passes extra flags that Ready_OnClick leaves at their defaults. If it
            // passes, the player also needs a hero allowed into the stage, enough energy and, when
            // required, enough cost items.
            EnterCampaignStageGOP checkEC = new EnterCampaignStageGOP(norFightData.id, null, false, true, true, true);//檢查關卡是否可進入用
            GameOPResultCode readycode = checkEC.checkChapterAndStage(DataManager.Instance.GetPlayerData);
            if (!readycode.IsGeneralSuccsess())
            {
                TextAlertSystem.Instance.Show(readycode);
            }
            else
            {
                //檢查是否有可進入關卡的眷屬
                if (DataManager.Instance.GetPlayerData.heroDictionary.Values.Any(h => norFightData.stageData.isAllowToEnter(h.heroExcelEntity)))
                {
                    //檢查玩家是否有足夠體力
                    CheckEnergyGOP energydata = new CheckEnergyGOP();
                    energydata.execute(DataManager.Instance.GetPlayerData);
                    // Current energy is floored before comparing: 5.9 energy becomes 5, which
                    // fails for a stage costing 6.
                    int currentepcount = Mathf.FloorToInt(energydata.currentTimeEnergy);
                    if (currentepcount < norFightData.stageData.totalEnergy)//EP不足
                    {
                        TextAlertSystem.Instance.Show(GameOPResultCode.EnergyIsNotEnough);
                    }
                    //檢查是否有足夠消耗道具
                    else if (norFightData.stageData.totalItem != null)
                    {
                        // Checks only whether the stage's cost items could be deleted from the
                        // player; nothing is removed at this point.
                        DeleteMultiItemGOP checkDeelteItems = new DeleteMultiItemGOP(norFightData.stageData.totalItem);//檢查體力道具是否足夠要求消耗量
                        GameOPResultCode deleteitemcode = checkDeelteItems.checkDeletable(DataManager.Instance.GetPlayerData);//檢查
                        if (!deleteitemcode.IsGeneralSuccsess())//不成功時，顯示消耗道具物品不足錯誤訊息
                        {
                            TextAlertSystem.Instance.Show(GameOPResultCode.ItemIsNotEnoughToEnterStage);//通知反正是要回去別的地方補數值 QAQ
                        }
                        else//進入房間建立面板
                        {
                            // Both successful paths open the room creation popup with
                            // EnterCoopRoom as the callback that receives the chosen room options.
                            UI_CoopRoomCreatePopup.Instance.Show(norFightData.stageData, EnterCoopRoom);
                        }
                    }
                    else//進入房間建立面板
                    {
                        UI_CoopRoomCreatePopup.Instance.Show(norFightData.stageData, EnterCoopRoom);
                    }
                }
                else
                {
                    TextAlertSystem.Instance.Show(GameOPResultCode.NoHeroCanEnterThisStage);
                }
            }
        }
    }

    /// <summary>
    /// 進入合作房
    /// </summary>
    public void EnterCoopRoom(RoomOptions roomOptions)
    {
        // Opens the coop room panel with the chosen options and no stage or fight data, then hides
        // this panel.
        UI_MainUIManager.Instance.switchPanels(PanelName.CoopRoomPanel, true, null, null, null, null, string.Empty, roomOptions);
        Hide();
    }

    public void SweepOneTime_OnClick()
    {
        // Both sweep buttons use the same request path and differ only in the count: 1 here and 10
        // below.
        doSweepAndShowResult(1);
    }

    public void SweepManyTimes_OnClick()
    {
        doSweepAndShowResult(10);
    }
}

public partial class UI_StageInformationPanel : MultiUIPanelBase
{
    /// <summary>
    /// Converts the fight data to NormalFightData before storing it. Because of this, OnLoadConfig
    /// receives that type and the Ready and Coop handlers can act on it. The stage is added before
    /// the data to match Parameter.
    /// </summary>
    public UIWidgetConfig CreateConfig(CampaignStageExcelEntity stage, FightDataBase fightData)
    {
        var config = new UIWidgetConfig(this);

        config.paramList.Add(stage);

        NormalFightData data = UI_FightDataConverter.ForceToNormalFightData(fightData);//for万圣活动

        config.paramList.Add(data);


        return config;
    }

    /// <summary>
    /// Restores the stage and fight data by their Parameter positions and then calls RenewData, so
    /// every widget reflects the newly loaded stage.
    /// </summary>
    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        var _stage = config.GetParamter<CampaignStageExcelEntity>((int)Parameter.CampaignStageExcelEntity_stage);

        m_stage = _stage;

        var _fightData = config.GetParamter<FightDataBase>((int)Parameter.FightDataBase_fightData);

        m_fightData = _fightData;

        RenewData();
    }

    /// <summary>
    /// Stores the current fields unchanged, in the order Parameter expects, so OnLoadConfig can
    /// rebuild the same view.
    /// </summary>
    public override UIWidgetConfig SaveConfig()
    {
        var config = new UIWidgetConfig(this);
        config.paramList.Add(m_stage);
        config.paramList.Add(m_fightData);
        return config;
    }

    /// <summary>
    /// 重置關卡
    /// </summary>
    public void ResetQuotaButton_OnClick()
    {
        // The check GOP is executed only to obtain quotaData, which the confirmation popup needs
        // together with the stage.
        CheckCampaignStageGOP checkQuotaData = new CheckCampaignStageGOP(m_stage.ID, false, false, false);//檢查關卡是否可reset
        checkQuotaData.execute(DataManager.Instance.GetPlayerData);//檢查

        UI_RefreshStageYesOrNo_PopUp.Instance.SetData(m_stage, checkQuotaData.quotaData);
        UI_RefreshStageYesOrNo_PopUp.Instance.setCallback(ResetQuotaConfirmAction, ResetQuotaCancelAction);
        UI_RefreshStageYesOrNo_PopUp.Instance.Show();
    }


    /// <summary>
    /// 確認重置關卡
    /// </summary>
    private void ResetQuotaConfirmAction(UI_RefreshStageYesOrNo_PopUp popup)
    {
        // On confirm, sends the reset request for the current stage and closes the popup.
        // Cancelling only closes the popup.
        RefreshCampaignStageQuota_ClientRequest quotaRequest = new RefreshCampaignStageQuota_ClientRequest(m_stage.ID);
        quotaRequest.DoGOP_SendRequest();

        UI_RefreshStageYesOrNo_PopUp.Instance.Hide();
    }
    /// <summary>
    /// 取消重置關卡
    /// </summary>
    private void ResetQuotaCancelAction(UI_RefreshStageYesOrNo_PopUp popup)
    {
        UI_RefreshStageYesOrNo_PopUp.Instance.Hide();
    }
}
