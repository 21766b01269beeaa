/*
 * Shows one shared tooltip panel. A content GameObject passed by the caller replaces any earlier
 * content as a child of the tooltip. The background is then sized to fit that content or to given
 * dimensions. The panel is placed beside a target RectTransform, at a given position, or centred.
 * Display goes through ShowNextFrame on CoroutineRunner, so showing takes effect one frame later
 * while hiding is immediate. Instance refers to the component whose Awake ran last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ToolTip : MonoBehaviour
{
    private static ToolTip m_instance = null;
    public static ToolTip Instance { get { return m_instance; } }

    private enum ShowSide
    {
        None = 0,
        Center,
        Right,
        Left,
        Custom,
    }

    /// <summary>
    /// Padding added on each side, so the background grows by twice this value in each dimension.
    /// </summary>
    public const float AUTO_ADJUST_HEIGHT_SIDE_SPACE = 5f;                      // 上下多出來的空白
    public const float AUTO_ADJUST_WIDTH_SIDE_SPACE = 5f;                      // 左右多出來的空白

    public bool CloseWhenClickAgain = true;

    private bool m_isShow = false;
    public bool IsShow { get { return m_isShow; } }

    private GameObject m_content = null;            // 內容

    private RectTransform m_rectTransform = null;
    /// <summary>
    /// Resolves the RectTransform lazily on first access and caches it; the setter lets callers
    /// substitute another one.
    /// </summary>
    public RectTransform Rect { get { if (m_rectTransform == null) { m_rectTransform = this.GetComponent<RectTransform>(); } return m_rectTransform; } set { m_rectTransform = value; } }
    public Canvas MainCanvas;
    public Image Background; public RectTransform BackgroundRect { get { if (Background == null) { return null; } return Background.transform as RectTransform; } }

    private ShowSide m_showSide = ShowSide.None;

    private void Awake()
    {
        m_instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        Show(false);

        if (MainCanvas == null)
        {
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Destroys the previous content through UI_PrefabLoader before adopting the new one, so only
    /// the latest content stays under the tooltip; passing null just clears it. Reparenting with
    /// worldPositionStays false keeps the content's local layout.
    /// </summary>
    private void setContent(GameObject content)
    {
        if (m_content != null)
        {
            UI_PrefabLoader.DestroyGameObject(m_content.gameObject);
        }
        m_content = null;
        if (content != null)
        {
            m_content = content;
            m_content.transform.SetParent(this.transform, false);
        }
    }

    /// <summary>
    /// Places the tooltip right of the target if the screen space there is at least the background
    /// width, else left under the same test, else at the origin. For example, with a camera 1080 px
    /// wide, a target at x 500 that is 100 wide, and a background 300 wide, right space is 1080
    /// minus 550, or 530, so x becomes 500 + 50 + 150 = 700.
    /// </summary>
    private void adjustPosition(RectTransform targetRect, Vector3 offset)
    {
        // Without a canvas or a background nothing is moved, and the previous placement stays.
        if (MainCanvas == null || BackgroundRect == null)
        {
            return;
        }

        if (targetRect == null)
        {
            Rect.anchoredPosition = new Vector3(0, 0, 0);
            m_showSide = ShowSide.Center;
        }
        else
        {
            Camera camera = Camera.main;
            if (camera != null)
            {
                // 讓他掛在最上
                this.transform.SetAsLastSibling();

                // The target's world position is projected to screen pixels, and those pixel
                // values are used directly as the anchored position.
                Vector2 screenPoint = camera.WorldToScreenPoint(targetRect.position);

                // 看目標是在左邊還是右邊
                // 右邊
                float rightSpace = Mathf.Abs((camera.pixelWidth) - (screenPoint.x + (targetRect.rect.width * 0.5f)));
                if (rightSpace >= BackgroundRect.rect.width)
                {
                    float x = screenPoint.x + (targetRect.rect.width * 0.5f) + (BackgroundRect.rect.width * 0.5f);
                    float y = screenPoint.y;

                    Vector3 loc = new Vector3(x, y, 0);
                    Rect.anchoredPosition3D = loc + offset;
                    m_showSide = ShowSide.Right;
                    return;
                }

                // 左邊
                float leftSpace = Mathf.Abs((screenPoint.x) - (targetRect.rect.width * 0.5f));
                if (leftSpace >= BackgroundRect.rect.width)
                {
                    float x = screenPoint.x - (targetRect.rect.width * 0.5f) - (BackgroundRect.rect.width * 0.5f);
                    float y = screenPoint.y;

                    Vector3 loc = new Vector3(x, y, 0);
                    Rect.anchoredPosition3D = loc + offset;
                    m_showSide = ShowSide.Left;
                    return;
                }

                // 保底
                Rect.anchoredPosition3D = new Vector3(0, 0, 0);
                m_showSide = ShowSide.Center;
            }
            else
            {
                Rect.anchoredPosition3D = new Vector3(0, 0, 0);
                m_showSide = ShowSide.Center;
            }
        }
    }

    // 調整背版高度
    private void adjustBackgroundWidthHeight(GameObject content)
    {
        if (content == null || BackgroundRect == null)
        {
            return;
        }

        RectTransform rectTransform = content.GetComponent<RectTransform>();
        // For example, content of 200 by 80 gives a background of 210 by 90. The content must
        // carry a RectTransform.
        BackgroundRect.sizeDelta = new Vector2(rectTransform.rect.width, rectTransform.rect.height) + new Vector2(AUTO_ADJUST_WIDTH_SIDE_SPACE * 2, AUTO_ADJUST_HEIGHT_SIDE_SPACE * 2);
    }

    #region API
    public void Show(bool isShow)
    {
        m_isShow = isShow;

        if (isShow == false)
        {
            if (this.gameObject.activeSelf == true)
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            if (this.gameObject.activeSelf == false)
            {
                this.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Started on CoroutineRunner rather than on this component, because Unity cannot start a
    /// coroutine on a MonoBehaviour whose GameObject is inactive, which is the case while the
    /// tooltip is hidden.
    /// </summary>
    public IEnumerator ShowNextFrame(bool isShow)
    {
        if (isShow)
        {
            yield return 0;
            this.Show(true);
        }
        else
        {
            this.Show(false);
        }
        yield break;
    }

    // 產生提示
    public void Show(bool isShow, RectTransform targetRect, GameObject content)
    {
        // The order matters: content is installed and the background sized from it before
        // adjustPosition reads the background width to choose a side.
        setContent(content);
        adjustBackgroundWidthHeight(content);
        adjustPosition(targetRect, new Vector3(0, 0, 0));

        CoroutineRunner.Instance.StartCoroutine(this.ShowNextFrame(isShow));
        return;
    }

    /// <summary>
    /// 產生提示
    /// </summary>
    /// <param name="isShow">是否要顯示</param>
    /// <param name="targetRect"></param>
    /// <param name="bg_width"></param>
    /// <param name="bg_height"></param>
    /// <param name="content"></param>
    public void Show(bool isShow, RectTransform targetRect, float bg_width, float bg_height, GameObject content)
    {
        // Sizing first lets adjustPosition compare the given width, not the previous one, against
        // the free space.
        if (BackgroundRect != null)
        {
            BackgroundRect.sizeDelta = new Vector2(bg_width, bg_height);
        }
        setContent(content);
        adjustPosition(targetRect, new Vector3(0, 0, 0));

        CoroutineRunner.Instance.StartCoroutine(this.ShowNextFrame(isShow));
        return;
    }

    /// <summary>
    /// Same as the overload above, with offset added to the side-chosen position; the centred
    /// fallbacks ignore the offset.
    /// </summary>
    public void Show(bool isShow, RectTransform targetRect, float bg_width, float bg_height, GameObject content, Vector3 offset)
    {
        if (BackgroundRect != null)
        {
            BackgroundRect.sizeDelta = new Vector2(bg_width, bg_height);
        }
        setContent(content);
        adjustPosition(targetRect, offset);

        CoroutineRunner.Instance.StartCoroutine(this.ShowNextFrame(isShow));
        return;
    }

    /// <summary>
    /// 產生提示
    /// </summary>
    /// <param name="isShow">是否要顯示</param>
    /// <param name="bg_width"></param>
    /// <param name="bg_height"></param>
    /// <param name="showPos"></param>
    /// <param name="content"></param>
    public void Show(bool isShow, float bg_width, float bg_height, Vector2 showPos, GameObject content)
    {
        if (BackgroundRect != null)
        {
            BackgroundRect.sizeDelta = new Vector2(bg_width, bg_height);
        }
        // Skips adjustPosition entirely, so showPos is used as given and the tooltip is not moved
        // above its siblings.
        Rect.anchoredPosition3D = new Vector3(showPos.x, showPos.y, 0);

        m_showSide = ShowSide.Custom;

        setContent(content);
        CoroutineRunner.Instance.StartCoroutine(this.ShowNextFrame(isShow));

        return;
    }
    #endregion
}
