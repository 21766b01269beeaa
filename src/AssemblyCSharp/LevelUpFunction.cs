/*
 * Sample methods for checking level-based unlocks and guides. checkSubSystemAvalible asks the
 * player data whether a subsystem is open. registerCallback subscribes a handler to
 * levelUpCallback; the handler receives queues of level steps, unlocked constraints and guide
 * constraints. checkGuideIsEnable reads one subsystem's guide state and walks the enabled-guide
 * table. setGuideDisable_AfterTrigger clears a guide flag and then saves the cache data.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
namespace AssemblyCSharp
{
    public class LevelUpFunction
    {
        #region 各種開放的檢查寫法範例
        //checkGuideIsEnable() 詳細判定是否該開放，和是否有在判定佇列裡面
        //checkGuideStatus() 自上一次存檔後的實質執行狀況
        //registerCallback() 監聽若通過判定所作的機制
        #endregion

        #region 子系統開放使用
        //在需要操作到某子系統的地方，先檢查其開放狀態
        //若關閉，可以防止之後的操作
        //之後的操作，有些會有標記式不用，當切換或是進入下一個選單時檢查開啟HasReadNew
        //用紅圈通知有新功能可以使用 或是開啟新功能特別選單
        //用在外面的畫面(若做資料檢查，會有development病毒)
        #endregion

        #region 子功能開放使用
        //在需要操作到某子功能的地方，先檢查其開放狀態
        //若關閉，可以防止之後的操作
        //之後的操作，有些會有標記式不用，當切換或是進入下一個選單時檢查開啟HasReadNew
        //用紅圈通知有新功能可以使用 或是開啟新功能特別選單
        //用在外面的畫面(若做資料檢查，會有development病毒)
        #endregion

        #region 引導開放使用
        //該功能選單開放時引導
        #endregion

        #region 重要檢查方式
        //若一系統可以通過等級根引導機制開啟，請在右方等級判定佇列中判定，用以瞭解誰已經開啟誰尚未開啟
        //若使用checkSubSystemAvalible()函數，引導尚未通過的判定系統會被略過
        //若需檢查是否需要check引導是否開啟，請用checkGuideIsEnable()
        #endregion

        private void checkSubSystemAvalible()
        {
            SubSystemType needCheck = SubSystemType.CampaignElite;
            bool result = DataManager.Instance.GetPlayerData.isSubSystemAvalible(needCheck);
            //判定是否已經開啟
        }

        private void registerCallback()
        {
            // The subscription uses +=, so this handler is added alongside any other subscribers.
            // Calling registerCallback twice adds it twice, and it then runs twice per level-up.
            DataManager.Instance.GetPlayerData.levelUpCallback += onPlayerDataLevelUpCallback;
        }
        /// <summary>
        /// levelQueue holds two PlayerLevelExpData values per entry. unlockQueue and guideQueue
        /// hold constraint rows. The foreach loops only enumerate the queues, so nothing is
        /// dequeued and other subscribers still see every item.
        /// </summary>
        private void onPlayerDataLevelUpCallback(Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>> levelQueue, Queue<LevelConstraintExcelEntity> unlockQueue, Queue<LevelConstraintExcelEntity> guideQueue)
        {
            foreach (var item in levelQueue)
            {
            }
            foreach (var item in unlockQueue)
            {
            }
            foreach (var item in guideQueue)
            {
            }
        }

        private void checkGuideIsEnable()
        {
            SubSystemType needCheck = SubSystemType.CampaignElite;
            LevelConstraintExcelEntity constraintEntity = null;
            // constraintEntity is filled through the out parameter with the constraint row for the
            // checked subsystem.
            bool result = DataManager.Instance.clientPlayerData.getGuideEnable(needCheck, out constraintEntity); //result==true,有可能引導做完了。
            foreach (LevelConstraintExcelEntity item in DataManager.Instance.clientPlayerData.getGuideEnableTable().Values) //啟用引導 Queue
            {
            }
        }

        private void setGuideDisable_AfterTrigger()
        {
            SubSystemType foundIndex = SubSystemType.CampaignElite;
            DataManager.Instance.clientPlayerData.setGuideEnable(foundIndex, false);
            // The save comes after the flag change, so whatever saveData writes is taken with the
            // guide already disabled.
            DataManager.Instance.clientCacheData.saveData();
        }
    }
}
