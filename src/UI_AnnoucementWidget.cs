/*
 * Shows announcements as a horizontal snapping carousel, with one indicator toggle per
 * announcement. setData rebuilds the pages and toggles and sets a flag, so the next Update loads
 * every picture. Update also moves to the next page after autoNextPageTime seconds and wraps back
 * to the first. Scroll changes reset that timer and light the toggle for the page worked out from
 * the grid's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_AnnoucementWidget : MonoBehaviour
{
    public List<Dorvimex.Game.XOperation.XAnnouncement> dataList;

	public GridLayoutGroup gridContent;
	public GridLayoutGroup gridToggles;

    List<Annoucement_SItem> sItemList = new List<Annoucement_SItem>();
    List<AnnoucementToggle_SItem> sToggleList = new List<AnnoucementToggle_SItem>();

    bool shouldRefreshPic = false;
	
    float notChangeTime = 0f;
    public float autoNextPageTime = 5f;

    public HorizontalScrollSnap scrollSnap;

	public void setData(List<Dorvimex.Game.XOperation.XAnnouncement> dataList)
	{
        this.dataList = dataList;

		MultiUIPanelBase.DestroyAllChildGameObject(gridContent.gameObject);
		MultiUIPanelBase.DestroyAllChildGameObject(gridToggles.gameObject);

		// The lists are replaced after the old children are destroyed, and pages and toggles stay
		// paired by index i.
		sItemList = new List<Annoucement_SItem>();
		sToggleList = new List<AnnoucementToggle_SItem>();

		int i = 0;

        foreach (Dorvimex.Game.XOperation.XAnnouncement announcement in dataList)
		{
			GameObject itemObject = UI_PrefabLoader.Load(typeof(Annoucement_SItem).ToString(), gridContent.gameObject, GetType());
			Annoucement_SItem sItem = itemObject.GetComponent<Annoucement_SItem>();
            sItem.setData(announcement, onClick_SItem);
			sItemList.Add(sItem);

			GameObject toggleObject = UI_PrefabLoader.Load(typeof(AnnoucementToggle_SItem).ToString(), gridToggles.gameObject, GetType());
			AnnoucementToggle_SItem sToggle = toggleObject.GetComponent<AnnoucementToggle_SItem>();
			sToggle.setIndex(i);
			sToggle.turnOnOff(false);
			sToggleList.Add(sToggle);

			++i;
		}

        shouldRefreshPic = true;

		setToggleList();
	}

	public void refreshPic()
	{
        shouldRefreshPic = true;
	}

    private void realRefreshPic()
    {
        for (int i = 0; i < sItemList.Count; ++i)
        {
            refreshPic(sItemList[i]);
        }
    }

    /// <summary>
    /// A pic starting with "http" is downloaded through CoroutineRunner into the background image.
    /// Any other value is loaded as a local sprite.
    /// </summary>
    private void refreshPic(Annoucement_SItem sItem)
    {
        if (sItem.data.pic.StartsWith("http"))
        {
            ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, sItem.imgBackground, sItem.data.pic);
        }
        else
        {
            sItem.imgBackground.sprite = ImageLoader.LoadOtherPic(sItem.data.pic);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        if(shouldRefreshPic)
        {
            shouldRefreshPic = false;
            realRefreshPic();
        }

        // Update never resets this timer; only onChange_ScrollRect does.
        notChangeTime += Time.deltaTime;

        if(notChangeTime > autoNextPageTime)
        {
            // At or past the last page, the carousel jumps back to page 0.
            if(getCurrentIndex() >= sItemList.Count - 1)
            {
                scrollSnap.goToTargetScreen(0);
            }
            else
            {
                scrollSnap.NextScreen();
            }
        }
    }

    public void onClick_SItem(Annoucement_SItem sitem)
    {
        NavigationHelper.navigate(sitem.data.clickAction, sitem.data.clickActionParam);
    }

    public void onChange_ScrollRect(Vector2 v2)
    {
        notChangeTime = 0f;
        setToggleList();
    }

    private void setToggleList()
    {
        int currentIndex = getCurrentIndex();

        for (int i = 0; i < sToggleList.Count; ++i)
        {
            // At most one toggle is on. An index outside 0 to Count − 1 turns all of them off.
            sToggleList[i].turnOnOff(i == currentIndex);
        }
    }

    private int getCurrentIndex()
    {
        // The index is −floor((x + cell/2 + (cell + spacing)/2) / (cell + spacing)). For example,
        // cell 600, spacing 0 and x −1200 give −900, then −600, then floor(−1), which yields 1.
        // Each further cell-plus-spacing to the left adds one.
        float currentLocation = gridContent.transform.localPosition.x + 0.5f * gridContent.cellSize.x;

        float pointerLocation = currentLocation + 0.5f * (gridContent.cellSize.x + gridContent.spacing.x);

        int currentIndex = -1 * Mathf.FloorToInt(pointerLocation / (gridContent.cellSize.x + gridContent.spacing.x));

        return currentIndex;
    }

}
