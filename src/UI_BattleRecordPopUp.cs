/*
 * Battle-record popup: each show rebuilds the list area with three entries from a prefab. Its icon
 * and share buttons open the chat-start and share popups. Instance is only set in Awake, so it
 * stays null until this object has awoken.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BattleRecordPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public GameObject rankInfoPrefab;
    public Transform rankInfoArea;

    public List<GameObject> rankInfoList;

    static UI_BattleRecordPopUp m_instance;
    public static UI_BattleRecordPopUp Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// Clears earlier entries and adds three entries on every call.
    /// </summary>
    public override void RenewData()
    {
        // Tracking created entries in rankInfoList lets the next show destroy them, so entries do
        // not pile up across shows.
        foreach (GameObject oldObj in rankInfoList) Destroy(oldObj);
        rankInfoList.Clear();
        for (int i = 0; i < 3; i++)
        {
            GameObject rankInfoObj = Instantiate(rankInfoPrefab);
            // SetParent keeps the world transform by default, so scale is reset to one and depth
            // to zero afterwards to match the list area.
            rankInfoObj.transform.SetParent(rankInfoArea);
            rankInfoObj.transform.localScale = Vector3.one;
            rankInfoObj.transform.localPosition = new Vector3
            (
                rankInfoObj.transform.localPosition.x,
                rankInfoObj.transform.localPosition.y,
                0
            );
            rankInfoList.Add(rankInfoObj);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    public void onClickIconButton()
    {
        UI_PvPStartToChatPopUp.Instance.Show(true);
    }

    public void onClickShareButton()
    {
        UI_PvPShare_PopUpPanel.Instance.Show(true);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
