/*
 * Shows a popup announcing a newly joined hero. Show stores the hero, fills the localized text
 * and, if the hero's bundle is listed in the patcher's version table, starts an asynchronous
 * bundle load. The callback onLoadABDone builds the model under newHeroModelParent, applies its
 * skins and strips its battle components. delayShow then finishes placing the model and sets
 * joinHeroChecked. ShowVictoryPose uses the animator captured during that load, so it assumes the
 * load has already finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class UI_NewHeroJoinPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private static UI_NewHeroJoinPopUp m_instance;

    public Transform newHeroModelParent;

    public Text joinHeroText;

    HeroExcelEntity joinHero;

    Animator heroModelAnimator;

    /// <summary>
    /// Becomes true once the model has been placed by delayShow, or at once when Show is given a
    /// null hero; it stays false if the bundle is never loaded.
    /// </summary>
    bool joinHeroChecked = false;
    
    public static UI_NewHeroJoinPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                // Lazily fetched from UI_MainUIManager and cached; OnDestroy clears it so the next
                // access fetches again.
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewHeroJoinPopUp>();
            }          

            return m_instance;
        }
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(HeroExcelEntity hero, bool playAnimation = true)
    {
        joinHero = hero;

        ShowHero();

        base.Show(playAnimation);
    }

    void ShowHero()
    {
        if(joinHero != null)
        {
            joinHeroText.text = PanelContentExcelManager.GetContentText("JoinHeroText");
            // The localized template takes the hero name as its {0} placeholder.
            joinHeroText.text = string.Format(joinHeroText.text, joinHero.getName);

			string heroBundleName = joinHero.heroPrefab;
			// The bundle key is the prefab name plus ".unity3d"; if the key is not in the version
			// table, nothing loads and no model appears.
			string abName = heroBundleName+".unity3d";

			if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
			{
				Dorvimex.Game.Utilities.SingleBundleVersion bundleVersion =	DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
				StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName,bundleVersion.version,bundleVersion.crcCode, true, onLoadABDone, null));
            }
        }
        else
        {
            joinHeroChecked = true;
        }
    }

    public void onLoadABDone(string abName)
    {
		Debug.LogError("onLoadABDone");

		string monsterModleName = abName.Replace(".unity3d", string.Empty);

		string monsterPrefabPath = "Assets/Media/Ingame/Character/"+monsterModleName+"/{0}.prefab";
		
		string prefix = "_Character_";

		GameObject monsterAsset =	DorvimexAssetBundleReader.LoadAsset<GameObject>(prefix,monsterPrefabPath,abName);

		GameObject monster = GameObject.Instantiate(monsterAsset) as GameObject;

		if(monster != null)
		{
			if(newHeroModelParent.childCount >0)
			{
				// Removes any model left from an earlier Show, so repeated shows do not stack
				// models.
				foreach (Transform child in newHeroModelParent) {
					UI_PrefabLoader.DestroyGameObject(child.gameObject);
				}
			}	

			monster.transform.SetParent(newHeroModelParent);

			monster.transform.localScale = Vector3.one;
			monster.transform.localPosition = Vector3.zero;

			BattleUnitAI bs =  monster.GetComponent<BattleUnitAI>();
            // The animator is kept before BattleUnitAI is destroyed below, for later use by
            // ShowVictoryPose.
            heroModelAnimator = bs.m_animator;

            bs.setSortingLayer("UI");
			bs.setSortingLayerOrder(1101);

			Renderer[] renderers = monster.GetComponentsInChildren<Renderer>(); 

				
			foreach (Renderer r in renderers)
			{
					
				Material[] mats = r.sharedMaterials;
					
				for (int i = 0; i < mats.Length; i++)
				{
					// Reassigns each shared material's shader to the one found by the same name at
					// runtime.
					mats[i].shader = Shader.Find(mats[i].shader.name);
				}
			}

			// The awakening row id is the hero id with "_0" appended. Each skin name that exists
			// in the skeleton data is applied in turn, so the last match wins.
			HeroAwakenExcelEntity hae = HeroAwakenExcelManager.Instance.GetDataByID(joinHero.id + "_0");
			List<string> skins = hae.skin;

			SkeletonRenderer sr = bs.getSkeleton();
			for(int i=0; i<skins.Count; i++)
			{
				Spine.Skin monsterSkin = sr.skeleton.Data.FindSkin(skins[i]);

				if(monsterSkin!=null)
				{
					sr.skeleton.SetSkin(skins[i]);
				}
			}

			// Physics and battle AI are removed so the UI model stays inert; this runs after the
			// animator and skeleton were taken from BattleUnitAI.
			Destroy(monster.GetComponent<Rigidbody2D>());
			Destroy(monster.GetComponent<BoxCollider2D>());
			Destroy(monster.GetComponent<BattleUnitAI>());
		}
		// The bundle is unloaded after instantiation, whether or not a model was created.
		DorvimexAssetBundleReader.UnloadAssetBundle(abName);

        StartCoroutine(delayShow(monster));
    }

    private IEnumerator delayShow(GameObject charObj)
    {
        if(charObj != null)
        {
            // The model is parked off-screen for one fixed update before being moved back to the
            // parent's origin.
            charObj.transform.localPosition = new Vector3(1000, 1000, 0);
            yield return new WaitForFixedUpdate();
            charObj.transform.localPosition = Vector3.zero;
        }
        
        yield return null;

        joinHeroChecked = true;
    }
    
    public void ShowVictoryPose()
    {
        heroModelAnimator.SetFloat("Speed", 0f);
        heroModelAnimator.SetTrigger("Victory");
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}
