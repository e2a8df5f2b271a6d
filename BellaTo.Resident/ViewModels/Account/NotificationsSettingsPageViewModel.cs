/*
 * Adapts the shared notification settings view model to the resident app. It passes its services
 * to the base unchanged and, when asked to return to login, resets navigation to the login page.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.ViewModels.Account;
using BellaTo.Resident.Utils;
using Prism.Navigation;

namespace BellaTo.Resident.ViewModels.Account
{
	public class NotificationsSettingsPageViewModel : NotificationsSettingsPageBaseViewModel
	{
		public NotificationsSettingsPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, INotificationsInteractor notificationsInteractor) 
			: base(navigationService, userDialogs, notificationsInteractor)
		{
		}

		protected override async Task OnLogoutToLoginPage()
		{
			await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
		}
	}
}
