/*
 * Shows one co-op room slot for a networked player. Init reads the player's serialized hero from
 * the player's custom properties, fills the hero icon, name and fight power, and starts an
 * asset-bundle load whose callback builds the hero model under HeroModel. Update polls the
 * "isReady" property every frame to switch between the ready, select and waiting labels. RenewData
 * re-reads the hero data, reloads the model only when that data's string form changed, and sets
 * whether the kick button is shown. Reset clears the player, which stops the polling and hides the
 * slot's content.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;

public class CoopPlayerInfoPanelController : MonoBehaviour {

    public Text waitingText;
    public GameObject content;
    public Text playerText;
    public Text youText;
    public Image playerBg;
    public Text playerNameText;
    public GameObject HeroModel;
    public HeroObject heroObject;
    public GameObject readyTextObj;
    public GameObject selectTextObj;
    public GameObject waitingTextObj;
    public Text fightPowerText;

    public Button btnKickPlayer;

    private HeroDBEntity m_currentHero = null;
    private Animator characterAnimator;
    private PhotonPlayer mPlayer;

    private CampaignStageExcelEntity mStageData;

    /// <summary>
    /// With no player assigned the slot reports ready, so an empty slot never holds back a ready
    /// check; otherwise the "isReady" property must hold a bool for the cast to succeed.
    /// </summary>
    public bool IsPlayerReady {
        get {
            if (mPlayer == null) return true;
            var isReady = (bool)mPlayer.CustomProperties["isReady"];
            return isReady;
        }
    }
    /// <summary>
    /// mPlayer is set first because the deserialize reads through it, and m_currentHero is set
    /// before renewHeroModel because that method loads the model for it.
    /// </summary>
    public void Init(PhotonPlayer player, CampaignStageExcelEntity stageData) {
        mPlayer = player;
        string playerName = player.NickName;
        HeroDBEntity data = OperationBase.Deserialize<HeroDBEntity>((string)this.mPlayer.CustomProperties["HeroData"]);
        m_currentHero = data;
        heroObject.setHero(data);
        heroObject.setCallback(OnClickHeroIcon);
        renewHeroModel();

        playerNameText.text   = playerName;
        content.SetActive(true);
        youText.gameObject.SetActive(player.IsLocal);
        playerText.gameObject.SetActive(!player.IsLocal);
        playerBg.enabled      = player.IsLocal;

        mStageData = stageData;

        fightPowerText.text = data.getFightPower(DataManager.Instance.GetPlayerData).ToString();

        // RenewData compares against the hero stored just above, so it reloads the model only if
        // the property yields a hero with a different ToString result.
        RenewData();

    }

    /// <summary>
    /// Polling stops once Reset sets mPlayer to null.
    /// </summary>
    void Update() {
        if (mPlayer != null) {
            UpdateReadyObjects();
        }
    }

    /// <summary>
    /// Exactly one label is active: ready shows readyTextObj, a local player who is not ready sees
    /// selectTextObj, and a remote player who is not ready shows waitingTextObj.
    /// </summary>
    void UpdateReadyObjects() {
        var isReady = (bool)mPlayer.CustomProperties["isReady"];
        if (isReady) {
            readyTextObj.SetActive(true);
            selectTextObj.SetActive(false);
            waitingTextObj.SetActive(false);
        } else {
            if (mPlayer.IsLocal) {
                readyTextObj.SetActive(false);
                selectTextObj.SetActive(true);
                waitingTextObj.SetActive(false);
            } else {
                readyTextObj.SetActive(false);
                selectTextObj.SetActive(false);
                waitingTextObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The load starts only if the bundle name, the prefab name plus ".unity3d" (prefab X gives
    /// "X.unity3d"), appears in the patcher's version table; otherwise the slot stays without a
    /// model.
    /// </summary>
    private void renewHeroModel() {
        characterAnimator = null;
        if (HeroModel.transform.childCount > 0) {
            for (int i = 0; i < HeroModel.transform.childCount; i++) {
                UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
            }
        }

        if(m_currentHero != null && m_currentHero.heroExcelEntity != null) {
            string prefabName = m_currentHero.heroExcelEntity.heroPrefab;
            string assetBundleName = prefabName + ".unity3d";
            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(assetBundleName)) {
                Dorvimex.Game.Utilities.SingleBundleVersion sbv = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[assetBundleName];
                // The coroutine runs on CoroutineRunner rather than this component, so it keeps
                // running if this panel is deactivated; onLoadABDone receives the bundle name.
                CoroutineRunner.Instance.StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(assetBundleName, sbv.version, sbv.crcCode, true, this.onLoadABDone));
            }
        }
    }

    public void onLoadABDone(string abName) {
        // Stripping ".unity3d" recovers the prefab name that builds the asset path inside the
        // bundle.
        string prefabName = abName.Replace(".unity3d", string.Empty);
        string AssetManifest = "_Character_";
        GameObject charObj = DorvimexAssetBundleReader.LoadAsset<GameObject>(AssetManifest, "Assets/Media/Ingame/Character/" + prefabName + "/{0}.prefab", abName);
        GameObject charInstance = GameObject.Instantiate(charObj);
        if(charInstance != null) {
            // Children are cleared again here, since a load that finished after renewHeroModel ran
            // may already have added a model.
            if(HeroModel.transform.childCount > 0) {
                foreach(Transform child in HeroModel.transform) {
                    UI_PrefabLoader.DestroyGameObject(child.gameObject);
                }
            }

            charInstance.transform.SetParent(HeroModel.transform);
            charInstance.transform.localScale = Vector3.one;
            charInstance.transform.localPosition = Vector3.zero;

            // BattleUnitAI is used only to take the animator and skeleton and to draw the model on
            // the "UI" sorting layer at order 29.
            BattleUnitAI bu = charInstance.GetComponent<BattleUnitAI>();
            characterAnimator = bu.m_animator;
            bu.setSortingLayer("UI");
            bu.setSortingLayerOrder(29);

            Renderer[] rends = charInstance.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rends) {
                Material[] mats = r.sharedMaterials;
                for (int i = 0; i < mats.Length; i++) {
                    // Each shared material gets the shader found by name at runtime. Because these
                    // are shared materials, every renderer using them sees the change.
                    mats[i].shader = Shader.Find(mats[i].shader.name);
                }
            }

            List<string> skinList = m_currentHero.heroAwakenExcelEntity.skin;
            SkeletonRenderer skeleton = bu.getSkeleton();
            // Each awaken skin name found in the skeleton data is applied in turn, so the last one
            // found stays set; names that are missing are skipped.
            for (int i = 0; i < skinList.Count; i++)
            {
                Spine.Skin skinData = skeleton.skeleton.data.FindSkin(skinList[i]);
                if (skinData != null)
                {
                    skeleton.skeleton.SetSkin(skinList[i]);
                }
            }

            // Destroy is deferred to the end of the frame, so bu and the skeleton stay usable
            // above. Removing the physics and AI parts keeps the preview from acting as a battle
            // unit.
            Destroy(charInstance.GetComponent<Rigidbody2D>());
            Destroy(charInstance.GetComponent<BoxCollider2D>());
            Destroy(charInstance.GetComponent<BattleUnitAI>());
        }

        DorvimexAssetBundleReader.UnloadAssetBundle(abName);

        // The model is parked off-screen for one fixed-update step before being shown.
        CoroutineRunner.Instance.StartCoroutine(delayShow(charInstance));
    }

    public IEnumerator delayShow(GameObject charObj) {
        // The object sits at local (1000,1000) until the next WaitForFixedUpdate, then returns to
        // the origin if it still exists.
        charObj.transform.localPosition = new Vector3(1000,1000,0);

        yield return new WaitForFixedUpdate();

        if(charObj != null) {
            charObj.transform.localPosition = Vector3.zero;
        }
    }


    public void Reset() {
        mPlayer = null;

        if (HeroModel.transform.childCount > 0) {
            for (int i = 0; i < HeroModel.transform.childCount; i++) {
                UI_PrefabLoader.DestroyGameObject( HeroModel.transform.GetChild(i).gameObject );
            }
        }

        content.SetActive(false);
        waitingText.gameObject.SetActive(true);

        if(btnKickPlayer != null)
        {
            btnKickPlayer.gameObject.SetActive(false);
        }
    }

    public void RenewData() {
        if(mPlayer != null) {
            waitingText.gameObject.SetActive(false);

            HeroDBEntity data = OperationBase.Deserialize<HeroDBEntity>((string)this.mPlayer.CustomProperties["HeroData"]);
            // Hero changes are detected by comparing ToString results, not by reference.
            if(m_currentHero.ToString() != data.ToString()) {
                m_currentHero = data;
                heroObject.setHero(data);
                renewHeroModel();
                fightPowerText.text = data.getFightPower(DataManager.Instance.GetPlayerData).ToString();
            }

            if(btnKickPlayer != null)
            {
                btnKickPlayer.gameObject.SetActive(checkClickAble());
            }
        }else{
            if(btnKickPlayer != null)
            {
                btnKickPlayer.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickHeroIcon(HeroObject obj) {
        // Only the local player, while not ready, can open the hero selection popup. The chosen
        // hero is passed on to UI_CoopRoomPanel through OnSelectHero.
        if(mPlayer.IsLocal && (bool)mPlayer.CustomProperties["isReady"] == false) {
            UI_CoopSelectHeroPopUp.Instance.Show(OnSelectHero, mStageData);
        }
    }

    public void OnSelectHero(HeroDBEntity hero) {
        UI_CoopRoomPanel.Instance.OnSelectHero(hero);
    }

    /// <summary>
    /// Returns true only when the local player is master client, the slot holds a different player,
    /// and, when in a room, IsKickOn is present and true. For example, the master viewing a guest
    /// with IsKickOn true gets true, but false if the key is absent.
    /// </summary>
    public bool checkClickAble()
    {
        if(PhotonNetwork.room != null)
        {
            if (PhotonNetwork.room.CustomProperties.ContainsKey(DorvimexRoomOptions.RoomPropInLobbyName.IsKickOn.ToString()))
            {
                if (!(bool)PhotonNetwork.room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.IsKickOn.ToString()])
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        PhotonPlayer localPlayer = PhotonNetwork.player;
        if(localPlayer == null || !localPlayer.IsMasterClient)
        {
            return false;
        }

        if(mPlayer == null)
        {
            return false;
        }

        // The object casts force a reference comparison, so only the same PhotonPlayer instance
        // counts as the local player.
        if((object)mPlayer == (object)localPlayer)
        {
            return false;
        }

        return true;
    }

    public void onClick_KickPlayer()
    {
        // The rules are checked again at click time, because room or master state may have changed
        // since the button was shown.
        if(checkClickAble())
        {
            PhotonNetwork.CloseConnection(mPlayer);
        }
    }
}
