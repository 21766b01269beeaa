/*
 * Instantiates UI prefabs. For the battlefield container type, it parents each one under a
 * container assigned in the scene and resets it to unit scale. The scene instance registers itself
 * as the static Instance in Awake and clears it on destroy.
 */
using UnityEngine;

/// <summary>
/// 控制UI外觀
/// </summary>
public class UIHandler : MonoBehaviour
{
    #region 實踐單件模式
    private static UIHandler m_instance;
    #endregion

    #region 型態
    public enum ContainerType
    {
        BATTLEFIELD,
        HUD,
        COUNT,
    }
    #endregion

    #region 遊戲場景的UI
    public GameObject m_battleFiledContainer;
    #endregion

    #region 單件模式
    public static UIHandler Instance
    {
        get { return m_instance; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    #region 函式
    public GameObject CreateUI(GameObject prefab, ContainerType type)
    {
        GameObject ui = Instantiate(prefab);
        // HUD and COUNT have no case, so elements of those types come back unparented at the
        // prefab's own transform.
        switch (type)
        {
            case ContainerType.BATTLEFIELD:
                {
                    if (m_battleFiledContainer != null)
                    {
                        ui.transform.SetParent(m_battleFiledContainer.transform);
                        // SetParent keeps world scale by default, which changes the local scale.
                        // Resetting it to one makes the element take the container's scale.
                        ui.transform.localScale = Vector3.one;
                    }
                }
                break;
        }

        return ui;
    }
    #endregion
}
