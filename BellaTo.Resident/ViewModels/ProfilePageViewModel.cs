/*
 * Shows the resident's profile and keeps it up to date. The profile first arrives as the "profile"
 * navigation parameter. After that, the account interactor's ProfileUpdated event, which is
 * subscribed in the constructor, replaces it each time it fires. Edit passes the current profile
 * on to the edit page, and logout sends the user to the login page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels;
using Prism.Commands;
using Prism.Navigation;

namespace BellaTo.Resident.ViewModels
{
    public class ProfilePageViewModel : ViewModelBase
    {
        #region Private vars
        private Profile _profile;
        private readonly IAccountInteractor _accountInteractor;
        #endregion

        #region Constructor
        public ProfilePageViewModel(INavigationService navigationService, IUserDialogs userDialogs,
            IAccountInteractor accountInteractor) : base(navigationService, userDialogs)
        {
            _accountInteractor = accountInteractor;
            // The handler replaces Profile, so updates that the interactor reports appear on this
            // page without another navigation to it.
            _accountInteractor.ProfileUpdated += ProfileUpdated;
            Title = "View Profile";
        }
        #endregion

        public Profile Profile
        {
            get => _profile;
            set => SetProperty(ref _profile, value);
        }

        public ICommand EditCommand => new DelegateCommand(async () => await OnEdit());

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            Profile profile = (Profile)parameters["profile"];
            // A null profile leaves the current one unchanged, including one already set by
            // ProfileUpdated.
            if (profile != null)
            {
                Profile = profile;
            }
        }

        private async Task OnEdit()
        {
            // The edit page receives the same Profile instance that this page is showing.
            var parameters = new NavigationParameters { { "profile", Profile } };
            await NavigationFlow.NavigateToEditProfilePage(NavigationService, parameters);
        }

        private void ProfileUpdated(object sender, Profile profile)
        {
            Profile = profile;
            Profile.ImagePath = profile.ImagePath;
        }

        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
