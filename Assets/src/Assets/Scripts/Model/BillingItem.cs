/*
 * Billing item choices, with None as the empty value.
 */
namespace Assets.Scripts.Model
{
    public enum BillingItem
    {
        None,
        Ads,
        Gold100k,
        Gold500k,
        Restore
    }
}
