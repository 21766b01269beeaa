/*
 * Shows a large view of one hero. Show stores the hero and a confirm callback; showing or renewing
 * writes the name, attribute icon and star image, then rebuilds the animated model. The model
 * loads asynchronously from an asset bundle listed in the patcher's version table. onLoadABDone
 * instantiates the prefab under HeroModel, scales it and draws it above this canvas, applies skins
 * for the hero's awaken tier and removes its physics and AI components. The bundle is then
 * unloaded, and the model is held aside for one fixed update before being placed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_HeroBigPicturePopUp :
    MultiUIPopUpPanel
{
    private static UI_HeroBigPicturePopUp m_instance;

    public Text HeroName;
    public Image AttributeIcon;
    public Image Star;

    public System.Action ConfirmAction;

    private HeroDBEntity m_heroData;
    private Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);
    /// <summary>
    /// Animator taken from the loaded model; cleared whenever a new model is requested.
    /// </summary>
    private Animator characterAnimator = null;
    public GameObject HeroModel;

    public static UI_HeroBigPicturePopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroBigPicturePopUp>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Stores the hero before showing, so RenewData called from OnShow has data to render; with
    /// null, no hero content is drawn.
    /// </summary>
    public void Show(HeroDBEntity heroData, System.Action _confirmAction)
    {
        m_heroData = heroData;
        this.ConfirmAction = _confirmAction;
        Show(true);
    }

    override protected void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        renewHero();
    }

    private void renewHero()
    {
        if (m_heroData == null) return;

        string Name = m_heroData.heroExcelEntity.getName;
        Sprite _attributeIcon = ImageLoader.LoadHeroAttributeIcon(m_heroData.heroExcelEntity.heroType);
        // The star image uses the hero's starting star from its static data, not the hero's
        // current star.
        int currentAwakeTier = m_heroData.heroExcelEntity.startingStar;
        setParameter(Name, _attributeIcon, currentAwakeTier);

        setSkillIconToGrid();
        renewHeroModel();
    }

    private void setParameter(string _heroName, Sprite _attributeIcon, int star)
    {
        if (HeroName != null)
        {
            HeroName.text = _heroName;
        }

        if (AttributeIcon != null && _attributeIcon != null)
        {
            AttributeIcon.sprite = _attributeIcon;
        }

        if (Star != null)
        {
            Star.sprite = ImageLoader.LoadHeroStar(star, true);
        }
    }

    private void setSkillIconToGrid()
    {
    }

    public void ConfirmButton_OnClick()
    {
        if (ConfirmAction != null)
        {
            ConfirmAction();
        }
    }

    private void renewHeroModel()
    {
        // Old children are destroyed before the new bundle is requested; onLoadABDone clears
        // HeroModel's children again before attaching the new model.
        characterAnimator = null;
        if (HeroModel.transform.childCount > 0)
        {
            for (int i = 0; i < HeroModel.transform.childCount; i++)
            {
                UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
            }
        }

        if (m_heroData != null)
        {
            if (m_heroData.heroExcelEntity != null)
            {
                string heroABName = m_heroData.heroExcelEntity.heroPrefab;
                // Keys in the version table carry the .unity3d suffix, so a prefab named hero_a is
                // looked up as hero_a.unity3d; a prefab missing from the table loads no model.
                string data_ABName = heroABName + ".unity3d";
                if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(data_ABName))
                {
                    SingleBundleVersion bundleData = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[data_ABName];
                    // Version and CRC come from the table entry; onLoadABDone receives the bundle
                    // name when loading finishes.
                    StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(data_ABName, bundleData.version, bundleData.crcCode, true, onLoadABDone, null));
                }
            }
        }
    }

    public void onLoadABDone(string abName)
    {
        // Removing the suffix gives the folder name under the character path; the {0} in the path
        // template is passed on to LoadAsset as written.
        string ABCharacterName = abName.Replace(".unity3d", string.Empty);
        string characterABTag = "_Character_";
        GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(characterABTag, "Assets/Media/Ingame/Character/" + ABCharacterName + "/{0}.prefab", abName);
        GameObject heroModel = Instantiate(prefab) as GameObject;
        if (heroModel != null)
        {
            if (HeroModel.transform.childCount > 0)
            {
                foreach (Transform child in HeroModel.transform)
                {
                    UI_PrefabLoader.DestroyGameObject(child.gameObject);
                }
            }
            heroModel.transform.SetParent(HeroModel.transform);
            heroModel.transform.localScale = CharacterModelScaleSize;
            heroModel.transform.localPosition = new Vector3(0, 0, 0);

            BattleUnitAI characterAI = heroModel.GetComponent<BattleUnitAI>();
            characterAnimator = characterAI.m_animator;

            characterAI.setSortingLayer("UI");
            // Sets the model's sorting order one above this popup's canvas, so it draws over the
            // panel.
            characterAI.setSortingLayerOrder(this.GetComponent<Canvas>().sortingOrder+1);

            foreach (Renderer r in heroModel.GetComponentsInChildren<Renderer>())
            {
                Material[] sharedMaterials = r.sharedMaterials;
                for (int i = 0; i < sharedMaterials.Length; i++)
                {
                    // Replaces each shared material's shader with the one Shader.Find returns for
                    // the same name. Because these are shared materials, the change reaches every
                    // renderer that uses them.
                    sharedMaterials[i].shader = Shader.Find(sharedMaterials[i].shader.name);
                }
            }

            // Awaken rows are keyed by hero id and awaken tier joined by an underscore: hero 12 at
            // tier 3 gives the key 12_3.
            HeroAwakenExcelEntity heroAwaken = HeroAwakenExcelManager.Instance.GetDataByID(m_heroData.heroId + "_" + m_heroData.awakenTier);
            List<string> characterSkinNameList = heroAwaken.skin;
            SkeletonRenderer characterSkeleton = characterAI.getSkeleton();

            // Each listed skin found in the skeleton data is set in turn, so when several exist,
            // the last one in the list stays applied.
            for (int i = 0; i < characterSkinNameList.Count; i++)
            {
                Spine.Skin targetSkin = characterSkeleton.skeleton.data.FindSkin(characterSkinNameList[i]);

                if (targetSkin != null)
                {
                     characterSkeleton.skeleton.SetSkin(characterSkinNameList[i]);
                }
            }

            // The skeleton and animator are captured first; the physics and AI components are then
            // removed, so the display copy keeps only its visuals. Object.Destroy takes effect at
            // the end of the frame.
            GameObject.Destroy(heroModel.GetComponent<Rigidbody2D>());
            GameObject.Destroy(heroModel.GetComponent<BoxCollider2D>());
            GameObject.Destroy(heroModel.GetComponent<BattleUnitAI>());
        }

        // The bundle is unloaded only after the instance has been created and its shaders and
        // skins set.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);

        StartCoroutine(delayShow(heroModel));
    }

    public IEnumerator delayShow(GameObject charObj)
    {
        // Keeps the model at a far offset until the next fixed update, then moves it to
        // HeroModel's origin, so it first appears after that step.
        charObj.transform.localPosition = new Vector3(1000, 1000, 0);
        yield return new WaitForFixedUpdate();
        charObj.transform.localPosition = new Vector3(0, 0, 0);
    }

    override protected void OnHide()
    {
        base.OnHide();
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
