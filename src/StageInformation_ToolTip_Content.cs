/*
 * Fills a stage item tooltip. Both SetParameter overloads first write the shared item fields
 * through setBaseParameter and then switch the price widgets on or off. The overload that takes a
 * resource sprite and a price shows ResourcePicture, Price and RequiredLevelLabel and hides
 * LevelLabel; the shorter overload does the reverse. Either call therefore leaves a complete
 * layout, whatever an earlier call showed. Each widget reference is optional and is skipped when
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageInformation_ToolTip_Content : MonoBehaviour {

    public Image ItemPicture;
    public Image ItemFrame;
    public Text ItemName;
    public Text RequiredLevel;
    public Text ItemAttribute;
    public Image ResourcePicture;
    public Text Price;
    public Text RequiredLevelLabel;	
	public Text LevelLabel;

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
	}

    void Update()
    {

    }

    // 包含資源的
    public void SetParameter(Sprite _itemPic, Sprite _itemFrame, string _itemName, string _requiedLevel, string _itemAttribute, Sprite _resourcePic, string _price) {
        setBaseParameter(_itemPic, _itemFrame, _itemName, _requiedLevel, _itemAttribute);

        if (ResourcePicture != null)
        {
            if (ResourcePicture.gameObject.activeSelf == false)
            {
                ResourcePicture.gameObject.SetActive(true);
            }
            // A null resource sprite leaves the previously assigned sprite in place, while the
            // icon is still made visible.
            if (_resourcePic != null)
            {
                ResourcePicture.sprite = _resourcePic;
            }
        }

        if (Price != null)
        {
            if (Price.gameObject.activeSelf == false)
            {
                Price.gameObject.SetActive(true);
            }
            Price.text = _price;
        }

		// The required-level label appears only in the priced layout; LevelLabel takes its place
		// in the plain layout.
		if(RequiredLevelLabel!=null){
			if(RequiredLevelLabel.gameObject.activeSelf == false){
				RequiredLevelLabel.gameObject.SetActive(true);
			}
		}

		if(LevelLabel!=null){
			if(LevelLabel.gameObject.activeSelf == true){
				LevelLabel.gameObject.SetActive(false);
			}
		}
    }

    // 不包含資源的
    public void SetParameter(Sprite _itemPic, Sprite _itemFrame, string _itemName, string _requiedLevel, string _itemAttribute)
    {
        setBaseParameter(_itemPic, _itemFrame, _itemName, _requiedLevel, _itemAttribute);

        // Hides the widgets that the priced overload may have turned on earlier, since their
        // active state persists between calls.
        if (ResourcePicture != null)
        {
            if (ResourcePicture.gameObject.activeSelf == true)
            {
                ResourcePicture.gameObject.SetActive(false);
            }
        }

        if (Price != null)
        {
            if (Price.gameObject.activeSelf == true)
            {
                Price.gameObject.SetActive(false);
            }
        }
		if(RequiredLevelLabel!=null){
			if(RequiredLevelLabel.gameObject.activeSelf == true){
			RequiredLevelLabel.gameObject.SetActive(false);
			}
		}
		if(LevelLabel!=null){
			if(LevelLabel.gameObject.activeSelf == false){
				LevelLabel.gameObject.SetActive(true);
			}
		}
    }

    /// <summary>
    /// Writes the item picture, name, required level and attribute text. The frame sprite is
    /// replaced only when a non-null one is given, while the picture sprite is assigned as passed.
    /// </summary>
    private void setBaseParameter(Sprite _itemPic, Sprite _itemFrame, string _itemName, string _requiedLevel, string _itemAttribute)
    {
        if (ItemPicture != null)
        {
            if (ItemPicture != null)
            {
                ItemPicture.sprite = _itemPic;
            }
        }
        if (ItemFrame != null)
        {
            if (_itemFrame != null)
            {
                ItemFrame.sprite = _itemFrame;
            }
        }
        if (ItemName != null)
        {
            ItemName.text = _itemName;
        }

        if (RequiredLevel != null)
        {
            RequiredLevel.text = _requiedLevel;
        }

        if (ItemAttribute != null)
        {
            ItemAttribute.text = _itemAttribute;
        }
    }
}
