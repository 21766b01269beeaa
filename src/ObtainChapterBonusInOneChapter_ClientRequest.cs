/*
 * Claims the chapter bonuses of one chapter and applies them to the player data. On a successful
 * reply each returned bonus record is stored in the chapter bonus table under its bonus id,
 * replacing any earlier record, and each returned item is granted through GainItemGOP. Only after
 * that does the base handling run. A failed reply returns without the base handling and without
 * changing anything.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex;

public class ObtainChapterBonusInOneChapter_ClientRequest : ClientRequestBaseClass<ObtainChapterBonusInOneChapterResponse>
{

	private String chapterId;
	private Action<ObtainChapterBonusInOneChapterResponse> callback;

    public ObtainChapterBonusInOneChapter_ClientRequest(String chapterId, Action<ObtainChapterBonusInOneChapterResponse> callback)
	{
		this.chapterId = chapterId;
		this.callback = callback;
	}

	public void DoGOP_SendRequest()
	{
		ObtainChapterBonusInOneChapterRequest request = new ObtainChapterBonusInOneChapterRequest(chapterId);

       this.sendRequest(request, null,true, callback);

	}

	protected override void receiveServerResponseCallBack(ObtainChapterBonusInOneChapterResponse response)
	{
		if(response.resultCode.IsGeneralSuccsess())
		{
			foreach(ChapterBonusAqurieDBEntity bonusRecord in response.allBonusRecordInThisTime){
				DataManager.Instance.GetPlayerData.chapterBonusTable[bonusRecord.chapterBonusId] = bonusRecord;
			}

			foreach(ItemDBEntity item in response.itemList){
				GainItemGOP gainGop = new GainItemGOP(item);
				gainGop.execute(DataManager.Instance.GetPlayerData);
			}
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			return;
		}


	}

}
