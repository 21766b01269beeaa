/*
 * Each frame, writes the newest lines from the shared debug container into this object's Text,
 * newest first, up to m_maxShowLine lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMessageInfo : MonoBehaviour
{

    public int m_maxShowLine = 9;

    private Text m_textBox;
    private DebugMessageContainer m_container;

    void Start()
    {
        m_textBox = GetComponent<Text>();
        m_container = DebugMessageContainer.GetInstance;
    }

    void Update()
    {
        string text = string.Empty;
        var containerCount = m_container.getListCount();
        var maxLoop = containerCount < m_maxShowLine ? containerCount : m_maxShowLine;
        for (int i = 0; i < maxLoop; ++i)
        {
            // Reads backward from the last entry. With 12 stored lines and 9 shown, indexes 11
            // down to 3 are joined.
            text += m_container.getTargetIndex(containerCount-1-i);
        }
        m_textBox.text = text;
    }
}
