/*
 * Fetches and changes the signed-in user's profile through the account repository, and sends
 * feedback through the application repository. Every call but GetUserId runs inside GetResponse,
 * so a failure other than a BellaToException comes back as a Response with an error message
 * instead of throwing. The three update methods build a ProfileDto or send a photo, map the
 * profile the repository returns with AutoMapper, raise ProfileUpdated and only then return true.
 * Subscribers therefore see the server's version of the profile, not the one the caller passed in.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;

namespace BellaTo.Domain.Interactor.Implementation
{
    /// <summary>
    /// The signed-in user's profile and feedback; each change of the profile is announced through
    /// ProfileUpdated with the profile the server returned.
    /// </summary>
    public class AccountInteractor : BaseInteractor, IAccountInteractor
    {
        private readonly IMapper _mapper;
        private readonly IAccountRepository _accountRepository;
        private readonly IApplicationRepository _applicationRepository;

        public AccountInteractor(IAccountRepository accountRepository, IApplicationRepository applicationRepository, IMapper mapper)
        {
            _mapper = mapper;
            _accountRepository = accountRepository;
            _applicationRepository = applicationRepository;
        }

        /// <summary>
        /// Not raised when the repository call throws, because OnProfileUpdated runs only after it
        /// returns; a handler that throws turns the update's Response into an error.
        /// </summary>
        public event EventHandler<Profile> ProfileUpdated;

        public async Task<Response<Profile>> GetProfile()
        {
            return await GetResponse(async () =>
            {
                var profile = await _accountRepository.GetProfile();

                // The repository's profile is mapped to the domain Profile; a mapping failure also
                // ends up as the Response's error message.
                return _mapper.Map<Profile>(profile);
            });
        }

        public async Task<Response<bool>> SendFeedback(string feedback)
        {
            return await GetResponse(async () =>
            {
                return await _applicationRepository.SendFeedback(feedback);
            });
        }

        public async Task<Response<bool>> UpdateProfile(Profile profile)
        {
            return await GetResponse(async () =>
            {
                var updatedProfile = await _accountRepository.UpdateProfile(ToProfileDto(profile));
                // Raised before true is returned, so listeners already hold the new profile when
                // the caller sees success.
                OnProfileUpdated(updatedProfile);
                return true;
            });
        }

        public async Task<Response<bool>> UpdateInstructorProfile(Profile profile)
        {
            return await GetResponse(async () =>
            {
                var updatedProfile = await _accountRepository.UpdateInstructorProfile(ToProfileDto(profile));
                OnProfileUpdated(updatedProfile);
                return true;
            });
        }

        public async Task<Response<bool>> UpdateProfilePhoto(Stream stream)
        {
            return await GetResponse(async () =>
            {
                // The photo is sent on its own; the returned profile carries the new ImagePath,
                // which ToProfileDto never sends.
                var updatedProfile = await _accountRepository.UpdateProfilePhoto(stream);
                OnProfileUpdated(updatedProfile);
                return true;
            });
        }

        /// <summary>
        /// Not wrapped in GetResponse, so whatever the repository throws reaches the caller.
        /// </summary>
        public string GetUserId()
        {
            return _accountRepository.GetUserId();
        }

        private void OnProfileUpdated(ProfileDto profileDto)
        {
            ProfileUpdated?.Invoke(this, _mapper.Map<Profile>(profileDto));
        }

        /// <summary>
        /// The fields the profile updates send; the image goes through UpdateProfilePhoto.
        /// </summary>
        private static ProfileDto ToProfileDto(Profile profile)
        {
            // Id, ImagePath and IsPushTurnedOn are left unset; HomeAddress is copied field by
            // field and stays null when the profile has none.
            return new ProfileDto
            {
                Email = profile.Email,
                FirstName = profile.FirstName,
                LastName = profile.LastName,
                PhoneNumber = profile.PhoneNumber,
                Birthday = profile.Birthday,
                Gender = profile.Gender,
                WorkPlace = profile.WorkPlace,
                HomeAddress = profile.HomeAddress == null ? null : new AddressDto
                {
                    City = profile.HomeAddress.City,
                    State = profile.HomeAddress.State,
                    ZipCode = profile.HomeAddress.ZipCode,
                    Apartment = profile.HomeAddress.Apartment,
                    StreetAddress = profile.HomeAddress.StreetAddress
                },
                DistanceFromHome = profile.DistanceFromHome,
                Skills = profile.Skills,
                BuildingChooseReason = profile.BuildingChooseReason,
                MovedIn = profile.MovedIn,
                LeaseExpires = profile.LeaseExpires
            };
        }
    }
}
