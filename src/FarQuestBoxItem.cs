/*
 * A far quest box marker whose icon shows the box open or closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarQuestBoxItem : ScrollViewSingleItem
{
    public Image Icon;
    public FarQuestStatus boxStatus;

    /// <summary>
    /// Keeps the status in boxStatus. Only FarQuestStatus.Clear shows the open box; every other
    /// status shows the closed one.
    /// </summary>
    public void Renew(FarQuestStatus newStatus)
    {
        boxStatus = newStatus;
        if (boxStatus == FarQuestStatus.Clear)
        {
            Icon.sprite = ImageLoader.LoadStagePic("MapIcon_Box01Open");
        }
        else
        {
            Icon.sprite = ImageLoader.LoadStagePic("MapIcon_Box01");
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
