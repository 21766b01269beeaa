/*
 * Shows one saved team in a list with its name, its hero icons and a use button. SetParameter
 * stores the callback, and UseButton_OnClick passes this item's list index to it. Hero icons are
 * parented into HeroGrid and keep their local layout.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Use default team grid_ s item.
/// </summary>
public class UseDefaultTeamGridSItem : ScrollViewSingleItem {
    public GameObject HeroGrid;
    public Text TeamName;
    public Button UseButton;

    System.Action<int> useButtonAction;

    public void SetParameter(string _teamName, System.Action<int> _useButtonAction) {
        if (TeamName != null) {
            TeamName.text = _teamName;
        }
        useButtonAction = _useButtonAction;
    }

    public void AddToHeroGrid(GameObject sItemObj) {
        if (HeroGrid == null || sItemObj == null)
            return;

        sItemObj.transform.SetParent(HeroGrid.transform, false);
    }

    public void UseButton_OnClick() {
        if(useButtonAction != null){
            useButtonAction(m_Index);
        }
    }


    void Awake() {

    }

    void Start() {

    }

    void Update() {

    }

}
