using UnityEngine;

/// <summary>
/// The sample screens' fold-out panel: shown or hidden like any sample manager, and shown either
/// folded out or folded in.
/// </summary>
public class SampleUI_ExtendPanel : UIManager
{
    static SampleUI_ExtendPanel m_instance;
    public static SampleUI_ExtendPanel Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// The part that shows only while the panel is folded out.
    /// </summary>
    public GameObject extendPart;

    void Awake()
    {
        m_instance = this;
    }

    public void ActiveUI(bool isActive, bool isExtend)
    {
        ActiveUI(isActive);
        if (extendPart != null)
        {
            extendPart.SetActive(isExtend);
        }
    }
}
