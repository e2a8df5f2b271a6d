/*
 * Push notification settings keyed by a registration id, plus a badge reset. Each call reports its
 * outcome as a bool.
 */
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface INotificationsRepository
    {
        Task<bool> EnableNotifications(string registrationId, NotificationRequest model);

        Task<bool> DisableNotifications(string registrationId, bool changeStatus);

        Task<bool> ResetNotificationsBadge();
    }
}
