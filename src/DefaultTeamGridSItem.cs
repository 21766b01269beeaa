/*
 * Displays one saved team row with a name, a grid that hero entries are attached to, and delete
 * and modify buttons. SetParameter stores the name and the two callbacks. Each button handler
 * passes this row's m_Index to its callback and does nothing if that callback is null.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Entity;

public class DefaultTeamGridSItem : ScrollViewSingleItem 
{

	public GameObject HeroGrid;
	public Text TeamName;

    public Button DeleteButton;
    public Button ModifyButton;

    System.Action<int> deleteButtonAction;

    System.Action<int> modifyButtonAction;


	public void SetParameter(string _teamName, System.Action<int> _deleteButtonAction, System.Action<int> _modifyButtonAction)
	{
        if (TeamName != null)
        {
		    TeamName.text = _teamName;
        }
        deleteButtonAction = _deleteButtonAction;
        modifyButtonAction = _modifyButtonAction;
	}

	/// <summary>
	/// Passing false keeps the child's local position, rotation and scale rather than its world
	/// ones, so it lays out under the grid; a null grid or object is ignored.
	/// </summary>
	public void AddToHeroGrid(GameObject sItemObj)
	{
        if (HeroGrid == null || sItemObj == null)
        {
            return;
        }
        else
        {
            sItemObj.transform.SetParent(HeroGrid.transform, false);
        }
    }

    public void DeleteButton_OnClick()
    {
        if(deleteButtonAction != null)
        {
            deleteButtonAction(m_Index);
        }
    }

    public void ModifyButton_OnClick()
    {
        if(modifyButtonAction != null)
        {
            modifyButtonAction(m_Index);
        }
    }

  #region Unity事件 =========================================================//
    void Awake()
    {
    }

	void Start () 
	{
	}

	void Update () 
	{
	}
  #endregion
}
