/*
 * Wraps an access token string that can only be set at construction.
 */
namespace BellaTo.Domain
{
    public class Token
    {
        public Token(string accessToken)
        {
            AccessToken = accessToken;
        }

        public string AccessToken { get; private set; }
    }
}
