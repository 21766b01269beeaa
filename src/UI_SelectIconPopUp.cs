/*
 * Lets the player pick an icon from a table. Show stores a selection callback, the table of
 * IconStruct entries and the picture and frame loaders, shows the panel, then rebuilds the grid.
 * RenewImageArea destroys the grid's children and adds an IconPrefab for each entry whose front
 * picture loads, setting its icon and its frame or hiding the frame. Clicking an item hands its
 * IconStruct to the stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex;
using Dorvimex.Game.Entity;

public class UI_SelectIconPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
	//--------------------Component--------------------
	static private UI_SelectIconPopUp m_instance = null;

	public Text txtTitle;

	//--------------------Private--------------------
	Action<IconStruct> callbackFunc;
	Dictionary<string, IconStruct> imageTable;
	SpriteDelegate loadPicFunc;
	SpriteDelegate loadFrameFunc;
	public GridLayoutGroup grid;

	//--------------------Public--------------------
	public static UI_SelectIconPopUp Instance{
		get{
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SelectIconPopUp>();
			}
			return m_instance;
		}
	}

	//--------------------UnityFunction--------------------
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	//--------------------PublicMethod--------------------

	public delegate Sprite SpriteDelegate (string str);
	public void Show(Action<IconStruct> callbackFunc, Dictionary<string, IconStruct> imageTable, SpriteDelegate loadPicFunc, SpriteDelegate loadFrameFunc)
	{
		this.callbackFunc = callbackFunc;
		this.imageTable = imageTable;
		this.loadPicFunc = loadPicFunc;
		this.loadFrameFunc = loadFrameFunc;
		// The panel is shown first, and the grid is then rebuilt from the new table.
		Show (true);
		RenewImageArea ();
	}

	public void setTitle(string str){
		txtTitle.text = str;
	}

	public void RenewImageArea(){
		// Old entries are removed first, so showing again does not stack duplicates.
		DestroyAllChildGameObject(grid.gameObject);	

		foreach(KeyValuePair<string, IconStruct> pair in imageTable)
		{
			// loadPicFunc is called here before the null check below, so Show needs a non-null
			// picture loader. Entries whose picture loads as null are skipped.
			if(loadPicFunc(pair.Value.frontPicName) != null)
			{
				GameObject go = UI_PrefabLoader.Load(PrefabName.SelectGuildIconItem, grid.gameObject, this.GetType());
				IconPrefab itemPrefab = go.GetComponent<IconPrefab>();
				// Clicks on the item go through onClickCallback, which reads the callback stored
				// at the time of the click.
				itemPrefab.init(pair.Value, onClickCallback);

				if (loadPicFunc != null)
				{
					itemPrefab.icon.sprite = loadPicFunc(pair.Value.frontPicName);
				}
				// Without a frame loader, the frame image is hidden rather than left with a stale
				// sprite.
				if (loadFrameFunc != null)
				{
					itemPrefab.frame.gameObject.SetActive(true);
					itemPrefab.frame.sprite = loadFrameFunc(pair.Value.backPicName);
				}
				else
				{
					itemPrefab.frame.gameObject.SetActive(false);
				}
			}
		}
	}

	private void onClickCallback(IconStruct stru)
	{
		// Does nothing when Show was given a null callback.
		if (callbackFunc != null)
		{
			callbackFunc(stru);
		}
	}

	public void BlackBackground_OnClick()
    {
        Hide();
    }
}
