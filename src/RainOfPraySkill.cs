/*
 * Heals units that touch a collider while a rain effect plays in front of the caster. startSkill
 * launches startEffect, a timed sequence. It fades a cloud sprite in, plays the particles, waits
 * m_hitDelay, keeps the collider on for m_keepTime, stops the particles, waits m_staticFadeOffset,
 * fades the cloud out and sets m_hitEnd. Update does nothing until m_hitEnd is set. It then waits
 * for every particle system, including the rain, to report stopped before finishing, after which
 * it restarts or destroys.
 */
using System.Collections;
using UnityEngine;

public class RainOfPraySkill : BaseSkill
{
    [SerializeField] private SpriteRenderer m_staticCloud;

    [SerializeField] private ParticleSystem[] m_particles;
    [SerializeField] private ParticleSystem m_rainDownParticle;
    [SerializeField] private SkillAttackCollider m_collider;

    /// <summary>
    /// Seconds for the cloud to fade, used for both fading in and fading out.
    /// </summary>
    [SerializeField] private float m_staticFadeTime = 0.4f;
    /// <summary>
    /// Seconds between stopping the particles and starting the cloud fade-out.
    /// </summary>
    [SerializeField] private float m_staticFadeOffset = 1.0f;

    [SerializeField] private float m_keepTime = 6.0f;
    [SerializeField] private float m_hitDelay = 1.5f;

    [SerializeField] private bool m_loop;
    /// <summary>
    /// Set only at the end of startEffect, so Update cannot finish while the sequence is still
    /// running.
    /// </summary>
    private bool m_hitEnd;

    void Start()
    {
        initialize();
        startSkill();
    }

    void Update()
    {
        if (!m_isFinished)
        {
            if (m_hitEnd)
            {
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
                    if (m_rainDownParticle.isStopped)
                        m_isFinished = true;
                }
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

    private void OnHit(GameObject target)
    {
        if (m_parentController != null)
        {
            BattleUnitController target_pc = target.GetComponent<BattleUnitController>();
            if (target_pc != null)
            {
                // The skill's multiple and add values are used as heal amounts, with the owner as
                // healer.
                BaseSkill.healFunction(m_parentController,
                                      target_pc,
                                      m_skillDamageMultiple,
                                      m_skillDamageAdd);
            }
        }

        return;
    }

    private IEnumerator staticCloud(bool fade)
    {
        float timeCounter = 0f;
        bool end = false;

        // Passing true fades in from 0 to 1, and false fades out from 1 to 0.
        float startAlpha = fade ? 0 : 1;
        float endAlpha = !fade ? 0 : 1;

        m_staticCloud.gameObject.SetActive(true);
        m_staticCloud.color = new Color(1, 1, 1, startAlpha);

        while (!end)
        {
            float alpha = 0f;

            if (timeCounter < m_staticFadeTime)
            {
                // The counter grows after each yield, so the first frame shows startAlpha; fading
                // in over 0.4 seconds gives 0.5 at 0.2 seconds.
                alpha = Mathf.Lerp(startAlpha, endAlpha, timeCounter / m_staticFadeTime);
                m_staticCloud.color = new Color(1, 1, 1, alpha);
            }
            else
            {
                m_staticCloud.color = new Color(1, 1, 1, endAlpha);
                end = true;
                break;
            }

            yield return null;
            timeCounter += Time.deltaTime;
        }

        yield break;
    }

    private IEnumerator startEffect()
    {
        m_hitEnd = false;
        // The cloud fades in alongside this sequence as a separate coroutine.
        StartCoroutine(staticCloud(true));

        foreach (ParticleSystem par in m_particles)
        {
            par.Play();
        }
        m_rainDownParticle.Play();

        //start delay
        if (m_hitDelay > 0)
            yield return new WaitForSeconds(m_hitDelay);

        //start collider
        m_collider.gameObject.SetActive(true);

        // With the defaults, the collider opens 1.5 seconds after the start and closes at 7.5
        // seconds, and the cloud starts fading out at 8.5 seconds.
        yield return new WaitForSeconds(m_keepTime);

        //stop collider
        m_collider.gameObject.SetActive(false);

        foreach (ParticleSystem par in m_particles)
        {
            par.Stop();
        }
        m_rainDownParticle.Stop();

        yield return new WaitForSeconds(m_staticFadeOffset);
        StartCoroutine(staticCloud(false));
        m_hitEnd = true;

        yield break;
    }

    void startSkill()
    {
        StartCoroutine(startEffect());
        // startEffect has already cleared m_hitEnd by this point, because its code up to the first
        // wait runs inside StartCoroutine.
        m_isFinished = false;
    }

    public override void initialize()
    {
        if (m_parentController != null)
        {
            // The rain appears 10 units ahead of the caster along its facing, at the caster's
            // height and depth.
            float distance_x_scale = 10f; //default distance_x_scale for location calculate
            transform.position = new Vector3(m_parentController.transform.position.x + distance_x_scale * (m_facingRight ? 1 : -1),
                                             m_parentController.transform.position.y,
                                             m_parentController.transform.position.z);

            m_collider.setParent(m_parentController);
            m_collider.m_onHit = OnHit;
        }

        // Everything starts hidden and stopped, and only startEffect shows or plays it.
        m_collider.gameObject.SetActive(false);
        m_staticCloud.gameObject.SetActive(false);
        foreach (ParticleSystem par in m_particles)
        {
            par.Stop();
        }
        m_rainDownParticle.Stop();
    }
}
