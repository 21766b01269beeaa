/*
 * Builds one chapter card in an episode list and opens the campaign panel on click. init first
 * asks CheckCampaignChapterGOP whether the chapter can be entered. It then fills the card in one
 * of two layouts, chosen by the episode's location. "campaign" chapters show stars, completion,
 * difficulty and the next bonus. "specialStage" chapters show the drop items of their first stage.
 * isValid and excelData, set in init, are what onClick reads later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class CampaignEpisode_SItem : MonoBehaviour
{
    public GameObject chapterBonusObject;
    public GameObject completionObject;
    public GameObject starObject;
    public GameObject difficultyObject;
    public GameObject farquestUnit;
    public GameObject gainItemGrid;

    public GameObject blackMask;

	public Text titleText;
    public Text subTitleText;
    public Text starText;
	public Text completion;
    public ItemObject chapterBonusItem;
    public Text chapterBonusContent;
    public Image backGround;
    public Text difficulty;
    public Image stageBackground;
    public Text openTime;

    public Sprite lockImage;

    public Sprite battleIcon;

    CampaignChapterExcelEntity excelData;
    bool isValid;
	
    List<GameObject> gainItemList = new List<GameObject>();

    public void init(string episodeId, CampaignChapterExcelEntity chapterExcel, int star, int totalStar)
    {
        LocalizationText.replaceAllTextUnderGameObject(gameObject);

        CheckCampaignChapterGOP gop = new CheckCampaignChapterGOP(chapterExcel.ID);
        gop.execute(DataManager.Instance.GetPlayerData);
        // Success and the no-quota result both count as playable, so a chapter that is out of
        // quota stays selectable.
        if (gop.result.IsGeneralSuccsess() || gop.result == GameOPResultCode.ThisChapterHasNoQuotaToPlayable)
        {
            isValid = true;
        }
        else
        {
            isValid = false;
        }

        // A locked WeekDay chapter hides the whole card and returns before excelData is set.
        if(!isValid && episodeId == "WeekDay")
        {
            gameObject.SetActive(false);
            return;
        }
        
        excelData = chapterExcel;
        if (chapterExcel.getEpisodeExcelEntity.location == "campaign")
        {
            farquestUnit.SetActive(false);

            List<CampaignStageExcelEntity> clearedBonusList = new List<CampaignStageExcelEntity>();
            CampaignStageExcelEntity bonusStage = null;
            // Walks the bonus stages in list order and stops at the first one that is not cleared
            // or has fewer than 3 stars; that stage becomes the next bonus.
            List<CampaignStageExcelEntity> normalStageList = CampaignStageExcelManager.Instance.getBonusStageDataByChapter(chapterExcel.ID);
            for(int i = 0; i < normalStageList.Count; i++)
            {
                bool isClear = DataManager.Instance.GetPlayerData.campaignQuotaContainer.checkStagePassed(normalStageList[i].ID, DataManager.Instance.GetPlayerData);
                int starCount = DataManager.Instance.GetPlayerData.starContainer.getData(normalStageList[i], DataManager.Instance.GetPlayerData).star;
                if (isClear == false || starCount < 3)
                {
                    bonusStage = normalStageList[i];
                    break;
                }

                if(isClear)
                {
                    if(normalStageList[i].chapterId == chapterExcel.ID)
                    {
                        clearedBonusList.Add(normalStageList[i]);
                    }
                }
            }

            // The bonus block appears only when that stage belongs to this chapter. It is hidden
            // when every stage is cleared with 3 stars, or when the next one lies in another
            // chapter.
            if (bonusStage != null && bonusStage.chapterId == chapterExcel.ID)
            {
                chapterBonusObject.SetActive(true);
                chapterBonusItem.setItem(bonusStage.clearBonusItems[0]);
                chapterBonusContent.text = bonusStage.getBonusText;
            }
            else
            {
                chapterBonusObject.SetActive(false);
            }

            // A count below the total, such as 7 of 24, is wrapped in a color tag. A full count is
            // shown plain, as "24/24".
            if (star < totalStar)
            {
                starText.text = "<color=#FF8585>" + star.ToString() + "</color>/" + totalStar.ToString();
            }
            else
            {
                starText.text = star.ToString() + "/" + totalStar.ToString();
            }

            // "P" formats the ratio as a percentage in the current culture, so 12 of 24 gives a
            // string such as "50.00 %".
            completion.text = ((float)star / (float)totalStar).ToString("P");
            stageBackground.sprite = ImageLoader.LoadChapterBackground(chapterExcel.chapterPic);
            difficultyObject.SetActive(true);
            

            // Locked chapters still show stars and the background, but their name and difficulty
            // are hidden behind greyscale and the mask.
            if (isValid)
            {
                titleText.text = chapterExcel.getName;
                subTitleText.text = chapterExcel.getSubName;
                backGround.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_Normal);
                difficulty.text = chapterExcel.difficulty;
                blackMask.SetActive(false);
            }
            else
            {
                backGround.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_GreyScale);
                difficulty.text = "????";
                blackMask.SetActive(true);
                titleText.text = PanelContentExcelManager.GetContentText("CampaignEpisode_NotUnlock");
                subTitleText.text = string.Empty;
            }
        }
        else if(chapterExcel.getEpisodeExcelEntity.location == "specialStage")
        {
            farquestUnit.SetActive(true);

            // Drops come from the chapter's first stage, whose id is the chapter id plus "_1";
            // chapter "C5", for example, reads stage "C5_1".
            CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(chapterExcel.ID + "_1");
            // Items from an earlier init go through ListTool.resetList before new ones are added.
            ListTool.resetList(gainItemList);

            for (int i = 0; i < stage.displayDropItems.Count; i++)
            {
                // Each drop becomes a half-scale ItemObject built with quantity 0.
                ItemDBEntity item = new ItemDBEntity(stage.displayDropItems[i], 0, 0f);
                GameObject go = UI_PrefabLoader.Load(PrefabName.ItemObject, gainItemGrid, GetType());
                go.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 1);
                go.GetComponent<ItemObject>().setItem(item);
                gainItemList.Add(go);
            }

            difficultyObject.SetActive(false);
            chapterBonusObject.SetActive(false);
            
            titleText.text = chapterExcel.getName;
            subTitleText.text = chapterExcel.getSubName;
            openTime.text = chapterExcel.getDescription;
            starText.text = star.ToString() + "/" + totalStar.ToString();
            completion.text = ((float)star / (float)totalStar).ToString("P");
            backGround.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_Normal);
            stageBackground.sprite = ImageLoader.LoadChapterBackground(chapterExcel.chapterPic);

            // When locked, special stages keep their title and normal material; only the black
            // mask marks them as locked.
            if (isValid)
            {
                blackMask.SetActive(false);
            }
            else
            {
                blackMask.SetActive(true);
            }
        }

                
    }

	public void onClick()
	{
		// Locked chapters ignore clicks. Valid ones open the campaign panel at this chapter's
		// chapterId and episodeId.
		if (isValid)
		{

			UI_MainUIManager.Instance.switchPanels(PanelName.Campaign, true, null, null,
				null,null, null, null, excelData.chapterId, excelData.episodeId);
		}
	}
}
