/*
 * Shows one campaign stage in an item-detail list: its picture, its name, a chapter label and an
 * open-state marker. The open-state marker comes from a stage check run against the player's data.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class ItemDetail_PopUpPanel_SItem : ScrollViewSingleItem
{

	public Image Background;
    public Image QuestPicture;
    public Text QuestName;
	public GameObject time;
    public Text chapter;
    public Text openState;

	public void SetInformation(CampaignStageExcelEntity stageData)
    {
        if((QuestPicture != null) || (QuestPicture != null))
        {
            if(stageData != null)
            {                
                QuestPicture.sprite = ImageLoader.LoadStagePic(stageData.icon);
            }            
        }

        if((QuestName != null) || (QuestName != null))
        {
            if(stageData != null)
            {                
                QuestName.text = stageData.getName;
            }
        }

        chapter.text = PanelContentExcelManager.GetContentText("ItemDetail_Chapter");
        // The localized chapter template is read first, then formatted with the stage's chapterId
        // as its only argument.
        chapter.text = string.Format(chapter.text, stageData.chapterId.ToString());

        time.SetActive(false);

        // The open-state object is shown only when the check returns a general success; any other
        // result hides it.
        CheckCampaignStageGOP stageChecker = new CheckCampaignStageGOP(stageData.ID);

        stageChecker.execute(DataManager.Instance.GetPlayerData);

        if (stageChecker.result.IsGeneralSuccsess())
        {
            openState.gameObject.SetActive(true);
        }
        else
        {
            openState.gameObject.SetActive(false);
        }
    }
}
