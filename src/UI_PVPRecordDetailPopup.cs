/*
 * Popup that lists each battle of one summit arena record as a row. Show clears the grid and loads
 * one detail row prefab for each winLoseList entry. It sets up each row with the record and its
 * battle index, then opens the panel. Clicking the dark background hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_PVPRecordDetailPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_PVPRecordDetailPopup m_instance = null;

	public static UI_PVPRecordDetailPopup Instance {
		get {
			// Found on first use through the main UI manager and cached until this object is
			// destroyed.
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PVPRecordDetailPopup> ();
			}
			return m_instance;
		}
	}

	private void OnDestroy() {
		m_instance = null;
	}

	public GridLayoutGroup itemGrid;

	public void Show(SummitArenaRecordDBEntity record)
	{
		// Old rows are removed first, so reopening with another record doesn't stack new rows on
		// top of old ones.
		DestroyAllChildGameObject(itemGrid.gameObject);
		for (int i = 0; i < record.winLoseList.Count; i++)
		{
			GameObject item = UI_PrefabLoader.Load(typeof(PVPRecordDetail_SItem).ToString(), itemGrid.gameObject, GetType());
			PVPRecordDetail_SItem itemScript = item.GetComponent<PVPRecordDetail_SItem>();
			itemScript.init(record, i);
		}
		Show(true);
	}

	override public void Initialize()
	{
		base.Initialize();
	}

	override protected void OnShow()
	{
		base.OnShow();
	}

	public void BlackBackground_OnClick()
	{
		Hide(true);
	}
}
