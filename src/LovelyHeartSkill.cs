/*
 * An instant skill that spawns a heart effect at the caster and freezes each visible unit of the
 * opposing side, putting a smaller heart on each one. startSkill does all of this at once, opens
 * the black mask and starts effectDelay. After one second, effectDelay fades the mask with the
 * same MaskCaller, marks the skill finished and destroys it. setRenderLayer only stores the name
 * that startSkill applies to spawned effects, so it must run before Start to matter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LovelyHeartSkill : BaseSkill
{
    [SerializeField] private float m_frozenTime = 2f;

    [SerializeField] private GameObject m_startShootPrefab;

    private string m_layerName = "FX";
    private MaskCaller m_selfCaller;

    void Awake()
    {
        m_skillType = SkillType.INSTANCE;
    }

    void Start()
    {
        initialize();
        startSkill();
    }

    private IEnumerator effectDelay()
    {
        //bullet check time
        yield return new WaitForSeconds(1f);

        //close black mask and self
        BattleContorller.Instance.blackMaskFadeOut(m_selfCaller);
        m_isFinished = true;
        Destroy(this.gameObject);
        yield break;
    }

    private void startSkill()
    {
        GameObject startObject = FXHandler.Instance.CreateFX(m_startShootPrefab, transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
        startObject.GetComponent<LovelyHeartEffect>().setlayerName(m_layerName);

        List<BattleUnitController> caster_list = null;
        // The variable holds targets: player casters hit the enemy list and enemy casters the hero
        // list; any other camp does nothing.
        switch (m_parentController.BattleUnitCamp)
        {
            case BattleUnitController.UnitCamp.PLAYER:
                caster_list = BattleContorller.Instance.BattleEnemyList; break;

            case BattleUnitController.UnitCamp.ENEMY:
                caster_list = BattleContorller.Instance.BattleHeroList; break;
        }

        if (caster_list != null)
        {
            foreach (BattleUnitController hero in caster_list)
            {
                // Units that are not visible are skipped entirely, neither frozen nor marked.
                if (hero.IsVisible)
                {
                    hero.freezen(m_frozenTime);

                    // Each marker sits at half the unit's height at half scale in x and y.
                    GameObject heroEffectObj = FXHandler.Instance.CreateFX(m_startShootPrefab, hero.transform.position + new Vector3(0, hero.Height / 2, 0), Quaternion.Euler(new Vector3(0, 0, 0)));
                    heroEffectObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    heroEffectObj.GetComponent<LovelyHeartEffect>().setlayerName(m_layerName);
                }
            }
        }

        // The coroutine's first wait has already been reached when StartCoroutine returns, so the
        // flags set below are in place before it resumes.
        StartCoroutine(effectDelay());
        m_isFinished = false;

        m_selfCaller = new MaskCaller();
        m_selfCaller.m_skill = this;
        if (m_parentController != null)
            m_selfCaller.m_units.Add(m_parentController);

        BattleContorller.Instance.startBlackMask(m_selfCaller);

        return;
    }

    public override void initialize()
    {
        if (m_parentController != null)
        {
            // The caster's mid-height, which is also where the first heart spawns.
            Vector3 pc_pos = m_parentController.transform.position + new Vector3(0, m_parentController.Height / 2, 0);
            this.transform.position = pc_pos;
        }

        return;
    }

    public override void setRenderLayer(string layerName)
    {
        m_layerName = layerName;
    }
}
