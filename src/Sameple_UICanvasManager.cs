using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the canvases of the sample UI scene, so that a sample manager or panel can hide them all
/// before it shows its own.
/// </summary>
public class Sameple_UICanvasManager : MonoBehaviour
{
    static Sameple_UICanvasManager m_instance;

    public List<Canvas> canvasList = new List<Canvas>();

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    /// <summary>
    /// Without a canvas manager in the scene there is nothing to hide.
    /// </summary>
    public static void HideAllCanvas()
    {
        if (m_instance == null)
        {
            return;
        }

        foreach (Canvas canvas in m_instance.canvasList)
        {
            if (canvas != null)
            {
                canvas.gameObject.SetActive(false);
            }
        }
    }
}
