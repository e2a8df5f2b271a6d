/*
 * Base view model for the email-confirmation screen: it takes the address from the "email"
 * navigation parameter and exposes it for binding. Resending calls the auth interactor with that
 * address behind a loading overlay and reports the outcome in a toast. Logging in and opening the
 * email app are left to subclasses.
 */
using System;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using Prism.Commands;
using Prism.Navigation;
using System.Windows.Input;
using System.Threading.Tasks;

namespace BellaTo.ViewModels
{
    public abstract class EmailConfirmationBasePageViewModel : ViewModelBase
    {
        string _email;

        protected readonly IAuthInteractor _authInteractor;

        public ICommand LoginCommand => new DelegateCommand(async () => await OnLogin());
        public ICommand OpenEmailAppCommand => new DelegateCommand(OpenEmailApp);
        public ICommand ResendEmailCommand => new DelegateCommand(OnResendEmail);

        protected abstract Task OnLogin();
        protected abstract void OpenEmailApp();

        protected EmailConfirmationBasePageViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IAuthInteractor authInteractor)
            : base(navigationService, userDialogs)
        {
            _authInteractor = authInteractor;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The value is cast straight to string, so a non-string value under "email" throws
            // InvalidCastException.
            Email = (string)parameters["email"];
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        /// <summary>
        /// async void, so the command cannot await it; every exception is caught here and shown as
        /// a toast, and the finally block hides the loading overlay on every path.
        /// </summary>
        protected async void OnResendEmail()
        {
            try
            {
                _userDialogs.ShowLoading();
                var result = await _authInteractor.ResendEmail(Email);
                _userDialogs.HideLoading();
                if (result.IsSuccessful)
                    _userDialogs.Toast(Constants.EmailResentSuccessfully, TimeSpan.FromSeconds(Constants.ToastExistTime));
                else
                    _userDialogs.Toast(GetErrorText(result.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
            }
            catch (Exception e)
            {
                // Unlike a failed result, the exception's raw message is shown without passing
                // through GetErrorText.
                _userDialogs.Toast(e.Message, TimeSpan.FromSeconds(Constants.ToastExistTime));
            }
            finally
            {
                _userDialogs.HideLoading();
            }
        }
    }
}
