/*
 * Checks connectivity before each request and passes the request to the inner handler only when
 * the device is online. When offline, nothing is sent and a NoInternetException is thrown in place
 * of a response.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BellaTo.Exceptions;

namespace BellaTo.Utils.Http
{
    /// <summary>
    /// Refuses every request while the connectivity callback says the device is offline.
    /// </summary>
    public class NoInternetHttpMessageHandler : DelegatingHandler
    {
        private readonly Func<bool> _isConnected;

        public NoInternetHttpMessageHandler(HttpMessageHandler innerHandler, Func<bool> isConnected) : base(innerHandler)
        {
            _isConnected = isConnected;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The callback is asked again on every request, so the result follows connectivity
            // changes without rebuilding the handler chain.
            if (!_isConnected())
            {
                throw new NoInternetException();
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
