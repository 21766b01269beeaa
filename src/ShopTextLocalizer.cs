/*
 * At Start, replaces the required Text's content with the "MerchantNameCategory" localization for
 * metaId.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.SevenSouls.Utilities.Localization;

[RequireComponent(typeof(Text))]
public class ShopTextLocalizer : MonoBehaviour
{
    public string metaId = string.Empty;

    public void Start()
    {
        Text t = this.GetComponent<Text>();

        t.text = Localizer.GetLocalization("MerchantNameCategory", metaId, true);
    }
}
