/*
 * Shared base for the repositories. It holds the API client and the data store, serves cached
 * values or fetches remote ones, and turns API errors into app exceptions. GetAndUpdateItem
 * returns a cached item that exists and has not expired; otherwise it calls GetAndHandleEx and
 * stores the result for 15 minutes. GetAndHandleEx turns 409 and 400 responses into a plain
 * Exception carrying the server's error description. It turns a 403 into a logout followed by
 * InactiveInstructorException. Logout turns off enabled push notifications when a token exists,
 * clears the stored user id and empties the whole data store.
 */
using BellaTo.Data.Cache;
using BellaTo.Data.Cache.CacheItem;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Exceptions;
using Prism.Ioc;
using Prism.Unity;
using Refit;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BellaTo.Domain.Repository {
    public abstract class BaseRepository {
        protected IBellaToApi _api;
        protected IDataStore _dataStore;
        /// <summary>
        /// Not injected; resolved from the Prism container each time Logout runs with a token.
        /// </summary>
        private INotificationsInteractor _notificationInteractor;

        protected BaseRepository( IBellaToApi api, IDataStore dataStore ) {
            _api = api;
            _dataStore = dataStore;
        }

        /// <summary>
        /// Single-building apps use the configured building id; otherwise the id kept in Settings
        /// is used.
        /// </summary>
        protected string GetBuildingId() {
            return Config.AppType == AppTypeEnum.Single
                ? Config.BuildingId
                : Settings.BuildingId;
        }

        /// <summary>
        /// Error paths pass false so no notification call is made; the user id and the cache are
        /// cleared in both cases.
        /// </summary>
        public async Task Logout( bool isTokenExist = true ) {
            if( isTokenExist ) {
                var container = ( Application.Current as PrismApplication )?.Container;
                _notificationInteractor = container.Resolve<INotificationsInteractor>();
                if( _notificationInteractor.GetNotificationState() == NotificationStateEnum.Enable ) {
                    await _notificationInteractor.DisableNotifications( false );
                    // The registration id and state are reset only when notifications were enabled
                    // and the disable call returned.
                    Settings.NotificationRegistrationId = null;
                    Settings.NotificationState = NotificationStateEnum.Undefined;
                }
            }
            Settings.UserId = string.Empty;

            _dataStore.EmptyAll();
        }

        protected async Task<T> GetAndUpdateItem<T>( ICacheItem<T> cacheItem, Func<Task<T>> getRemoteFunc ) {
            // A cached value is returned only while it exists and is unexpired; otherwise the
            // remote call runs and its result replaces the entry.
            if( cacheItem.Exists && !cacheItem.IsExpired ) {
                return cacheItem.Get();
            }

            var item = await GetAndHandleEx( getRemoteFunc );
            // If the remote call throws, this Set is skipped and the old entry is left as it was.
            cacheItem.Set( item, TimeSpan.FromMinutes(15) );
            return item;
        }

        protected async Task<T> GetAndHandleEx<T>( Func<Task<T>> getRemoteFunc ) {
            try {
                return await getRemoteFunc();
            }
            catch( ApiException ex ) {
                // For 409 and 400 the body is read as ApiErrorResponse; without a description, the
                // raw response content becomes the message.
                if( ex.StatusCode == HttpStatusCode.Conflict || ex.StatusCode == HttpStatusCode.BadRequest ) {
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new Exception( errorModel?.Error?.Description ?? ex.Content );
                }

                if( ex.StatusCode == HttpStatusCode.Forbidden ) {
                    // Logout runs first, so the user id and the cache are already cleared when
                    // InactiveInstructorException reaches the caller.
                    await Logout( false );
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new InactiveInstructorException( errorModel?.Error?.Description ?? ex.Content );
                }

                // Any other status is rethrown; exceptions that are not ApiException are not
                // caught here.
                throw ex;
            }
        }
    }
}
