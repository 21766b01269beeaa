/*
 * Sets the sibling Text component to the content looked up by this component's metaId. The static
 * helper does the same for every LocalizationText under a GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]

public class LocalizationText : MonoBehaviour, IReplaceTextByLocalization
{
    public string metaId = string.Empty;

    public static void replaceAllTextUnderGameObject(GameObject gameObj)
    {
    	// Passing true includes inactive children, so hidden panels are localized too.
    	LocalizationText[] buttonScripts = gameObj.GetComponentsInChildren<LocalizationText>(true);
    	foreach (LocalizationText button in buttonScripts)
    	{
    		if (button != null)
    		{
				button.replaceText();
    		}
    	}
    }

	public void replaceText()
	{
        Text text = GetComponent<Text>();
        // The id is trimmed, so stray spaces around the inspector value do not break the lookup.
        text.text = PanelContentExcelManager.GetContentText(this.metaId.Trim());
	}
}
