/*
 * Toggle button that shows its on/off state through the image material and a localised label. init
 * stores the start value and a callback without firing it. Clicking flips the state, redraws it
 * and then reports the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class On_Off_Switcher : MonoBehaviour {

    public Text txtBtnText;
    public Image imgBtnImage;

    private bool m_status;

    public bool status
    {
        get{
            return m_status;
        }
        set {
            // Setting status in code redraws the button but never invokes the click callback.
            m_status = value;

            renew();
        }
    }

    private System.Action<bool> onClickCallback;

    public void init(bool initValue, System.Action<bool> onClickCallback)
    {
        // The field is assigned directly, so initialising does not notify the callback.
        m_status = initValue;
        this.onClickCallback = onClickCallback;

        this.renew();
    }



    public void OnClick()
    {
        m_status = !m_status;
        
        renew();

        // The callback is optional. A switcher used without init, or given a null callback, just
        // toggles visually.
        if (onClickCallback != null)
        {
            onClickCallback (m_status);
        }
    }

    public void renew()
    {
        if (m_status)
        {
            // On uses the normal material and the "Switcher_On" text. Off uses the greyscale
            // material and the "Switcher_Off" text.
            UI_Utility.ChangeImageMaterial(imgBtnImage, MaterialName.GreyScaleMat_Normal);
            txtBtnText.text = PanelContentExcelManager.GetContentText("Switcher_On");
        }
        else
        {
            UI_Utility.ChangeImageMaterial(imgBtnImage, MaterialName.GreyScaleMat_GreyScale);
            txtBtnText.text = PanelContentExcelManager.GetContentText("Switcher_Off");
        }
    }

	void Awake () {
	
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
