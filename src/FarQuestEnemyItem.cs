/*
 * A far quest enemy icon that can be tinted and switched between clickable and not clickable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarQuestEnemyItem : ScrollViewSingleItem
{
    public Image Icon;
    public Button IconButton;
    /// <summary>
    /// Reflects the last SetClickable call even when IconButton is missing.
    /// </summary>
    public bool IsClickable { get { return m_isClickable; } }
    private bool m_isClickable = true;

    public void SetParameter(Sprite _icon)
    {
        if (Icon != null && _icon != null)
        {
            Icon.sprite = _icon;
        }
    }

    public void ChangeIconColor(Color color)
    {
        if(Icon != null)
        {
            Icon.color = color;
        }
    }

    /// <summary>
    /// Disabling the Button component stops its click handling but leaves the icon visible.
    /// </summary>
    public void SetClickable(bool isClickable)
    {
        m_isClickable = isClickable;
        if(IconButton != null)
        {
            IconButton.enabled = isClickable;
        }
    }
    

	void Awake () 
    {
        
	}

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
