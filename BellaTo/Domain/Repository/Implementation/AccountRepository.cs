/*
 * Reads and updates the signed-in user's profile through the API. Every call except the photo
 * upload goes through GetAndHandleEx, so 400, 403 and 409 responses become app exceptions.
 * Successful updates and photo uploads write the returned profile into the data store's Profile
 * entry with a 15-minute lifetime, so later cached reads see the new data. GetProfile neither
 * reads nor writes that cache: it fetches remotely and stamps the profile's Id with the user id
 * from the stored token.
 */
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils;
using Refit;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Implementation {
    public class AccountRepository : BaseRepository, IAccountRepository {
        public AccountRepository( IBellaToApi api, IDataStore dataStore ) : base( api, dataStore ) {
        }

        public async Task<ProfileDto> GetProfile() {
            return await GetAndHandleEx( async () => {
                var profile = await _api.GetProfile();
                // The Id comes from the cached token, so this depends on a token saved by Login
                // being in the data store.
                profile.Id = GetUserId();
                return profile;
            } );
        }

        /// <summary>
        /// Resident update: dates are sent as strings in Constants.BirthdayPostFormatString and
        /// unset dates stay null; only the apartment is taken from the home address.
        /// </summary>
        public async Task<ProfileDto> UpdateProfile( ProfileDto profileRequest ) {
            return await GetAndHandleEx( async () => {
                var updatedProfile = await _api.UpdateProfile(
                    Config.BuildingType,
                    profileRequest.Email,
                    profileRequest.FirstName,
                    profileRequest.LastName,
                    profileRequest.PhoneNumber,
                    profileRequest.Birthday?.ToString( Constants.BirthdayPostFormatString ),
                    profileRequest.MovedIn?.ToString( Constants.BirthdayPostFormatString ),
                    profileRequest.LeaseExpires?.ToString( Constants.BirthdayPostFormatString ),
                    profileRequest.Gender,
                    profileRequest.WorkPlace,
                    profileRequest.BuildingChooseReason,
                    profileRequest.HomeAddress?.Apartment
                );
                _dataStore.Profile.Set( updatedProfile, TimeSpan.FromMinutes(15) );
                return updatedProfile;
            } );
        }

        /// <summary>
        /// Instructor update sends the full home address and the skills, so HomeAddress and Skills
        /// must be non-null; each skill is sent as its ToString text.
        /// </summary>
        public async Task<ProfileDto> UpdateInstructorProfile( ProfileDto profileRequest ) {
            return await GetAndHandleEx( async () => {
                var updatedProfile = await _api.UpdateInstructorProfile(
                    Role.Instructor,
                    profileRequest.Email,
                    profileRequest.FirstName,
                    profileRequest.LastName,
                    profileRequest.PhoneNumber,
                    profileRequest.Birthday?.ToString( Constants.BirthdayPostFormatString ),
                    profileRequest.Gender,
                    profileRequest.WorkPlace,
                    profileRequest.HomeAddress.City,
                    profileRequest.HomeAddress.State,
                    profileRequest.HomeAddress.ZipCode,
                    profileRequest.HomeAddress.Apartment,
                    profileRequest.HomeAddress.StreetAddress,
                    profileRequest.DistanceFromHome,
                    profileRequest.Skills.Select( e => e.ToString() ).ToArray()
                );
                _dataStore.Profile.Set( updatedProfile, TimeSpan.FromMinutes( 15 ) );
                return updatedProfile;
            } );
        }

        /// <summary>
        /// Reads the user id from the token entry that Login saved in the data store.
        /// </summary>
        public string GetUserId() {
            return _dataStore.Token.Get().UserId;

        }
        /// <summary>
        /// This call is not wrapped in GetAndHandleEx, so an ApiException reaches the caller as
        /// thrown; the stream goes out as a multipart part named image.
        /// </summary>
        public async Task<ProfileDto> UpdateProfilePhoto( Stream imageStream ) {
            var profile = await _api.UpdateProfilePhoto( new StreamPart( imageStream, "image" ) );
            _dataStore.Profile.Set( profile, TimeSpan.FromMinutes( 15 ) );
            return profile;
        }

    }
}
