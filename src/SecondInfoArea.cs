/*
 * Shows one battle unit's status card: portrait or hero model, HP bar and number, dead and
 * not-selected masks, an energy slot row sized to the unit's ultimate cost, and queued emote
 * stamps. UpdateWithData can run repeatedly and rebuilds the energy row only when the required gem
 * count changes, after which SetEnergyCount lights slots from the left. ShowStamp queues stamps,
 * and Update shows them one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class SecondInfoArea : MonoBehaviour
{
	[SerializeField]
	private Image 	heroImage;
	[SerializeField]
	private BarControl 	lifeBar;
	[SerializeField]
	private GameObject 	dieMask;
	[SerializeField]
	private GameObject 	notSelectMask;
	[SerializeField]
	private GridLayoutGroup energyGrid;
	[SerializeField]
	private Text 		hpText;
	[SerializeField]
	private HeroObject   heroObject;
	[SerializeField]
	private Text 		playerNameText;
	[SerializeField]
	protected Image  coopStampImage;

	/// <summary>
	/// The first child of energyGrid is kept as the template slot and is never destroyed; every
	/// other slot is a copy of it.
	/// </summary>
	private GameObject energyItemPrefab;
	private float energySlotWidth;
	private float energyGridSpacingX;
	private int nowEnergyCount=0;
	private int oldMaxEnergyCount=0;
	private List<GameObject> enerygyItemList = new List<GameObject> ();

	private Queue<string> stampQueue = new Queue<string>();

	void Awake(){
		if (energyGrid != null) {
			energyItemPrefab = energyGrid.transform.GetChild (0).gameObject;

			energySlotWidth = energyGrid.GetComponent<RectTransform>().sizeDelta.x;
			energyGridSpacingX = energyGrid.spacing.x;
		}
	}

	public void init (BattleUnitController _hero, string playerName="")
	{
		UpdateWithData (_hero);
		setPic (_hero);
		dieMask.SetActive (false);
		notSelectMask.SetActive (false);
		//set user name
		if (playerNameText != null) {
			// An empty name hides the name label, which is also what the default argument does.
			playerNameText.gameObject.SetActive (playerName != string.Empty);
			if(playerName != string.Empty)
				playerNameText.text = playerName;
		}
	}

	public void setPic (BattleUnitController heroData)
	{
		if (heroImage != null) {
			Sprite pic = ImageLoader.LoadPlayerIcon("shero" + heroData.Unit.Data.m_id);
			heroImage.sprite = pic;		
		}

		if (heroObject != null) {
			heroObject.setHero (heroData.Unit.Data.heroData);
		}
	}

	public void UpdateWithData (BattleUnitController _hero)
	{
		if (_hero.IsDead) {
			notSelectMask.SetActive (false);
			dieMask.SetActive (true);
			if (lifeBar != null) {
				lifeBar.SetBarValue (0);
				hpText.text = "0";
			}
		} else {
			dieMask.SetActive (false);
			if (GemController.Instance != null && GemController.Instance.SelectPath.Count > 0) {
				// The mask shows when a gem path is being dragged and no gem in it has a value
				// equal to this unit's index in CharaList; e.g. a path of gems 0 and 2 masks the
				// card at index 1.
				notSelectMask.SetActive (!GemController.Instance.SelectPath.Exists (g => (int) g.GetGem.Value == BattleContorller.Instance.CharaList.IndexOf (_hero)));
			} else {
				notSelectMask.SetActive (false);
			}
			if (lifeBar != null) {
				// Float division keeps the bar fraction, e.g. 350 of 500 HP gives 0.7.
				lifeBar.SetBarValue (((float)_hero.Unit.HP / (float)_hero.Unit.MaxHP));
				hpText.text = _hero.Unit.HP.ToString ();
			}

			if (energyGrid != null) {
				int maxEnergyCount = _hero.Unit.Data.heroData.heroExcelEntity.ultimateRequireGems;
				if (oldMaxEnergyCount != maxEnergyCount) {
					oldMaxEnergyCount = maxEnergyCount;

					for (int i = 1; i < energyGrid.transform.childCount; ++i) {
						GameObject.Destroy (energyGrid.transform.GetChild (i).gameObject);
					}

					energyGrid.cellSize = new Vector2 (GetEnergySlotWidth (maxEnergyCount), energyGrid.cellSize.y);

					// The template already counts as one slot, so maxEnergyCount - 1 copies give
					// maxEnergyCount slots in all.
					for (int i = 0; i < maxEnergyCount - 1; ++i) {
						GameObject childObj = GameObject.Instantiate (energyItemPrefab);
						childObj.transform.SetParent (energyGrid.transform);
						childObj.transform.localScale = Vector3.one;
					}

					nowEnergyCount = Mathf.Min (nowEnergyCount, maxEnergyCount);
					SetEnergyCount (nowEnergyCount);
				}


			}
		}
	}

	public void SetEnergyCount(int count){
		for (int i = 0; i < energyGrid.transform.childCount; i++) {
			// Child 0 of each slot is its filled marker, lit when the slot index is below count;
			// e.g. count 2 on four slots lights the first two. energyGrid must be assigned.
			energyGrid.transform.GetChild (i).transform.GetChild (0).gameObject.SetActive (i < count);
		}
	}

	private float GetEnergySlotWidth(int slotCount){
		if (slotCount > 0) {
			// Splits the grid width across the slots after removing the gaps: width 200, spacing
			// 10 and 4 slots give (200 - 30) / 4 = 42.5.
			return (energySlotWidth - energyGridSpacingX * (slotCount - 1f)) / slotCount;
		} else {
			return 0f;
		}
	}

	public void ShowStamp(string stampName){
		stampQueue.Enqueue(stampName);
	}

	void Update() {
		// A stamp appears only while the stamp's parent object is inactive, so the parent has to
		// be switched off again before the next queued stamp shows.
		if (stampQueue.Count > 0 && !coopStampImage.transform.parent.gameObject.activeSelf) {
			string stampName = stampQueue.Dequeue();
			coopStampImage.sprite = ImageLoader.LoadEmoteStamp(stampName);
			coopStampImage.transform.parent.gameObject.SetActive(true);
		}
	}
}
