/*
 * Notification state. Undefined is 0, so an unset value reads as Undefined.
 */
namespace BellaTo.Utils.Enums
{
    public enum NotificationStateEnum
    {
        Undefined,
        Enable,
        Disable
    }
}
