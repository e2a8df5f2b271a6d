/*
 * Resident report page that takes its reporting behaviour from ReportPageBaseViewModel and
 * supplies only the two logout paths. Logging out pushes a popup, and the logout-to-login path
 * navigates to the login page.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Resident.Utils;
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Utils.Exceptions;
using BellaTo.ViewModels;
using BellaTo.ViewModels.Feed;
using BellaTo.Views.Logout;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;

namespace BellaTo.Resident.ViewModels.Feed
{
    public class ReportPageViewModel : ReportPageBaseViewModel
    {
        public ReportPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IFeedInteractor feedInteractor,IAuthInteractor authInteractor, IPopupNavigation popupNavigation) : base(navigationService, userDialogs, feedInteractor, authInteractor, popupNavigation)
        {
        }

        protected override async Task OnLogOut()
        {
            // The popup's view model is built by hand here, so it gets this page's navigation
            // service, dialogs, popup navigation and auth interactor directly.
            var popup = new LogoutPopupPage()
            {
                BindingContext = new LogoutPopupPageViewModel(NavigationService, _userDialogs, _popupNavigation,_authInteractor)
            };
            await _popupNavigation.PushAsync(popup);
        }

        protected override async Task OnLogoutToLoginPage()
        {
            // Same absolute login navigation as the other resident pages.
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
