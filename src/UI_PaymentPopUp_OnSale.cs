/*
 * Builds the sale list of the payment popup from the payment table, keeping only entries of type
 * CashToDiamond or MonthlyPayment. Initialize creates the dictionary and then calls RenewData,
 * which clears the scroll view's content and rebuilds one row prefab per kept entry, giving each
 * row a running index and the shared click handler. Showing the panel scrolls back to the start
 * and hiding it stops the scroll view. A row click plays a click sound and hands that row's
 * payment entity to UI_MainUIManager.handlePayment. The static Instance is set in Awake and
 * cleared in OnDestroy.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;

public class UI_PaymentPopUp_OnSale : MultiUIPanelBase
{
    //單一遊戲，小工具那些可以靜態，lock等等，然後放上去Editor改Object的資訊
    //Instance 見名思意是Object  original Instance : UI_PaymentPopUp_OnSale Instance :some
    private static UI_PaymentPopUp_OnSale m_instance;
    public static UI_PaymentPopUp_OnSale Instance
    {
        get
        {
            return m_instance;
        }
    }

    //實體的內容
    public UnityEngine.UI.ScrollRect PaymentScrollView;

    //抽象的內容
    private Dictionary<int, PaymentExcelEntity> m_indexToPaymentExcelDict;
    //(index與付費內容)

    public override void Initialize()
    {
        if (!m_isInitialized)
        {
            // The dictionary must exist before RenewData runs, because RenewData reaches
            // clearAllPaymentData, which reads its Count and would throw on null.
            m_indexToPaymentExcelDict = new Dictionary<int, PaymentExcelEntity>();
            base.Initialize();
            // Builds the rows once during initialization, so the list is filled before the panel
            // is first shown.
            RenewData();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        resetGrid();
    }

    protected override void OnHide()
    {
        //先用殘暴的方法關掉
        //但介面關閉後，其實都還是會呼叫一個這函數
        base.OnHide();
        StopScrollView(PaymentScrollView);
    }
    //step1,清掉UI，若要更新請使用RenewData
    public override void RenewData()
    {
        base.RenewData();
        //先清掉，裡面保留子類以上的東西
        ClearAllPaymentSItem();
        //再跑一次
        setPaymentSItem();
    }
    //相關資訊填入

    private void setPaymentSItem()
    {
        if (PaymentScrollView == null)
        {
            return;
        }

        if (PaymentScrollView.content == null)
        {
            return;
        }

        // Only rows whose prefab carries the row component increase this, so indices stay
        // contiguous: for entries [CashToDiamond, another type, MonthlyPayment] the rows get 0 and
        // 1.
        int count = 0;
        //個數
        foreach (PaymentExcelEntity PSitem in DataWithIDManager<PaymentExcelEntity, string>.Instance.GetList)
        {
            if (PSitem.paymentType == PaymentType.CashToDiamond || PSitem.paymentType == PaymentType.MonthlyPayment)
            {
                // Each kept entry loads a fresh prefab, with the content object passed along with
                // this panel's type.
                GameObject PaymentSItemGameObject = UI_PrefabLoader.Load(PrefabName.Payment_OnSale_SItem, PaymentScrollView.content.gameObject, GetType());
                //實體物件載入
                Payment_OnSale_SItem PaymentSItem = PaymentSItemGameObject.GetComponent<Payment_OnSale_SItem>();
                if (PaymentSItem != null)
                {
                    // Every row gets the same handler, which later finds the entity from the
                    // clicked row object rather than from the index.
                    PaymentSItem.InitializeSItem(count, paymentSItem_OnClick);
                    PaymentSItem.SetParameter(PSitem);
                    count++;
                    //簡單來面說這個struct(實體SItem）有BackGround,和一個Id,會判定是不是他
                }
            }
        }
    }

    #region 使用列表時，先清掉之前的資料

    //清掉抽象東西
    private void clearAllPaymentData()
    {
        // Empties the index-to-entity map, the data half of the clear, before the row objects are
        // destroyed.
        if (m_indexToPaymentExcelDict.Count > 0)
        {
            m_indexToPaymentExcelDict.Clear();
        }
    }

    //刪掉實體
    public void ClearAllPaymentSItem()
    {
        //先清掉抽象內容
        clearAllPaymentData();
        if (PaymentScrollView != null)
        {
            // Destroys every child of the content, so rows from an earlier RenewData never pile
            // up.
            RectTransform content = PaymentScrollView.content;
            if (content != null)
            {
                //所有子類通通刪掉
                DestroyAllChildGameObject(content.gameObject);
            }
        }
    }
    #endregion

    private void resetGrid()
    {
        if (PaymentScrollView == null)
        {
            return;
        }

        if (PaymentScrollView.content == null)
        {
            return;
        }
        // Zeroing the content's anchored position moves the list back to its start each time the
        // panel opens.
        PaymentScrollView.content.anchoredPosition3D = Vector3.zero;
    }

    public void paymentSItem_OnClick(int index, GameObject item)
    {
        // The clicked object must carry the row component, and its payment field supplies the
        // entity to buy.
        Payment_OnSale_SItem paymentSItem = item.GetComponent<Payment_OnSale_SItem>();
        PaymentExcelEntity paymentItem = paymentSItem.payment;

        AudioManager.Instance.PlayDefaultClip(PlayAudioType.SE_Click);

        UI_MainUIManager.Instance.handlePayment(paymentItem);
    }

    public void VIPButton_OnClick()
    {
        // Switches the parent payment popup to its VIP subpanel.
        UI_PaymentPopUp.Instance.ShowSubPanel(UI_PaymentPopUp.SubPanelName.VIP);
    }

    private void Awake()
    {
        // The static Instance stays null until this object's Awake has run.
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
}
