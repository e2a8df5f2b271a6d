/*
 * Resident-app feedback screen that takes all its behaviour from the shared feedback base and only
 * supplies OnLogoutToLoginPage, which goes to the login page by absolute navigation.
 */
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels.Account;
using Prism.Navigation;
using System.Threading.Tasks;

namespace BellaTo.Resident.ViewModels.Account
{
    public class FeedbackPageViewModel : FeedbackBasePageViewModel
    {
        public FeedbackPageViewModel(INavigationService navigationService, IAccountInteractor accountInteractor, IUserDialogs userDialogs) : base(navigationService, accountInteractor, userDialogs)
        {

        }

        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
