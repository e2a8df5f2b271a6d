/*
 * Parts of an event date or time, with values 0 through 3.
 */
namespace BellaTo.Utils.Enums
{
    public enum EventDateEnum
    {
        Mounth,
        Day,
        ShortTime,
        LongTime
    }
}
