using BellaTo.Utils.Enums;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// The device's push token and platform, sent when notifications are enabled.
    /// </summary>
    public class NotificationRequest
    {
        public NotificationRequest(MobilePlatformEnum platform, string token)
        {
            Platform = platform;
            Token = token;
        }

        public MobilePlatformEnum Platform { get; set; }
        public string Token { get; set; }
    }
}
