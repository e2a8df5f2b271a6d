/*
 * Whether an event costs money. Free is 0, which is the default.
 */
namespace BellaTo.Utils.Enums
{
    public enum EventPaymentType
    {
        Free,
        Paid
    }
}
