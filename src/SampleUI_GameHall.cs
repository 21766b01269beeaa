using UnityEngine;

/// <summary>
/// The sample game hall screen, which the sample panels go back to.
/// </summary>
public class SampleUI_GameHall : UIManager
{
    static SampleUI_GameHall m_instance;
    public static SampleUI_GameHall Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }
}
