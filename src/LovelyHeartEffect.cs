/*
 * Gives every renderer in its assigned list the same sorting layer name.
 */
using UnityEngine;

public class LovelyHeartEffect : MonoBehaviour
{
    [SerializeField] private Renderer[] m_renderList;

    public void setlayerName(string layerName)
    {
        foreach (Renderer render in m_renderList)
        {
            render.sortingLayerName = layerName;
        }
    }
}
