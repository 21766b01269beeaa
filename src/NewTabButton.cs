using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One tab of a NewTabGroup, named by parameter. selectedObject shows while it is selected and
/// unselectedObject while it is not.
/// </summary>
public class NewTabButton : MonoBehaviour, IPointerClickHandler
{
    public string parameter;
    public GameObject selectedObject;
    public GameObject unselectedObject;
    [HideInInspector]
    public NewTabGroup group;

    public void OnClick()
    {
        if (group != null)
        {
            group.select(this);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    public void setSelected(bool isSelected)
    {
        if (selectedObject != null)
        {
            selectedObject.SetActive(isSelected);
        }
        if (unselectedObject != null)
        {
            unselectedObject.SetActive(!isSelected);
        }
    }
}
