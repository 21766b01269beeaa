/*
 * A row showing a source icon, a chapter name and a stage name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Equipment_PopUpPanel_GetFromSubPanel_SItem : ScrollViewSingleItem{
    public Image StageIcon;
    public Text ChapterName;
    public Text StageName;

    /// <summary>
    /// Null sprites and empty strings leave the current icon or text unchanged, so a reused row
    /// given an empty name keeps its earlier one.
    /// </summary>
    public void SetInformation(Sprite _picture, string _ChapterName , string _StageName)
    {
        if(StageIcon != null || StageIcon != null)
        {
            if(_picture != null)
            {
                StageIcon.sprite = _picture;
            }
        }

        if(ChapterName != null || ChapterName != null)
        {
            if(_ChapterName != string.Empty)
            {
                ChapterName.text = _ChapterName;
            }
        }

        if (StageName != null || StageName != null)
        {
            if (_StageName != string.Empty)
            {
                StageName.text = _StageName;
            }
        }
    }
}
