/*
 * Holds one hero's row on the PvP result screen; setBarAnimation resets the chosen damage or heal
 * bar before starting it, so each run begins from the initial state.
 */
using UnityEngine;

public class UI_PVPSingleHeroPanel : MonoBehaviour
{
	public HeroObject heroObject;
	public UI_PVPResultHeroBar damageBar;
	public UI_PVPResultHeroBar healBar;
	public GameObject damageCrown;
	public GameObject healCrown;

	public void setToInit(){
		damageBar.setToInit ();
		healBar.setToInit ();
		
		damageCrown.SetActive (false);
		healCrown.SetActive (false);
	}

	public void setBarAnimation( bool isDamage, long amount, float fillValue, float playingTime){
		if( isDamage){
			damageBar.setToInit();
			damageBar.startAnimation(amount,fillValue,playingTime);
		}
		else{
			healBar.setToInit();
			healBar.startAnimation(amount,fillValue,playingTime);
		}
	}
}
