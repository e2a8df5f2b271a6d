/*
 * Resident upload-post page whose behaviour all comes from UploadPostPageBaseViewModel, which
 * receives the account and feed interactors. This class only supplies the navigation to the login
 * page.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels.Feed;
using Prism.Navigation;

namespace BellaTo.Resident.ViewModels.Feed
{
    public class UploadPostPageViewModel : UploadPostPageBaseViewModel
    {
        public UploadPostPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IAccountInteractor accountInteractor, IFeedInteractor feedInteractor) : base(navigationService, userDialogs, accountInteractor, feedInteractor)
        {
        }

        protected override async Task OnLogoutToLoginPage()
        {
            // Same absolute login navigation used by the other resident view models.
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
