/*
 * Feed switch. Enable is 0, so default(FeedEnableEnum) is Enable.
 */
namespace BellaTo.Utils.Enums
{
    public enum FeedEnableEnum
    {
        Enable,
        Disable
    }
}
