/*
 * Popup that lists summit arena records, one row each. Show clears the grid and sorts the records
 * by their own ordering. It then loads and sets up one record row prefab per record before
 * opening. Clicking the dark background hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_PVPRecordPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_PVPRecordPopup m_instance = null;

	public static UI_PVPRecordPopup Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PVPRecordPopup> ();
			}
			return m_instance;
		}
	}

	private void OnDestroy() {
		// Clears the cache so the next Instance access looks the panel up again.
		m_instance = null;
	}

	public GridLayoutGroup itemGrid;

	public void Show(List<SummitArenaRecordDBEntity> records)
	{
		DestroyAllChildGameObject(itemGrid.gameObject);

		// Sorts the caller's list in place using the records' default comparison, so the caller
		// sees the new order too.
		records.Sort();

		foreach(SummitArenaRecordDBEntity record in records)
		{
			GameObject item = UI_PrefabLoader.Load(typeof(PVPRecord_SItem).ToString(), itemGrid.gameObject, GetType());
			PVPRecord_SItem itemScript = item.GetComponent<PVPRecord_SItem>();
			itemScript.init(record);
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
