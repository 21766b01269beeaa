/// <summary>
/// An enhancement attached to a battle unit, with the time it has been attached (reset when it is
/// attached again).
/// </summary>
public class EnhancementStatus
{
    public Enhancement m_enhancement;
    public float m_time;

    public EnhancementStatus(Enhancement enhancement)
    {
        m_enhancement = enhancement;
        m_time = 0;
    }
}
