/*
 * Turns a place picked from the places search bar into a postal Address, and forwards autocomplete
 * and place-detail lookups to the location repository through GetResponse. DeserializeAddress
 * parses the place's raw JSON and splits its formatted address on commas. When that shape does not
 * match, it shows an alert and returns null, so callers must handle a null Address.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DurianCode.PlacesSearchBar;
using BellaTo.Domain.Interactor.Abstract;
using static BellaTo.Domain.Model.Domain.PlacesModel;
using BellaTo.Utils;
using Xamarin.Forms;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using Newtonsoft.Json;

namespace BellaTo.Domain.Interactor.Implementation
{
    /// <summary>
    /// Location interactor.
    /// </summary>
    public class LocationInteractor : BaseInteractor, ILocationInteractor
    {

        #region Private members

        /// <summary>
        /// The user dialogs
        /// </summary>
        readonly IUserDialogs _userDialogs;

        /// <summary>
        /// Source of the Google place autocomplete and details data returned by GetPlaces and
        /// GetPlaceDetails.
        /// </summary>
        readonly ILocationRepository _locationRepository;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BellaTo.Domain.Interactor.Implementation.LocationInteractor"/> class.
        /// </summary>
        /// <param name="locationRepository">Places service.</param>
        /// <param name="userDialogs">User dialogs.</param>
        public LocationInteractor(ILocationRepository locationRepository, IUserDialogs userDialogs)
        {
            _locationRepository = locationRepository;
            _userDialogs = userDialogs;
        }

        #region ILocationInteractor implementation

        /// <summary>
        /// Deserializes the address.
        /// </summary>
        /// <returns>The address.</returns>
        /// <param name="place">Place.</param>
        public async Task<Address> DeserializeAddress(Place place)
        {
            // place.Raw is expected to hold the place-details JSON with a result.formatted_address
            // field.
            var rootObject = JsonConvert.DeserializeObject<RootObject>(place.Raw);
            var fullAddressArray = rootObject.result.formatted_address.Split(',');
            // Only a four-part address is accepted. For example, "12 Oak St, Town, ST 12345,
            // Country" splits into "12 Oak St", " Town", " ST 12345" and " Country". The last part
            // is ignored.
            if (fullAddressArray.Length == 4)
            {
                // The leading space makes this split yield "", "ST" and "12345", which is why
                // exactly three parts are required and state and zip code are taken from indexes 1
                // and 2.
                var stateAndZipcode = fullAddressArray[2].Split(' ');
                if (stateAndZipcode.Length != 3)
                {
                    await _userDialogs.AlertAsync(Constants.FullAdressErrorMessage);
                    return null;
                }
                return new Address
                {
                    StreetAddress = fullAddressArray[0],
                    City = fullAddressArray[1].Substring(1, fullAddressArray[1].Length - 1),
                    State = stateAndZipcode[1],
                    ZipCode = stateAndZipcode[2]
                };
            }
            // Reached for any comma count other than four.
            await _userDialogs.AlertAsync(Constants.FullAdressErrorMessage);
            return null; 
        }

        #endregion

        /// <summary>
        /// The search text goes to the repository unchanged. An empty string is not filtered out
        /// here.
        /// </summary>
        public async Task<Response<GooglePlaceAutoCompleteResult>> GetPlaces(string text)
        {
            return await GetResponse(async () =>
            {
                return await _locationRepository.GetPlaces(text);
            });
        }

        public async Task<Response<GooglePlace>> GetPlaceDetails(string placeId)
        {
            return await GetResponse(async () =>
            {
                return await _locationRepository.GetPlaceDetails(placeId);
            });
        }
    }
}
