/*
 * Shows one item's icon and quantity, and a plus button for gold and diamond that opens the
 * matching purchase popup. Assigning item redraws through renew, which calls init once on first
 * use.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class UI_PartialResouceItem : MonoBehaviour {
	public ItemObject itemObject;
	public Text imgItemQuantity;
	public Button btnPlusItem;

	public bool isInit;
	private ItemDBEntity _item;
	public ItemDBEntity item {
		// Every assignment, including null, redraws immediately.
		set { _item = value; renew(); }
		get { return _item;}
	}

	public void init(){
	}

	public void renew() {
		if (!isInit) {
			isInit = true;
			init ();
		}
		itemObject.setItem (item);
		// An empty slot shows "-" and hides the plus button.
		if (item == null) {
			imgItemQuantity.text = "-";
			btnPlusItem.gameObject.SetActive (false);
			return;
		}
		imgItemQuantity.text = item.quantity.ToString();
		// Only gold and diamond get the plus button.
		if (item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID || 
			item.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID) {
			btnPlusItem.gameObject.SetActive (true);
		} else {
			btnPlusItem.gameObject.SetActive (false);
		}
	}

	public void onClick() {
		// Gold opens the Midas hand popup and diamond opens the payment popup on its sale page;
		// any other item or null hides the button.
		if (item == null) {
			btnPlusItem.gameObject.SetActive (false);
			return;
		}
		if (item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID) {
			UI_MidasHandPopUp.Instance.Show (true);
			return;
		} else if (item.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID) {
			UI_PaymentPopUp.Instance.Show (UI_PaymentPopUp.SubPanelName.OnSale);
			return;
		}
		btnPlusItem.gameObject.SetActive (false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
