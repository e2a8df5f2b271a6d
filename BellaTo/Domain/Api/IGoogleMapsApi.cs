using BellaTo.Domain.Model.Api;
using Refit;
using System.Threading.Tasks;

namespace BellaTo.Domain.Api
{
    /// <summary>
    /// Refit interface; each parameter becomes a query string parameter of the same name, so
    /// renaming placeid or key changes the request. The routes follow the base address, which
    /// already ends in /maps.
    /// </summary>
    public interface IGoogleMapsApi
    {
        /// <summary>
        /// This header marks the call to go without the app's auth header; the caller passes the
        /// API key explicitly.
        /// </summary>
        [Headers("No Auth")]
        [Get("/api/place/autocomplete/json")]
        Task<GooglePlaceAutoCompleteResult> GetPlaces(string input, string key);

        /// <summary>
        /// The placeid comes from an autocomplete result.
        /// </summary>
        [Headers("No Auth")]
        [Get("/api/place/details/json")]
        Task<GooglePlace> GetPlaceDetails(string placeid, string key);

       
    }
}
