/*
 * Resident-app logout popup: accepting runs the shared base accept step and then sends the user to
 * the welcome page.
 */
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels.Account;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System.Threading.Tasks;

namespace BellaTo.Resident.ViewModels.Account
{
    public class LogoutPopupPageViewModel : LogoutBasePopupPageViewModel
    {
        public LogoutPopupPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IPopupNavigation popupNavigation, IAuthInteractor authInteractor)
            : base(navigationService, userDialogs, popupNavigation, authInteractor)
        { }

        protected override async Task OnAccept()
        {
            // This is awaited first, so the welcome page is reached only after the base step
            // finishes; if it throws, no navigation happens.
            await base.OnAccept();
            await NavigationFlow.NavigateToWelcomePage(NavigationService);
        }
    }
}
