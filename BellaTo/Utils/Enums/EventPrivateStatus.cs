/*
 * Event visibility. Public is 0, which is the default, and Private is 1.
 */
namespace BellaTo.Utils.Enums
{
    public enum EventPrivateStatus
    {
        Public,
        Private
    }
}
