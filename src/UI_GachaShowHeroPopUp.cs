/*
 * Shows the result of one gacha draw that yields a hero soul gem or a full hero, and animates the
 * soul gem progress toward summoning or evolving that hero. Show resolves the hero from the drawn
 * item, resets the rarity effects and calls showStarsAndGems. That method enables the matching
 * rarity effect, and its setUpGemInfo computes the gem counts and starts the bar fill that Update
 * drives frame by frame. The result entry itemControl carries a string state that onClickNext and
 * setState advance, with "Done" handing control back to the result panel. renewHeroModel
 * separately loads the hero's asset bundle and builds a display-only copy of the battle model.
 */
using Dorvimex;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Spine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_GachaShowHeroPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
    public GameObject gemPhase;
    public GameObject tileBackground;
    public GameObject nextButton;

    public GameObject animationBackground;
    public Image characterImage;
    Animator characterAnimator;

    public Image frame;
    public Image element;

    public Image progress;
    public Text progressText;
    public Text amount;
    public Text notice;
    public Text title;
    public Text txtDuplicateHero;

    public GameObject rarityAnimation_R;
    public GameObject rarityAnimation_SR;
    public GameObject rarityAnimation_UR;

    Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);

    private static UI_GachaShowHeroPopUp m_instance;
    /// <summary>
    /// Fetched lazily from the main UI manager; OnDestroy clears it, so the next access fetches
    /// again.
    /// </summary>
    public static UI_GachaShowHeroPopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GachaShowHeroPopUp>();
            }
            return m_instance;
        }
    }

    private GachaResultSItem itemControl;

    HeroDBEntity currentHero;
    ItemDBEntity currentItem;

    /// <summary>
    /// needGem is the bar's target, oriGem the animated current value that Update increments, and
    /// afterGem where the fill stops.
    /// </summary>
    int needGem;
    int oriGem;
    int afterGem;

    public Material blingMaterial;
    public Material rainbowMaterial;

    void OnDestroy() {
        m_instance = null;
    }

    public void Show(ItemDBEntity data, GachaResultSItem item, bool isDuplicateHero = false) {
        Show(true);

        rarityAnimation_R.SetActive(false);
        rarityAnimation_SR.SetActive(false);
        rarityAnimation_UR.SetActive(false);

        currentHero = new HeroDBEntity();
        // Any other item type leaves the new entity's heroId at its default.
        if (data.excelData.itemType == ItemType.HeroSoulGem) {
            currentHero.heroId = (int)data.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
        }
        else if(data.excelData.itemType == ItemType.FullHero) {
            currentHero.heroId = (int)data.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
        }

        itemControl = item;

        currentItem = data;

        title.text = currentHero.heroExcelEntity.getName;
        txtDuplicateHero.gameObject.SetActive(isDuplicateHero);
        txtDuplicateHero.text = string.Format(PanelContentExcelManager.GetContentText("Gacha_DuplicateHeroTransform"), data.quantity.ToString());

        DestroyAllChildGameObject(animationBackground);

        showStarsAndGems();
    }

    public void showStarsAndGems() {
        DestroyAllChildGameObject(animationBackground);

        gemPhase.SetActive(true);
        tileBackground.SetActive(true);

        nextButton.SetActive(true);

        // setRarity only turns effects on; Show turns all three off first, so a repeat call from
        // UI_GahcaRarity keeps the same single effect active.
        setRarity(currentHero.heroExcelEntity.heroRarity);
        setStar(currentHero.heroExcelEntity.startingStar);

        setUpGemInfo();
    }

    void setRarity(HeroRarity rarity) {
        switch (rarity) {
            case HeroRarity.R:
                rarityAnimation_R.SetActive(true);
                break;
            case HeroRarity.SR:
                rarityAnimation_SR.SetActive(true);
                break;
            case HeroRarity.UR:
                rarityAnimation_UR.SetActive(true);
                break;
        }
    }

    public void setStar(int starAmount) {
    }

    /// <summary>
    /// Looks up the bundle named after the hero prefab plus ".unity3d" in the patcher's version
    /// table and loads it with that version and CRC, calling onLoadABDone when done. If the bundle
    /// is not listed, nothing loads and characterAnimator stays null.
    /// </summary>
    public void renewHeroModel(HeroDBEntity hero) {
        characterAnimator = null;
        if(hero != null) {
            if(hero.heroExcelEntity != null) {
                var ab = hero.heroExcelEntity.heroPrefab;
                var abName = ab + ".unity3d";

                if(DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName)) {
                    var bundleInfo = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
                    StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, bundleInfo.version, bundleInfo.crcCode, true, onLoadABDone));
                }
            }
        }
    }

    public void onLoadABDone(string abName) {
        var charName = abName.Replace(".unity3d", string.Empty);
        var moduleName = "_Character_";
        var modelObj = DorvimexAssetBundleReader.LoadAsset<GameObject>(moduleName, "Assets/Media/Ingame/Character/" + charName + "/{0}.prefab", abName);
        var obj = GameObject.Instantiate(modelObj);

        if (obj != null) {
            obj.transform.localScale = CharacterModelScaleSize;
            obj.transform.localPosition = Vector3.zero;

            var charInfoE = obj.GetComponent<BattleUnitAI>();

            // The animator is taken before BattleUnitAI is destroyed below.
            characterAnimator = charInfoE.m_animator;

            charInfoE.setSortingLayer("UI");
            charInfoE.setSortingLayerOrder(43);

            // shader fix
            foreach (var einfo in obj.GetComponentsInChildren<Renderer>()) {
                // sharedMaterials are the material assets themselves, so each shader reassignment
                // applies to every renderer using them.
                var mats = einfo.sharedMaterials;
                foreach (var mat in mats) {
                    mat.shader = Shader.Find(mat.shader.name);
                }
            }

            var skeletonR = charInfoE.getSkeleton();
            // The "Normal" skin is applied only when the skeleton data defines it.
            Spine.Skin skin = skeletonR.skeleton.data.FindSkin("Normal");

            if (skin != null) {
                skeletonR.skeleton.SetSkin("Normal");
            }
            // Removing physics and AI leaves a display-only model; Object.Destroy takes effect at
            // the end of the frame, after the references above were read.
            Object.Destroy(obj.GetComponent<Rigidbody2D>());
            Object.Destroy(obj.GetComponent<BoxCollider2D>());
            Object.Destroy(obj.GetComponent<BattleUnitAI>());

        }

        DorvimexAssetBundleReader.UnloadAssetBundle(abName);

        StartCoroutine(delayShow(obj));
    }

    public IEnumerator delayShow(GameObject charObj) {
        // Keeps the model far from the origin until the next fixed-step update has run, then
        // places it at the origin.
        charObj.transform.localPosition = new Vector3(1000, 1000, 0);

        yield return new WaitForFixedUpdate();

        charObj.transform.localPosition = Vector3.zero;
    }

    public void onClickNext() {
        // Only an entry still in "ShowItem" moves to "HideAnimation" and closes the popup; in any
        // other state the button does nothing.
        if (itemControl.state == "ShowItem") {
            itemControl.state = "HideAnimation";
            Hide(true);
        }
    }

    public void OnClickSkip() {
        Hide(true);
        UI_NewGachaResultPopUpPanel.Instance.OnClickSkip();
    }

    public void setUpGemInfo() {
        // Picture, frame and material come from the hero's soul gem item, not the drawn item, so a
        // full hero is also shown as its soul gem.
        var item = ItemExcelManager.Instance.GetDataByID(currentHero.heroExcelEntity.soulGemItemId);
        characterImage.sprite = ImageLoader.LoadItemPic(item.itemPic);
        if (characterImage.gameObject.GetComponent<VertIndexAsUV1>() == null) {
            characterImage.gameObject.AddComponent<VertIndexAsUV1>();
        }

        switch (item.showMaterial) {
            case ItemShowMaterialType.Bling:
                characterImage.material = blingMaterial;
                break;
            case ItemShowMaterialType.None:
                characterImage.material = null;
                break;
            case ItemShowMaterialType.Rainbow:
                characterImage.material = rainbowMaterial;
                break;
        }



        frame.sprite = ImageLoader.LoadItemFrame(item.rankExcelEntity.rankPic);
        element.sprite = ImageLoader.LoadHeroAttributeIcon(currentHero.heroExcelEntity.elementType);

        amount.text = " X " + currentItem.quantity.ToString();

        // needGem starts as the summon price for the starting star; for an owned hero it is
        // replaced by the add-star price at that hero's current star.
        needGem = HeroStarPriceExcelManager.Instance.GetDataByID(currentHero.heroExcelEntity.startingStar).summonPrice;

        // oriGem is the player's stock of this item before the draw and afterGem adds the drawn
        // quantity; with none owned, the bar starts at 0.
        if (DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(currentItem.excelData.id)) {
            oriGem = DataManager.Instance.GetPlayerData.itemDictionary[currentItem.excelData.ID].quantity;
            afterGem = DataManager.Instance.GetPlayerData.itemDictionary[currentItem.excelData.ID].quantity + currentItem.quantity;
        }
        else {
            oriGem = 0;
            afterGem = currentItem.quantity;
        }

        if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(currentHero.heroId)) {
            needGem = HeroStarPriceExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.heroDictionary[currentHero.heroId].star).addStarPrice;
        }

        // A full hero always counts as complete. Otherwise the notice shows the shortfall: need
        // 30, owned 10, drawn 5 gives afterGem 15 and "15" more. The summon text key is used for
        // an unowned hero, the evolve key for an owned one. afterGem is capped at needGem so the
        // bar stops full.
        if(afterGem >= needGem || currentItem.excelData.itemType == ItemType.FullHero) {
            afterGem = needGem;
            notice.gameObject.SetActive(false);
        }
        else {
            notice.gameObject.SetActive(true);

            if (!DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(currentHero.heroId)) {
                notice.text = PanelContentExcelManager.GetContentText("GachaResult_GemNotice");
                int gemNeedToComplete = needGem - afterGem;
                notice.text = string.Format(notice.text, "<color=#28cfcb>" + gemNeedToComplete.ToString() + "</color>", "<color=#28cfcb>" + currentHero.heroExcelEntity.getName) + "</color>";
            }
            else {
                int gemNeedToComplete = needGem - afterGem;
                notice.text = PanelContentExcelManager.GetContentText("GachaResult_EvoNotice");
                notice.text = string.Format(notice.text, "<color=#28cfcb>" + gemNeedToComplete.ToString() + "</color>", "<color=#28cfcb>" + currentHero.heroExcelEntity.getName) + "</color>";
            }
        }

        gemPhase.SetActive(true);
        isStartFill = true;
    }

    protected override void OnHide() {
        base.OnHide();
    }

    public void BlackBackground_OnClick() {
    }

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// Stores the state on the result entry; "Done" also tells the result panel to move on to the
    /// next entry.
    /// </summary>
    public void setState(string state) {
        itemControl.state = state;

        // after complete trigger next sItem
        if (state == "Done") {
            UI_NewGachaResultPopUpPanel.Instance.previousItemDone();
        }
    }


    bool isStartFill;

    // Update is called once per frame
    void Update() {
        // Each frame the bar is set to oriGem/needGem, and oriGem rises by one until the bar
        // reaches afterGem/needGem. With need 30, owned 10 and after 15, the text climbs from
        // 11/30 to 15/30 and stops at fill 0.5. fillAmount is clamped to 0..1, so an owned count
        // above needGem stops at once.
        if (isStartFill) {
            var target = (float)oriGem / (float)needGem;
            progress.fillAmount = target;

            var target2 = (float)afterGem / (float)needGem;
            if (progress.fillAmount < target2) {
                oriGem += 1;
                progressText.text = oriGem.ToString() + " / " + needGem.ToString();
            }
            else {
                isStartFill = false;

                // A full bar replaces the count with the summon text for an unowned hero or the
                // evolve text for an owned one.
                if (afterGem == needGem) {
                    if (!DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(currentHero.heroId)) {
                        progressText.text = PanelContentExcelManager.GetContentText("GachaResult_AbleToSummon");
                    }
                    else {
                        progressText.text = PanelContentExcelManager.GetContentText("GachaResult_AbleToEvo");
                    }
                }
                else {
                    progressText.text = oriGem.ToString() + " / " + needGem.ToString();
                }
            }
        }
    }
}
