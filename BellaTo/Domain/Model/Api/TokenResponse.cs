using System;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// The signed-in session, kept in the data store until the refresh token expires.
    /// </summary>
    public class TokenResponse
    {
        public string AccessToken { get; set; }
        public DateTimeOffset Expires { get; set; }
        public string RefreshToken { get; set; }
        public DateTimeOffset RefreshTokenExpires { get; set; }
        public string UserId { get; set; }
        public string[] Roles { get; set; }
        public string PushNotificationRegistrationId { get; set; }
    }
}
