/*
 * Stage selector that treats each child of Select as one stage and keeps exactly one of them
 * active, moving between them with clamped left and right buttons. Initialize must run before the
 * panel is shown, since OnShow and the buttons read the stage array it fills.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex;

public class SampleUI_PVE_Panel : UIPanelBase {

    public GameObject Select;

    static SampleUI_PVE_Panel m_instance;

    GameObject[] stageList;

    int stageIndex = 0;

    public static SampleUI_PVE_Panel Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        // The most recently awakened instance becomes the one Instance returns.
        m_instance = this;
    }

	// Use this for initialization
	void Start () 
    {
	
	}

    public override void Initialize()
    {
        int num = Select.transform.childCount;

        stageList = new GameObject[num];

        //装载
        for (int i = 0; i < num; i++ )
        {
            stageList[i] = Select.transform.GetChild(i).gameObject;
        }

    }

	// Update is called once per frame
	void Update () {
	
	}

    void showStage(int index)
    {
        for(int i = 0;i < stageList.Length; i++)
        {
            if (i == index)
                stageList[i].SetActive(true);
            else
            {
                stageList[i].SetActive(false);
            }
        }

    }


    protected override void OnShow()
    {
        Sameple_UICanvasManager.HideAllCanvas();

        UIManagerInstance.ActiveUI(true);

        SampleUI_ExtendPanel.Instance.ActiveUI(true, false);

        // Starts on the last stage; with three stages the index is 2.
        stageIndex = stageList.Length - 1;
        showStage(stageIndex);


    }

    public void OnToRight_Click()
    {
        stageIndex++;
        // Clamps rather than wraps: with three stages, right clicks stay at 2, and left clicks
        // likewise stop at 0.
        if (stageIndex >= stageList.Length)
            stageIndex = stageList.Length - 1;

        showStage(stageIndex);

    }
    public void OnToLeft_Click()
    {
        stageIndex--;
        if (stageIndex < 0)
            stageIndex = 0;

        showStage(stageIndex);

    }

    public void OnOut_Click()
    {
        SampleUI_GameHall.Instance.Show();
    }

}
