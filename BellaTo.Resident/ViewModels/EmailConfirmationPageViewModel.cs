/*
 * Adapts the shared email-confirmation view model to the resident app. It records whether the page
 * was reached from login, sends the login action to the login page through NavigationFlow, and
 * opens the resident email address.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.Utils;
using BellaTo.ViewModels;
using Prism.Navigation;

namespace BellaTo.Resident.ViewModels
{
    public class EmailConfirmationPageViewModel : EmailConfirmationBasePageViewModel
    {
        private bool _isFromLogin;

        public EmailConfirmationPageViewModel(INavigationService navigationService, IUserDialogs userDialogs,
            IAuthInteractor authInteractor) : base(navigationService, userDialogs, authInteractor)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The "isFromLogin" parameter must be present and must be a bool, because unboxing a
            // missing (null) value throws, so every caller has to pass it. The value is set before
            // the base handler runs.
            IsFromLogin = (bool)parameters["isFromLogin"];
            base.OnNavigatedTo(parameters);
        }

        public bool IsFromLogin
        {
            get => _isFromLogin;
            set => SetProperty(ref _isFromLogin, value);
        }

        protected override async Task OnLogin()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }

        protected override void OpenEmailApp()
        {
            base.OpenEmailApp(Constants.FlamingoResidentEmailURL);
        }
    }
}
