/*
 * Test panel that spawns one hero from typed IDs and triggers its attack, skill, ultimate,
 * movement and pauses by hand. onClickWitchHero fills empty fields with 1, looks up the hero and
 * its awaken row, and starts a chain of asset bundle loads: the hero bundle, then the attack and
 * common skill bundles, then the skill, then the ultimate, each step started from the previous
 * load's callback. loadDone then builds a HeroDBEntity from the fields, spawns it through
 * BattleContorller and prints its stats. The button handlers act on the first unit of CharaList or
 * the first enemy.
 */
using UnityEngine;

using UnityEngine.UI;

using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class SkillTestController : MonoBehaviour
{
	const string CSV_FILE_PATH = "Assets/GameData/CSVData/";

	/// <summary>
	/// Every field is parsed with int.Parse, so non-numeric text throws FormatException when a
	/// handler runs.
	/// </summary>
	public InputField ID;
	public InputField level;
	public InputField star;
	public InputField rank;
	public InputField skillLevel;
	public InputField stageWaveId;
	public InputField baseLevel;
	public Text info;

	private BattleUnitController currentHero;
	private HeroExcelEntity heroEntity;
	private HeroAwakenExcelEntity heroAwakenData;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void onClickWitchHero ()
	{
		if (ID.text == string.Empty) {
			ID.text = "1";
		}
		if (level.text == string.Empty) {
			level.text = "1";
		}

		if (star.text == string.Empty) {
			star.text = "1";
		}

		if (rank.text == string.Empty) {
			rank.text = "1";
		}
		if (skillLevel.text == string.Empty) {
			skillLevel.text = "1";
		}

		if (stageWaveId.text == string.Empty) {
			stageWaveId.text = "1";
		}
		if (baseLevel.text == string.Empty) {
			baseLevel.text = "1";
		}

		heroEntity = HeroExcelManager.Instance.GetDataByID (int.Parse (ID.text));
		// Awaken rows are keyed by hero ID plus the suffix _0, e.g. ID 12 looks up 12_0; its
		// newSkillList supplies the skill at index 0 and the ultimate at index 1.
		heroAwakenData = HeroAwakenExcelManager.Instance.GetDataByID (int.Parse (ID.text) + "_0");
		loadHeroBundle ();


	}

	public void loadHeroBundle ()
	{
		// A bundle is loaded only when its name is listed in the patcher's version table; if it is
		// missing, no callback fires and the chain stops at this step.
		string bundlePath = heroEntity.heroPrefab + ".unity3d";
		if( DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey( bundlePath ) )
		{
			SingleBundleVersion tempBundleVersion =  DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions [ bundlePath ];
			// loadHeroAttack is passed as the completion callback, so the next step runs only
			// after this bundle has loaded.
			StartCoroutine( DorvimexAssetBundleReader.LoadAssetBundleNew( bundlePath, tempBundleVersion.version, tempBundleVersion.crcCode, true,loadHeroAttack )  );
		}
	}

	public void loadHeroAttack (string name)
	{
		string bundlePath = heroEntity.attackPrefabs[0] + ".unity3d";
		if( DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey( bundlePath ) )
		{
			SingleBundleVersion tempBundleVersion =  DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions [ bundlePath ];
			StartCoroutine( DorvimexAssetBundleReader.LoadAssetBundleNew( bundlePath, tempBundleVersion.version, tempBundleVersion.crcCode, true )  );
		}

		string bundlePath2 = "OSkill_Common.unity3d";
		if( DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey( bundlePath2 ) )
		{
			SingleBundleVersion tempBundleVersion =  DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions [ bundlePath2 ];
			StartCoroutine( DorvimexAssetBundleReader.LoadAssetBundleNew( bundlePath2, tempBundleVersion.version, tempBundleVersion.crcCode, true )  );
		}

		// Registers the hero's first attack prefab name as an attack effect with OSkillController.
		OSkillController.Instance.AddAttackEffect (heroEntity.attackPrefabs [0]);

		// The two loads above carry no callback, so the skill step starts right away without
		// waiting for them.
		loadHeroSkill ();


	}

	public void loadHeroSkill ()
	{
		//test skill
		string heroSkill = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID (heroAwakenData.newSkillList [0]).skillFunctionName;
		string bundlePath = heroSkill + ".unity3d";
		if( DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey( bundlePath ) )
		{
			SingleBundleVersion tempBundleVersion =  DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions [ bundlePath ];
			// loadUltimate is chained as the callback, and the skill's effect is registered right
			// after the load starts.
			StartCoroutine( DorvimexAssetBundleReader.LoadAssetBundleNew( bundlePath, tempBundleVersion.version, tempBundleVersion.crcCode, true,loadUltimate )  );
		}

		OSkillController.Instance.AddAttackEffect (heroSkill);
	}

	public void loadUltimate (string name)
	{
		//test ultimate
		string heroSkill = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(heroAwakenData.newSkillList[1]).skillFunctionName;
		string bundlePath = heroSkill + ".unity3d";
		if( DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey( bundlePath ) )
		{
			SingleBundleVersion tempBundleVersion =  DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions [ bundlePath ];
			// loadDone runs only once the ultimate bundle has loaded.
			StartCoroutine( DorvimexAssetBundleReader.LoadAssetBundleNew( bundlePath, tempBundleVersion.version, tempBundleVersion.crcCode, true,loadDone )  );
		}

		OSkillController.Instance.AddAttackEffect (heroSkill);
	}

	public void loadDone (string name)
	{
		GameObject prefab = GameplayPrefabHandler.getCharacterPrefab (heroEntity.heroPrefab);

		HeroLevelExcelEntity level_excel = HeroLevelExcelManager.Instance.GetDataByID (int.Parse(level.text));
		int[] skillList = heroAwakenData.newSkillList.ToArray ();

		HeroDBEntity heroData = new HeroDBEntity ();
		heroData.heroId = int.Parse (ID.text);
		// Experience is set to the level row's totalExp rather than storing the typed level
		// directly.
		heroData.exp = level_excel.totalExp;
		heroData.star = int.Parse (star.text);
		heroData.rank = int.Parse (rank.text);
			
		// Every awaken skill is added at the same typed skill level; a duplicate skill ID in the
		// list would make Dictionary.Add throw.
		for (int i = 0; i < skillList.Length; i++) {
			HeroSkillDBEntity heroSkillLevelData = new HeroSkillDBEntity ();
			heroSkillLevelData.hero = heroData;
			heroSkillLevelData.skillId = skillList [i];
			heroSkillLevelData.level = int.Parse(skillLevel.text);
			HeroSkillExcelEntity test = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID (skillList [i]);
			heroSkillLevelData.excelData = test;
			heroData.skillDict.Add (skillList [i], heroSkillLevelData);
		}

		HeroTotalAttribute heroDataObject = heroData.getHeroAttributes (false);

		BattleUnitData unitData = new BattleUnitData (heroData, new SingleHeroFightData(),false);
		// switchHero takes the prefab and the unit data and returns the spawned controller used
		// below.
		BattleUnitController controller = BattleContorller.Instance.switchHero (prefab, unitData);

		SkeletonRenderer skeleton = controller.getSkeleton ();
		Spine.Skin skin = skeleton.skeleton.data.FindSkin ("normal");
		// The normal skin is applied only if the Spine skeleton data defines one; otherwise the
		// current skin stays.
		if (skin != null) {
			skeleton.skeleton.SetSkin ("normal");
		}

		showInfo (heroData);

	}

	public void showInfo (HeroDBEntity hero)
	{
		info.text = string.Empty;
		int heroLevel = hero.levelData.level;

		info.text += "Hero Level : " + heroLevel.ToString () + "\n";

		float heroAtk = hero.getHeroAttributes (false).attributes[AttributeType.Atk].totalValue;
		// The gem ratio shown is the one for a 3-gem connection, matching triggerGems in
		// onClickSkill.
		float gemRatio = IngameRatio.getGemRatio (3, false);

		info.text += "Gem ratio : " + gemRatio.ToString () + "\n";
		info.text += "Hero Atk : " + heroAtk.ToString() + "\n";

		foreach (var item in hero.skillDict) {
			int skillLevel = item.Value.level;
			info.text += item.Value.skillId.ToString() + " Level : " + skillLevel.ToString () + "\n";

			// Only the first parameter of each skill is shown as its ratio.
			float ratio = item.Value.getSkillParamsList () [0];
			info.text += " Ratio : " + ratio.ToString () + "\n";
		}
	}

	public void onClickAttack ()
	{
		currentHero = BattleContorller.Instance.CharaList [0];
		currentHero.attack ();
	}

	public void onClickSkill ()
	{
		currentHero = BattleContorller.Instance.CharaList [0];
		OSkillInput input = new OSkillInput ();
		HeroSkillDBEntity skillData = currentHero.Unit.Data.m_skillList [0];

		input.skillEntity = skillData;
		// Casts the first skill as if a 3-gem connection had triggered it; onClickUltimate uses
		// the second skill with the Ultimate trigger.
		input.triggerType = OSkillTriggerType.GemConnection;
		input.triggerGems = 3;
		currentHero.PublicCastSkill (input);
	}

	public void onClickUltimate ()
	{
		currentHero = BattleContorller.Instance.CharaList [0];
		OSkillInput input = new OSkillInput ();
		HeroSkillDBEntity skillData = currentHero.Unit.Data.m_skillList [1];

		input.skillEntity = skillData;
		input.triggerType = OSkillTriggerType.Ultimate;
		input.triggerGems = 3;
		currentHero.PublicCastSkill (input);
	}

	public void onClickRight ()
	{
		BattleUnitAI AI = null;
		if (BattleContorller.Instance.CharaList.Count > 0) {
			AI = BattleContorller.Instance.CharaList [0].gameObject.GetComponent<BattleUnitAI> ();
		}

		AI.setMove (true);
	}

	public void onClickLeft ()
	{
		BattleUnitAI AI = null;
		if (BattleContorller.Instance.CharaList.Count > 0) {
			AI = BattleContorller.Instance.CharaList [0].gameObject.GetComponent<BattleUnitAI> ();
		}
		AI.setMove (false);
	}

	public void onClickHealEnemy ()
	{
		BattleUnitController enemy = BattleContorller.Instance.BattleEnemyList [0];
		if (enemy != null) {
			// Heals the first enemy by 99999, passing the enemy itself as the healer and false as
			// the last flag.
			enemy.heal (enemy, 99999, false);
		}
	}

	public void onClickNewEnemy ()
	{
		StageWaveExcelEntity excelData = DataWithIDManager<StageWaveExcelEntity, int>.Instance.GetDataByID (int.Parse (stageWaveId.text));
		// The typed base level is written into the wave row before enemies are created from its
		// stageWaveData.
		excelData.SetBaseLevel (int.Parse (baseLevel.text));

		BattleContorller.Instance.createEnemyInSkillTest (excelData.stageWaveData);
	}

	public void onClick_Pause ()
	{
		currentHero = BattleContorller.Instance.CharaList [0];
		currentHero.pause ();
	}

	public void onClick_EndPause ()
	{
		currentHero = BattleContorller.Instance.CharaList [0];
		currentHero.endPause ();
	}

	public void onClick_FeverStart ()
	{
		currentHero = BattleContorller.Instance.CharaList [0];
		// The move mode is set to NONE before the casting animation starts; onClick_FeverEnd
		// reverses the order, ending the animation before restoring NORMAL.
		currentHero.m_moveMode = BattleUnitController.ActionMode.NONE;
		currentHero.startCastingAnimate ();
	}

	public void onClick_FeverEnd ()
	{	
		currentHero = BattleContorller.Instance.CharaList [0];
		currentHero.endCastingAnimate ();
		currentHero.m_moveMode = BattleUnitController.ActionMode.NORMAL;
	}
}
