/*
 * Drives one chapter's stage map. Each StageItem under ImagePool is keyed by a 1-based stage
 * number and painted grey. Every stage the campaign table lists for this chapter is then lit and
 * given its icon. Stages whose icon is one of the two chest icons get a closed or open chest
 * sprite instead, depending on the player's progress. Unopened chests also load a chest prefab
 * asynchronously and show an item picked from their guaranteed drops. InitializeWithData must run
 * first, because initialization reads the chapter data; clicks flow from a StageItem through
 * stageOnClick to the delegate supplied there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
public class ChapterItem : MonoBehaviour
{
	/// <summary>
	/// Use to prevent null pointer, because item component will call OnEnable and Start before this component
	/// </summary>
	private bool isInit = false;
	/// <summary>
	/// Receives the chapter's chapterId and the 1-based stage number; when it is null, stage clicks
	/// do nothing.
	/// </summary>
	private System.Action<int, int> stageOnClickDelegate;

	[SerializeField]
	public GameObject ImagePool;
	[SerializeField]
	public GameObject TextPool;
	[SerializeField]
	public GameObject chapterTag;
	[SerializeField]
	public Image Background;
	[SerializeField]
	public Text ChapterName;
	[SerializeField]
	public Text ChapterSubName;

	private CampaignChapterExcelEntity m_chapterData;
	public CampaignChapterExcelEntity ChapterData
	{
		get { return m_chapterData;}
	}
	public List<StageItem> stageList = new List<StageItem>();
	/// <summary>
	/// Keys are m_Index + 1, so the StageItem at ImagePool child 0 is stage 1; the dictionary is
	/// rebuilt on every run of Initialize.
	/// </summary>
	public Dictionary<int, StageItem> StageIdToItemDict = new Dictionary<int, StageItem>();

	/// <summary>
	/// Chest prefab instances keyed by their StageItem's m_Index, kept so the next setStagePic can
	/// destroy them before spawning new ones.
	/// </summary>
	public Dictionary<int, GameObject> treasureBoxObject = new Dictionary<int, GameObject>();

	private Color m_stageDisableColor = Color.grey;
	private Color m_stageOverProgressColor = Color.blue;
	private Color m_stageUnReplayableColor = Color.grey;

	public enum StageSettingType
	{
		Normal,
		OverProgress,
		UnReplayable,
		Newest
	}

	/// <summary>
	/// Runs the setup steps once, or again when forceInit is true. m_chapterData must already be
	/// assigned, since the name step and the stage lookup both dereference it. The dictionary must
	/// be built before setStagePic, which finds items through it.
	/// </summary>
	private void Initialize(bool forceInit=false)
	{
		if(isInit == false || forceInit == true)
		{
			isInit = true;
			setStageIdToItemDict();
			SetChapterParameter(m_chapterData.getName, m_chapterData.getSubName);
			setStagePic();
			makeStagesToGreyAndUnClickable();
			setStageItemData();
			setTag();
		}
	}

	//cover init
	public void InitializeWithData(
		CampaignChapterExcelEntity _chapterData,
		Color stageDisableColor,
		Color stageOverProgressColor,
		Color stageUnReplayableColor,
		System.Action<int,int> stageOnClickDelegate)
	{
		m_chapterData = _chapterData;
		m_stageDisableColor = stageDisableColor;
		m_stageOverProgressColor = stageOverProgressColor;
		m_stageUnReplayableColor = stageUnReplayableColor;
		this.stageOnClickDelegate = stageOnClickDelegate;
		
		// Forcing the run makes a second call with different data refresh the whole map instead of
		// being skipped by isInit.
		InitializeDisplay(true);
	}
	
	
	
	public void InitializeDisplay(bool forceInit = false)
	{
		Initialize(forceInit);
	}
	
	public void SetChapterParameter(string name, string subName)
	{
		if(ChapterName!=null)
			ChapterName.text = name;
		if(ChapterSubName!=null)
			ChapterSubName.text = subName;	
	}
	
	/// <summary>
	/// Rebuilds stageList from ImagePool's children in hierarchy order. m_Index is the child
	/// position, not a count of StageItems found, so a child without a StageItem leaves a gap: if
	/// child 0 has none and child 1 has one, that item becomes stage 2.
	/// </summary>
	public void initStageList_Editor()
	{
		stageList = new List<StageItem>();
		for(int i=0; i < ImagePool.transform.childCount; ++i)
		{
			GameObject childGameObject = ImagePool.transform.GetChild(i).gameObject;
			StageItem stageItem = childGameObject.GetComponent<StageItem>();
			if(stageItem != null)
			{
				stageItem.m_Index = i;
				stageList.Add(stageItem);
			}
		}
	}
	
	//設定stageId與物件的對應Dict
	private void setStageIdToItemDict()
	{
		// Recreated from scratch so a forced re-run does not meet keys from the previous run; two
		// items with the same m_Index would still make Add throw.
		StageIdToItemDict = new Dictionary<int, StageItem>();
		foreach(StageItem stageItem in stageList)
		{
			StageIdToItemDict.Add(stageItem.m_Index + 1, stageItem);
			// Every item's click goes through stageOnClick, which adds the chapter id before
			// calling the delegate.
			stageItem.m_onClick = stageOnClick;
		}
	}
	
	//設定關卡圖片(當前進度底下的會亮起)
	private void setStagePic()
	{
		// Everything starts grey and only stages found in the table below turn white, so ImagePool
		// children with no matching stage keep the disabled colour.
		makeAllStageIconToGrey();
		
		// Chest objects spawned by a previous run are destroyed before new loads begin.
		if(this.treasureBoxObject.Count > 0)
		{
			this.resetDic();
			this.treasureBoxObject.Clear();
		}
		
		// Stages of this chapter keyed by stage number, the same numbering as StageIdToItemDict.
		SortedDictionary<int, CampaignStageExcelEntity> StageDict = CampaignStageExcelManager.Instance.getStagesInOneChapter(m_chapterData.ID);
		
		foreach(KeyValuePair<int, CampaignStageExcelEntity> item in StageDict)
		{
			//可能被動態修改後，Dictionary記錄的Key對應到的關卡格式並不是此關卡
			StageProgressState stageProgress = DataManager.Instance.GetPlayerData.checkStageProgress(item.Value);
			
            if (StageIdToItemDict.ContainsKey(item.Key))
            {
                StageItem stageItem = StageIdToItemDict[item.Key];
                // White removes the grey tint applied by makeAllStageIconToGrey.
                stageItem.ItemPic.color = Color.white;

                if (!StageIdToItemDict.ContainsKey(item.Key))
                {
                    StageIdToItemDict.Add(item.Key, stageItem);
                }

                //如果不是箱子 (一般寶箱&進階寶箱)
                if (item.Value.icon != "Map_IconSBox1" && item.Value.icon != "Map_IconSBox2")
                {
                    //設定關卡為正常關卡圖示
                    Sprite sprite = ImageLoader.LoadStagePic(item.Value.icon);
                    stageItem.SetInformation(sprite, 0);
                }
                else
                {
                    //進行判斷是否為寶箱
                    //是寶箱
                    if (item.Value.icon == "Map_IconSBox1" || item.Value.icon == "Map_IconSBox2")
                    {
                        //未打開時 -> 取得掉落物
                        if (stageProgress != StageProgressState.cleared)
                        {
                            // Not cleared: a closed-chest sprite shows at once, and a coroutine
                            // later adds the matching chest prefab over it.
                            if (item.Value.icon == "Map_IconSBox1")
                            {
                                stageItem.ItemPic.sprite = ImageLoader.LoadStagePic("MapIcon_Box04");
                                // The coroutine runs on CoroutineRunner's object rather than on
                                // this component.
                                CoroutineRunner.Instance.StartCoroutine(this.loadTreasureChest(this.afterLoadChest, PrefabName.TreasureChest_Normal.ToString(), stageItem));
                            }
                            else if (item.Value.icon == "Map_IconSBox2")
                            {
                                stageItem.ItemPic.sprite = ImageLoader.LoadStagePic("MapIcon_Box05");
                                CoroutineRunner.Instance.StartCoroutine(this.loadTreasureChest(this.afterLoadChest, PrefabName.TreasureChest_Advance.ToString(), stageItem));
                            }
                            //Stage中的所有DropGroup中，每次掉落機率為100%的群組
                            ItemDBEntity displayChest = null;
                            foreach (DropItemListGroup currentGroup in item.Value.realDropItems)
                            {
                                foreach (DropItemListData data in currentGroup.dropItemListDataList)
                                {
                                    // Only drop lists with groupChance 1, and within them only
                                    // entries with chance 100, are candidates, so the tag always
                                    // shows a guaranteed reward.
                                    if(data.groupChance == 1)
                                    {
                                        foreach(DropItemEntry currentDropEntry in data.excelEntity.dropItemsData)
                                        {
                                            //每次掉落機率100、找到裡面的物品是綠靈(金幣)，英雄或將魂，作為此次圖示
                                        if(currentDropEntry.chance == 100.0f)
                                        {
                                            ItemExcelEntity ie = DataWithIDManager<ItemExcelEntity,int>.Instance.GetDataByID(currentDropEntry.itemId);
                                            if(ie.id == 2 ||
                                                (ie.itemType == ItemType.FullHero ||
                                                ie.itemType == ItemType.HeroSoulGem))
                                                {
                                                    // The first qualifying pick is kept unless its
                                                    // itemId is 2. For example, an id-2 drop followed by
                                                    // a FullHero drop ends with the hero shown, while a
                                                    // hero found first is never replaced.
                                                    if(displayChest == null || displayChest.itemId == 2)
                                                    {
                                                        // getRandomItem resolves the entry to one concrete
                                                        // item, and refreshQuantityAndPoint is run on it
                                                        // before it is shown.
                                                        displayChest = currentDropEntry.getRandomItem();
                                                        displayChest.refreshQuantityAndPoint();
                                                    }
                                                }
                                            }    
                                        }
                                    }
                                }
                            }
                            // With no guaranteed qualifying drop, no tag item is set.
                            if (displayChest != null)
                            {
                                stageItem.SetTagItem(displayChest);
                            }
                        }
                        else
                        {
                            //已通過，則顯示打開的箱子
                            if (item.Value.icon == "Map_IconSBox1" || item.Value.icon == "Map_IconSBox2")
                            {
                                Sprite sprite = null;
                                if (item.Value.icon == "Map_IconSBox1")
                                {
                                    sprite = ImageLoader.LoadStagePic("MapIcon_Box04Open");
                                }
                                else if (item.Value.icon == "Map_IconSBox2")
                                {
                                    sprite = ImageLoader.LoadStagePic("MapIcon_Box05Open");
                                }
                                // Cleared chests show their open sprite through the same
                                // SetInformation path as ordinary stages.
                                stageItem.SetInformation(sprite, 0);
                                if (stageItem.ItemPic.enabled == false)
                                {
                                    stageItem.ItemPic.enabled = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Callback from loadTreasureChest: parents the chest under its stage and centres it. The
	/// normal prefab is scaled to 0.35 and the advanced one to 0.5; any other name keeps its
	/// instantiated transform.
	/// </summary>
	public void afterLoadChest(GameObject go, string name,StageItem stageItem)
    {
        go.transform.SetParent(stageItem.transform);
        if (name == PrefabName.TreasureChest_Normal.ToString())
        {
            go.transform.localScale = new Vector3(0.35f, 0.35f, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (name == PrefabName.TreasureChest_Advance.ToString())
        {
            go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
        }

        // The flat icon becomes fully transparent, so only the prefab chest is visible on the
        // stage.
        stageItem.ItemPic.color = new Color(0, 0, 0, 0);
        // Recorded so resetDic can destroy it on the next refresh.
        this.treasureBoxObject.Add(stageItem.m_Index, go);
    }
    /// <summary>
    /// Waits two frames, loads the prefab asynchronously from Resources under PrefabLoader/,
    /// instantiates it and passes it to the callback.
    /// </summary>
    public IEnumerator loadTreasureChest(System.Action<GameObject, string,StageItem> callBack, string prefabName,StageItem stageItem)
    {
        yield return null;
        yield return null;

        ResourceRequest request = Resources.LoadAsync<GameObject>("PrefabLoader/" + prefabName.ToString());
        yield return request;

        // If no GameObject asset exists at that path, request.asset is null and Instantiate
        // throws.
        GameObject chestObj = GameObject.Instantiate(request.asset as GameObject) as GameObject;

        callBack(chestObj, prefabName, stageItem);
    }
    /// <summary>
    /// Only destroys the objects; setStagePic clears the dictionary right after.
    /// </summary>
    private void resetDic()
    {
        foreach (KeyValuePair<int, GameObject> kvp in this.treasureBoxObject)
        {
            GameObject.Destroy(kvp.Value);
        }
    }
	
	//將所有關卡圖片變成灰色
	private void makeAllStageIconToGrey()
	{
		if(ImagePool == null || ImagePool.transform.childCount <= 0)
			return;
		
		for(int i=0; i < ImagePool.transform.childCount; ++i)
		{
			Image stageImage = ImagePool.transform.GetChild(i).GetComponent<Image>();
			if(stageImage != null)
			{
				// Keeps each image's own alpha and replaces only its RGB, so transparent images
				// stay transparent.
				stageImage.color = new Color(m_stageDisableColor.r, m_stageDisableColor.g, m_stageDisableColor.b, stageImage.color.a);
			}
		}
	}
	
	//將所有關卡變成灰色並且不可點選
	private void makeStagesToGreyAndUnClickable()
	{
	}
	
	//設定關卡的顏色與可否被點選
	public void SetStageItemColorAndClickable(int stageId, StageSettingType type)
	{
	}
	
	//設定關卡Data Model
	private void setStageItemData()
	{
	}
	
	
	
	//設定背景圖片
	public void SetBackgroundImage(Sprite backgroundPic)
	{
		if(Background == null)
			return;
		
		Background.sprite = backgroundPic;
	}
	
	//取得Stage Item
	public StageItem GetStageItem(int stageId)
	{
		StageItem result=null;
		if(StageIdToItemDict.ContainsKey(stageId))
		{
			result = StageIdToItemDict[stageId];
		}
		return result;
	}
	
	//Function for stage system
	//=============
	public void stageOnClick(int index, GameObject gameObj)
	{
		if (stageOnClickDelegate != null)
			stageOnClickDelegate(m_chapterData.chapterId, index + 1);
	}

    public void setTag()
    {
    }
}
