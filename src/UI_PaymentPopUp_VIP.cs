/*
 * Shows VIP levels three at a time in an InsideMovingPanel, with left, middle and right areas
 * holding the previous, current and next level. Initialize sorts the VIP table by level. Each
 * OnShow sets the current level to the player's VIP level plus one, clamped to the highest level,
 * and fills all three areas. A move is queued through enqueueFunction with a check callback that
 * refuses levels outside the table and a finish callback that shifts currentVIPLevel and refills
 * the area that slid away. The back and next buttons are shown only when the neighbouring level
 * lies inside the table.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_PaymentPopUp_VIP : MultiUIPanelBase
{
    //單一遊戲，小工具那些可以靜態，lock等等，然後放上去Editor改Object的資訊
    //Instance 見名思意是Object  original Instance : UI_PaymentPopUp_VIP Instance :some
    private static UI_PaymentPopUp_VIP m_instance;
    public static UI_PaymentPopUp_VIP Instance
    {
        get
        {
            return m_instance;
        }
    }

    public Button btnBack;
    public Button btnNext;
    public InsideMovingPanel insideMovingPanel;

    //當前VIP等級
    public int currentVIPLevel = 1;

    //VIP等級
    List<VIPExcelEntity> sortedVIPExcel = new List<VIPExcelEntity>();

    //取資料
    public override void Initialize()
    {
        if (!m_isInitialized)
        {
            base.Initialize();
            // Sorted ascending by level, so First() and Last() give the lowest and highest level,
            // which the clamp and checkVIPLevel depend on.
            sortedVIPExcel = VIPExcelManager.Instance.GetList;
            sortedVIPExcel.Sort((VIPExcelEntity x, VIPExcelEntity y) =>
            {
                return x.level.CompareTo(y.level);
            });
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Calling Initialize here is harmless because of its guard, and it ensures the list is
        // sorted before setLevelData uses it.
        Initialize();
        setLevelData();
    }
    
    #region scrollView Show
    /// <summary>
    /// The table must hold at least one entry, since Last() throws on an empty list.
    /// </summary>
    public void setLevelData()
    {
        //key
        currentVIPLevel = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level + 1;
        // The target is the player's level plus one, so a player at level 3 sees level 4; a player
        // at a top level of 10 would get 11, which is clamped back to 10.
        if (currentVIPLevel > sortedVIPExcel.Last().level)
        {
            currentVIPLevel = sortedVIPExcel.Last().level;
        }
        //初始化

        insideMovingPanel.reset();
        //第一階段
        VIPExcelEntity vipExcelLeft = VIPExcelManager.Instance.GetDataByID(currentVIPLevel - 1);
        // Neighbours are filled even if they lie outside the table; checkMovingButtons then hides
        // the button pointing toward such a level.
        insideMovingPanel.realLeftArea.GetComponent<VIP_Rule_SItem>().SetParameter((currentVIPLevel - 1).ToString(), vipExcelLeft);

        VIPExcelEntity vipExcelMiddle = VIPExcelManager.Instance.GetDataByID(currentVIPLevel);
        insideMovingPanel.realMiddleArea.GetComponent<VIP_Rule_SItem>().SetParameter(currentVIPLevel.ToString(), vipExcelMiddle);

        VIPExcelEntity vipExcelRight = VIPExcelManager.Instance.GetDataByID(currentVIPLevel + 1);
        insideMovingPanel.realRightArea.GetComponent<VIP_Rule_SItem>().SetParameter((currentVIPLevel + 1).ToString(), vipExcelRight);
        //reset Buttons
        checkMovingButtons();
    }

    private void checkMovingButtons()
    {
        // Each button's visibility follows whether the level one step in its direction exists.
        btnBack.gameObject.SetActive(checkVIPLevel(currentVIPLevel - 1));
        btnNext.gameObject.SetActive(checkVIPLevel(currentVIPLevel + 1));
    }

    private bool checkVIPLevel(int vipLevel)
    {
        // The range is inclusive on both ends: with levels 1 to 10, 0 and 11 fail while 1 and 10
        // pass.
        if (vipLevel >= sortedVIPExcel.First().level && vipLevel <= sortedVIPExcel.Last().level)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 轉場
    /// <summary>
    /// isLeft -> 左轉場 -> index-1 ; right -> 右轉場 -> index+1
    /// </summary>
    public void gotoAnotherVIPLevel(bool isRight)
    {
        //首先要有回調先判斷能不能行，例如不能小於最低值，不能大於最高值
        //會開始做動作了，做的時候記得把開始轉場和結束轉場的動作都做一下
        insideMovingPanel.enqueueFunction(isRight, startMovementCheck, finishMovementCallback);
    }

    private bool startMovementCheck(InsideMovement movement)
    {
        // A left move proposes the level one below the current one, any other move the level one
        // above; returning false stops a move past either end.
        int next = movement.isLeft ? currentVIPLevel - 1: currentVIPLevel + 1;
        return checkVIPLevel(next);
    }

    private void finishMovementCallback(InsideMovement movement, RectTransform changeRect)
    {
        //轉場完成，區塊的内容要更新
        if (movement.isLeft)
        {
            // Moving left from 5 makes 4 the current level, and the area that slid away is reused
            // to show level 3.
            currentVIPLevel--;
            //左移代表第左方是即將進行右顯示部分
            VIPExcelEntity vipExcelEntity = VIPExcelManager.Instance.GetDataByID(currentVIPLevel - 1);
            changeRect.GetComponent<VIP_Rule_SItem>().SetParameter((currentVIPLevel - 1).ToString(), vipExcelEntity);
        }
        else
        {
            // Moving right from 5 makes 6 the current level and refills the reused area with level
            // 7.
            currentVIPLevel++;
            //相反
            VIPExcelEntity vipExcelEntity = VIPExcelManager.Instance.GetDataByID(currentVIPLevel + 1);
            changeRect.GetComponent<VIP_Rule_SItem>().SetParameter((currentVIPLevel + 1).ToString(), vipExcelEntity);
        }
        // Buttons are rechecked after every move, so the edge a move reaches hides its button.
        checkMovingButtons();
    }
    #endregion

    public void OnSaleButton_OnClick()
    {
        // Returns the parent payment popup to its OnSale subpanel.
        UI_PaymentPopUp.Instance.ShowSubPanel(UI_PaymentPopUp.SubPanelName.OnSale);
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
