/*
 * Plays a set of particle systems in front of the caster, opens an attack collider for a timed
 * window, and dims the battlefield through the battle controller's black mask while it runs. Start
 * calls initialize, which places the object and wires the collider to the caster, and then
 * startSkill, which plays the particles, starts the hit coroutine and opens the mask. Update polls
 * the particles every frame. When none is playing, it fades the mask out with the same MaskCaller,
 * turns the collider off and marks the skill finished. On the next frame it restarts if looping
 * and otherwise destroys itself.
 */
using System.Collections;
using UnityEngine;

public class InfernoFlameSkill : BaseSkill
{
    [SerializeField] private ParticleSystem[] m_particles;
    [SerializeField] private SkillAttackCollider m_collider;

    [SerializeField] private float m_hitDelay;
    /// <summary>
    /// Seconds the collider stays active once the hit delay has passed.
    /// </summary>
    [SerializeField] private float m_hitTime = 2f;
    /// <summary>
    /// Range for the random upward knockback: x is the minimum and y the maximum.
    /// </summary>
    [SerializeField] private Vector2 m_knockedHeight = new Vector2(5f, 25f);

    [SerializeField] private bool m_loop;

    /// <summary>
    /// Created fresh by each startSkill; the same instance must reach blackMaskFadeOut so the
    /// controller can match it to the mask it opened.
    /// </summary>
    private MaskCaller m_selfCaller;

    void Start()
    {
        initialize();
        startSkill();
    }

    void Update()
    {
        if (!m_isFinished)
        {
            //Wait for all particle stopping and closing the black mask and collider
            bool off = true;
            foreach (ParticleSystem par in m_particles)
            {
                if (!par.isStopped)
                {
                    off = false;
                    break;
                }
            }

            if (off)
            {
                BattleContorller.Instance.blackMaskFadeOut(m_selfCaller);
                m_collider.gameObject.SetActive(false);

                m_isFinished = true;
            }
        }
        else
        {
            // A looping skill restarts on the frame after it finishes, with a new mask caller and
            // a new hit coroutine each round.
            if (m_loop)
                startSkill();
            else
            {
                Destroy(gameObject);
            }
        }

        return;
    }

    private IEnumerator startHit()
    {
        // A zero or negative delay skips the wait, so the collider opens on the same frame the
        // skill starts.
        if (m_hitDelay > 0)
            yield return new WaitForSeconds(m_hitDelay);

        m_collider.gameObject.SetActive(true);

        yield return new WaitForSeconds(m_hitTime);

        m_collider.gameObject.SetActive(false);

        yield break;
    }

    private void OnHit(GameObject target)
    {
        // Hits only do anything when the skill has an owner, whose stats hitFunction uses.
        if (m_parentController != null)
        {
            BattleUnitController target_pc = target.GetComponent<BattleUnitController>();
            if (target_pc != null)
            {
                // Knockback is purely vertical; with the default range the height falls between 5
                // and 25.
                target_pc.knocked(new Vector2(0, Random.Range(m_knockedHeight.x, m_knockedHeight.y)));

                BaseSkill.hitFunction(m_parentController,
                                      target_pc,
                                      m_skillDamageMultiple,
                                      m_skillDamageAdd,
                                      AtkAttri.MAGIC);
            }
        }

        return;
    }

    void startSkill()
    {
        foreach (ParticleSystem par in m_particles)
        {
            par.Play();
        }
        StartCoroutine(startHit());

        // Cleared so Update polls the particles again instead of restarting or destroying at once.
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
            // The skill appears 10 units ahead of the caster along its facing; for a caster at x =
            // 3 facing left, x becomes -7, and y and z are copied.
            float distance_x_scale = 10f; //default distance_x_scale for location calculate
            transform.position = new Vector3(m_parentController.transform.position.x + distance_x_scale * (m_facingRight ? 1 : -1),
                                             m_parentController.transform.position.y,
                                             m_parentController.transform.position.z);

            m_collider.setParent(m_parentController);
            m_collider.m_onHit = OnHit;
        }

        // The collider starts off and only startHit turns it on.
        m_collider.gameObject.SetActive(false);
        foreach (ParticleSystem par in m_particles)
        {
            par.gameObject.SetActive(true);
            // Looping is forced off and each system is stopped, so every system eventually reports
            // isStopped, which Update needs before it can end the skill.
            par.loop = false;
            par.Stop();
        }
    }

    public override void setRenderLayer(string layerName)
    {
        foreach (ParticleSystem par in m_particles)
        {
            ParticleSystemRenderer renderer = par.GetComponent<ParticleSystemRenderer>();
            renderer.sortingLayerName = layerName;
        }
    }
}
