/*
 * A popup that shows a leaderboard operation's description, time and per-rank bonus list. Show
 * stores its inputs, restarts the realShow coroutine and opens the panel. realShow rebuilds the
 * grid with one item per bonus entry, waits a frame, and then sizes the inner area to the default
 * height plus the grid height. Instance falls back to the UI manager lookup when no instance has
 * registered in Awake.
 */
using System.Collections;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using UnityEngine;
using UnityEngine.UI;

public class UI_LeaderboardInfoPopup : MultiUIPopUpPanel,IBlackGroundOnClick
{
	private static UI_LeaderboardInfoPopup m_instance;
	public Text txtDesc;
	public Text txtTime;
	public RectTransform areaDefault;
	public RectTransform areaInside;
	public GridLayoutGroup gridRankingBonus;   
	public ScrollRect scrollView;   
	private XOperationBase xop;
	private XopLeaderboardExcelEntity leaderboard;

	private Coroutine coroutine;

	public static UI_LeaderboardInfoPopup Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_LeaderboardInfoPopup> ();
			}
			return m_instance;
		}
	}
	void Awake ()
	{
		m_instance = this;
	}
	void OnDestroy ()
	{
		m_instance = null;
	}

	public void Show (XOperationBase xop, XopLeaderboardExcelEntity leaderboard)
	{
		this.xop = xop;
		this.leaderboard = leaderboard;

		// Stopping a running rebuild keeps two coroutines from filling the same grid.
		if (coroutine != null) {
			StopCoroutine (coroutine);
			coroutine = null;
		}
		coroutine = StartCoroutine (realShow ());

		Show (true);
	}

	IEnumerator realShow()
	{
		scrollView.verticalNormalizedPosition = 1f;
		txtDesc.text = xop.strDesc;
		txtTime.text = xop.strTime;

		var list = XopLeaderboardBonusExcelManager.Instance.getListById(leaderboard.bonusTableId);
		int  index=0;
		DestroyAllChildGameObject(gridRankingBonus.gameObject);
		foreach (var singleRank in list)
		{						
			GameObject sObj = UI_PrefabLoader.Load(typeof(LeaderboardInfoSItem).ToString() , gridRankingBonus.gameObject, GetType());
			LeaderboardInfoSItem sitem = sObj.GetComponent<LeaderboardInfoSItem> ();
			sitem.init(singleRank,index);            
			++index;
		}

		// Waiting one frame lets the layout update the grid's height from its new children before
		// that height is read.
		yield return null;
	
		areaInside.sizeDelta = new Vector2(areaInside.sizeDelta.x,areaDefault.sizeDelta.y + gridRankingBonus.GetComponent<RectTransform>().sizeDelta.y);
	}

	public void BlackBackground_OnClick()
	{
		Hide(true);
	}
}
