using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorvimex.Game.Entity;

/// <summary>
/// One row of the server list: shows its server's name and reports a tap through onClickCallback.
/// A row whose server is null reads as no server chosen.
/// </summary>
public class SUItem_Server : MonoBehaviour, IPointerClickHandler
{
    public Text txtServerName;
    public Action<SUItem_Server> onClickCallback;

    private ServerDataExcelEntity _server;
    public ServerDataExcelEntity server
    {
        get
        {
            return _server;
        }
        set
        {
            _server = value;
            if (txtServerName != null)
            {
                txtServerName.text = (_server != null) ? _server.getName : string.Empty;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
