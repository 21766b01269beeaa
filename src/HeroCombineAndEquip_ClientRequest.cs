/*
 * Upgrades a hero's equipment at one or more positions and compares the local outcome with the
 * server's. Each position goes through a local GOP, and its result is stored by position. The
 * request then carries every position. On reply, each result the server returns is checked against
 * the stored table, and a mismatch calls the error handler. The callback then receives this
 * object, holding the reply and the comparison flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class HeroCombineAndEquip_ClientRequest : ClientRequestBaseClass<HeroEquipItemResponse>
{
    private System.Action<HeroCombineAndEquip_ClientRequest> callback;

    public HeroDBEntity hero;

    private List<int> equipPos = new List<int>();
    /// <summary>
    /// Maps each equip position to the result the local GOP gave for it.
    /// </summary>
    private Dictionary<int, GameOPResultCode> resultTable = new Dictionary<int, GameOPResultCode>();

    public bool isIdentical;
    public HeroEquipItemResponse response;

    public HeroCombineAndEquip_ClientRequest( HeroDBEntity hero, List<int> equipPos, System.Action<HeroCombineAndEquip_ClientRequest> callback )
    {
        this.hero = hero;
        this.equipPos = equipPos;
        this.callback = callback;

        resultTable = new Dictionary<int, GameOPResultCode>();
    }

    /// <summary>
    /// 強化英雄
    /// </summary>
    public void DoGop_AndSenRequest()
    {
        bool doSendRequest = false;

        // With no positions an alert is shown and nothing is sent.
        if( equipPos.Count == 0 )
        {
            TextAlertSystem.Instance.Show( GameOPResultCode.HeroEquipPositionError );
        }
        else if( equipPos.Count == 1 )
        {
            HeroCombineAndEquipGOP gop = new HeroCombineAndEquipGOP(hero.heroId, equipPos[0]);
            GameOPResultCode result = gop.execute(DataManager.Instance.GetPlayerData);

            //紀錄強化結果
            resultTable.Add(equipPos[0], result);

            // For a single position, a failed local result is alerted and stops the request.
            if (!result.IsGeneralSuccsess())
            {
                TextAlertSystem.Instance.Show(result);
            }
            else
            {
                doSendRequest = true;
            }
        }
        else
        {
            //　需要一次強化多個物品
            foreach( int pos in equipPos )
            {
                // With several positions every one is tried and the request is sent even if some
                // fail; a repeated position overwrites its earlier result.
                HeroCombineAndEquipGOP gop = new HeroCombineAndEquipGOP( hero.heroId, pos );
                GameOPResultCode result = gop.execute( DataManager.Instance.GetPlayerData );
                //紀錄強化結果
                resultTable[pos] = result;
            }

            doSendRequest = true;
        }

        if( doSendRequest == true )
        {
            HeroEquipItemRequest request = new HeroEquipItemRequest( hero.heroId, equipPos );
            sendRequest( request );
        }
    }

    protected override void receiveServerResponseCallBack( HeroEquipItemResponse response )
    {
        //此變數不是作為Repeat使用的真正判斷值
        //只是記錄用，在ClientRequest，檢查是否相同的變數有isIdentical

        this.response = response;
        // Starts true and turns false at the first server entry whose position is missing locally
        // or whose code differs, e.g. local {2: success} against server {2: success, 5: any code}
        // fails on key 5. Positions found only in the local table are not checked.
        isIdentical = true;

        base.receiveServerResponseCallBack(response);
       
        //判斷是否收到相同結果
        foreach( var pair in response.equipItemResult )
        {
            if( !resultTable.ContainsKey( pair.Key ) )
            {
                isIdentical = false;
                break;
            }

            if( resultTable[pair.Key] != pair.Value )
            {
                isIdentical = false;
                break;
            }
        }

        if (!isIdentical)
        {
            handleResponseError();
        }

        // The callback runs whether or not the results matched.
        if( callback != null )
        {
            callback( this );
        }
    }
}
