/*
 * Base view model for the login screen, holding the typed email and password. Each edit to either
 * field recomputes IsCanLogin and clears ErrorText. OnLogin sends the credentials to the auth
 * interactor and keeps the response in loginResponse for subclasses that override it and await the
 * base call. The terms and privacy commands open fixed URLs, and CanPressLoginButton is set true
 * each time the page is navigated to.
 */
using Acr.UserDialogs;
using BellaTo.Controls;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Utils;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BellaTo.ViewModels
{
    public abstract class LoginBasePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Backs CanPressLoginButton, which is separate from the base class's CanPressButton.
        /// </summary>
        bool _canPressButton;
        string _email;
        string _password;
        string _errorText;
        bool _isCanLogin;

        /// <summary>
        /// Response of the most recent OnLogin call; it stays null until a login has been
        /// attempted.
        /// </summary>
        protected Response<LoginResponseModel> loginResponse;

        protected readonly IAuthInteractor _authInteractor;

        public bool CanPressLoginButton
        {
            get => _canPressButton;
            set => SetProperty(ref _canPressButton, value);
        }

        public string Email
        {
            get => _email;
            set
            {
                // Order matters: the value is stored first so CanLogin sees it, then any error
                // left from an earlier attempt is cleared.
                SetProperty(ref _email, value);
                CanLogin();
                ErrorText = string.Empty;
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                CanLogin();
                ErrorText = string.Empty;
            }
        }

        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        public bool IsCanLogin
        {
            get => _isCanLogin;
            set => SetProperty(ref _isCanLogin, value);
        }

        public ICommand LoginCommand => new DelegateCommand(async () => await OnLogin());
        public ICommand TermsOrServiceCommand => new DelegateCommand(OnTermsOrService);
        public ICommand PrivacyPoliceCommand => new DelegateCommand(OnPrivacyPolice);
        public ICommand ForgotPasswordCommand => new DelegateCommand(OnForgotPassword);
        public ICommand OpenEmailAppCommand => new DelegateCommand(OpenEmailApp);

        protected abstract void OpenEmailApp();
        protected abstract void OnForgotPassword();

        protected LoginBasePageViewModel(
            INavigationService navigationService,
            IAuthInteractor authInteractor,
            IUserDialogs userDialogs)
            : base(navigationService, userDialogs)
        {
            _authInteractor = authInteractor;
            ErrorText = string.Empty;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            CanPressLoginButton = true;
        }

        protected virtual async Task<Response<LoginResponseModel>> OnLogin()
        {
            // Only the email is trimmed; the password is sent exactly as typed.
            loginResponse = await _authInteractor.Login(Email.Trim(), Password);
            return loginResponse;
        }

        private void OnTermsOrService()
        {
            Device.OpenUri(new Uri(Constants.FlamingoTermsURL));
        }

        private void OnPrivacyPolice()
        {
            Device.OpenUri(new Uri(Constants.FlamingoPrivacyURL));
        }

        private bool CanLogin()
        {
            var result = !string.IsNullOrWhiteSpace(Email) && !string.IsNullOrWhiteSpace(Password);
            IsCanLogin = result;

            return result;
        }
    }
}
