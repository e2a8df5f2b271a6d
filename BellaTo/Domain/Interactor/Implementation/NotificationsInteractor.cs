/*
 * Registers and unregisters this device for push notifications with the backend, and keeps the
 * token, registration id, state and building id in the static Settings store. EnableNotifications
 * builds a request from the platform and the saved token and sends it with the saved registration
 * id. The token and registration id it sends are the ones stored by SaveNotificationToken and
 * SaveNotificationsRegistrationId. Enable and Disable change the stored NotificationState only
 * when the server answers true, so GetNotificationState reports the last confirmed state rather
 * than asking the server.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Managers.Abstract;
using Xamarin.Forms;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class NotificationsInteractor : BaseInteractor, INotificationsInteractor
    {
        readonly IMapper _mapper;
        readonly IDataStore _dataStore;
        readonly INotificationsRepository _notificationsRepository;
        readonly IPermissionsManager _permissionManager;

        public NotificationsInteractor(
            INotificationsRepository notificationsRepository,
            IDataStore dataStore,
            IMapper mapper,
            IPermissionsManager permissionManager)
        {
            _mapper = mapper;
            _dataStore = dataStore;
            _notificationsRepository = notificationsRepository;
            _permissionManager = permissionManager;
        }

        public async Task<Response<bool>> EnableNotifications()
        {
            return await GetResponse(async () =>
            {
                // On iOS, the call returns false without contacting the server if the permission
                // prompt is refused or no token has been saved yet. On Android, the token is sent
                // as stored, even if it is empty.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    var isPermissionOk = await _permissionManager
                        .AskingForPushNotificationPermission();

                    if (!isPermissionOk || string.IsNullOrEmpty(Settings.NotificationToken))
                        return false;
                }

                // Any platform other than Android is reported as IOS.
                var mobilePlatform = Device.RuntimePlatform == Device.Android ? MobilePlatformEnum.Android : MobilePlatformEnum.IOS;

                var request = new NotificationRequest(mobilePlatform, Settings.NotificationToken);

                var response = await _notificationsRepository
                    .EnableNotifications(Settings.NotificationRegistrationId, request);

                // A false reply leaves the previously stored state untouched.
                if (response)
                    Settings.NotificationState = NotificationStateEnum.Enable;

                return response;

            });
        }

        public async Task<Response<bool>> ResetNotificationsBadge()
        {
            return await GetResponse(async () =>
            {
                return await _notificationsRepository.ResetNotificationsBadge();
            });
        }

        /// <summary>
        /// changeStatus is passed to the repository as given. Only a true reply flips the local
        /// state to Disable.
        /// </summary>
        public async Task<Response<bool>> DisableNotifications(bool changeStatus)
        {
            return await GetResponse(async () =>
            {
                var response = await _notificationsRepository.DisableNotifications(Settings.NotificationRegistrationId, changeStatus);

            	if (response)
                    Settings.NotificationState = NotificationStateEnum.Disable;

                return response;

            });
        }

        public void SaveNotificationToken(string notificationToken)
        {
            Settings.NotificationToken = notificationToken;
        }

        public void SaveNotificationsRegistrationId(string notificationsRegistrationId)
        {
            Settings.NotificationRegistrationId = notificationsRegistrationId;
        }

        /// <summary>
        /// Reads the locally stored state only. No server call is made.
        /// </summary>
        public NotificationStateEnum GetNotificationState()
        {
            return Settings.NotificationState;
        }

        /// <summary>
        /// Returns whatever building id is currently stored in Settings.
        /// </summary>
        public string GetBuildingId()
        {
            return Settings.BuildingId;
        }
    }
}
