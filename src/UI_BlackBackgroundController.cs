/*
 * Keeps a stack of class names for the pop-ups now shown and places one shared background directly
 * behind the newest of them. AddToPopShowStack and RemoveFromPopUpShowStack maintain the stack.
 * UpdateBackground reparents the background under PopUps just below the top pop-up, or hides it
 * when the stack is empty. A click on the background hides that top pop-up. Awake runs Initialize,
 * which creates the list and sets the static instance.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

//資料管理
public class UI_BlackBackgroundController : MonoBehaviour, IBlackGroundOnClick
{
    public GameObject BlackBackground;
    public GameObject PopUps;

    /// <summary>
    /// Set by the first controller to initialize; later ones leave it unchanged.
    /// </summary>
    private static UI_BlackBackgroundController m_instance;
    public static UI_BlackBackgroundController Instance{ get { return m_instance; } }

    /// <summary>
    /// Newest name last; duplicates are allowed.
    /// </summary>
    private List<string> m_popUpShowList;

    #region IBlackGroundOnClick
    /// <summary>
    /// 按下背景幕後應該發生的事件
    /// </summary>
    public void ResetBackground()
    {
        if (BlackBackground == null)
            return;
        BlackBackground.transform.SetParent(this.transform);
        ShowBackground(false);
    }

    public void UpdateBackground()
    {
        var lastShowPopUp = GetLastShowPopUp();
        if (lastShowPopUp != null)
        {
            ShowBackground(true);
            setBackgroundTransform(lastShowPopUp.gameObject);
        }
        else
        {
            ShowBackground(false);
            ResetBackground();
        }
    }

    private void setBackgroundTransform(GameObject targetPopup)
    {
        if (BlackBackground == null || targetPopup == null || PopUps == null)
        {
            return;
        }
        
        // Parking under the controller first means the SetParent below always changes parent,
        // which in Unity makes the background the last child of PopUps. The pop-up's index read
        // next is therefore below the background's, and moving the background to that index puts
        // it just before the pop-up. For example, with the pop-up at 2 and the background appended
        // at 4, the background moves to 2 and the pop-up shifts to 3.
        if (BlackBackground.transform.parent != this.transform)
        {
            ResetBackground();
            ShowBackground(true);
        }
        BlackBackground.transform.SetParent(PopUps.transform, false);
        BlackBackground.transform.localScale = Vector3.one;
        var siblingIndex = targetPopup.transform.GetSiblingIndex();
        if(siblingIndex >= 0)
        {
            BlackBackground.transform.SetSiblingIndex(siblingIndex);
        }
    }

    /// <summary>
    /// 顯示其他圖層上的的按鈕用的
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowBackground(bool isShow)
    {
        if (BlackBackground == null)
        {
            return;
        }
        BlackBackground.SetActive(isShow);
    }

    public void BlackBackground_OnClick()
    {
        var lastShowPopUp = GetLastShowPopUp();
        if(lastShowPopUp != null)
        {
            if (lastShowPopUp.AnimationControl != null)
            {
                lastShowPopUp.Hide(true);
            }
            else
            {
                lastShowPopUp.Hide(true);
            }
        }
    }
    #endregion

    #region Pop Up background Control
    public void Initialize()
    {
        if (m_instance == null) m_instance = this;
        if(m_popUpShowList == null)
        {
            m_popUpShowList = new List<string>();
        }
    }

    /// <summary>
    /// 螢幕顯示的介面時加到Stack裡
    /// </summary>
    public void AddToPopShowStack(MultiUIPanelBase popUpPanel)
    {
        if(popUpPanel == null)
        {
            return;
        }
        // Panels whose converted name is empty are not tracked.
        var className = UI_MultiUIPanelConverter.ConvertToClassName(popUpPanel);
        if(className != string.Empty)
        {
            m_popUpShowList.Add(className);
        }
    }

    /// <summary>
    /// 隱藏視窗時從Stack裡移除
    /// </summary>
    /// <param name="popUpPanel"></param>
    public void RemoveFromPopUpShowStack(MultiUIPanelBase popUpPanel)
    {
        if(popUpPanel == null)
        {
            return;
        }
        var className = UI_MultiUIPanelConverter.ConvertToClassName(popUpPanel);
        // List.Remove drops only the first matching name, so a panel added twice needs two
        // removals.
        if (className != string.Empty && m_popUpShowList.Count > 0)
        {
            m_popUpShowList.Remove(className);
        }
    }

    /// <summary>
    /// 獲得剛剛介面已經打開的類別
    /// </summary>
    /// <returns>The last show pop up.</returns>
    public MultiUIPanelBase GetLastShowPopUp()
    {
        // Returns null when the stack is empty, otherwise the panel found for the last name.
        var index = m_popUpShowList.Count - 1;
        if(index >= 0 && index < m_popUpShowList.Count)
        {
            var lastClassName = m_popUpShowList[index];
            var lastPanel =UI_MultiUIPanelConverter.GetMultiUIPanelBase(lastClassName);
            return lastPanel;
        }
        return null;
    }
    #endregion

    void Awake()
    {
        Initialize();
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
