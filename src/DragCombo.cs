/// <summary>
/// Holds a drag combo's count, its kind and an end value, fixed at construction and read through
/// getters, and renders the count and kind as a short label in ToString.
/// </summary>
public class DragCombo
{
    public enum DragComboType
    {
        ERROR,
        SAME_KIND,
        STRAIGHT
    }

    private int m_count;
    private int m_endValue;
    private DragComboType m_dragComboType;

    public DragCombo(int count, DragComboType type, int endValue)
    {
        m_count = count;
        m_dragComboType = type;
        m_endValue = endValue;
    }

    /// <summary>
    /// comboを取得します
    /// </summary>
    public int Count { get { return m_count; } }

    /// <summary>
    /// 終端の値を取得します
    /// </summary>
    public int EndValue { get { return m_endValue; } }

    /// <summary>
    /// comboのタイプを取得します
    /// </summary>
    public DragComboType ComboType { get { return m_dragComboType; } }


    public override string ToString()
    {
        string str = string.Empty;
        // SAME_KIND gives "L" plus the count and STRAIGHT gives "S" plus it, so a count of 5
        // yields "L5" or "S5".
        switch (m_dragComboType)
        {
            case DragComboType.SAME_KIND:
                str = "L" + m_count;
                break;
            case DragComboType.STRAIGHT:
                str = "S" + m_count;
                break;
            case DragComboType.ERROR:
                // ERROR writes one "x" per count, comma-separated with no trailing comma: a count
                // of 3 gives "x,x,x", and a count of 0 leaves the empty string.
                for (int i = 0; i < m_count; i++)
                {
                    str += "x";
                    if (i != m_count - 1)
                    {
                        str += ",";
                    }
                }
                break;
        }
        return str;
    }
}
