/*
 * Backs the welcome screen. It supplies three welcome messages and a Position value for binding,
 * and it routes to login or sign-up through NavigationFlow.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.Generic;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels;
using BellaTo.Utils;

namespace BellaTo.Resident.ViewModels
{
    public class WelcomePageViewModel : ViewModelBase
    {
        private List<string> _welcomeMessagesList;
        private int _position;

        public WelcomePageViewModel(INavigationService navigationService, IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            // The first message comes from a shared constant; the other two are fixed text.
            WelcomeMessagesList = new List<string>
            {
                Constants.ResidentWelcomeMessage,
                "The power of community right in palm of your hands.",
                "Experience all the goodness ahead by creating an account."
            };
        }

        /// <summary>
        /// Each read creates a new command, and neither command has a can-execute check.
        /// </summary>
        public ICommand LoginCommand =>
            new DelegateCommand(async () => await OnLogin());

        public ICommand SignUpCommand =>
            new DelegateCommand(async () => await OnSignUp());

        public List<string> WelcomeMessagesList
        {
            get { return _welcomeMessagesList; }
            set { SetProperty(ref _welcomeMessagesList, value); }
        }

        public int Position
        {
            get { return _position; }
            set { SetProperty(ref _position, value); }
        }

        private async Task OnLogin()
        {
            await NavigationFlow.NavigateToLoginPage(NavigationService);
        }

        private async Task OnSignUp()
        {
            // StepOnePageViewModel checks this isFromWelcomPage key, spelled exactly as here, to
            // clear earlier sign-up data, so both sides must use the same key.
            var parameters = new NavigationParameters
            {
                { "isFromWelcomPage", true },
            };
            await NavigationFlow.NavigateToSignUpPage(NavigationService, parameters);
        }
    }
}
