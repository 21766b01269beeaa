/*
 * Shows the skill description tooltip while the pointer is held down on this object and hides it
 * on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_SkillDesToolTip : MonoBehaviour,
                                  IPointerDownHandler,
                                  IPointerUpHandler {
    private static UI_SkillDesToolTip m_instance;
    public static UI_SkillDesToolTip Instance { get { return m_instance; } }

    public GameObject parent;
    public void OnPointerUp(PointerEventData eventData) {
        ToolTip.Instance.Show(false);
    }

    /// <summary>
    /// The content is loaded fresh on each press and placed against the RectTransform of the parent
    /// field. The local named parent hides that field inside this method.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        //讀取訊息內容panel
        GameObject content = ToolTipContent.LoadContent(ToolTipContentName.SkillDescription);
        RectTransform parent = this.parent.GetComponent<RectTransform>();
        ToolTip.Instance.Show(true, parent, content);
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
