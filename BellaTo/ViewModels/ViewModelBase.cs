/*
 * Common base for the view models: it stores the navigation service and dialogs and exposes
 * bindable Title, Error, RetryButtonText, CanPressButton and State. The retry, logout and back
 * commands call virtual hooks; back defaults to GoBackAsync, and the others do nothing until
 * overridden. GetErrorText decides which messages are shown verbatim, and HandleExceptions maps
 * app exception types to toasts, alerts and the logout hook. The Prism navigation and destroy
 * callbacks are empty virtual methods for subclasses to override.
 */
using Acr.UserDialogs;
using BellaTo.Controls;
using StateManager = BellaTo.Controls.StateManager;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BellaTo.ViewModels
{
    public abstract class ViewModelBase : BindableBase, INavigationAware, INavigatedAware, IDestructible
    {
        string _title;
        string _error;
        bool _canPressButton;
        StateManager.States _state;

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        string _retryButtonText = string.Empty;

        protected ViewModelBase(INavigationService navigationService, IUserDialogs userDialogs)
        {
            NavigationService = navigationService;
            _userDialogs = userDialogs;
        }

        public ICommand RetryCommand => new DelegateCommand(async () => await OnRetry());
        public ICommand LogOutCommand => new DelegateCommand(async () => await OnLogOut());
        public ICommand GoBackCommand => new DelegateCommand(async () => await OnBackButtonPressed());

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Error
        {
            get => _error;
            set => SetProperty(ref _error, value);
        }

        public string RetryButtonText
        {
            get => _retryButtonText;
            set => SetProperty(ref _retryButtonText, value);
        }

        public bool CanPressButton
        {
            get => _canPressButton;
            set => SetProperty(ref _canPressButton, value);
        }

        public StateManager.States State
        {
            get => _state;
            set => SetProperty(ref _state, value);
        }

        protected virtual async Task OnBackButtonPressed()
        {
            await NavigationService.GoBackAsync();
        }

        /// <summary>
        /// Does nothing by default; HandleExceptions calls it for exceptions that end the session,
        /// so subclasses override it to leave for sign-in.
        /// </summary>
        protected virtual async Task OnLogoutToLoginPage()
        {
            await Task.FromResult(0);
        }

        protected virtual async Task OnRetry()
        {
            await Task.FromResult(0);
        }

        protected virtual async Task OnLogOut()
        {
            await Task.FromResult(0);
        }

        /// <summary>
        /// The Uri constructor throws on a null or malformed string, and OpenUri can fail as well;
        /// every such exception ends in the same "no email app" toast.
        /// </summary>
        public void OpenEmailApp(string emailUrl)
        {
            try
            {
                Device.OpenUri(new Uri(emailUrl));
            }
            catch (Exception)
            {
                _userDialogs.Toast(Constants.NoEmailAppError, TimeSpan.FromSeconds(Constants.ToastExistTime));
            }
        }

        protected string GetErrorText(string error)
        {
            // Example: outside the development environment, a "timeout" message becomes
            // Constants.GeneralError, while the no-internet and something-went-wrong messages pass
            // through unchanged. In development every message passes through.
            if (Config.Environment == Constants.DevelopmentEnviroment || error == Constants.NoInternetConnectionErrorMessage || error == Constants.SmthWentWrong)
            {
                return error;
            }
            else
            {
                return Constants.GeneralError;
            }
        }

        /// <summary>
        /// Each type check is a separate if rather than else-if, so an exception matching several
        /// types triggers each matching branch. A type matching none of them produces no visible
        /// feedback.
        /// </summary>
        protected async Task HandleExceptions(BellaToException e)
        {
            if (e is EventIncorrectCostException)
            {
                _userDialogs.Toast(Constants.EventIncorrectCostErrorMessage, TimeSpan.FromSeconds(Constants.ToastExistTime));
            }


            if (e is EventNotFoundException)
            {
                // A non-empty message is shown as an alert; an empty one falls back to a fixed
                // toast.
                if (e.Message != string.Empty)
                {
                    await _userDialogs.AlertAsync(e.Message);
                }
                else
                {
                    _userDialogs.Toast(Constants.EventNotFoundOnProviderErrorMessage, TimeSpan.FromSeconds(Constants.ToastExistTime));
                }
            }

            // This branch and the next two share one pattern: alert if a message exists, then
            // always call the logout hook.
            if (e is InactiveInstructorException)
            {
                if (e.Message != string.Empty)
                {
                    await _userDialogs.AlertAsync(e.Message);
                }
                await OnLogoutToLoginPage();
            }

            if (e is IncorrectRefreshTokenException)
            {
                if (e.Message != string.Empty)
                {
                    await _userDialogs.AlertAsync(e.Message);
                }
                await OnLogoutToLoginPage();
            }

            if (e is DeletedUserException)
            {
                if (e.Message != string.Empty)
                {
                    await _userDialogs.AlertAsync(e.Message);
                }
                await OnLogoutToLoginPage();
            }

            if (e is PostNotFoundException)
            {
                _userDialogs.Toast(Constants.PostNotFoundErrorMessage, TimeSpan.FromSeconds(Constants.ToastExistTime));
            }

            if (e is InvalidActionException)
            {
                if (e.Message != string.Empty)
                {
                    await _userDialogs.AlertAsync(e.Message);
                }
                else
                {
                    _userDialogs.Toast(Constants.EventNotFoundOnProviderErrorMessage, TimeSpan.FromSeconds(Constants.ToastExistTime));
                }
            }
        }

        #region INavigationAware implementation

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        #endregion

        #region IDestructible implementation

        public virtual void Destroy()
        {
        }

        #endregion

        /// <summary>
        /// Set once in the constructor; the private setters keep subclasses from replacing them.
        /// </summary>
        protected INavigationService NavigationService { get; private set; }
        protected IUserDialogs _userDialogs { get; private set; }
    }
}
