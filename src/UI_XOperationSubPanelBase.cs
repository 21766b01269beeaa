/*
 * Base class for an operation's detail sub-panel, filled by setData from one XOperationBase
 * record. setData stores the record and the navigation callback, then runs the beforeSetData hook
 * and the localization pass. It next writes the name, description, time, image, timer and
 * navigation button, each only when present, and finally runs afterSetData. Subclasses extend the
 * hooks and may override isScrollVertical, and the navigation button's click hands the panel back
 * through the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;

public abstract class UI_XOperationSubPanelBase : MonoBehaviour
{
    private RectTransform _rectTransfrom;

    public Image imgMain;

    public Text txtName;

    public Text txtDesc;

    public Text txtTime;

    public UI_XOperation_Timer timer;

    public XOperationBase data;

    public System.Action<UI_XOperationSubPanelBase> navigationCallback;

    public Button btnNavigation;

    /// <summary>
    /// Looked up once on first access and then cached.
    /// </summary>
    public RectTransform rectTransform
    {
        get
        {
            if (_rectTransfrom == null)
            {
                _rectTransfrom = GetComponent<RectTransform>();
            }
            return _rectTransfrom;
        }
    }

    public virtual void replaceLocalizationText()
    {
        LocalizationText.replaceAllTextUnderGameObject(this.gameObject);
    }

    public void setData(XOperationBase data, System.Action<UI_XOperationSubPanelBase> navigationCallback)
    {
        this.navigationCallback = navigationCallback;
        this.data = data;

        beforeSetData(data);

        replaceLocalizationText();

        // These strings are written after the localization pass, so they overwrite whatever that
        // pass put in these fields.
        if (txtName != null)
        {
            txtName.text = data.strName;
        }

        if (txtDesc != null)
        {
            txtDesc.text = data.strDesc;
        }

        if (txtTime != null)
        {
            txtTime.text = data.strTime;
        }

        if (imgMain != null)
        {
            // An http prefix selects download; both the check and the download read pic.
            if (data.pic.StartsWith("http"))
            {
                ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, imgMain, data.pic);
            }
            else
            {
                imgMain.sprite = ImageLoader.LoadOtherPic(data.pic);
            }
        }


        if (timer != null)
        {
            timer.setData(data);
        }

        if (btnNavigation != null)
        {
            // The button is shown only when the record's clickAction is not None.
            btnNavigation.gameObject.SetActive(data.clickAction != NavigationType.None);
        }

        afterSetData(data);
    }

    protected virtual void beforeSetData(XOperationBase data)
    {

    }

    protected virtual void afterSetData(XOperationBase data)
    {

    }

    public void onClick_navigation()
    {
        if (navigationCallback != null)
        {
            navigationCallback(this);
        }
    }

    /// <summary>
    /// Defaults to vertical scrolling; subclasses override it to report otherwise.
    /// </summary>
    public virtual bool isScrollVertical()
    {
        return true;
    }
}
