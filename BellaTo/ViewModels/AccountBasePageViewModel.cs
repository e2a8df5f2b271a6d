/*
 * Base view model for the account screen, whose constructor sets Loading, starts a profile load in
 * the background and sets the title. The load asks the account interactor for the profile, moves
 * State to Normal or Error, and may switch push notifications on when the profile has push on but
 * local state does not. Retry runs the same load again, and ProfileUpdated events from the
 * interactor replace Profile later. Most commands call abstract handlers that subclasses supply;
 * the About and alert commands are handled here.
 */
using Acr.UserDialogs;
using BellaTo.Controls;
using StateManager = BellaTo.Controls.StateManager;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Views.Account;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BellaTo.ViewModels
{
    public abstract class AccountBasePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for Profile; it stays null until a load succeeds or the interactor raises
        /// ProfileUpdated.
        /// </summary>
        Profile _profile;

        protected readonly IAccountInteractor _accountInteractor;
        protected readonly IAuthInteractor _authInteractor;
        protected readonly IPopupNavigation _popupNavigation;
        protected readonly INotificationsInteractor _notificationsInteractor;

        public Profile Profile
        {
            get => _profile;
            set => SetProperty(ref _profile, value);
        }

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand around the async handler,
        /// so bindings hold whichever instance they read.
        /// </summary>
        public ICommand ViewProfileCommand
        {
            get => new DelegateCommand(async () => await OnViewProfile());
        }

        public ICommand FeedbackCommand
        {
            get => new DelegateCommand(async () => await OnFeedback());
        }

        public ICommand ChangePasswordCommand
        {
            get => new DelegateCommand(async () => await OnChangePassword());
        }

        public ICommand EasterCommand
        {
            get => new DelegateCommand(async () => await OnEaster());
        }

        public ICommand NavigateToLogoutPopupCommand
        {
            get => new DelegateCommand(async () => await OnNavigateToLogoutPopupPage());
        }

        public ICommand NavigateToAboutPageCommand
        {
            get => new DelegateCommand(async () => await OnNavigateToAboutPage());
        }

        public ICommand NavigateToNotificationsPageCommand
        {
            get => new DelegateCommand(async () => await OnNavigateToNotificationsPage());
        }

        public ICommand NavigateToLogCommand
        {
            get => new DelegateCommand(async () => await OnNavigateToLog());
        }

        protected abstract Task OnViewProfile();
        protected abstract Task OnNavigateToLogoutPopupPage();
        protected abstract Task OnFeedback();
        protected abstract Task OnChangePassword();
        protected abstract Task OnNavigateToLog();
        protected abstract Task OnNavigateToNotificationsPage();

        protected AccountBasePageViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IAccountInteractor accountInteractor,
            IAuthInteractor authInteractor,
            IPopupNavigation popupNavigation,
            INotificationsInteractor notificationsInteractor)
            : base(navigationService, userDialogs)
        {
            _accountInteractor = accountInteractor;
            _authInteractor = authInteractor;
            _popupNavigation = popupNavigation;
            _notificationsInteractor = notificationsInteractor;
            // This subscription is never removed, so the interactor keeps this
            // view model reachable for as long as the interactor lives.
            _accountInteractor.ProfileUpdated += ProfileUpdated;

            // Set before the load starts so the view shows loading, and so the generic catch in
            // Init can tell that the load never reached Normal or Error.
            State = StateManager.States.Loading;

            // Not awaited: the constructor returns before the profile arrives, and Init sets
            // Profile and State from a thread-pool thread.
            Task.Run(async () =>
            {
                await Init();
            });

            Title = "Account";
        }

        /// <summary>
        /// Puts the view back into Loading, then awaits the same load the constructor started.
        /// </summary>
        protected override async Task OnRetry()
        {
            State = StateManager.States.Loading;
            await Init();
        }

        /// <summary>
        /// The force argument is not read in the body; both callers get the same fetch, state
        /// change and notification check.
        /// </summary>
        private async Task Init(bool force = false)
        {
            try
            {
                var response = await _accountInteractor.GetProfile();
                if (response.IsSuccessful)
                {
                    Profile = response.Data;
                    State = StateManager.States.Normal;
                }
                else
                {
                    // Profile keeps its earlier value here, so the notification check below can
                    // still run on a profile loaded before.
                    Error = GetErrorText(response.ErrorMessage);
                    State = StateManager.States.Error;
                }

                // Example: local state Disable and Profile.IsPushTurnedOn true gives
                // Settings.NotificationState Enable; the state is then read again, and
                // EnableNotifications runs only if the interactor now reports Enable.
                if (Profile != null && _notificationsInteractor.GetNotificationState() != NotificationStateEnum.Enable && Profile.IsPushTurnedOn)
                {
                    Settings.NotificationState = Profile.IsPushTurnedOn ? NotificationStateEnum.Enable : NotificationStateEnum.Disable;
                    if (_notificationsInteractor.GetNotificationState() == NotificationStateEnum.Enable)
                    {
                        await _notificationsInteractor.EnableNotifications();
                    }
                }
            }
            catch (Utils.Exceptions.BellaToException ex)
            {
                // Known app exceptions may show an alert and send the user back to sign-in.
                // Anything else shows an alert, and a load that had not finished ends in the
                // error state, which offers a retry.
                await HandleExceptions(ex);
            }
            catch (System.Exception e)
            {
                // The alert is shown for every unexpected exception; State changes only when the
                // load had not yet set Normal or Error.
                await _userDialogs.AlertAsync(GetErrorText(e.Message));
                if (State == StateManager.States.Loading)
                {
                    Error = GetErrorText(e.Message);
                    State = StateManager.States.Error;
                }
            }
        }

        private async Task OnNavigateToAboutPage()
        {
            await NavigationFlowBase.NavigateToAboutPage(NavigationService);
        }

        private async Task OnEaster()
        {
            // Shows a fixed alert text and nothing else.
            await _userDialogs.AlertAsync("Developed by Alex Doe");
        }

        /// <summary>
        /// Handler for the interactor's ProfileUpdated event; SetProperty raises a change
        /// notification only when the new profile differs from the current one.
        /// </summary>
        void ProfileUpdated(object sender, Profile profile)
        {
            Profile = profile;
            Profile.ImagePath = profile.ImagePath;
        }
    }
}
