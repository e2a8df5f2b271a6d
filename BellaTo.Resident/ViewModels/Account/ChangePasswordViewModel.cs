/*
 * Resident-app change-password screen: all password logic comes from the shared base, and this
 * class only sets the page title and the route that OnLogoutToLoginPage takes.
 */
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels.Account;
using Prism.Navigation;
using System.Threading.Tasks;

namespace BellaTo.Resident.ViewModels.Account
{
    public class ChangePasswordViewModel : ChangePasswordBaseViewModel
    {
        public ChangePasswordViewModel(INavigationService navigationService, IAuthInteractor authInteractor, IUserDialogs userDialogs) : base(navigationService, authInteractor, userDialogs)
        {
            Title = "Change Password";
        }

        /// <summary>
        /// Goes to the login page by absolute navigation through the resident NavigationFlow.
        /// </summary>
        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
