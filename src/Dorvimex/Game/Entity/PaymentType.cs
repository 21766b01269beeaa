/*
 * Payment categories, from cash-to-diamond at 0 through milk gift at 4.
 */
namespace Dorvimex.Game.Entity
{
    public enum PaymentType
    {
        CashToDiamond,
        MonthlyPayment,
        RegisterPurchase,
        BuyableGift,
        MilkGift
    }
}
