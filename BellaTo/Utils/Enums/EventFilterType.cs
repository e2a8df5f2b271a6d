/*
 * Event list filters. All is 0, which is the default value.
 */
namespace BellaTo.Utils.Enums
{
    public enum EventFilterType
    {
        All,
        Available,
        Full
    }
}
