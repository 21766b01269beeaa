/*
 * Shows one hero's awakening screen: element icon, name, fight power, a HeroTierObject row per
 * tier and a character model. The hero arrives through the widget config; OnLoadConfig stores it
 * and RenewData fills every row and starts the model load. renewHeroModel loads the hero's asset
 * bundle in a coroutine, and onLoadABDone instantiates the prefab, applies the skins listed for
 * showTier, strips battle components and shows it after one fixed update. Tier rows reach this
 * panel through Instance to toggle the preview, rebuild the panel and refresh unlock state and
 * fight power.
 */
using System;
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine;

using Dorvimex.Game.Entity;

public class UI_HeroAwakenPanel : MultiUIPanelBase
{
    #region Singleton
    private static UI_HeroAwakenPanel m_instance;
    /// <summary>
    /// Awake registers the instance and OnDestroy clears it. When it is null, the getter asks
    /// UI_MainUIManager for one.
    /// </summary>
    public static UI_HeroAwakenPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroAwakenPanel>();
            }
            return m_instance;
        }
    }
    void Awake()
    {
        m_instance = this;
    }
    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion
    public GameObject heroModel;

    public Text power;
    public Image elementImage;
    public Text name;
    /// <summary>
    /// Entry i displays tier i + 1, so the first row shows tier 1.
    /// </summary>
    public List<HeroTierObject> tierList;
    Animator characterAnimator;
    private Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);
    HeroDBEntity hero;
    /// <summary>
    /// Tier whose skins the model wears. RenewData resets it to the hero's awakenTier, and a row's
    /// ShowModel button changes it.
    /// </summary>
    public int showTier;

    public override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// The hero is stored at parameter index 0, which is the index OnLoadConfig reads back.
    /// </summary>
    public UIWidgetConfig CreateConfig(HeroDBEntity hero)
    {
        UIWidgetConfig config = base.CreateConfig();
        config.paramList.Add(hero);
        return config;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        hero = config.GetParamter<HeroDBEntity>(0);
        RenewData();
    }

    public override void Show(bool playAnimation = false)
    {
        base.Show(playAnimation);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public override void RenewData()
    {
        base.RenewData();
        elementImage.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);
        name.text = hero.heroExcelEntity.getName;
        showTier = hero.awakenTier;
        renewHeroModel();
        for (int i = 0; i < tierList.Count; i++)
        {
            tierList[i].setData(hero, i + 1);
        }
        refreshFightPower();
    }

    public void refreshFightPower()
    {
        power.text = Mathf.RoundToInt(hero.getFightPower(DataManager.Instance.GetPlayerData, true)).ToString();
    }

    public void refreshHero(HeroDBEntity hero)
    {
        this.hero = hero;
        RenewData();
    }

    /// <summary>
    /// Clears the current model, then starts a load only when the bundle name appears in the
    /// patcher's version list; otherwise no model is shown.
    /// </summary>
    public void renewHeroModel()
    {
        characterAnimator = null;
        if (heroModel.transform.childCount > 0)
        {
            for (int i = 0; i < heroModel.transform.childCount; i++)
            {
                UI_PrefabLoader.DestroyGameObject(heroModel.transform.GetChild(i).gameObject);
            }
        }
        if (hero != null && hero.heroExcelEntity != null)
        {
            string yourAssetBundleName = hero.heroExcelEntity.heroPrefab;
            // The bundle key is the prefab name plus ".unity3d"; onLoadABDone strips the suffix
            // again to build the asset path.
            string keyForVersionList = yourAssetBundleName + ".unity3d";
            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(keyForVersionList))
            {
                SingleBundleVersion bundleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[keyForVersionList];

                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(keyForVersionList, bundleVersion.version, bundleVersion.crcCode, true, onLoadABDone, null));
            }
        }
    }
    public void onLoadABDone(string abName)
    {
        string key = "_Character_";
        string goName = abName.Replace(".unity3d", string.Empty);
        GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(key, "Assets/Media/Ingame/Character/" + goName + "/{0}.prefab", abName);

        GameObject inst = GameObject.Instantiate(prefab);
        if (inst != null)
        {
            // Children are cleared again because the load is asynchronous and another model may
            // have been attached meanwhile.
            if (heroModel.transform.childCount > 0)
            {
                foreach (Transform childObj in heroModel.transform)
                {
                    UI_PrefabLoader.DestroyGameObject(childObj.gameObject);
                }
            }
            inst.transform.SetParent(heroModel.transform);
            inst.transform.localScale = CharacterModelScaleSize;
            inst.transform.localPosition = Vector3.zero;

            // The animator reference is taken before BattleUnitAI is destroyed further down.
            BattleUnitAI battleUnitAI = inst.GetComponent<BattleUnitAI>();
            characterAnimator = battleUnitAI.m_animator;

            battleUnitAI.setSortingLayer("UI");
            battleUnitAI.setSortingLayerOrder(29);

            var renderers = inst.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                // Each shared material gets its shader looked up again by name through
                // Shader.Find.
                var mats = renderer.sharedMaterials;
                foreach (var item in mats)
                    item.shader = Shader.Find(item.shader.name);
            }

            HeroAwakenExcelEntity heroExcel = HeroAwakenExcelManager.Instance.GetDataByID(hero.heroId.ToString() + "_" + showTier.ToString());
            List<string> wearingSkins = heroExcel.skin;

            SkeletonRenderer sr = battleUnitAI.getSkeleton();

            if (sr != null)
            {
                // Each listed skin found in the skeleton data is applied in order, so a later
                // match replaces an earlier one.
                for (int i = 0; i < wearingSkins.Count; i++)
                {
                    Skin equipSkin = sr.skeleton.data.FindSkin(wearingSkins[i]);
                    if (equipSkin != null)
                        sr.skeleton.SetSkin(wearingSkins[i]);
                }
                // Physics and AI components are removed only when a skeleton renderer was found.
                Destroy(inst.GetComponent<Rigidbody2D>());
                Destroy(inst.GetComponent<BoxCollider2D>());
                Destroy(inst.GetComponent<BattleUnitAI>());
            }
        }
        // The bundle is unloaded once the prefab has been instantiated.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);
        StartCoroutine(delayShow(inst));
    }

    public IEnumerator delayShow(GameObject charObj)
    {
        // The model sits at (1000, 1000) for one fixed update and then returns to the origin. The
        // null check covers a model destroyed during the wait.
        charObj.transform.localPosition = new Vector3(1000, 1000, 0);
        yield return new WaitForFixedUpdate();
        if (charObj != null)
        {
            charObj.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Asks each tier row to re-check its lock and unlock conditions without a full redraw.
    /// </summary>
    public void onRefreshUnlock()
    {
        for (int i = 0; i < tierList.Count; i++)
        {
            tierList[i].refreshUnlock();
        }
    }
    public void onClickRule()
    {
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.HeroAwake);
    }
}
