/*
 * Resident-app comments page view model that takes all comment behaviour from the shared base and
 * adds only the two logout hooks. One pushes a logout confirmation popup with its own
 * LogoutPopupPageViewModel, built from the inherited navigation, dialog, popup and auth services.
 * The other returns to the login page through NavigationFlow.
 */
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Managers.Abstract;
using BellaTo.ViewModels.Feed;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using BellaTo.Resident.Utils;
using BellaTo.Views.Logout;
using BellaTo.Resident.ViewModels.Account;
using Rg.Plugins.Popup.Contracts;

namespace BellaTo.Resident.ViewModels.Feed
{
    public class CommentsPageViewModel : CommentsPageBaseViewModel
    {
        public CommentsPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IFeedInteractor feedInteractor, IRealTimeManager realTimeManager, IAuthInteractor authInteractor, IPopupNavigation popupNavigation) : base(navigationService, userDialogs, feedInteractor, realTimeManager, authInteractor, popupNavigation)
        {
        }

        protected override async Task OnLogOut()
        {
            // A new popup and view model are built on every call, and the popup is pushed on the
            // Rg popup stack rather than through Prism page navigation.
            var popup = new LogoutPopupPage
            {
                BindingContext = new LogoutPopupPageViewModel(NavigationService, _userDialogs, _popupNavigation, _authInteractor)
            };
            await _popupNavigation.PushAsync(popup);
        }

        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
