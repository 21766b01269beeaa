/*
 * Keeps an effect on a battle unit and resizes its two child effects to that unit's size every
 * frame. initialize records the children's starting local scales, both from Start and whenever
 * setParent gets a unit. Update derives each frame's scale from those recorded values rather than
 * the current one, so the resizing does not compound.
 */
using UnityEngine;

public class IzunaAugmentEffect : MonoBehaviour
{
    [SerializeField] private GameObject m_loopEffect;
    [SerializeField] private GameObject m_hitEffect;

    public BattleUnitController m_parent;

    /// <summary>
    /// Baseline scales, treated as fitting a unit of width 3.
    /// </summary>
    private Vector3 m_origLoopScale;
    private Vector3 m_origHitScale;

    void Start()
    {
        initialize();
    }

    void Update()
    {
        if (m_parent != null)
        {
            transform.position = m_parent.transform.position;

            // x and y scale with Width / 3; an original scale of 1 on a unit of width 6 becomes 2.
            // z is kept.
            m_loopEffect.transform.localScale = new Vector3(m_origLoopScale.x / 3f * m_parent.Width,
                                                            m_origLoopScale.y / 3f * m_parent.Width,
                                                            m_origLoopScale.z);
            // The effect sits at the unit's Height in local y, and its x and z are kept.
            m_loopEffect.transform.localPosition = new Vector3(m_loopEffect.transform.localPosition.x,
                                                             m_parent.Height,
                                                             m_loopEffect.transform.localPosition.z);

            m_hitEffect.transform.localScale = new Vector3(m_origHitScale.x / 3f * m_parent.Width,
                                                           m_origHitScale.y / 3f * m_parent.Width,
                                                           m_origHitScale.z);
            m_hitEffect.transform.localPosition = new Vector3(m_hitEffect.transform.localPosition.x,
                                                             m_parent.Height,
                                                             m_hitEffect.transform.localPosition.z);
        }
        
    }

    /// <summary>
    /// A null parent stops the following and leaves the effect at its last position.
    /// </summary>
    public void setParent(BattleUnitController parent)
    {
        m_parent = parent;
        if(m_parent != null)
        {
            initialize();
        }
    }

    public void initialize()
    {
        m_origLoopScale = m_loopEffect.transform.localScale;
        m_origHitScale = m_hitEffect.transform.localScale;

        return;
    }
}
