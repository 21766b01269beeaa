/*
 * Shows the asset bundle patcher's progress as a status label, rebuilt every frame. The current
 * patcher state is looked up in a table of display texts, falling back to the enum name. Animated
 * dots are added while Excel data is parsing, and done/total counts while bundles load.
 */
using Dorvimex.Game.Entity;
using Dorvimex.PhotonClient;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SUI_SystemLoadingPanel : MultiUIPanelBase {

	static SUI_SystemLoadingPanel m_instance;

	public static SUI_SystemLoadingPanel Instance{
		get{ return m_instance; }
	}

	public Text status;

	/// <summary>
	/// point is the current dot count, cycling 0 to 3; pointTime accumulates frame time between
	/// steps.
	/// </summary>
	int point = 0;
	float pointTime = 0;
	/// <summary>
	/// Awake replaces this empty dictionary with the full table; several states share one label.
	/// </summary>
	public Dictionary<AssetBundlePatcherState_New,string> tempReplaceStrings = new Dictionary<AssetBundlePatcherState_New, string>();

	void Awake(){
		m_instance = this;

		tempReplaceStrings = new Dictionary<AssetBundlePatcherState_New, string>{
			{AssetBundlePatcherState_New.NotActive,"啟動中"},
			{AssetBundlePatcherState_New.Start,"啟動中"},
			{AssetBundlePatcherState_New.LocalDataLoaded,"讀取本地資料"},
			{AssetBundlePatcherState_New.ServerListLoading,"讀取伺服器清單"},
			{AssetBundlePatcherState_New.ServerListLoaded,"讀取伺服器清單"},
			{AssetBundlePatcherState_New.AnnouncementLoading,"讀取伺服器清單"},
			{AssetBundlePatcherState_New.AnnouncementLoaded,"讀取伺服器清單"},
			{AssetBundlePatcherState_New.GameVersionDataLoading,"比對遊戲版本"},
			{AssetBundlePatcherState_New.GameVersionDataLoaded,"比對遊戲版本"},
			{AssetBundlePatcherState_New.ABVersionDataLoading,"比對遊戲版本"},
			{AssetBundlePatcherState_New.ABVersionDataLoaded,"比對遊戲版本"},
			{AssetBundlePatcherState_New.ExcelDataLoading,"讀取遊戲資料"},
			{AssetBundlePatcherState_New.ExcelDataLoaded,"讀取遊戲資料"},
			{AssetBundlePatcherState_New.ExcelDataParsing,"讀取遊戲資料"},
            {AssetBundlePatcherState_New.AssetBundleStartLoading, "下載並解壓縮資料中"},
            {AssetBundlePatcherState_New.AssetBundleLoading, "下載並解壓縮資料中"},
			{AssetBundlePatcherState_New.AssetBundleLoaded,"解壓縮資料中"},
			{AssetBundlePatcherState_New.Done,"完成中"},

			{AssetBundlePatcherState_New.ERROR_ABVersion,"資料讀取錯誤"},
			{AssetBundlePatcherState_New.ERROR_Announcement,"資料讀取錯誤"},
			{AssetBundlePatcherState_New.ERROR_AssetBundle,"資料讀取錯誤"},
			{AssetBundlePatcherState_New.ERROR_GameVersionData,"有新版本可以下載"},
			{AssetBundlePatcherState_New.ERROR_GameVersionMajor,"有新版本可以下載"},
			{AssetBundlePatcherState_New.ERROR_OutOfTime,"資料讀取錯誤"},
			{AssetBundlePatcherState_New.ERROR_ServerList,"資料讀取錯誤"},

		};
	}

	void OnDestroy(){
		m_instance = null;
	}

	// Update is called once per frame
	void Update () {

		// States with no table entry show their enum name.
		string text = DorvimexAssetBundlePatcher_New.Instance.patcherState.ToString();

		if (tempReplaceStrings.ContainsKey (DorvimexAssetBundlePatcher_New.Instance.patcherState)) {
			text = tempReplaceStrings [DorvimexAssetBundlePatcher_New.Instance.patcherState];

            if (DorvimexAssetBundlePatcher_New.Instance.patcherState == AssetBundlePatcherState_New.ExcelDataParsing)
            {
                string dots = string.Empty;
                // Dots are built before point advances, so the count changes on the frame after
                // the step. Each time more than 0.2 seconds pass, point goes 0, 1, 2, 3 and back
                // to 0, giving none, one, two and three dots.
                for (int i =0; i< point;i++){
                    dots += ".";
                }

                pointTime += Time.deltaTime;
                if (pointTime > 0.2f)
                {
                    pointTime = 0;
                    point += 1;
                    if (point > 3)
                    {
                        point = 0;
                    }
                }

                text += dots;
            }
		}


        if (DorvimexAssetBundlePatcher_New.Instance.patcherState == AssetBundlePatcherState_New.AssetBundleLoading)
        {
            int allC = DorvimexAssetBundlePatcher_New.Instance.assetBundleTotalCount;
            int doneC = DorvimexAssetBundlePatcher_New.Instance.assetBundleDoneCount;

            // For example, 5 done out of 12 appends " (5/12)".
            text+=string.Format(" ({0}/{1})", doneC, allC);
        }

		// Written every frame while the panel updates, so the label follows the patcher state.
		status.text = text;
	}

	override protected void OnShow(){
		base.OnShow ();
	}


}	
