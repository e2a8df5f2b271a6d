/*
 * Looks up place suggestions for typed text, and details for a chosen place id, through a separate
 * maps API client. Each call passes a key from Constants, and errors go through the inherited
 * GetAndHandleEx.
 */
using System.Threading.Tasks;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils;
using BellaTo.Data.Cache.DataStore;

namespace BellaTo.Domain.Repository.Implementation
{
    public class LocationRepository : BaseRepository, ILocationRepository
    {
        /// <summary>
        /// Kept apart from the inherited _api, which this class does not call.
        /// </summary>
        private readonly IGoogleMapsApi _googleMapsApi;
        public LocationRepository(IBellaToApi api, IDataStore dataStore, IGoogleMapsApi googleMapsApi) : base(api, dataStore)
        {
            _googleMapsApi = googleMapsApi;
        }

        public async Task<GooglePlaceAutoCompleteResult> GetPlaces(string text)
        {
            return await GetAndHandleEx(async () =>
            {
                return await _googleMapsApi.GetPlaces(text, Constants.GoogleMapsApiKey);
            });
        }

        public async Task<GooglePlace> GetPlaceDetails(string placeId)
        {
            return await GetAndHandleEx(async () =>
            {
                return await _googleMapsApi.GetPlaceDetails(placeId, Constants.GoogleMapsApiKey);
            });
        }
    }
}
