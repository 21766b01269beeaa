/*
 * Runs the guild rival message board. Showing the panel clears the grid and requests messages,
 * which arrive asynchronously and are listed newest first. Sending passes the typed text through a
 * forbidden-word filter before the request. On a successful reply the returned message is inserted
 * at the top without fetching again. Failed requests show the result code through the alert
 * system.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

public class UI_GuildRival_MessageBoardInfoPanel : MultiUIPanelBase
{
    [SerializeField]
    GameObject m_messageGrid;
    [SerializeField]
    InputField m_messageInput;

    #region public function

    public override void Show(bool playAnimation)
    {
        // Clears before requesting, so a reopened panel does not keep old items while the new
        // response is on its way.
        DestroyAllChildGameObject(m_messageGrid);
        GetMessageData();
        gameObject.SetActive(true);
    }

    public override void Hide(bool playAnimation)
    {
        gameObject.SetActive(false);
    }

    void GetMessageData()
    {
        GetRivalMessageClientRequest request = new GetRivalMessageClientRequest(null, OnGetMessageData);
        request.doSendRequest();
    }
    void OnGetMessageData(GetRivalMessageResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            SetMessageBoardData(response.messageDataList);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }

    void SetMessageBoardData(List<RivalMessage> messageList)
    {
        //sort by time
        messageList.Sort((x, y) => {
            // Arguments are reversed, so later messageTime values come first.
            return y.messageTime.CompareTo(x.messageTime);
        });
        foreach (RivalMessage message in messageList)
        {
            GuildRival_MessageItem item = UI_PrefabLoader.Load(PrefabName.GuildRival_MessageItem, m_messageGrid.gameObject, GetType()).GetComponent<GuildRival_MessageItem>();
            item.SetData(message);
        }
    }

    #endregion

    #region UI
    public void OnSendMessageButtonClick()
    {
        // Empty input sends nothing, and the typed text stays in the field until the server
        // accepts it.
        if(m_messageInput.text != null && m_messageInput.text != string.Empty)
        {
            string sendMessage = translateForbidden(m_messageInput.text);
            SendRivalMessageClientRequest request = new SendRivalMessageClientRequest(sendMessage, null, OnSendMessageData);
            request.doSendRequest();
        }
    }
    void OnSendMessageData(SendRivalMessageResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            m_messageInput.text = string.Empty;
            GuildRival_MessageItem item = UI_PrefabLoader.Load(PrefabName.GuildRival_MessageItem, m_messageGrid.gameObject, GetType()).GetComponent<GuildRival_MessageItem>();
            item.SetData(response.messageData);
            // Moving the new item to the top keeps the newest-first order without reloading the
            // list.
            item.transform.SetAsFirstSibling();
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }
    #endregion

    /* 關鍵字轉換 */
    public string translateForbidden( string str )
    {
        // Each entry's ID is used as a case-insensitive regex pattern, in list order, and any
        // match of any length becomes "**". For an entry "abc", "xABCx" becomes "x**x". Later
        // patterns run on text already changed by earlier ones.
        List<ForbiddenWordExcelEntity> ForbiddenWordList = ForbiddenWordExcelManager.Instance.GetList;
        for (int i = 0; i < ForbiddenWordList.Count; i++)
        {
            str = Regex.Replace(str, ForbiddenWordList[i].ID, "**", RegexOptions.IgnoreCase);
        }
        return str;
    }
}
