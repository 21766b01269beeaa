/*
 * Scene singleton that loads a passive skill prefab for a unit from that unit's asset bundle. It
 * clones the prefab's PSkillBase, initializes it for the unit and hands it to the unit.
 */
using Dorvimex.Game.Entity;
using Dorvimex;
using UnityEngine;

public class PSkillController : MonoBehaviour {
    private static PSkillController _instance;

    public static PSkillController Instance {
        get { return _instance; }
    }

    /// <summary>
    /// Instance holds the most recently awakened copy and is cleared in OnDestroy.
    /// </summary>
    public void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    public void Start() {
    }

    public void Update() {
    }

    public void applyPassive(BattleUnitController unit, HeroSkillDBEntity passiveSkill) {
        // The asset name is the skill's function name; the path and bundle name come from the
        // unit's prefab name. A missing prefab or component adds nothing.
        var pSkillPrefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(passiveSkill.excelData.skillFunctionName, "Assets/Media/Ingame/PSkill/P_" + unit.Unit.Data.m_prefabName + "/{0}.prefab", "P_" + unit.Unit.Data.m_prefabName + ".unity3d");
        if (pSkillPrefab != null) {
            var originPSkill = pSkillPrefab.GetComponent<PSkillBase>();
            if (originPSkill != null) {
                PSkillBase pSkill = GameObject.Instantiate<PSkillBase>(originPSkill);
                pSkill.init(unit, passiveSkill);

                unit.addPassive(pSkill);
            }
        }
    }
}
