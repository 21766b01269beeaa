/*
 * Displays one battle-result item: icon and rank frame, name, required level, the player's current
 * quantity, sell price and display text. setParameter reads all of these from the item's table
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BattleResultItemContent : MonoBehaviour {

    public Image itemIcon;
    public Image itemFrame;
    public Text name;
    public Text levelRequire;
    public Text currentAmount;
    public Text price;
    public Text description;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setParameter(Dorvimex.Game.Entity.ItemDBEntity insert){
        Sprite pic, frame;
        ImageLoader.LoadItemPicAandFrame(insert.excelData.itemPic, insert.excelData.rankExcelEntity.rankPic, out pic, out frame);
        itemIcon.sprite = pic;
        itemFrame.sprite = frame;
        name.text = insert.excelData.getName;
        levelRequire.text = insert.excelData.requireLevel.ToString();
        // Items absent from the player's item dictionary show a quantity of "0" instead of failing
        // on the lookup.
        if (DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(insert.itemId))
            currentAmount.text = DataManager.Instance.GetPlayerData.itemDictionary[insert.itemId].quantity.ToString();
        else
            currentAmount.text = "0";
        price.text = insert.excelData.sellGoldPrice.ToString();
        description.text = insert.excelData.getFinalDisplayText(0);
    }
}
