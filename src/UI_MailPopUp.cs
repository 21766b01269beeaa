/*
 * Mail inbox popup. Showing it takes the player data and requests mail sent after the newest
 * cached mail; setMailListAfterResponse then builds rows, unread first. Clicking a row opens a
 * detail view with gift items. Closing an unread mail sends a read request whose callback restyles
 * and rebuilds the rows. Get-all gathers every unread id into currentMailIDList, sends one read
 * request and shows any rewards before rebuilding. Each rebuild destroys the objects in mailList
 * and creates them again from pd.mailDictionary.
 */
using ExitGames.Client.Photon;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_MailPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    static UI_MailPopUp m_instance;
    public static UI_MailPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_MailPopUp>();
            }
            return m_instance;
        }
    }

    public GameObject mailContent;
    public Transform mailArea;

    private PlayerData pd;
    public Text contentTitle;
    public Text content;
    public GameObject itemArea;
    public Text confirmText;
    public Text mailTitle;
    public Text mailSenderName;
    /// <summary>
    /// Refers to the player's mail dictionary, keyed by mail id. It is reassigned from pd before
    /// each rebuild so rows use the current read flags.
    /// </summary>
    private SortedDictionary<int, MailDBEntity> mailDic;
    /// <summary>
    /// Row objects keyed by mail id. resetCurrentMailID and afterGetitems look rows up here, so
    /// each id they touch must still have a row.
    /// </summary>
    private Dictionary<int, GameObject> mailList;
    private List<GameObject> getItemList;
    /// <summary>
    /// Mail open in the detail view. onClickExitMail marks it read, and resetCurrentMailID sets it
    /// back to 0.
    /// </summary>
    private int currentMailID;
    private Dictionary<int, MailDBEntity> fakeMailDic;
    /// <summary>
    /// Unread ids gathered by onClickGetAll. afterGetitems uses them and then clears the list.
    /// </summary>
    private List<int> currentMailIDList = new List<int> ();

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
        DateTime nowTime;
        nowTime = new DateTime ();
        // With no cached mail, the request carries a default DateTime. Otherwise it carries the
        // send time of the highest key, because Last on the sorted dictionary yields the largest
        // id.
        if (pd.mailDictionary.Count != 0)
        {
            nowTime = pd.mailDictionary[pd.mailDictionary.Last().Key].realSendingTime;
        }
        mailContent.SetActive(false);
        mailDic = new SortedDictionary<int, MailDBEntity>();
        mailDic = pd.mailDictionary;
        mailList = new Dictionary<int, GameObject>();
        // setMailListAfterResponse is handed to the request and rebuilds the rows. No rows are
        // created in this method itself.
        List<Action> actionList = new List<Action>();
        actionList.Add(setMailListAfterResponse);
        GetMailDataClientRequest req = new GetMailDataClientRequest(nowTime, actionList);
        req.doGopSendRequest(true);
        mailTitle.text = PanelContentExcelManager.GetContentText("Mail_Title");
    }

    protected override void OnShow()
    {
        base.OnShow();
        // pd must be set before RenewData, which reads it at once.
        pd = DataManager.Instance.GetPlayerData;
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();

        // Clean mail item objects. (Dictionary mailList)
        if (mailList != null)
        {
            // Destroying the rows on hide means the next show starts with no leftover objects
            // under mailArea.
            foreach (var item in mailList)
            {
                UI_PrefabLoader.DestroyGameObject(item.Value);
            }

            mailList.Clear();
        }

		NewContentReminder.Instance.checkNewMailResponse();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    public void setMailList()
    {
        // Reverse walks ids from highest to lowest. Unread mail gets a row right away, and read
        // mail is set aside.
        var reverseDic = mailDic.Reverse();
        SortedDictionary<int, MailDBEntity> readedDictionaryList = new SortedDictionary<int, MailDBEntity>();

        foreach (var item in reverseDic)
        {
            if (item.Value.isRead == false)
            {
                var singleItem = UI_PrefabLoader.Load(PrefabName.MailListItem, mailArea.gameObject, GetType());
                singleItem.GetComponent<MailPrefab>().init(item.Key, item.Value);
                // Add throws on a duplicate id, so each caller of setMailList clears mailList
                // first.
                mailList.Add(item.Key, singleItem);
            }
            else
            {
                readedDictionaryList.Add(item.Key, item.Value);
            }
        }

        // The sorted dictionary sorts the read mail ascending again, and reversing it puts those
        // rows after the unread ones, highest id first. For ids 1 to 4 with 2 and 4 unread, rows
        // are created in the order 4, 2, 3, 1.
        var reverseDic2 = readedDictionaryList.Reverse();

        foreach (var item in reverseDic2)
        {
            var singleReadedItem = UI_PrefabLoader.Load(PrefabName.MailListItem, mailArea.gameObject, GetType());
            singleReadedItem.GetComponent<MailPrefab>().init(item.Key, item.Value);
            mailList.Add(item.Key, singleReadedItem);
        }
    }

    public void setUpContent(int id)
    {
        // Normal mode reads the player's real mail. Any other mode uses setFakeMail, whose
        // dictionary holds only key 0.
        if (UI_MainUIManager.Instance.Mode == UI_Mode.Normal)
        {
            getItemList = new List<GameObject>();
            var data = pd.mailDictionary[id];
            contentTitle.text = data.getTranslateTitle();
            content.text = data.getTranslateContent();
            mailSenderName.text = data.getTranslateSender();
            // Gift cells from the mail shown before are destroyed before the new ones are loaded
            // into itemArea.
            DestroyAllChildGameObject(itemArea.gameObject);

            for (int i = 0; i < data.giftItems.Count; i++)
            {
                var item = UI_PrefabLoader.Load(PrefabName.ItemObject, itemArea, GetType());
                ItemObject io = item.GetComponent<ItemObject>();
                io.setItem(data.giftItems[i]);
                io.setDisplayParameter(true, true, true, true);
                // Pressing a gift opens its tooltip, and releasing it closes every tooltip.
                io.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
                getItemList.Add(item);
            }

            if (data.isRead)
            {
                confirmText.text = PanelContentExcelManager.GetContentText("Mail_Confirm");
            }
            else
            {
                confirmText.text = PanelContentExcelManager.GetContentText("Mail_Accept"); //按下OK才會將未讀變成以讀
            }

            mailContent.SetActive(true);
            currentMailID = id;
        }
        else
        {
            setFakeMail(); //以下都是假郵件
            MailDBEntity data1 = fakeMailDic[id];
            contentTitle.text = data1.getTranslateTitle();
            content.text = data1.getTranslateContent();
            mailSenderName.text = data1.getTranslateSender();
            mailContent.SetActive(true);
            currentMailID = id;
        }
    }

    public void setFakeMail()
    {
        fakeMailDic = new Dictionary<int, MailDBEntity>();
        MailDBEntity mail = new MailDBEntity();
        mail.content = "test";
        mail.title = "test";
        mail.senderName = "test";
        fakeMailDic.Add(0, mail);
    }

    public void resetCurrentMailID()
    {
        mailDic = pd.mailDictionary;
        // Runs as the read request's callback. The closed mail's row is restyled from the updated
        // flag while mailList still holds it, before all rows are destroyed and rebuilt below.
        mailList[currentMailID].GetComponent<MailPrefab>().setIsRead (mailDic[currentMailID].isRead);
        currentMailID = 0;
        UI_MainUIManager.Instance.RenewResourcesPanelAction.Invoke(); //更新畫面
        TextAlertSystem.Instance.Show(GameOPResultCode.Success, 1.5f);//秀獲得的icon
        // Clean mail item objects. (Dictionary mailList)
        if (mailList != null)
        {
            foreach (var item in mailList)
            {
                UI_PrefabLoader.DestroyGameObject(item.Value);
            }

            mailList.Clear();
        }
        setMailList();
    }

    void Start() { }

    void Update() { }

    public void onClickExitMail()
    {
        if (UI_MainUIManager.Instance.Mode == UI_Mode.Normal)
        {
            mailContent.SetActive(false);
            //讀取調這個郵件
            if (mailDic[currentMailID].isRead == false)
            {
                List<int> idList = new List<int>();
                List<Action> actionList = new List<Action>();
                actionList.Add(resetCurrentMailID);
                idList.Add(currentMailID);
                ReadMailClientRequest req = new ReadMailClientRequest(idList, actionList);
                req.doGopSendRequest();
            }
            ListTool.resetList(getItemList);
        }
        else
        {
            mailContent.SetActive(false);
        }
    }

    public void setMailListAfterResponse()
    {
        mailDic = pd.mailDictionary;

        // Clean mail item objects. (Dictionary mailList)
        if (mailList != null)
        {
            foreach (var item in mailList)
            {
                UI_PrefabLoader.DestroyGameObject(item.Value);
            }

            mailList.Clear();
        }

        setMailList();
    }

    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform rt_itemObj = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item item_content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        item_content.item = itemObj.item;
        NewToolTip.instance.Show(rt_itemObj, item_content
            , new List<ToolTipSide> {
                    ToolTipSide.Top
                    , ToolTipSide.Right
                    , ToolTipSide.Left
                    , ToolTipSide.CenterOfRect
                    , ToolTipSide.CenterOfScreen
            }
        );
    }

    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }

    public void onClickGetAll()
    {
        var reverseDic = DataManager.Instance.GetPlayerData.mailDictionary;
        List<System.Action> getAllMailReward = new List<Action>();
        foreach (var item in reverseDic)
        {
            // Ids are appended to the shared field so afterGetitems restyles exactly these rows.
            // If no mail is unread, no request is sent.
            if(item.Value.isRead == false)
            {
                currentMailIDList.Add(item.Key);
            }
        }

        if (currentMailIDList.Count > 0)
        {
            getAllMailReward.Add(getAllMailCallBack);
            ReadMailClientRequest req = new ReadMailClientRequest(currentMailIDList, getAllMailReward);
            req.doGopSendRequest();
        }
    }

    public void getAllMailCallBack()
    {
        var contentTitle = PanelContentExcelManager.GetContentText("GetRewardTitle");

        // The reward popup only appears when the response returned at least one reward;
        // otherwise afterGetitems runs directly.
        if (ReadMailClientRequest.rewardList.Count > 0)
        {
            UI_ConfirmOnlyPopUp.Instance.Show(contentTitle, ReadMailClientRequest.rewardList, this.afterGetitems);
        }
        else
        {
            afterGetitems();
        }
    }

    public void afterGetitems()
    {
        //user讀郵件
        mailDic = pd.mailDictionary;
        //執行改變isRead狀態
        for (int i = 0; i < currentMailIDList.Count; i++)
        {
            // Each id in currentMailIDList must have a row in mailList and an entry in mailDic, or
            // the lookup throws.
            mailList[currentMailIDList[i]].GetComponent<MailPrefab>().setIsRead (mailDic[currentMailIDList[i]].isRead);
        }
        //清除list
        currentMailIDList.Clear();
        // The list is cleared before the resources panel refreshes and the rows are rebuilt.
        UI_MainUIManager.Instance.RenewResourcesPanelAction.Invoke(); //更新畫面

        // Clean mail item objects. (Dictionary mailList)
        if (mailList != null)
        {
            foreach (var item in mailList)
            {
                UI_PrefabLoader.DestroyGameObject(item.Value);
            }

            mailList.Clear();
        }

        setMailList();
    }
}
