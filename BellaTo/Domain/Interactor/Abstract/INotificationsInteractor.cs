/*
 * Declares notification handling: enable and disable calls in Response, synchronous saving of
 * token and registration id, state and building id reads, and a badge reset.
 */
using BellaTo.Utils.Enums;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface INotificationsInteractor
	{
		Task<Response<bool>> EnableNotifications();
		Task<Response<bool>> DisableNotifications(bool changeStatus);
		NotificationStateEnum GetNotificationState();
		void SaveNotificationToken(string notificationToken);
		void SaveNotificationsRegistrationId(string notificationsRegistrationId);
		string GetBuildingId();
		Task<Response<bool>> ResetNotificationsBadge();
	}
}
