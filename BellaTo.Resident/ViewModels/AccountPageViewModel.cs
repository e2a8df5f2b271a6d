/*
 * View model for the resident app's account screen. It implements the base class's account actions
 * by routing each one to a page through NavigationFlow. Where a target page needs data, it passes
 * that data in NavigationParameters taken from the current Profile. Log out does not navigate
 * anywhere; it opens a confirmation popup whose view model is built here from the same injected
 * services.
 */
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels;
using BellaTo.Views.Logout;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.Resident.ViewModels
{
    public class AccountPageViewModel : AccountBasePageViewModel
    {
        public AccountPageViewModel(
            INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs,
            IAccountInteractor accountInteractor,
            IAuthInteractor authInteractor,
            IPopupNavigation popupNavigation,
            INotificationsInteractor notificationInteractor) : base(navigationService, userDialogs, accountInteractor, authInteractor, popupNavigation, notificationInteractor)
        {
            Title = "Account";
        }

        /// <summary>
        /// The getter is expression-bodied, so each read creates a new DelegateCommand instance.
        /// </summary>
        public ICommand GoToPaymentsCommand => new DelegateCommand(async () => await OnPayments());

        async Task OnPayments()
        {
            await NavigationFlow.NavigateToPaymentsPage(NavigationService);
        }

        protected override async Task OnNavigateToLogoutPopupPage()
        {
            // The popup's view model gets this view model's navigation, dialog, popup and auth
            // services, so logout runs through the same instances.
            LogoutPopupPage page = new LogoutPopupPage
            {
                BindingContext = new Account.LogoutPopupPageViewModel(NavigationService, _userDialogs, _popupNavigation, _authInteractor)
            };

            await _popupNavigation.PushAsync(page);
        }

        protected override async Task OnViewProfile()
        {
            // The target page receives the current Profile object under the key "profile", even if
            // it is null.
            NavigationParameters p = new NavigationParameters() { { "profile", Profile } };
            await NavigationFlow.NavigateToProfilePage(NavigationService, p);
        }

        protected override async Task OnChangePassword()
        {
            await NavigationFlow.NavigateToChangePasswordPage(NavigationService);
        }

        protected override async Task OnFeedback()
        {
            await NavigationFlow.NavigateToFeedbackPage(NavigationService);
        }

        protected override async Task OnNavigateToNotificationsPage()
        {
            // Only the push flag is passed, not the whole profile. Profile is dereferenced here,
            // so a null Profile throws before navigation starts.
            NavigationParameters p = new NavigationParameters() { { "isPushTurnedOn", Profile.IsPushTurnedOn } };
            await NavigationFlow.NavigateToNotificationsPage(NavigationService, p);
        }

        protected override async Task OnNavigateToLog()
        {
            await NavigationFlow.NavigateToLogPage(NavigationService);
        }

        protected override async Task OnLogOut()
        {
            // Logging out only shows the confirmation popup; it does not end the session itself.
            await OnNavigateToLogoutPopupPage();
        }

        protected override async Task OnLogoutToLoginPage()
        {
            // Unlike OnLogOut, this leaves the account screen and goes to the login page.
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
