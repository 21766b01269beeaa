/*
 * Boot flow for the tutorial. Awake uses PlayerPrefs and the force flags to decide whether a
 * scripted battle or the starting scene comes next. Start chains coroutines: load the CSV table
 * bundle, initialise the table managers and localization, then pick and load a random
 * loading-screen bundle. When that ends, onLoadABDone either builds a NormalFightData from
 * characterDatas and stageID and enters battle, or goes to the starting scene. Meanwhile Update
 * animates trailing dots on infoText.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Dorvimex.Game.IngameData;
using Dorvimex.Core;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;


/// <summary>
/// Inspector-editable hero setup. exp turns level into the table's cumulative totalExp and falls
/// back to getMaximumExp for levels the table lacks.
/// </summary>
[System.Serializable]
public class TutorialCharacterData
{
    public int id = 1, level = 1, rank = 1, star = 1;

    public int exp { 
        get { 
            int exp = 0;
            var heroLevelExcelEntity = HeroLevelExcelManager.Instance.GetDataByID(this.level);
            if (heroLevelExcelEntity == null) {
                exp = HeroLevelExcelManager.Instance.getMaximumExp();
            } else {
                exp = heroLevelExcelEntity.totalExp;
            }

            return exp;
        } 
    }
}

public class TutorialStartingSceneController : MonoBehaviour {

    const string CSV_FILE_PATH = "Assets/GameData/CSVData/";
    /// <summary>
    /// Only the first controller to wake is stored, and later instances leave _instance unchanged.
    /// </summary>
    static TutorialStartingSceneController _instance; public static TutorialStartingSceneController Instance { get { return _instance; } }

    //Show InfoText
    public Text infoText;
    float timer = 0;    //計時器
    int counter = 0;    //更動次數
    string defaultInfoText = string.Empty;

    public bool forceTutorial;
    public static bool staticForceTutorial;

    public List<TutorialCharacterData> characterDatas = new List<TutorialCharacterData>();

    public string stageID = "Normal_1_1";

    bool isBattle = true;

    void Awake(){
        if (_instance == null) {
            _instance = this;
        }

        // Either force flag resets Tutorial to 0. Otherwise this runs only when
        // StartTutorialShowing is still unset (-1). Range(0,3) yields 0, 1 or 2: a 0 (one in
        // three) sets StartTutorialShowing to 1, and 1 or 2 set it to 0 and Tutorial to 1.
        if (forceTutorial || staticForceTutorial) {
            PlayerPrefs.SetInt("Tutorial", 0);
        } else {
            if (PlayerPrefs.GetInt("StartTutorialShowing", -1) == -1) {
                int roll = UnityEngine.Random.Range(0, 3);

                if (roll == 0) {
                    PlayerPrefs.SetInt("StartTutorialShowing", 1);  //Show StartTutorial next time
                } else {
                    UnityEngine.PlayerPrefs.SetInt("StartTutorialShowing", 0);
                    PlayerPrefs.SetInt("Tutorial", 1);
                }
            }
        }

        // Tutorial 1 skips the battle unless the instance flag forces it. staticForceTutorial
        // alone has already reset Tutorial to 0 above.
        if (PlayerPrefs.GetInt("Tutorial", 0) == 1 && !forceTutorial) {
            this.isBattle = false;
        }
    }
    
	void Start () {
        DontDestroy.createIfNotExist();
        StartCoroutine(ABVersionDataLoading());
	}

    void Update() {
        this.timer += Time.deltaTime;

        // (counter+5)%4 equals (counter+1)%4, so every 0.3 s the dot count steps 0, 1, 2, 3 and
        // back to 0. Subtracting 0.3 instead of zeroing keeps the leftover time.
        if (this.timer >= 0.3f) {
            this.counter = (this.counter + 4 + 1) % 4;
            this.timer -= 0.3f;
        }

        string dot = string.Empty;
        for (int i = 0; i < counter; i++) {
            dot += ".";
        }

        this.infoText.text = defaultInfoText + dot;
    }

    /// <summary>
    /// Waits one frame, then loads the table bundle of the version that the patcher holds.
    /// </summary>
    IEnumerator ABVersionDataLoading()
    {
        yield return null;
        loadExcelABBundle();
    }

    void loadExcelABBundle()
    {
        SingleBundleVersion singleVersion = new SingleBundleVersion();
        singleVersion.bundleName = "CSVData.unity3d";
        singleVersion.version = 1;

        // Version 1 is used unless the patcher lists a version for the CSV bundle.
        if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(singleVersion.bundleName))
        {
            singleVersion.version = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[singleVersion.bundleName].version;
        }

        // The completion callback starts ExcelDataLoading, so the tables are read only after this
        // bundle has loaded.
        StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(singleVersion.bundleName, singleVersion.version, 0, true
        , (bundleName) => {
            
            StartCoroutine(ExcelDataLoading());
        }, null));
    }
    
    IEnumerator ExcelDataLoading()
    {
        // Each yield waits for its inner coroutine, so the int-keyed managers finish before the
        // string-keyed ones start.
        yield return StartCoroutine(UnityExcelManagerLoader.Instance.initialExcelManagers<int>(CSV_FILE_PATH));
        yield return StartCoroutine(UnityExcelManagerLoader.Instance.initialExcelManagers<string>(CSV_FILE_PATH));
        
        DateTime t2 = DateTime.Now;
        // Loads the localization bytes for the cached language from the CSV bundle. The localizer
        // is then cleared and reinitialised with that language.
        string lang_fileName = LanguageExcelManager.Instance.getLangFileName(DataManager.Instance.clientCacheData.language);
        TextAsset textAsset = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_" + lang_fileName, CSV_FILE_PATH + "{0}.bytes", "CSVData.unity3d");                            
        Dorvimex.SevenSouls.Utilities.Localization.LocalizationConverter.abosrbOneLang(lang_fileName, new MemoryStream(textAsset.bytes));
        Dorvimex.SevenSouls.Utilities.Localization.Localizer.LanguageName = DataManager.Instance.clientCacheData.language;
        Dorvimex.SevenSouls.Utilities.Localization.Localizer.Clear();
        Dorvimex.SevenSouls.Utilities.Localization.Localizer.Initialize();
        DateTime t3 = DateTime.Now;
        TimeSpan timeSpanT2ToT3 = t3.Subtract(t2);

        // The loaded flag is set before the loading-screen choice, which queries the table
        // managers.
        UnityExcelManagerLoader.Instance.ExcelIsAlreadyLoaded = true;
        setSceneLoadingData();
    }

    /// <summary>
    /// ran.Next(0,2) picks one of two sources. 0 copies the background and bundle of a random
    /// getAvailable entry into a fresh HeroExcelEntity. 1 takes a random hero from
    /// getSceneLoadingHero. Either pick is stored under SceneLoadingCurrent before its bundle
    /// loads.
    /// </summary>
    public void setSceneLoadingData() {
        System.Random ran = new System.Random();

        int type = 0;
        type = ran.Next(0, 2);

        if (type == 0) {
            HeroExcelEntity heroExcel = new HeroExcelEntity();

            List<SceneLoadingExcelEntity> list = SceneLoadingExcelManager.Instance.getAvailable();
            // With no entries available no bundle is loaded and the scene moves straight on.
            if (list.Count > 0) {
                int newRan = ran.Next(0, list.Count);

                heroExcel.sceneLoadingBackground = list[newRan].background;
                heroExcel.sceneLoadingBundleName = list[newRan].bundleName;

                DataPass.SetParameter<HeroExcelEntity>("SceneLoadingCurrent", heroExcel, true);

                loadSceneLoadingBundle(heroExcel.sceneLoadingBundleName);
            } else {
                onLoadABDone(string.Empty);
            }
        } else {
            List<HeroExcelEntity> list = HeroExcelManager.Instance.getSceneLoadingHero();

            int newRan = 0;
            if (list.Count > 0) {
                newRan = ran.Next(0, list.Count);
                DataPass.SetParameter<HeroExcelEntity>("SceneLoadingCurrent", list[newRan], true);
                loadSceneLoadingBundle(list[newRan].sceneLoadingBundleName);
            } else {
                // If the hero list is empty, no bundle is loaded and the scene moves straight on.
                onLoadABDone(string.Empty);
            }
        }
    }

    void loadSceneLoadingBundle(string abName) {
        // A bundle missing from the patcher's version list is not loaded, and the flow goes
        // straight on to onLoadABDone.
        if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName + ".unity3d"))
        {
            SingleBundleVersion sbv = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName + ".unity3d"];
            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundle(abName + ".unity3d", sbv.version, sbv.crcCode, true, onLoadABDone, null));
        }
        else
        {
            onLoadABDone(string.Empty);
        }
    }

    /// <summary>
    /// The loading chain ends here whether or not a bundle was loaded, and the name argument is not
    /// read.
    /// </summary>
    public void onLoadABDone(string name) {
        if (isBattle) {
            //IngameDataPrepare go to battle
            SetBattleData();
        } else {
            ChangeSceneHelper.gotoStartingScene();
        }
    }

    /// <summary>
    /// Resets to fake data first, then adds up to three heroes from characterDatas. Entries past
    /// the third are ignored, and the stage star is 0.
    /// </summary>
    public void SetBattleData() {
        DataManager.Instance.fakeDataInitialize();

        NormalFightData data = new NormalFightData();
        data.id = this.stageID;
        data.star = 0;

        data.playerHeroTeam = new HeroTeamDBEntity();
        for (int i = 0; i < 3; i++) {
            if (this.characterDatas.Count > i) {
                int heroId = this.characterDatas[i].id;

                HeroDBEntity heroDBEntity = new HeroDBEntity();
                heroDBEntity.heroId = heroId;
                heroDBEntity.exp = characterDatas[i].exp;
                heroDBEntity.rank = characterDatas[i].rank;
                heroDBEntity.star = characterDatas[i].star;

                data.playerHeroTeam.heroList.Add(heroId, new SingleHeroFightData(heroId, 100, 0));
                DataManager.Instance.GetPlayerData.heroDictionary[heroId] = heroDBEntity;
            }
        }

        // Drop items come from data.stageData before the battle scene starts, with this scene's
        // name passed along.
        data.itemList = data.stageData.getRandomDropItems();
        ChangeSceneHelper.goToBattle(data, SceneName.TutorialStartingScene.ToString());
    }
}
