/*
 * Shows the first-payment reward popup. Show copies each sub entry of the given payment table row
 * into the preset slot list, then opens the panel. The go-to-payment button opens the payment
 * popup on its sale tab and closes this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_FirstPaymentPopup : MultiUIPopUpPanel, IBlackGroundOnClick 
{
    private static UI_FirstPaymentPopup m_instance;
    public List<UI_FirstPayment_SItem> sitemList = new List<UI_FirstPayment_SItem>();

    /// <summary>
    /// Looked up from the main UI manager on demand when Awake has not registered an instance;
    /// OnDestroy clears the reference.
    /// </summary>
    public static UI_FirstPaymentPopup Instance 
    {
        get 
        {
            if (m_instance == null) 
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FirstPaymentPopup>();
            }
            return m_instance;
        }
    }

    private void Awake()
    { 
        UI_FirstPaymentPopup.m_instance = this;
    }

    private void OnDestroy()
    { 
        UI_FirstPaymentPopup.m_instance = null;
    }

    #region Initialize
    public override void Initialize() 
    { 
        base.Initialize(); 
    }
    #endregion Initialize

    #region Event

    public void Show(Dorvimex.Game.Entity.AccumPaymentMainExcelEntity mainExcel)
    {
        // Slots are filled in subExcels order. Entries beyond the slot count are skipped, and
        // slots beyond the entry count keep whatever they showed before.
        int itemCount = 0;
        foreach (var item in mainExcel.subExcels.Values) 
        {
            if (itemCount < sitemList.Count) 
            {
                sitemList[itemCount].setData(item);
            }
            itemCount++;
        }
        Show(true); 
    }

    public override void RenewData() 
    { 
    }
    #endregion Event
    
    #region Command

    protected override void OnShow() 
    { 
        base.OnShow(); 
    }

    protected override void OnHide() 
    { 
        base.OnHide(); 
    }

    public void BlackBackground_OnClick() 
    {
        Hide(true);
    }

    public void OnClick_gotoPayment() 
    {
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale);
        Hide(true);
    }

    #endregion
}
