/*
 * Shows one purchase option: its picture, its cash price, a diamond icon, and diamond amounts that
 * depend on the payment type. For cash-to-diamond offers, the bonus and label depend on whether
 * the player has already made this payment once. Localized texts under the object are replaced
 * last.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;

public class Payment_OnSale_SItem : ScrollViewSingleItem
{
    public PaymentExcelEntity payment;

    public Image Picture;
    public Text CashValue;
    public ItemObject itemObject;

    public Text txtBaseValue;
    public Text txtAddValue;
    public Text txtStatusLabel;

    public GameObject statusLabelback;

    public void SetParameter(PaymentExcelEntity payment)
    {
        // The icon always shows the diamond item, with a quantity of 0.
        this.itemObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0));

        this.payment = payment;

        this.Picture.sprite = ImageLoader.LoadOtherPic(payment.picture);

        this.CashValue.text = payment.cashPaid.ToString();
        // The three texts are cleared first, so payment types other than the two handled below
        // show only the picture and the price.
        this.txtBaseValue.text = string.Empty;
        this.txtAddValue.text = string.Empty;
        this.txtStatusLabel.text = string.Empty;

        if(payment.paymentType == PaymentType.CashToDiamond)
        {
            statusLabelback.SetActive(true);

            // After the player's first payment for this id, the regular bonus is shown. Before it,
            // the first-purchase bonus is shown: a base of 100 with a first bonus of 50 gives
            // "100", "+50" and the first-purchase label.
            if (DataManager.Instance.GetPlayerData.alreadyFirstPaid(payment.id))
            {
                this.txtBaseValue.text = payment.basicDiamondGain.ToString();

                if(payment.basicBonusDiamond > 0)
                {
                    this.txtAddValue.text = "+" + payment.basicBonusDiamond.ToString();
                    this.txtStatusLabel.text = PanelContentExcelManager.GetContentText("Payment_BonusLabel");
                }
                else
                {
                    // With no regular bonus, the label background is hidden along with it.
                    statusLabelback.SetActive(false);
                }
            }else
            {
                this.txtBaseValue.text = payment.basicDiamondGain.ToString();

                // If the first bonus is 0, the background stays active while the bonus and label
                // texts stay empty.
                if (payment.firstBonusDiamond > 0)
                {
                    this.txtAddValue.text = "+" + payment.firstBonusDiamond.ToString();
                    this.txtStatusLabel.text = PanelContentExcelManager.GetContentText("Payment_FirstLabel");
                }
            }
        }

        if (payment.paymentType == PaymentType.MonthlyPayment)
        {
            // Monthly offers show a global diamond amount. Their label text is set but its object
            // is hidden, together with the background.
            this.txtBaseValue.text = GameDefinitions.Instance.DIAMOND_BY_MONTHLY_PAID.ToString();
            this.txtAddValue.text = string.Empty;
            this.txtStatusLabel.text = PanelContentExcelManager.GetContentText("Payment_MonthLabel");

            this.txtStatusLabel.gameObject.SetActive(false);
            statusLabelback.SetActive(false);
        }

        // Runs after every text is set. It is virtual so that subclasses can change how
        // replacement is done.
        replaceLocalizationText();
    }


    public virtual void replaceLocalizationText()
    {
        LocalizationText.replaceAllTextUnderGameObject(this.gameObject);
    }

}
