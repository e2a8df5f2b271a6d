/*
 * Handles sign-in, registration, password and email actions, and supplies access tokens,
 * refreshing them when needed. Login fetches a token and stores it in the data store until the
 * refresh token expires. It then derives the role and saves the push registration id. GetToken
 * serializes callers with a static semaphore and returns the cached access token, swapping an
 * expired one for a refreshed one. It returns an empty token when refresh yields nothing, and logs
 * out first when no token is stored. Two error mappers sit beside the base one: the login mapper
 * turns 403 into EmailNotConfirmedException, and the refresh mapper logs out before throwing on
 * 400, 401, 403 or 409.
 */
using Acr.UserDialogs;
using BellaTo.Data.Cache.CacheItem;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using Refit;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Implementation {
    public class AuthRepository : BaseRepository, IAuthRepository {
        /// <summary>
        /// Static with a count of 1, so one GetToken runs at a time across all AuthRepository
        /// instances; a waiting caller then sees the token the previous caller refreshed and saved,
        /// instead of refreshing again.
        /// </summary>
        private static SemaphoreSlim _semaphore = new SemaphoreSlim( 1, 1 );
        private IUserDialogs _userDialogs;

        public AuthRepository( IBellaToApi api, IDataStore dataStore, IUserDialogs userDialogs ) : base( api, dataStore ) {
            _userDialogs = userDialogs;
        }

        /// <summary>
        /// True while the token entry exists and its lifetime, set from the refresh-token expiry,
        /// has not passed; the access token itself may already be expired.
        /// </summary>
        public bool TokenExists {
            get {
                var tokenItem = _dataStore.Token;
                return tokenItem.Exists && !tokenItem.IsExpired;
            }
        }

        public async Task<LoginResponseModel> Login( string username, string password ) {
            return await GetAndHandleExOnLogin( async () => {
                // Login sends GetBuildingId, while the refresh request sends Config.BuildingId.
                var token = await _api.GetAuthToken( new TokenRequest( username, password ), GetBuildingId() );

                // Stored before the response is built, so GetUserId and GetToken can read it right
                // after login.
                SaveToken( token );

                var role = GetRole( token );

                // A null registration id is stored as an empty string.
                Settings.NotificationRegistrationId = token.PushNotificationRegistrationId ?? string.Empty;

                return new LoginResponseModel {
                    Role = role,
                    UserId = token.UserId };
            } );
        }

        public async Task<HttpResponseMessage> RegisterResident( ResidentRegisterModel residentRegisterModel , Stream imageStream = null ) {
            // Each nullable date becomes a string in Constants.BirthdayPostFormatString, or null
            // when not set.
            var movedInDate = residentRegisterModel.MovedIn == null ? null : residentRegisterModel.MovedIn.Value.ToString(Constants.BirthdayPostFormatString);
            var leaseExpiredDate = residentRegisterModel.LeaseExpires == null ? null : residentRegisterModel.LeaseExpires.Value.ToString(Constants.BirthdayPostFormatString);
            var birthday = residentRegisterModel.Birthday == null ? null : residentRegisterModel.Birthday.Value.ToString(Constants.BirthdayPostFormatString);
            // Sent without error mapping, so an ApiException reaches the caller as thrown; the
            // photo part is null when imageStream is null.
            return await _api.Register(
                    Role.Resident,
                    GetBuildingId(),
                    Config.BuildingType,
                    residentRegisterModel.Email,
                    residentRegisterModel.Password,
                    residentRegisterModel.FirstName,
                    residentRegisterModel.LastName,
                    residentRegisterModel.PhoneNumber,
                    birthday,
                    movedInDate,
                    leaseExpiredDate,
                    residentRegisterModel.Gender,
                    imageStream == null ? null : new StreamPart( imageStream, "image" ),
                    residentRegisterModel.WorkPlace,
                    residentRegisterModel.BuildingChooseReason,
                    residentRegisterModel.Apt
            );
        }
        public async Task<HttpResponseMessage> RegisterInstructor( InstructorRegisterDto instructorRegisterDto, Stream imageStream = null ) {
            var birthday = instructorRegisterDto.Birthday.HasValue ? instructorRegisterDto.Birthday.Value.ToString(Constants.BirthdayPostFormatString) : null;
            // Skills must be non-null; each is sent as its ToString text, along with the secret
            // and the full address.
            return await _api.RegisterInstructor(
                instructorRegisterDto.Secret,
                    Role.Instructor,
                    instructorRegisterDto.Email,
                    instructorRegisterDto.Password,
                    instructorRegisterDto.FirstName,
                    instructorRegisterDto.LastName,
                    instructorRegisterDto.PhoneNumber,
                    birthday,
                    instructorRegisterDto.Gender,
                    imageStream == null ? null : new StreamPart( imageStream, "image" ),
                    instructorRegisterDto.WorkPlace,
                    instructorRegisterDto.City,
                    instructorRegisterDto.State,
                    instructorRegisterDto.ZipCode,
                    instructorRegisterDto.Apartment,
                    instructorRegisterDto.StreetAddress,
                    instructorRegisterDto.DistanceFromHome,
                    instructorRegisterDto.Skills.Select( e => e.ToString() ).ToArray()
                    );
        }

        public async Task<Token> GetToken() {
            try {
                await _semaphore.WaitAsync();
                var tokenResponse = _dataStore.Token?.Get();
                if( tokenResponse != null ) {
                    // Only the access-token expiry is checked; for example, Expires equal to now
                    // already counts as expired and triggers a refresh.
                    if( tokenResponse.Expires <= DateTimeOffset.Now ) {
                        // A refresh failing with 400, 401, 403 or 409 logs out and throws from
                        // here; the finally block still releases the semaphore.
                        tokenResponse = await GetRefreshedToken( tokenResponse.RefreshToken );
                        if( tokenResponse != null ) {
                            SaveToken( tokenResponse );
                        }
                        else {
                            // Returned without saving, so the old token entry stays in the store.
                            return new Token( string.Empty );
                        }
                    }

                    return new Token( tokenResponse.AccessToken );
                }

                // With no cached token, user state is cleared without touching notifications, and
                // an empty token is returned.
                await Logout( false );
                return new Token( string.Empty );
            }
            finally {
                _semaphore.Release();
            }
        }

        private async Task<TokenResponse> GetRefreshedToken( string refreshToken ) {
            return await GetAndHandleExOnRefreshToken( async () => {
                return await _api.GetAuthToken( new TokenRequest( refreshToken ), Config.BuildingId );
            } );
        }

        private void SaveToken( TokenResponse token ) {
            // The entry lives until the refresh token expires; for example, an expiry 30 days
            // ahead gives a 30-day entry, and GetToken refreshes the access token within that
            // window.
            _dataStore.Token.Set( token, token.RefreshTokenExpires - DateTimeOffset.Now);
        }

        /// <summary>
        /// Checked in order, so a token with both RESIDENT and INSTRUCTOR yields Instructor, and
        /// one with neither yields Other.
        /// </summary>
        private Role GetRole( TokenResponse token ) {
            var role = Role.Other;
            if( token.Roles.Contains( "RESIDENT" ) ) {
                role = Role.Resident;
            }
            if( token.Roles.Contains( "INSTRUCTOR" ) ) {
                role = Role.Instructor;
            }

            return role;
        }

        /// <summary>
        /// Only the HTTP success status is reported; no error mapping is applied.
        /// </summary>
        public async Task<bool> ForgotPassword( string email ) {
            var response = await _api.ForgotPassword( email );
            return response.IsSuccessStatusCode;
        }

        public async Task<bool> ChangePassword( string oldPassword, string newPassword ) {
            var response = await _api.ChangePassword( new ChangePasswordModel {
                OldPassword = oldPassword,
                NewPassword = newPassword
            } );
            return response.IsSuccessStatusCode;
        }

        public async Task<HttpResponseMessage> ResendEmail( string email ) {
            // Errors go through the refresh-token mapper, so a 400, 401 or 409 here logs out and
            // throws IncorrectRefreshTokenException.
            return await GetAndHandleExOnRefreshToken( 
                async () => {
                    return await _api.ResendEmail( email );
                } );
        }

        public async Task<bool> EmailExist( string email ) {
            return await GetAndHandleEx(
                async () => {
                    return await _api.EmailExist( email );
                } );
        }

        /// <summary>
        /// Same mapping as GetAndHandleEx for 409 and 400, but here a 403 means
        /// EmailNotConfirmedException and does not log out.
        /// </summary>
        protected async Task<T> GetAndHandleExOnLogin<T>( Func<Task<T>> getRemoteFunc ) {
            try {
                return await getRemoteFunc();
            }
            catch( ApiException ex ) {
                if( ex.StatusCode == HttpStatusCode.Conflict || ex.StatusCode == HttpStatusCode.BadRequest) {
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new Exception( errorModel?.Error?.Description ?? ex.Content );
                }
                else if( ex.StatusCode == HttpStatusCode.Forbidden ) {
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new EmailNotConfirmedException( errorModel?.Error?.Description ?? ex.Content );
                }
                throw ex;
            }
        }

        protected async Task<T> GetAndHandleExOnRefreshToken<T>( Func<Task<T>> getRemoteFunc ) {
            try {
                return await getRemoteFunc();
            }
            catch( ApiException ex ) {
                // For 400, 401 and 409, Logout runs before the body is read; a missing description
                // gives an empty message rather than the raw content.
                if( ex.StatusCode.Equals( HttpStatusCode.Conflict ) || ex.StatusCode.Equals( HttpStatusCode.BadRequest ) || ex.StatusCode.Equals( HttpStatusCode.Unauthorized )) {
                    await Logout( false );
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new IncorrectRefreshTokenException( errorModel?.Error?.Description ?? string.Empty );
                }

                // A 403 on refresh also logs out, then throws InactiveInstructorException with the
                // same message rule as the base mapper.
                if( ex.StatusCode.Equals( HttpStatusCode.Forbidden ) ) {
                    await Logout( false );
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new InactiveInstructorException( errorModel?.Error?.Description ?? ex.Content );
                }

                throw ex;
            }
        }
    }
}
