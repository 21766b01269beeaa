/*
 * A hero-choice button. setData stores the hero id and callback, shows the hero's name from a
 * temporary HeroDBEntity's table entry, and sets whether the button is interactable. onClick
 * passes the stored id to the callback when one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class SingleSelectHeroBtn : MonoBehaviour {

	private int heroId;
	private System.Action<int> callback;
	public Text text;

	void Start() {

	}

	// Update is called once per frame
	void Update() {

	}

	public void setData(int heroId, System.Action<int> callback, bool isEnable) {
		this.heroId = heroId;
		this.callback = callback;
		text.text = (new HeroDBEntity() { heroId = heroId }).heroExcelEntity.getName;
		this.GetComponent<Button>().interactable = isEnable;
	}

	public void onClick() {
		if (callback != null) {
			callback(heroId);
		}
    }
}
