/*
 * Lists the available languages. The current language gets its own entry, which only closes the
 * popup when clicked, and every other row of the language table gets a freshly spawned entry in
 * the grid. Choosing another language stores its id in the client cache and loads that language's
 * CSV asset from the asset bundle into the localization converter. It then reinitializes the
 * Localizer, re-initializes panels and popups, replaces the settings texts and saves the cache.
 */
using System.IO;
using Dorvimex.Game.Entity;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;

public class UI_LanguageSettingPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private static UI_LanguageSettingPopUp m_instance;

	public static UI_LanguageSettingPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_LanguageSettingPopUp>();
			}
			return m_instance;
		}
	}

	public LanguageObject currentLanguageObject;
	public GridLayoutGroup grid;

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	protected override void OnShow()
	{
		base.OnShow();

		//current language
		var currentLang = Localizer.LanguageName;
		// The table row for the current language name; its id is used below to leave that language
		// out of the grid.
		var excel = LanguageExcelManager.Instance.GetDataByID(currentLang);
		currentLanguageObject.init(excel, onCurrentCallback);

		//other language
		MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);

        // Old grid entries were destroyed just above, so reopening the popup does not stack
        // duplicates. This loop then spawns one entry for each other language row.
        for(int i=0;i<LanguageExcelManager.Instance.GetList.Count;i++)
		{
            LanguageExcelEntity otherExcel = LanguageExcelManager.Instance.GetList[i];

			if (otherExcel.id == excel.id)
				continue;

			GameObject go = UI_PrefabLoader.Load(PrefabName.LanguageObject, grid.gameObject, this.GetType()) as GameObject;
			LanguageObject languageObject = go.GetComponent<LanguageObject>();
			languageObject.init(otherExcel, onOtherLanguageCallback);
		}
	}

	void onCurrentCallback(LanguageObject obj)
	{
		this.Hide();
	}

	void onOtherLanguageCallback(LanguageObject obj)
	{
		if (obj != null)
		{
			DataManager.Instance.clientCacheData.language = obj.excel.id;
			var langFileName = LanguageExcelManager.Instance.getLangFileName(DataManager.Instance.clientCacheData.language);
			//load csv data
			TextAsset localizationData = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_"+obj.excel.id,"Assets/GameData/CSVData/{0}.bytes", "CSVData.unity3d" );
			// The asset name is built from the chosen language id. The same bytes feed two
			// separate streams: one kept as the converter's DataStream and one absorbed under the
			// language's file name.
			LocalizationConverter.DataStream = new MemoryStream(localizationData.bytes);

			LocalizationConverter.abosrbOneLang(langFileName,new MemoryStream(localizationData.bytes));
			
			Localizer.LanguageName = DataManager.Instance.clientCacheData.language;
			// The Localizer's language name is set first, then it is cleared and initialized again
			// before any panel is re-initialized or retexted.
			Localizer.Clear();
			Localizer.Initialize();

			UI_MainUIManager.Instance.resetPanelAndPopupInit();

			//refresh some text
			UI_SystemSettingPanel.Instance.replaceLocalizationText();
            UI_PlayerSettingPanel.Instance.replaceLocalizationText();

			DataManager.Instance.saveClientCacheData();
		}

		this.Hide();
	}

	public void BlackBackground_OnClick()
	{
		Hide();
	}

	public void CloseButton_OnClick()
	{
		this.Hide();
	}
}
