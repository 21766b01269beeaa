/*
 * Shows the enchant screen for one hero at a time: a list of the player's heroes, the selected
 * hero's name, element, rank, fight power and enchant-resource count, its enchant weapons, and a
 * character model loaded from an asset bundle. On config load the weapon slot resets to 0,
 * setSelectHeroArea rebuilds the hero list, and setHero selects the first entry. setHero picks the
 * unlock or attribute area, moves the selection frame, then calls refreshData. refreshData starts
 * renewHeroModel, whose bundle load finishes in onLoadABDone and delayShow. These calls share
 * currentHero, currentSelectIndex and currentEnchantWeapon.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

public class UI_EnchantPanel : MultiUIPanelBase 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the getter asks UI_MainUIManager when no instance has
	/// registered yet.
	/// </summary>
	static UI_EnchantPanel m_instance;
	public static UI_EnchantPanel Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_EnchantPanel>();

			return m_instance;
		}
	}

	/// <summary>
	/// Holds one spawned EnchantHeroObject per hero; a hero's position here is the index passed to
	/// setHero and stored in currentSelectIndex.
	/// </summary>
	List<GameObject> selectHeroObjectList = new List<GameObject>();

	private void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	protected override void OnShow()
	{
		base.OnShow();
	}

	protected override void OnHide()
	{
		base.OnHide();
	}

	public override UIWidgetConfig CreateConfig()
	{
		var config = base.CreateConfig();
		return config;
	}

	public override UIWidgetConfig SaveConfig()
	{
		return CreateConfig();
	}

	/// <summary>
	/// Needs at least one hero, because the first list entry is read without a count check.
	/// currentEnchantWeapon is reset before setHero because setHero reads it to choose between the
	/// attribute and unlock areas.
	/// </summary>
	protected override void OnLoadConfig(UIWidgetConfig config)
	{
		currentEnchantWeapon = 0;

		setSelectHeroArea();
		setHero(selectHeroObjectList[0].GetComponent<EnchantHeroObject>().getHero(), 0);
		refreshData();

		base.OnLoadConfig(config);
	}

	Vector3 CharacterModelScaleSize = new Vector3(36f, 36f, 1f);


	public Text heroName;
	public Image ElementIcon;
	public Text heroRank;
	public Text fightPower;
	public Text resourceQuantity;
	public Image resourceIcon;

	public GameObject effectUnit;

	public GameObject selectHeroGrid;
	public GameObject unlockPanel;
	public GameObject attributePanel;
	public GameObject HeroModel;

	/// <summary>
	/// setWeapon fills these icon slots in order, and any slots beyond the hero's weapon count stay
	/// hidden.
	/// </summary>
	public List<Image> weaponImage;

	HeroDBEntity currentHero;
	/// <summary>
	/// Used as the key into currentHero.enchantDic; this class only ever assigns it 0.
	/// </summary>
	int currentEnchantWeapon;

	/// <summary>
	/// Taken from the model's BattleUnitAI in onLoadABDone before that component is destroyed, and
	/// cleared whenever a new model load begins.
	/// </summary>
	Animator characterAnimator;

	public void refreshData()
	{
		heroName.text = currentHero.heroExcelEntity.getName;
		ElementIcon.sprite = ImageLoader.LoadHeroAttributeIcon(currentHero.heroExcelEntity.elementType);
		// The shown value is rank minus one: rank 3 shows "+2" and rank 1 shows "+0".
		heroRank.text = "+" + (currentHero.rank-1).ToString();
		fightPower.text = currentHero.getFightPower(DataManager.Instance.GetPlayerData, true).ToString();

		// The icon changes only when the item table has the enchant resource; otherwise the
		// previous sprite stays.
		if( ItemExcelManager.Instance.GetDataByID(GameDefinitions.Instance.ITEM_ENCHANT_RESOURCE_ID) != null )
		{			resourceIcon.sprite = ImageLoader.LoadItemPic(ItemExcelManager.Instance.GetDataByID(GameDefinitions.Instance.ITEM_ENCHANT_RESOURCE_ID).itemPic);
		}

		// A player with no entry for the resource sees 0 instead of a missing-key lookup.
		if( DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(GameDefinitions.Instance.ITEM_ENCHANT_RESOURCE_ID) )
		{
			resourceQuantity.text = DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_ENCHANT_RESOURCE_ID].quantity.ToString();
		}
		else
		{
			resourceQuantity.text = "0";
		}
		renewHeroModel();

		setWeapon();
	}

	public void setSelectHeroArea()
	{
		ListTool.resetList(selectHeroObjectList);
		Dictionary<int, HeroDBEntity> tempHeroDictionary = new Dictionary<int, HeroDBEntity>();

		int count = 0;
		// Heroes are ranked by fight power, highest first, using false as the second argument,
		// whereas refreshData passes true for the displayed value.
		var enchantableHeroList = from pair in DataManager.Instance.GetPlayerData.heroDictionary
                               orderby pair.Value.getFightPower(DataManager.Instance.GetPlayerData, false) descending
                               select pair;

        tempHeroDictionary = enchantableHeroList.ToDictionary(pair => pair.Key, pair => pair.Value);

		foreach (KeyValuePair<int, HeroDBEntity> pair in tempHeroDictionary)
		{
			GameObject selectHeroObject = UI_PrefabLoader.Load( PrefabName.EnchantHeroObject, selectHeroGrid, this.GetType());
			selectHeroObjectList.Add(selectHeroObject);
			// count follows spawn order, so it equals each object's index in selectHeroObjectList.
			selectHeroObject.GetComponent<EnchantHeroObject>().init(pair.Key, count);
			count++;
		}
	}

	/// <summary>
	/// Starts at 0, so the first setHero turns off entry 0's frame before turning on the chosen
	/// one.
	/// </summary>
	int currentSelectIndex;

	public void setHero(HeroDBEntity hero, int index)
	{
		currentHero = hero;

		unlockPanel.SetActive(false);
		attributePanel.SetActive(false);

		// If the hero has an entry for the current slot, its attributes are shown. Otherwise the
		// unlock area is shown, and its init result decides whether the unlock button uses the
		// normal or the greyscale material.
		if( currentHero.enchantDic.ContainsKey(currentEnchantWeapon) ){
			attributePanel.SetActive(true);
			attributePanel.GetComponent<EnchantAttributeArea>().init(currentHero.heroId, currentEnchantWeapon);
		}
		else{
			unlockPanel.SetActive(true);
			bool isSufficient = unlockPanel.GetComponent<EnchantUnlockArea>().init(currentHero.heroId, currentEnchantWeapon);

	        if (isSufficient) {
	            UI_Utility.ChangeImageMaterial(btnUnlockButton.image, MaterialName.GreyScaleMat_Normal);
	        }
	        else {
	            UI_Utility.ChangeImageMaterial(btnUnlockButton.image, MaterialName.GreyScaleMat_GreyScale);
	        }
		}


		// The old frame is turned off before the new one is turned on, so choosing the same index
		// again leaves its frame visible.
		selectHeroObjectList[currentSelectIndex].GetComponent<EnchantHeroObject>().frame.gameObject.SetActive(false);
		selectHeroObjectList[index].GetComponent<EnchantHeroObject>().frame.gameObject.SetActive(true);
		currentSelectIndex = index;

		refreshData();
	}

	/// <summary>
	/// Re-reads the hero from player data by id, so values stored there since the last selection
	/// are shown, and keeps the current list selection.
	/// </summary>
	public void refreshCurrentHero()
	{
		setHero(DataManager.Instance.GetPlayerData.heroDictionary[currentHero.heroId], currentSelectIndex);
	}

	public void setWeapon()
	{
		// Every slot is hidden first, so a hero with fewer weapons than the previous one leaves no
		// old icons.
		List<HeroEnchantExcelEntity> enchantWeaponList = HeroEnchantExcelManager.Instance.getEnchantWeaponByHero(currentHero.heroId);

		for( int i = 0 ; i < weaponImage.Count ; i++ )
		{
			weaponImage[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < enchantWeaponList.Count; i++)
		{
			weaponImage[i].sprite = ImageLoader.LoadEquipPic(enchantWeaponList[i].picName);
			weaponImage[i].gameObject.SetActive(true);
		}
	}

	void renewHeroModel()
	{
		// Clears the old model and animator, then starts an asynchronous load of the bundle named
		// heroPrefab plus ".unity3d". Nothing loads when the patcher's version list lacks that
		// name.
		characterAnimator = null;

		if (HeroModel.transform.childCount > 0)
		{
			for (var i = 0; i < HeroModel.transform.childCount; i++)
			{
				UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
			}
		}

		if (currentHero != null && currentHero.heroExcelEntity != null)
		{
			string heroPrefab = currentHero.heroExcelEntity.heroPrefab;

			string abName = heroPrefab + ".unity3d";

			if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
			{
				SingleBundleVersion bd = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];

				StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, bd.version, bd.crcCode, true, onLoadABDone, null));
			}
		}
	}

	public void onLoadABDone(string abName)
	{
		// For example, "abc.unity3d" gives the name "abc", which fills the asset path below as
		// Assets/Media/Ingame/Character/abc/{0}.prefab.
		string name = abName.Replace(".unity3d", string.Empty);

		// A bundle that no longer belongs to the selected hero is only unloaded.
		if (currentHero == null || currentHero.heroExcelEntity == null || currentHero.heroExcelEntity.heroPrefab + ".unity3d" != abName)
		{
			DorvimexAssetBundleReader.UnloadAssetBundle(abName);
			return;
		}

		string container = "_Character_";
		GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(container, "Assets/Media/Ingame/Character/" + name + "/{0}.prefab", abName);

		GameObject charact = Instantiate(prefab) as GameObject;

		if (charact != null)
		{
			// Existing children are removed again here, so only this model stays under HeroModel
			// even when another load attached one first.
			if (HeroModel.transform.childCount > 0)
			{
				foreach (Transform child in HeroModel.transform)
				{
					UI_PrefabLoader.DestroyGameObject(child.gameObject); ;
				}
			}
			charact.transform.SetParent(HeroModel.transform);
			charact.transform.localScale = CharacterModelScaleSize;
			charact.transform.localPosition = Vector3.zero;
			// The animator and sorting are set through BattleUnitAI before it is destroyed below;
			// layer "UI" at order 29 draws the model with the UI.
			BattleUnitAI bai = charact.GetComponent<BattleUnitAI>();
			characterAnimator = bai.m_animator;
			bai.setSortingLayer("UI");
			bai.setSortingLayerOrder(29);

			Renderer[] rc = charact.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rc)
			{
				// sharedMaterials are the material assets themselves, so the swap reaches every
				// renderer that uses them; each shader is looked up again by its own name with
				// Shader.Find.
				Material[] materials = r.sharedMaterials;
				for (int i = 0; i < materials.Length; i++)
				{
					materials[i].shader = Shader.Find(materials[i].shader.name); 
				}
			}

			List<string> skin = currentHero.heroAwakenExcelEntity.skin;

			SkeletonRenderer skeleton = bai.getSkeleton();

			// Each listed skin found in the skeleton data is applied in turn, so the last one
			// found is the one left set.
			for( int i = 0 ; i < skin.Count ; i++ )
	        {
	            var attackSkin = skeleton.skeleton.data.FindSkin(skin[i]);
	            if (attackSkin != null)
	            {
	                skeleton.skeleton.SetSkin(skin[i]);
	            }
	        }

			// Removes the physics and battle components so the model is display only; Destroy
			// takes effect at the end of the frame.
			Destroy(charact.GetComponent<Rigidbody2D>());
			Destroy(charact.GetComponent<BoxCollider2D>());
			Destroy(charact.GetComponent<BattleUnitAI>());
		}

		DorvimexAssetBundleReader.UnloadAssetBundle(abName);

		StartCoroutine(delayShow(charact));
	}

	/// <summary>
	/// Parks the model at (1000, 1000) under HeroModel for one fixed-update wait, then moves it
	/// back to the origin if it still exists.
	/// </summary>
	public IEnumerator delayShow(GameObject charObj)
	{
		charObj.transform.localPosition = new Vector3(1000f, 1000f, 0f);
		yield return new WaitForFixedUpdate();

		if (charObj != null) { charObj.transform.localPosition = Vector3.zero; }
	}

	public void onClickRuleButton()
	{
		UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.Enchant);
	}

	public Button btnUnlockButton;
}
