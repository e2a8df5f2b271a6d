/*
 * Mobile platforms: IOS is 0 and Android is 1.
 */
namespace BellaTo.Utils.Enums
{
    public enum MobilePlatformEnum
    {
        IOS,
        Android
    }
}
