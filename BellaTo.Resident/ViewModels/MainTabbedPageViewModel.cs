/*
 * Backs the main tabbed page with one command per section (schedule, feed, my building, services,
 * account), each passing the view model's NavigationService to the matching NavigationFlow helper.
 * Logout is sent to the login page through NavigationFlow in the same way.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels;

namespace BellaTo.Resident.ViewModels
{
    public class MainTabbedPageViewModel : ViewModelBase
    {
        public MainTabbedPageViewModel(INavigationService navigationService, IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
        }

        /// <summary>
        /// Each read of these properties builds a new DelegateCommand, and none of them takes a
        /// parameter or has a can-execute check.
        /// </summary>
        public ICommand NavigateToSchedule =>
            new DelegateCommand(async () => await NavigationFlow.NavigateToEventsPage(NavigationService));

        public ICommand NavigateToFeed =>
            new DelegateCommand(async () => await NavigationFlow.NavigateToFeedPage(NavigationService));

        public ICommand NavigateToMyBuilding =>
            new DelegateCommand(async () => await NavigationFlow.NavigateToMyBuildingPage(NavigationService));

        public ICommand NavigateToServices =>
            new DelegateCommand(async () => await NavigationFlow.NavigateToServicesPage(NavigationService));

        public ICommand NavigateToAccount =>
            new DelegateCommand(async () => await NavigationFlow.NavigateToAccountPage(NavigationService));

        /// <summary>
        /// Replaces the base logout target with NavigationFlow's absolute login-page route.
        /// </summary>
        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
