/*
 * Event type filters. All is 0, which is the default value.
 */
namespace BellaTo.Utils.Enums
{
    public enum EventTypeFilterEnum
    {
        All,
        Appointments,
        Events
    }
}
