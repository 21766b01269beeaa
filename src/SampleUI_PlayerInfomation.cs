using UnityEngine;

/// <summary>
/// Only exposes the most recently awakened instance through Instance.
/// </summary>
public class SampleUI_PlayerInfomation : UIManager
{
    static SampleUI_PlayerInfomation m_instance;
    public static SampleUI_PlayerInfomation Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        // Set in Awake, so Instance is null before this object first wakes and points at the last
        // one woken if several exist.
        m_instance = this;
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

}
