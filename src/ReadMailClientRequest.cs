/*
 * Claims one or more mails. Each mail key runs its own GOP against player data, and failed ones
 * show their result and are dropped. The rest go to the server in one request with the stored
 * action list and a true flag. A successful reply stores its gained items in the shared reward
 * list before the base handler runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

/// <summary>
/// 領取郵件 request
/// 回傳給server 說讀取成功，ＧＯＰ給予附呈道具
/// </summary>
public class ReadMailClientRequest : ClientRequestBaseClass<ReadMailDataResponse>
{
    private List<int> mMailKey;

    private List<System.Action> mActionList;

    public ReadMailClientRequest(List<int> mailKey, List<System.Action> actionList)
    {
        this.mMailKey = mailKey;
        this.mActionList = actionList;
    }

    /// <summary>
    /// Static, so all instances share it. It is cleared at the start of each claim and replaced by
    /// the server's list on success.
    /// </summary>
    public static List<ItemDBEntity> rewardList = new List<ItemDBEntity>();  

    #region GOP 取得一個郵件點數
    public void doGopSendRequest()
    {
        rewardList.Clear();
        List<int> temp = new List<int>(); 
        for (int i = 0; i < mMailKey.Count; i++)
        {
            //GOP
            ReadMailGOP gop = new ReadMailGOP(mMailKey[i]);
            gop.execute(DataManager.Instance.GetPlayerData);


		    if( gop.result.IsGeneralSuccsess() )
			{
				temp.Add(mMailKey[i]);
            }
            else
            {
                showGOP_result(gop);
            }

          
        }//for

		// Sends only when at least one GOP succeeded, e.g. keys [5, 7] with 7 failing send [5].
		if( temp.Count > 0 )
		{
			//傳送OperationRequest
            ReadMailDataRequest request = new ReadMailDataRequest(temp);
            sendRequest(request, mActionList, true);
		}
    }

    protected override void receiveServerResponseCallBack(ReadMailDataResponse response)
    {
		if (response.result.IsGeneralSuccsess() == true)
		{
            rewardList = response.gainItems; 
			base.receiveServerResponseCallBack(response);	
		}
		else
		{
			handleResponseError();
			return;
		}
    }
    #endregion

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
