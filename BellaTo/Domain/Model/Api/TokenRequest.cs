using Refit;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// Form body of POST /token: a password grant at sign-in, a refresh-token grant when the
    /// access token has expired.
    /// </summary>
    public class TokenRequest
    {
        public TokenRequest(string username, string password)
        {
            GrantType = "password";
            Username = username;
            Password = password;
        }

        public TokenRequest(string refreshToken)
        {
            GrantType = "refresh_token";
            RefreshToken = refreshToken;
        }

        [AliasAs("grant_type")]
        public string GrantType { get; set; }

        [AliasAs("username")]
        public string Username { get; set; }

        [AliasAs("password")]
        public string Password { get; set; }

        [AliasAs("refresh_token")]
        public string RefreshToken { get; set; }
    }
}
