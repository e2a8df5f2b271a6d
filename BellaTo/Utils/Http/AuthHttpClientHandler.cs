using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace BellaTo.Utils.Http
{
    /// <summary>
    /// Fills in the token of the signed-in user where a request asks for it with an
    /// "Authorization: Bearer" header; a request marked "No Auth" asks for none and goes without.
    /// Calls the logout callback when the server answers 401.
    /// </summary>
    public class AuthHttpClientHandler : DelegatingHandler
    {
        /// <summary>
        /// Shared by every handler chain: logging out makes calls of its own, and a 401 on those
        /// must not start a second logout.
        /// </summary>
        private static int _isLoggingOut;

        private readonly Func<Task<Domain.Token>> _getToken;
        private readonly Func<Task> _onLogout;

        public AuthHttpClientHandler(HttpMessageHandler innerHandler, Func<Task<Domain.Token>> getToken, Func<Task> onLogout) : base(innerHandler)
        {
            _getToken = getToken;
            _onLogout = onLogout;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Headers.Authorization != null)
            {
                var token = await _getToken();
                request.Headers.Authorization = new AuthenticationHeaderValue(request.Headers.Authorization.Scheme, token.AccessToken);
            }

            var response = await base.SendAsync(request, cancellationToken);

            if (response.StatusCode == HttpStatusCode.Unauthorized && Interlocked.Exchange(ref _isLoggingOut, 1) == 0)
            {
                try
                {
                    await _onLogout();
                }
                finally
                {
                    _isLoggingOut = 0;
                }
            }

            return response;
        }
    }
}
