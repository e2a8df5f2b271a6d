/*
 * Turns notification registration, unregistration and badge reset into boolean results by
 * reporting whether each HTTP response had a success status. A failing status therefore shows up
 * here as false, while other failures go through the inherited GetAndHandleEx.
 */
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Implementation
{
    public class NotificationsRepository : BaseRepository, INotificationsRepository
    {
        public NotificationsRepository(IBellaToApi api, IDataStore dataStore) : base(api, dataStore)
        {
            
        }

        public async Task<bool> EnableNotifications(string registrationId, NotificationRequest model)
        {
            return await GetAndHandleEx(async () =>
            {
                var res = await _api.EnableNotifications(registrationId, model); 
                return res.IsSuccessStatusCode;
            });
        }

        /// <summary>
        /// changeStatus is forwarded to the API unchanged.
        /// </summary>
        public async Task<bool> DisableNotifications(string registrationId, bool changeStatus)
        {
            return await GetAndHandleEx(async () =>
            {
                var res = await _api.DisableNotifications(registrationId, changeStatus);
                return res.IsSuccessStatusCode;
            });
        }

        public async Task<bool> ResetNotificationsBadge()
        {
            return await GetAndHandleEx(async () =>
            {
                // The user id comes from Settings rather than from the caller.
                var res = await _api.ResetBadgeCount(Settings.UserId);
                return res.IsSuccessStatusCode;
            });
        }
    }
}
