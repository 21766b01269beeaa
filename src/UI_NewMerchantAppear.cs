/*
 * Keeps a static queue of newly reported merchants and shows a guide popup for them one at a time.
 * CheckAndAddToQueue copies the merchant list from the battle-result window into the queue and
 * into the player data. Each CheckAndShowGuidePopUp call then dequeues at most one merchant.
 * m_showNextMerchant is shared gate state: the popup's show callback closes it and its hide
 * callback reopens it, so a new popup can only start after the previous one has been hidden.
 * Accepting the guide empties the queue before navigating to the black merchant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;


/// <summary>
/// 纯function分类，和panel是否存在、世界 atlas无关，新增场景时需重新检查功能
/// </summary>
public class UI_NewMerchantAppear
{
    public const string NewMerchantAppearContentName = "GetNewMerchantTitle";

	#region Field
    /// <summary>
    /// Gate for CheckAndShowGuidePopUp. It starts open, is set false while a guide popup is on
    /// screen, and is set true again when that popup hides.
    /// </summary>
    private static bool m_showNextMerchant = true;
    /// <summary>
    /// Pending merchants in arrival order. It is replaced as a whole by CheckAndAddToQueue and
    /// emptied by guideToTargetAction.
    /// </summary>
    private static Queue<MerchantDBEntity> m_showMerchantQueue = new Queue<MerchantDBEntity>();
    #endregion
		
    #region Method

    public static void CheckAndAddToQueue()
    {
        List<MerchantDBEntity> merchantList = new List<MerchantDBEntity>();
        bool fromSever = true;
        if (fromSever == true)
        {
            merchantList = UI_NewBattleResultWin.Instance.merchantList;
            // The old queue is cleared only when the new list has entries. A null or empty list
            // therefore leaves earlier pending merchants in place.
            if (merchantList != null && merchantList.Count > 0)
            {
                clearShowMerchantQueue();
                for (int cnt = 0; cnt < merchantList.Count; cnt++)
                {
                    MerchantDBEntity merchant = merchantList[cnt];
                    m_showMerchantQueue.Enqueue(merchant);
                    PlayerData playerData = DataManager.Instance.GetPlayerData;
                    // Every merchant is also written into the player data, whether or not a popup
                    // is ever shown for it.
                    playerData.setMerchantData(merchant);
                }
            }
        }
    }//CheckAndAddToQueue()

    private static void clearShowMerchantQueue()
    {
        if (m_showMerchantQueue.Count > 0)
        {
            m_showMerchantQueue.Clear();
        }
    }

    public static void CheckAndShowGuidePopUp()
    {
        if (m_showNextMerchant == true && m_showMerchantQueue.Count > 0)
        {
            // Exactly one merchant is consumed per call. A merchant whose ID matches no branch
            // below is dropped without any popup.
            MerchantDBEntity merchantDB = m_showMerchantQueue.Dequeue();
            string merchantID = merchantDB.merchantId;

            //日后新增其它门市时，在这里把if,elseif加上去即可
            if (merchantID == GameDefinitions.Instance.BLACK_MERCHANT_ID)
            {
                string merchantName = merchantDB.excelEntity.getName;
                // The merchant's display name is passed as the last argument. The four callbacks
                // drive the gate and the navigation.
                UI_YesOrNoPopUp.Instance.ShowGuide(guideToTargetAction,
                                                   guidePopUpCancelAction,
                                                   guidePopUpOnShowAction,
                                                   guidePopUpOnHideAction,
                                                  NewMerchantAppearContentName, string.Empty, merchantName);
            }
        }//if ( m_showNextMerchant == true && m_showMerchantQueue.Count > 0 )
    }


    public static void UpdateBlackMerchantOnMainPage()
    {
        bool isBlackMerchantAvailable = false;

        PlayerData playerData = DataManager.Instance.GetPlayerData;
        Dictionary<string, MerchantDBEntity> merchantDictionary = playerData.merchantDictionary;
        string blackMerchantId = GameDefinitions.Instance.BLACK_MERCHANT_ID;
        if ( merchantDictionary.ContainsKey( blackMerchantId ) )
        {
            MerchantDBEntity blackMerchant = merchantDictionary[blackMerchantId];
            DateTime latestUpdateTime = blackMerchant.latestUpdateTime;
            TimeSpan openTimeSpan = blackMerchant.excelEntity.OpenTime;
            // Example: latestUpdateTime 10:00 plus an OpenTime of 2 hours gives 12:00.
            DateTime refreshTimeToday = latestUpdateTime.AddTicks( openTimeSpan.Ticks );

            DateTime nowTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
            int result = nowTime.CompareTo( refreshTimeToday );
            // With the 12:00 example, a synchronized time of 11:30 compares as negative, so the
            // flag becomes true. From 12:00 onward it stays false.
            if ( result < 0 )
            {
                isBlackMerchantAvailable = true;
            }
        }//if ( merchantDictionary.ContainsKey( blackMerchantId ) )
    }//public static void UpdateBlackMerchantOnMainPage()

    private static void guideToTargetAction(bool saveConfig)
    {
        // The rest of the queue is discarded, so no further merchant popups follow once the player
        // goes to the shop.
        clearShowMerchantQueue();
        ActionPool.GoToBlackMerchantAction(saveConfig);
    }

    private static void guidePopUpCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    private static void guidePopUpOnShowAction()
    {
        m_showNextMerchant = false;
    }

    private static void guidePopUpOnHideAction()
    {
        m_showNextMerchant = true;
    }

    #endregion


}//public class UI_NewMerchantAppear
