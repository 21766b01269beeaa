using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A filled bar (m_bar.fillAmount from 0 to 1) with an optional trailing bar behind it: when the
/// value drops, m_delayBar keeps showing the old value and slides down to the new one at
/// m_delaySpeed per second. SetDelayBarValue sets the trailing bar to a fixed value instead.
/// </summary>
public class BarControl : MonoBehaviour
{
    [SerializeField]
    protected Image m_bar;
    [SerializeField]
    protected Image m_delayBar;
    public float m_delaySpeed = 0.5f;

    protected float oldBarValue = 1f;
    protected bool isDelaying = false;

    /// <summary>
    /// Returns the value that was set.
    /// </summary>
    public virtual float SetBarValue(float barValue)
    {
        if (m_bar != null)
        {
            m_bar.fillAmount = barValue;
        }
        if (m_delayBar != null)
        {
            if (barValue < oldBarValue)
            {
                if (!isDelaying)
                {
                    m_delayBar.fillAmount = oldBarValue;
                }
                isDelaying = true;
            }
            else
            {
                m_delayBar.fillAmount = barValue;
                isDelaying = false;
            }
        }
        oldBarValue = barValue;
        return barValue;
    }

    public void SetDelayBarValue(float barValue)
    {
        isDelaying = false;
        if (m_delayBar != null)
        {
            m_delayBar.fillAmount = barValue;
        }
    }

    public virtual void Update()
    {
        if (isDelaying && m_delayBar != null)
        {
            float target = (m_bar != null) ? m_bar.fillAmount : oldBarValue;
            m_delayBar.fillAmount = Mathf.MoveTowards(m_delayBar.fillAmount, target, m_delaySpeed * Time.deltaTime);
            if (m_delayBar.fillAmount <= target)
            {
                isDelaying = false;
            }
        }
    }
}
