/*
 * A bullet that dazes and damages what it hits. When it dies, it stops, turns off its collider and
 * fades its sprite out before it goes away. Dead starts fadeOut, which drops the alpha from 1 to 0
 * over m_fadeOutTime, then destroys or deactivates the object and calls bulletDead.
 */
using System.Collections;
using UnityEngine;

public class KuSaNaGiNoTsuRuGi_Unit : BulletSkillUnit
{
    [SerializeField] private Collider2D m_collider;

    [SerializeField] private SpriteRenderer m_spriteRender;

    public float m_fadeOutTime = 0.75f;

    public override void Start()
    {
        base.Start();
        // Assigned after base.Start, so this handler is what m_onHit holds once Start completes.
        m_onHit = stunAndHit;
    }

    private void stunAndHit(GameObject target)
    {
        BattleUnitController target_controller = target.gameObject.GetComponent<BattleUnitController>();
        if (target_controller != null)
        {
            target_controller.dazed(3f);

            BaseSkill.hitFunction(m_parentController,
                                  target_controller,
                                  m_bulletDamageMultiple,
                                  m_bulletDamageAdd,
                                  AtkAttri.NORMAL);
        }
        return;
    }

    private IEnumerator fadeOut()
    {
        float timeCounter = 0;
        bool end = false;
        while (!end)
        {
            if (timeCounter <= m_fadeOutTime)
            {
                timeCounter += Time.deltaTime;

                // The counter can pass m_fadeOutTime on the last step, and Lerp clamps to 0 then;
                // with 0.75 seconds, alpha is 0.5 after 0.375 seconds.
                float alpha = Mathf.Lerp(1, 0, timeCounter / m_fadeOutTime);
                m_spriteRender.color = new Color(1, 1, 1, alpha);

                yield return null;
            }
            else
            {
                // The alpha is set to exactly zero once the time has run out.
                m_spriteRender.color = new Color(1, 1, 1, 0);
                end = true;
            }
        }

        // Destroy takes effect at the end of the frame, so bulletDead still runs in both branches.
        if (m_removeAfterDead)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
        bulletDead();
    }

    public override void Dead()
    {
        // The collider goes off first so the bullet cannot hit anything while it fades.
        m_collider.enabled = false;
        m_movingSpeed = 0f;
        m_movingAcceleration = 0f;
        StartCoroutine(fadeOut());
        return;
    }
}
