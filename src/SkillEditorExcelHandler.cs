/*
 * Loads the game's CSV data and one localization file in a coroutine started from Start. It then
 * sets isExcelLoaded to "Done" so other code can poll for completion. The int variant of the
 * manager loader runs before the string variant, and localization is rebuilt only after both have
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Entity;
using System.IO;

/// <summary>
/// 英雄設定專用的資料讀取
/// </summary>
public class SkillEditorExcelHandler : MonoBehaviour
{
    #region 實踐單件模式
    private static SkillEditorExcelHandler m_instance;
    #endregion

    #region 宣告
    private const string CSV_FILE_PATH = "Assets/GameData/CSVData/";
    #endregion

    #region 參數設定
    public string isExcelLoaded = "Not Loaded";
    #endregion

    #region 單件模式
    public static SkillEditorExcelHandler Instance
    {
        get { return m_instance; }
    }
    #endregion

    #region 函式

    IEnumerator ExcelDataLoading()
    {
        // Each yield waits for its nested coroutine to finish, so the two loads run one after the
        // other.
        yield return StartCoroutine(UnityExcelManagerLoader.Instance.initialExcelManagers<int>(CSV_FILE_PATH));
        yield return StartCoroutine(UnityExcelManagerLoader.Instance.initialExcelManagers<string>(CSV_FILE_PATH));

        //讀取Localization檔案
        LocalizationConverter.Clear();
        // The language file name comes from the client's cached language and picks the
        // "localization_" asset inside the CSVData bundle.
        var lang_fileName = LanguageExcelManager.Instance.getLangFileName(DataManager.Instance.clientCacheData.language);
        var textAsset = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_" + lang_fileName, "Assets/GameData/CSVData/{0}.bytes", "CSVData.unity3d");
        LocalizationConverter.abosrbOneLang(lang_fileName, new MemoryStream(textAsset.bytes));
        Localizer.LanguageName = DataManager.Instance.clientCacheData.language;
        // The localizer is cleared and initialised again only after the new language data has been
        // taken in and the language name set.
        Localizer.Clear();
        Localizer.Initialize();

        isExcelLoaded = "Done";
    }
    #endregion

    #region Unity函數
    private void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        // Reset before the coroutine starts, so pollers see "Not Loaded" until loading ends.
        isExcelLoaded = "Not Loaded";
        StartCoroutine(ExcelDataLoading());
    }

    void Update()
    {

    }
    #endregion
}
