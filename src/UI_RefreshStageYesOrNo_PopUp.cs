/*
 * Confirmation popup for refreshing a campaign stage's quota. It shows the diamond cost of the
 * next refresh, whether the player holds enough diamonds, and the refresh count against the VIP
 * limit. Callers fill it with SetData and setCallback. The confirm and cancel buttons only pass
 * this popup to the registered callbacks, while a background click hides it without calling either
 * one.
 */
using System;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

    public class UI_RefreshStageYesOrNo_PopUp : MultiUIPopUpPanel, IBlackGroundOnClick
    {
        private static UI_RefreshStageYesOrNo_PopUp m_instance;
        public static UI_RefreshStageYesOrNo_PopUp Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RefreshStageYesOrNo_PopUp>();
                }
                return m_instance;
            }
        }

        private Action<UI_RefreshStageYesOrNo_PopUp> confirmAction;
        private Action<UI_RefreshStageYesOrNo_PopUp> cancelAction;

        public CampaignStageExcelEntity stage;
        public CampaignQuotaDBEntity quotaData;

        public ItemObject	itemObject;
        public Text			itemQuantity;
        public Text			currentQuota;
        public Color		unavalibleColor = Color.red;
        public Color		avalibleColor = Color.white;

        /// <summary>
        /// quotaData is read directly, so a value must be passed even though the parameter defaults
        /// to null.
        /// </summary>
        public void SetData(CampaignStageExcelEntity stage = null, CampaignQuotaDBEntity quotaData = null)
        {
            this.stage = stage;
            this.quotaData = quotaData;

            int refreshCost = 0;
            // The refresh count indexes the price list and is clamped to its last entry: with
            // prices 10, 20 and 50, a count of 1 costs 20 and a count of 5 costs 50.
            if (quotaData.refreshCount < GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE.Count)
            {
                refreshCost = GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE[quotaData.refreshCount];
            }
            else
            {
                refreshCost = GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE.Last();
            }

            itemQuantity.text = refreshCost.ToString();
            bool avalible = DataManager.Instance.GetPlayerData.getItemQuantity(GameDefinitions.Instance.ITEM_DIAMOND_ID) >= refreshCost;
            // The cost text switches to the unavailable color when the diamonds held fall short of
            // the cost.
            itemQuantity.color = avalible ? avalibleColor : unavalibleColor;

            int current = quotaData.refreshCount;
            // The maximum comes from the VIP level's elite stage refresh count and is shown as
            // current/max, such as 2/5.
            int max = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.refreshEliteStageCount;
            currentQuota.text = current.ToString() + "/" + max.ToString();
        }

        public void setCallback(Action<UI_RefreshStageYesOrNo_PopUp> confirmAction, Action<UI_RefreshStageYesOrNo_PopUp> cancelAction)
        {
            this.confirmAction = confirmAction;
            this.cancelAction = cancelAction;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Sets the item display to the diamond with quantity 0 once, at initialization;
            // SetData writes the cost into the separate itemQuantity text.
            itemObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0));
        }

        #region 開啟視窗

        protected override void OnShow()
        {
            base.OnShow();
            RenewData();
        }

        public override void RenewData()
        {
            base.RenewData();
        }

        #endregion 開啟視窗

        #region 關閉視窗

        protected override void OnHide()
        {
            base.OnHide();
        }

        /// <summary>
        /// 點選黑背景所做的事情
        /// </summary>
        public void BlackBackground_OnClick()
        {
            Hide();
        }

        public void OnClick_Confirm()
        {
            // Neither button hides the popup itself; the callback receives this instance so that
            // it can.
            if (confirmAction != null)
            {
                confirmAction(this);
            }
        }

        public void OnClick_Cancel()
        {
            if (cancelAction != null)
            {
                cancelAction(this);
            }
        }

        #endregion 關閉視窗

        public void Awake()
        {
            m_instance = this;
        }

        void OnDestroy()
        {
            m_instance = null;
        }
    }
