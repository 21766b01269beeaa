/*
 * Shows a start effect on the caster. Once that effect object deactivates itself, it attaches a
 * timed attack enhancement to every unit on the caster's own side. startSkill activates the start
 * effect, sizes it to the caster and gives the aura prefab to IzunaEnhancement through a static
 * field that every enhancement instance reads when enabled. Update keeps the skill on the caster,
 * notices the end of the start effect, calls m_skillFinish, casts the enhancement, and then
 * restarts or destroys the skill. Each enhancement spawns an IzunaAugmentEffect that follows its
 * unit while enabled and is destroyed when disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class IzunaAugmentSkill : BaseSkill
{
    [SerializeField] private GameObject m_startEffect;
    [SerializeField] private GameObject m_izunaAugmentEffectPrefab;

    public bool m_loop;

    /// <summary>
    /// Used only without a parent: the first target object's position, else the first target
    /// position, else the origin.
    /// </summary>
    private Vector3 m_startPos = Vector3.zero;

    void Start()
    {
        initialize();
        startSkill();
    }

    void Update()
    {
        if (!m_isFinished)
        {
            //Keep the effect with the parent
            if (m_parentController != null)
            {
                transform.position = m_parentController.transform.position;
            }

            // The start effect deactivating itself is the end signal; nothing in this class turns
            // it off.
            if (!m_startEffect.activeSelf)
            {
                if (m_skillFinish != null)
                    m_skillFinish();

                castEnhancement();

                m_isFinished = true;
            }
        }
        else
        {
            if (m_loop)
                startSkill();
            else
            {
                Destroy(gameObject);
            }
        }

        return;
    }

    private void castEnhancement()
    {
        List<BattleUnitController> target_list = null;
        // Player casters buff the hero list and enemy casters the enemy list; any other camp
        // leaves the list null, and nothing is cast.
        switch (m_parentController.BattleUnitCamp)
        {
            case BattleUnitController.UnitCamp.PLAYER:
                target_list = BattleContorller.Instance.BattleHeroList;
                break;

            case BattleUnitController.UnitCamp.ENEMY:
                target_list = BattleContorller.Instance.BattleEnemyList;
                break;
        }

        if (target_list != null)
        {
            foreach (BattleUnitController target in target_list)
            {
                // Every unit gets its own new enhancement on each cast, so a looping skill
                // attaches a new one each round.
                IzunaEnhancement enhancement = new IzunaEnhancement(target);
                target.enhancementAttach(enhancement);
            }
        }
    }

    public override void initialize()
    {
        if (m_skillTarget != null)
        {
            //Record the location which skill should shoot off
            if (m_skillTarget.ObjectList.Count > 0)
            {
                m_startPos = m_skillTarget.ObjectList[0].transform.position;
            }
            else if (m_skillTarget.PosList.Count > 0)
            {
                m_startPos = m_skillTarget.PosList[0];
            }
        }
    }

    public void startSkill()
    {
        m_isFinished = false;
        m_startEffect.SetActive(true);
        // Static, so all enhancements share whichever prefab the most recently started skill set.
        IzunaAugmentSkill.IzunaEnhancement.m_izunaAugmentEffectPrefab = m_izunaAugmentEffectPrefab;
        if (m_parentController != null)
        {
            // x is scaled by m_width / 3 from its current value; 1.5 with a width of 6 gives 3. y
            // and z are unchanged.
            m_startEffect.transform.localScale = new Vector3(m_startEffect.transform.localScale.x / 3f * m_parentController.m_width,
                                                           m_startEffect.transform.localScale.y,
                                                           m_startEffect.transform.localScale.z);
            transform.position = m_parentController.transform.position;
        }
        else
        {
            transform.position = m_startPos;
        }
    }

    public class IzunaEnhancement : Enhancement
    {
        public static GameObject m_izunaAugmentEffectPrefab;

        private BattleUnitController m_parent;
        private GameObject m_effect;

        public IzunaEnhancement(BattleUnitController parent) : base(1013, 5f, new Enhance[] { new Enhance(Enhance.EnhancementType.ATK_MUTIPLE, 1f) })
        {
            m_parent = parent;
            // Registered as the base callbacks, so the aura exists only while the enhancement is
            // enabled.
            m_onEnable = Enable;
            m_onDisable = Disable;
        }

        public void Enable()
        {
            if (m_parent != null)
            {
                // Spawned at the unit with no rotation, then bound with setParent so it follows
                // and resizes to that unit.
                m_effect = FXHandler.Instance.CreateFX(m_izunaAugmentEffectPrefab,
                                                        m_parent.transform.position,
                                                        Quaternion.Euler(Vector3.zero));

                m_effect.GetComponent<IzunaAugmentEffect>().setParent(m_parent);
            }
        }

        public void Disable()
        {
            // Null when Enable had no parent or never ran, in which case there is nothing to
            // remove.
            if (m_effect != null)
            {
                MonoBehaviour.Destroy(m_effect.gameObject);
            }
        }
    }
}
