/*
 * Shows one hero slot of a team row: picture, frame, level text and a star bar.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class DefaultTeamHero_SItem : ScrollViewSingleItem 
{

	public Image HeroPic;

	public Image Frame;

	public Text Level;

	public Image Star;


	/// <summary>
	/// Null sprites and an empty level string keep the current values.
	/// </summary>
	public void SetInformation(Sprite _heroPic, Sprite _frame, string _level, int _star)
	{
		if(HeroPic != null || HeroPic != null)
		{
			if(_heroPic != null)
			{
				HeroPic.sprite = _heroPic;
			}
			
		}
		if(Frame != null || Frame != null)
		{
			if(_frame != null)
			{
				Frame.sprite = _frame;
			}
			
		}
		if(Level != null || Level != null)
		{
			if(_level != string.Empty)
			{
				Level.text = _level;
			}
			
		}
		if(Star != null || Star != null)
		{
			// Each star fills 1/7 of the bar, so 3 stars give about 0.43 and 7 stars give 1.
			Star.fillAmount = (float) (0.5f / 3.5f) * _star;
		}
	}

}
