/*
 * Decides whether this panel shows an item drop, a hero drop or nothing, by scanning the
 * operations in Working status for the player's server at the synchronized current time. An
 * ExtraCampaign operation wins when its target chapter's episode unlock check passes and it names
 * a target hero: the hero icon is loaded and the temporary content is shown. A CampaignItemDrops
 * operation counts only if one of its drop entries allows itemId. In that case the item view is
 * filled and shown. Refresh runs from Start and can be called again to redo the check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;

public class ItemDropUpController : MonoBehaviour
{
    public int itemId;
    public GameObject content;
    public GameObject tempContent;
    public ItemObject item;
    public Image heroImage;



    // Use this for initialization
    void Start()
    {
        Refresh();
    }



    public void Refresh()
    {
        // Set when any qualifying source is found; with no source both content objects end up
        // hidden.
        bool exist = false;
        //檢查有無主線掉落來源
        XOperationBaseManager opm = XOperationBaseManager.Instance;
        System.DateTime now = DataManager.Instance.GetPlayerData.synchronizedNowTime;
        HashSet<XOperationStatus> allowStatus = new HashSet<XOperationStatus>();
        allowStatus.Add(XOperationStatus.Working);
        // The set holds only Working, so operations in any other status are never considered.
        List<XOperationBase> ops = opm.getAllWithStatus(now, allowStatus, DataManager.Instance.GetPlayerData.playerDBEntity.serverId);
        bool isHeroDrop = false;
        foreach (XOperationBase op in ops)
        {
            // The break at the end of this branch leaves the outer loop, so a hero drop ends the
            // scan at once.
            if (op.opeationType == XOpeartionType.ExtraCampaign)
            {
                // 檢查章節是否已通關
                CampaignChapterExcelEntity ce = CampaignChapterExcelManager.Instance.GetDataByID(op.campaignExtend.targetChapter);
                CampaignEpisodeExcelEntity chapterExcelEntity = ce.getEpisodeExcelEntity;
                bool isValidChapter = UtilitiesFunctions.campaignValidCheck(chapterExcelEntity.unlock, DataManager.Instance.GetPlayerData);

                if (isValidChapter && op.campaignExtend.targetHeroExcel != null)
                {
                    // The sprite key is built from the hero's id, e.g. id 12 loads "shero12".
                    heroImage.sprite = ImageLoader.LoadPlayerIcon("shero" + op.campaignExtend.targetHeroExcel.id.ToString());
                    isHeroDrop = true;
                    exist = true;
                    break;
                }
            }
            else if (op.opeationType == XOpeartionType.CampaignItemDrops)
            {
                // A break here only leaves the inner loop, so later operations are still scanned.
                // A hero drop found after an item drop still takes precedence. For example, ops
                // [item drop matching itemId, valid ExtraCampaign] end with isHeroDrop true.
                foreach (XOperation_ItemDrop dropItem in op.itemDropExtendList)
                {
                    if (dropItem.allowItemId.Contains(itemId))
                    {
                        exist = true;
                        break;
                    }
                }
            }

        }

        if (exist)
        {
            // Hero drop shows tempContent instead of the item view, and item is left untouched.
            if (isHeroDrop)
            {
                content.SetActive(false);
                tempContent.SetActive(true);
            }
            else
            {

                // The entity exists only to feed the display; its other constructor arguments are
                // zero.
                ItemDBEntity ide = new ItemDBEntity(itemId, 0, 0f);
                item.setItem(ide);
                item.setDisplayParameter(false, true, false, false);
                content.SetActive(true);
                tempContent.SetActive(false);
            }
        }
        else
        {
            content.SetActive(false);
            tempContent.SetActive(false);
        }
    }

}
