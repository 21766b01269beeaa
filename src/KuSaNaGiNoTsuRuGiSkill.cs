/*
 * Plays a Spine effect animation at the target position. The animation's events switch an attack
 * collider on and off, and every unit it touches is dazed and damaged. initialize records the
 * start position and wires the animation event callbacks and the collider's hit handler.
 * startSkill moves there, activates the animation object and holds the animator off for two
 * frames. Update treats the animation object deactivating as the end, calls m_skillFinish, and
 * then restarts or destroys.
 */
using System.Collections;
using UnityEngine;

public class KuSaNaGiNoTsuRuGiSkill : BaseSkill
{
    [SerializeField] private SkeletonAnimator m_effectAnim;
    [SerializeField] private SpineAnimationEvent m_effectAnimEvent;

    [SerializeField] private SkillAttackCollider m_collider;

    public bool m_loop;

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
            if (!m_effectAnim.gameObject.activeSelf)
            {
                if (m_skillFinish != null)
                    m_skillFinish();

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

    /// <summary>
    /// The part up to the first yield runs inside StartCoroutine, so with count 2 the animator is
    /// off for the current frame and the next, and is enabled again on the frame after that.
    /// </summary>
    private IEnumerator delaySpineAnim(SkeletonAnimator anim, int count)
    {
        anim.enabled = false;
        for (int i = 0; i < count; i++)
        {
            yield return null;
        }
        anim.enabled = true;
        yield break;
    }

    private void damageOn()
    {
        m_collider.gameObject.SetActive(true);
        return;
    }

    private void damageOff()
    {
        m_collider.gameObject.SetActive(false);
        return;
    }

    private void stunAndHit(GameObject target)
    {
        BattleUnitController target_controller = target.GetComponent<BattleUnitController>();
        if (target_controller != null)
        {
            // The target is dazed before normal-attribute damage is taken from the owner's stats.
            target_controller.dazed(3f);

            BaseSkill.hitFunction(m_parentController,
                                  target_controller,
                                  m_skillDamageMultiple,
                                  m_skillDamageAdd,
                                  AtkAttri.NORMAL);
        }
        return;
    }

    public override void initialize()
    {
        if (m_skillTarget != null)
        {
            if (m_skillTarget.ObjectList.Count > 0)
            {
                m_startPos = m_skillTarget.ObjectList[0].transform.position;
            }
            else if (m_skillTarget.PosList.Count > 0)
            {
                m_startPos = m_skillTarget.PosList[0];
            }
        }

        // Attack timing comes only from the animation events, which switch the collider through
        // these handlers.
        m_effectAnimEvent.m_attackOn = damageOn;
        m_effectAnimEvent.m_attackOff = damageOff;
        m_collider.m_onHit = stunAndHit;

        // The collider only learns its owner when there is a parent.
        if (m_parentController != null)
            m_collider.setParent(m_parentController);
        return;
    }

    public void startSkill()
    {
        m_isFinished = false;
        // Each restart returns to the position recorded by initialize.
        transform.position = m_startPos;
        m_effectAnim.gameObject.SetActive(true);
        StartCoroutine(delaySpineAnim(m_effectAnim, 2));
        return;
    }
}
