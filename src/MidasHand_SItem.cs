/*
 * Row for one Midas hand use. It shows the price item and the gained item with their amounts, and
 * switches between two background sprites for alternate rows.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;



public class MidasHand_SItem : MonoBehaviour {

	public Sprite oddSprite;
	public Sprite eventSprite;
	
	public Image background;
	
	public ItemObject priceObject;
	public ItemObject gainObject;
	public Text priceAmount;
	public Text gainAmount;

	/**是否初始化過了*/
	private bool isInit = false;
	
	
	/** 初始化相關的localization Text */
	private void init(){
		if (!isInit) {
			LocalizationText[] localizationTexts = this.gameObject.GetComponentsInChildren<LocalizationText>(true);
			foreach(LocalizationText obj in localizationTexts) {
				if (null != obj) {
					obj.replaceText();
				}
			}
		}
	}


    public void setData(UseMidasHandGOP gop)
    {
		priceObject.setItem(gop.priceItem);
		gainObject.setItem(gop.gainitem);

		// The amount labels repeat the quantities of the same entities passed to the two
		// ItemObjects.
		priceAmount.text = gop.priceItem.quantity.ToString();
        gainAmount.text = gop.gainitem.quantity.ToString();
    }
    
    public void setOddSprite(bool isOdd)
    {
       // A true argument selects oddSprite and a false one selects eventSprite.
       background.sprite = isOdd ? oddSprite: eventSprite;
    }
}
