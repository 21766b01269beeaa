/*
 * Spawns effect prefabs and parents them under an optional container object, so every effect
 * created here can later be destroyed together. The scene instance registers itself as the static
 * Instance in Awake and clears it on destroy.
 */
using UnityEngine;

/// <summary>
/// 控制特效UI
/// </summary>
public class FXHandler : MonoBehaviour
{
    /// <instance/>
    private static FXHandler m_instance;
    public static FXHandler Instance { get { return m_instance; } }

    /// <container/>
    public GameObject m_container;
    private void Awake()
    {
        m_instance = this;
    }
    private void OnDestroy()
    {
        m_instance = null;
    }

    public GameObject CreateFX(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        GameObject notation = Instantiate(prefab, pos, rot) as GameObject;
        if (m_container != null) notation.transform.SetParent(m_container.transform);
        return notation;
    }

    public GameObject CreateSkill(GameObject prefab)
    {
        // Skills always spawn at the world origin moved to z = -5 with no rotation, while CreateFX
        // uses the position and rotation the caller gives.
        GameObject notation = Instantiate(prefab, new Vector3(0.0f, 0.0f, -5.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
        if (m_container != null) notation.transform.SetParent(m_container.transform);
        return notation;
    }

    public void destroyAllFx()
    {
        if (m_container != null)
        {
            // Only direct children of the container are destroyed. Effects created while the
            // container was null were never parented, so they stay.
            foreach (Transform trans in m_container.transform)
            {
                Destroy(trans.gameObject);
            }
        }
    }
}
